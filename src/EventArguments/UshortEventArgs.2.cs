using System;
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.EventArguments
{
	public class UshortEventArgs : GenericEventArgs<UInt16>
	{
		/// <summary>
		/// The parameterless form carries a payload of zero.
		/// </summary>
		public UshortEventArgs() : base((UInt16) 0) { }
		public UshortEventArgs(UInt16 payload) : base(payload) { }

	}
}
