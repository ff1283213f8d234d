/*
 * Event data carrying a ushort payload; the parameterless constructor uses 0.
 */
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class CommunicationEventArgs : GenericEventArgs<ushort>
    {
        public CommunicationEventArgs() : base(0) {}
        public CommunicationEventArgs(ushort payload) : base(payload) { }        
    }    
}
