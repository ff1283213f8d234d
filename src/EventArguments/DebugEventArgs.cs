/*
 * Event argument carrying a string payload; the parameterless constructor uses an empty string.
 */
using System;
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class DebugEventArgs : GenericEventArgs<string>
    {
        public DebugEventArgs() : base(String.Empty) { }
        public DebugEventArgs(string payload) : base(payload) { }
    }
}
