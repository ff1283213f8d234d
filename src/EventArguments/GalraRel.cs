/*
 * Declares the event delegate types used by the components and command processors. Each takes the
 * raising object plus a typed argument class, and UshortEventHandler is the one the behavior
 * components raise for every state update.
 */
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
	/// Handlers receive the raising component (or command processor) so one handler can serve several.
	/// </summary>
	public delegate void UshortEventHandler(object componentInfo, UshortEventArgs args);
	public delegate void UInt16EventHandler(object componentInfo, UInt16EventArgs args);
	public delegate void Int16EventHandler(object componentInfo, Int16EventArgs args);
	public delegate void SerialEventHandler(object componentInfo, SerialEventArgs args);
	public delegate void CommunicationEventHandler(object componentInfo, CommunicationEventArgs args);
	public delegate void InitializationEventHandler(object componentInfo, InitializationEventArgs args);
	public delegate void ModelEventHandler(object componentInfo, ModelEventArgs args);
	public delegate void DebugEventHandler(object componentInfo, DebugEventArgs args);
}
