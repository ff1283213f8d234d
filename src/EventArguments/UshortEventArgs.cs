/*
 * Event argument carrying a ushort payload; the behavior components wrap each analog state update
 * in one.
 */
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class UshortEventArgs : GenericEventArgs<ushort>
    {
        public UshortEventArgs() : base(0) { }
        public UshortEventArgs(ushort payload) : base(payload) { }
    }
}
