// Stand-in for the component framework's event arguments
// (CCI.SimplSharp.Library.Components.EventArguments): a payload carried by each event.
using System;

namespace CCI.SimplSharp.Library.Components.EventArguments
{
    public delegate void StringEventHandler(object sender, StringEventArgs args);
    public delegate void AnalogEventHandler(object sender, AnalogEventArgs args);
    public delegate void SignedAnalogEventHandler(object sender, SignedAnalogEventArgs args);

    public class GenericEventArgs<T> : EventArgs
    {
        public T Payload { get; private set; }

        public GenericEventArgs() { }
        public GenericEventArgs(T payload) { Payload = payload; }
    }

    public class StringEventArgs : GenericEventArgs<string>
    {
        public StringEventArgs(string payload) : base(payload) { }
    }

    public class AnalogEventArgs : GenericEventArgs<ushort>
    {
        public AnalogEventArgs(ushort payload) : base(payload) { }
    }

    public class SignedAnalogEventArgs : GenericEventArgs<short>
    {
        public SignedAnalogEventArgs(short payload) : base(payload) { }
    }
}
