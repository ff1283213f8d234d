// Stand-in for the processor SDK's ErrorLog (Crestron.SimplSharp): writes to the console instead of
// the processor's log.
using System;

namespace Crestron.SimplSharp
{
    public static class ErrorLog
    {
        public static void Exception(string message, Exception ex)
        {
            Console.Error.WriteLine(message + ex);
        }
    }
}
