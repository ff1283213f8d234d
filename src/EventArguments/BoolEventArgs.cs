/*
 * Event data carrying a nullable bool; the parameterless constructor leaves the payload null
 * rather than false.
 */
using System;
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class BoolEventArgs : GenericEventArgs<Nullable<bool>>
    {
        public BoolEventArgs() : base(null) { }
        public BoolEventArgs(Nullable<bool> payload) : base(payload) { }
    }    
}
