using CCI.SimplSharp.Library.Components.EventArguments;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.Registration;
using CCI.SimplSharp.Library.Components.States;
using GalraRel.Components;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;

namespace GalraRel.EventArguments
{
	/// <summary>
	/// Handlers receive the raising component so one handler can serve several components.
	/// </summary>
	public delegate void UshortEventHandler(BehaviorAbstractComponent componentInfo, UshortEventArgs args);
    public delegate void StringEventHandler(BehaviorAbstractComponent componentInfo, StringEventArgs args);
}
