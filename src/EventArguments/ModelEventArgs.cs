/*
 * Wraps a single UInt16 payload in the library's generic event-args base, using 0 when no payload
 * is given.
 */
using System;

namespace GalraRel.EventArguments {
    public class ModelEventArgs : CCI.SimplSharp.Library.Components.EventArguments.GenericEventArgs<UInt16> {
        #region Constructors
        
        public ModelEventArgs() : base(0) {}
        
        public ModelEventArgs(UInt16 payload) : base(payload) {}
        
        #endregion Constructors
    }
}
