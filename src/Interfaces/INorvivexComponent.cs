using CCI.SimplSharp.Library.Components.Common;
using GalraRel.Protocol_Support;

namespace GalraRel.Interfaces
{
    /// <summary>
    /// A part of the video bar that sends Requests and keeps its state from the Responses.
    /// </summary>
    public interface INorvivexComponent : IComponent<Request, Response>
    {
    }
}
