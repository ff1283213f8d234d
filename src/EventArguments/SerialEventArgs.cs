/*
 * Event arguments carrying a string payload, built either empty or from a given string.
 */
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class SerialEventArgs : GenericEventArgs<string>
    {
        public SerialEventArgs()
            : base()
        {

        }

        public SerialEventArgs(string payload)
            : base(payload)
        {

        }
    }
}
