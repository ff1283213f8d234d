/*
 * Event argument carrying a ushort initialization payload; the parameterless constructor uses 0.
 */
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class InitializationEventArgs : GenericEventArgs<ushort>
    {
        public InitializationEventArgs() : base(0) { }
        public InitializationEventArgs(ushort payload) : base(payload) { }
    }
}
