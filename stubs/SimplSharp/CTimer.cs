// Stand-in for the processor SDK's CTimer (Crestron.SimplSharp): a real timer that calls back
// after dueTime and then every period milliseconds until stopped.
using System;
using System.Threading;

namespace Crestron.SimplSharp
{
    public class CTimer : IDisposable
    {
        private readonly Timer timer;

        public CTimer(Action<object> callback, object userState, long dueTime, long period)
        {
            timer = new Timer(state => callback(state), userState, dueTime, period);
        }

        public void Stop()
        {
            timer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        public void Dispose()
        {
            timer.Dispose();
        }
    }
}
