/*
 * Event argument carrying a signed 16-bit payload; the parameterless constructor uses 0.
 */
using System;
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    public class Int16EventArgs : GenericEventArgs<Int16>
    {
        public Int16EventArgs() : base(0) { }
        public Int16EventArgs(Int16 payload) : base(payload) { }
    }
}
