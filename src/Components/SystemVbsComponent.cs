/*
 * Concrete system component that adds no members of its own; construction, response dispatch and
 * initialization all come from the base class.
 */
using CCI.SimplSharp.Library.Components;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.Registration;
using CCI.SimplSharp.Library.Components.EventArguments;
using CCI.SimplSharp.Library.Components.States;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;
using GalraRel.EventArguments;

namespace GalraRel.Components
{
    public class SystemVbsComponent : SystemAbstractComponent
    {

        public SystemVbsComponent()
            : base()
        {

        }
    }
}
