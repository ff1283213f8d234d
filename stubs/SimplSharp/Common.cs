// Stand-in for the component framework's common interfaces (CCI.SimplSharp.Library.Components.Common):
// what a component and a command processor offer each other.
namespace CCI.SimplSharp.Library.Components.Common
{
    /// <summary>
    /// Requests of a higher priority go out first: HIGH, then MEDIUM, Medium, NORMAL and Standard,
    /// then Low and SUBSCRIPTIONS, LOWEST last. Names of one value share a queue.
    /// </summary>
    public enum QueuePriorities
    {
        HIGH = 0,
        MEDIUM = 1,
        Medium = 1,
        NORMAL = 1,
        Standard = 1,
        Low = 2,
        SUBSCRIPTIONS = 2,
        LOWEST = 3
    }

    public interface IInitialize
    {
        bool IsInitialized();
        void Reinitialize();
    }

    public interface IProcessor
    {
    }

    public interface IProcessor<TRequest> : IProcessor
    {
    }

    public interface IResponseHandler<TRequest, TResponse>
    {
        void ProcessResponse(TResponse response, TRequest request);
    }

    public interface IComponent : IInitialize
    {
        ushort Id { get; }
        ushort CommandProcessorId { get; }
        void GetInitialized();
        void UpdateMainProcess(IProcessor processor);
    }

    public interface IComponent<TRequest, TResponse> : IComponent, IResponseHandler<TRequest, TResponse>
    {
        IProcessor<TRequest> Processor { get; }
        void ProcessSubscription(TResponse response);
    }
}
