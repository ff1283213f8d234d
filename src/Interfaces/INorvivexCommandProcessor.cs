using CCI.SimplSharp.Library.Components.Common;
using GalraRel.Protocol_Support;

namespace GalraRel.Interfaces
{
    /// <summary>
    /// Sends the components' requests to the video bar in order of priority.
    /// </summary>
    public interface INorvivexCommandProcessor : IProcessor<Request>
    {
        /// <summary>
        /// Queues the request at NORMAL priority.
        /// </summary>
        void Enqueue(INorvivexComponent component, Request request);
        void Enqueue(INorvivexComponent component, Request request, QueuePriorities priority);
    }
}
