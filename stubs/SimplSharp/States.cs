// Stand-in for the component framework's states (CCI.SimplSharp.Library.Components.States): each
// keeps the last value it parsed from the device's text and raises OnProcessUpdate with it.
using CCI.SimplSharp.Library.Components.EventArguments;

namespace CCI.SimplSharp.Library.Components.States
{
    public interface IComponentState
    {
        bool IsInitialized();
        void Reinitialize();
    }

    /// <summary>
    /// Text that does not parse leaves the state as it was and raises nothing.
    /// </summary>
    public abstract class ComponentState<T> : IComponentState
    {
        private bool initialized = false;

        public T State { get; private set; }

        public void UpdateState(string text)
        {
            T value;
            if (!TryParse(text, out value))
                return;

            State = value;
            initialized = true;
            Raise(value);
        }

        public bool IsInitialized()
        {
            return initialized;
        }

        public void Reinitialize()
        {
            initialized = false;
        }

        protected abstract bool TryParse(string text, out T value);
        protected abstract void Raise(T value);
    }

    public class AnalogComponentState : ComponentState<ushort>
    {
        public event AnalogEventHandler OnProcessUpdate;

        protected override bool TryParse(string text, out ushort value)
        {
            return ushort.TryParse(text, out value);
        }

        protected override void Raise(ushort value)
        {
            if (OnProcessUpdate != null) OnProcessUpdate(this, new AnalogEventArgs(value));
        }
    }

    public class SignedAnalogComponentState : ComponentState<short>
    {
        public event SignedAnalogEventHandler OnProcessUpdate;

        protected override bool TryParse(string text, out short value)
        {
            return short.TryParse(text, out value);
        }

        protected override void Raise(short value)
        {
            if (OnProcessUpdate != null) OnProcessUpdate(this, new SignedAnalogEventArgs(value));
        }
    }

    public class StringComponentState : ComponentState<string>
    {
        public event StringEventHandler OnProcessUpdate;

        protected override bool TryParse(string text, out string value)
        {
            value = text;
            return text != null;
        }

        protected override void Raise(string value)
        {
            if (OnProcessUpdate != null) OnProcessUpdate(this, new StringEventArgs(value));
        }
    }
}
