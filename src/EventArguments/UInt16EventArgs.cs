using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
    /// <summary>
    /// A ushort payload event argument. The parameterless form carries 0.
    /// </summary>
    public class UInt16EventArgs : GenericEventArgs<ushort>
    {
        public UInt16EventArgs()
            :base(0)
        { }
        /// <summary>
        /// Initializes the UInt16EventArgs with a ushort argument bundle
        /// </summary>
        public UInt16EventArgs(ushort payload)
            : base(payload)
        { }
    }
}
