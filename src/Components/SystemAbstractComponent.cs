using System;
using System.Collections.Generic;
using System.Linq;
using CCI.SimplSharp.Library.Components;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.Registration;
using CCI.SimplSharp.Library.Components.States;
using CCI.SimplSharp.Library.Components.EventArguments;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;
using GalraRel.EventArguments;

namespace GalraRel.Components
{
    /// <summary>
    /// Base for the video bar's system component: it holds the firmware, name, building, floor,
    /// room, serial and ready states, turns subscription payloads into typed events, and queries
    /// and subscribes to them on initialization.
    /// </summary>
    public abstract class SystemAbstractComponent : INorvivexComponent
    {
        #region State Process Events
        /// <summary>
        /// Event is raised when FIRMWARE response is received
        /// </summary>
        public event SerialEventHandler OnFirmwareState = null;
        /// <summary>
        /// Event is raised when NAME response is received
        /// </summary>
        public event SerialEventHandler OnDeviceNameState = null;
        /// <summary>
        /// Event is raised when BUILDING response is received
        /// </summary>
        public event SerialEventHandler OnDeviceBuildingState = null;
        /// <summary>
        /// Event is raised when FLOOR response is received
        /// </summary>
        public event SerialEventHandler OnDeviceFloorState = null;
        /// <summary>
        /// Event is raised when ROOM response is received
        /// </summary>
        public event SerialEventHandler OnDeviceRoomState = null;
        /// <summary>
        /// Event is raised when SERIAL response is received
        /// </summary>
        public event SerialEventHandler OnSerialNumberState = null;
        /// <summary>
        /// Event is raised when READY response is received
        /// </summary>
        public event UshortEventHandler OnDeviceReadyState = null;
        #endregion

        #region Properties
        public INorvivexCommandProcessor listener { get; private set; }
        /// <summary>
        /// Commands are sent only when a processor has been assigned and Configure has run, so
        /// Reboot does nothing before both have happened.
        /// </summary>
        private bool isReady
        {
            get
            {
                // If the listener is assigned, or ready from config settings then return true
                if (listener != null && Ready)
                    return true;
                else
                    return false;
            }
        }
        public ushort Id { get; private set; }
        /// <summary>
        /// Identifies the command processor the component is in registered with
        /// </summary>
        public ushort CommandProcessorId { get; private set; }
        /// <summary>
        /// Property which can be assigned from the config file to initialize if the user does
        /// not want to directly send the 'Configure' call. Defaulted to false.
        /// </summary>
        public bool Ready { get; private set; }
        /// <summary>
        /// Only the states in this list count toward IsInitialized and Reinitialize. Subclasses add
        /// their own states to it from their constructors.
        /// </summary>
        public List<IComponentState> myStates { get; set; }
        #endregion

        /// <summary>
        /// Instance declaration of the FIRMWARE response state component
        /// </summary>
        private StringComponentState firmwareState = null;
        /// <summary>
        /// Instance declaration of the NAME response state component
        /// </summary>
        private StringComponentState deviceNameState = null;
        /// <summary>
        /// Instance declaration of the BUILDING response state component
        /// </summary>
        private StringComponentState deviceBuildingState = null;
        /// <summary>
        /// Instance declaration of the FLOOR response state component
        /// </summary>
        private StringComponentState deviceFloorState = null;
        /// <summary>
        /// Instance declaration of the ROOM response state component
        /// </summary>
        private StringComponentState deviceRoomState = null;
        /// <summary>
        /// Instance declaration of the SERIAL response state component
        /// </summary>
        private StringComponentState serialNumberState = null;
        /// <summary>
        /// Instance declaration of the READY response state component
        /// </summary>
        private AnalogComponentState deviceReadyState = null;

        /// <summary>
        /// The base constructor runs before the body of a subclass constructor, so the list already
        /// exists when a subclass appends to it.
        /// </summary>
        public SystemAbstractComponent()
        {
            if (myStates == null)
                myStates = new List<IComponentState>();

            firmwareState = new StringComponentState();
            deviceNameState = new StringComponentState();
            deviceBuildingState = new StringComponentState();
            deviceFloorState = new StringComponentState();
            deviceRoomState = new StringComponentState();
            serialNumberState = new StringComponentState();
            deviceReadyState = new AnalogComponentState();

            firmwareState.OnProcessUpdate += new StringEventHandler(firmwareState_OnProcessUpdate);
            deviceNameState.OnProcessUpdate += new StringEventHandler(deviceNameState_OnProcessUpdate);
            deviceBuildingState.OnProcessUpdate += new StringEventHandler(deviceBuildingState_OnProcessUpdate);
            deviceFloorState.OnProcessUpdate += new StringEventHandler(deviceFloorState_OnProcessUpdate);
            deviceRoomState.OnProcessUpdate += new StringEventHandler(deviceRoomState_OnProcessUpdate);
            serialNumberState.OnProcessUpdate += new StringEventHandler(serialNumber_OnProcessUpdate);
            deviceReadyState.OnProcessUpdate += new AnalogEventHandler(deviceReadyState_OnProcessUpdate);

            // Only firmware, serial and ready are tracked for initialization. Name, building,
            // floor and room states are updated and raise events but never block IsInitialized.
            myStates.Add(firmwareState);
            myStates.Add(serialNumberState);
            myStates.Add(deviceReadyState);
            Ready = false;
        }
        #region State Process Handlers
        /// <summary>
        /// Process the FlIRMWARE response
        /// </summary>
        private void firmwareState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnFirmwareState != null)
            {
                OnFirmwareState(this, new SerialEventArgs(args.Payload));
            }
        }
        /// <summary>
        /// Process the NAME response
        /// </summary>
        private void deviceNameState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnDeviceNameState != null)
            {
                OnDeviceNameState(this, new SerialEventArgs(args.Payload));
            }
        }
        /// <summary>
        /// Process the SERIAL response
        /// </summary>
        private void serialNumber_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnSerialNumberState != null)
            {
                OnSerialNumberState(this, new SerialEventArgs(args.Payload));
            }
        }
        /// <summary>
        /// Process the BUILDING response
        /// </summary>
        private void deviceBuildingState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnDeviceBuildingState != null)
            {
                OnDeviceBuildingState(this, new SerialEventArgs(args.Payload));
            }
        }
        /// <summary>
        /// Process the FLOOR response
        /// </summary>
        private void deviceFloorState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnDeviceFloorState != null)
            {
                OnDeviceFloorState(this, new SerialEventArgs(args.Payload));
            }
        }
        /// <summary>
        /// Process the ROOM response
        /// </summary>
        private void deviceRoomState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnDeviceRoomState != null)
            {
                OnDeviceRoomState(this, new SerialEventArgs(args.Payload));
            }
        }
        /// <summary>
        /// Process the READY response
        /// </summary>
        private void deviceReadyState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnDeviceReadyState != null)
                OnDeviceReadyState(this, new UshortEventArgs(args.Payload));
        }
        #endregion

        /// <summary>
        /// Associate this component to a command processor and register this component
        /// </summary>
		public void Configure(ushort CommandProcessorId)
		{
			// The processor id is stored before the component is registered, so the registrar can
			// see it during registration.
			this.CommandProcessorId = CommandProcessorId;
			this.Id = Registrar.GetNextComponentId(this);
			Registrar.Register(this);
            // Ready is set only here, which lets Reboot send once a listener has also been
            // assigned.
            this.Ready = true;
        }
        /// <summary>
        /// Sends the REBOOT command
        /// </summary>
        public void Reboot()
        {
            if (isReady)
                listener.Enqueue(this, NorvivexVB1Protocol.postReboot());
        }
        /// <summary>
        /// Subscription acknowledgements carry no value and are skipped. Only the first entry of
        /// the system data set is read, so any further entries in the same response are ignored.
        /// </summary>
        public virtual void ProcessSubscription(Response response)
        {
            NorvivexDataType bdt = NorvivexDataType.system;
            if (response.Action != NorvivexResponseActionType.subscribed)
            {
                if (response.Data.ContainsKey(bdt))
                {
                    // ElementAt(0) throws if the system entry exists but holds no items.
                    string commandId = response.Data[bdt].ElementAt(0).Key;
                    string payload = response.Data[bdt].ElementAt(0).Value;

                    // Each comparison converts the CommandId to its id string through the implicit
                    // operator, so the match is an ordinary string comparison. A command id that
                    // matches none of the branches is dropped without any event.
                    if (commandId == CommandId.System_SerialNumber)
                        serialNumberState.UpdateState(payload);
                    else if(commandId == CommandId.System_FirmwareVersion)
                        firmwareState.UpdateState(payload);
                    else if (commandId == CommandId.System_Name)
                        deviceNameState.UpdateState(payload);
                    else if (commandId == CommandId.System_Building)
                        deviceBuildingState.UpdateState(payload);
                    else if (commandId == CommandId.System_Floor)
                        deviceFloorState.UpdateState(payload);
                    else if (commandId == CommandId.System_Room)
                        deviceRoomState.UpdateState(payload);
                    else if (commandId == CommandId.System_Ready)
                        deviceReadyState.UpdateState(payload);
                }
            }
        }

        #region IComponent Interface
        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            get { return listener; }
        }

        /// <summary>
        /// Direct query replies are not handled here, because all values arrive through
        /// ProcessSubscription.
        /// </summary>
        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
        {
            return;
        }
        #endregion

        #region IInitialize Interface
        /// <summary>
        /// Prompts component to send query messages for all appropriate values
        /// </summary>
        public virtual void GetInitialized()
        {
            // The listener is used here without a null check, so UpdateMainProcess must have
            // assigned it before this is called.
            listener.Enqueue(this, NorvivexVB1Protocol.getFirmware(), QueuePriorities.Standard);
            listener.Enqueue(this, NorvivexVB1Protocol.getDeviceName(), QueuePriorities.Standard);
            listener.Enqueue(this, NorvivexVB1Protocol.getDeviceBuilding(), QueuePriorities.Standard);
            listener.Enqueue(this, NorvivexVB1Protocol.getDeviceFloor(), QueuePriorities.Standard);
            listener.Enqueue(this, NorvivexVB1Protocol.getDeviceRoom(), QueuePriorities.Standard);
            listener.Enqueue(this, NorvivexVB1Protocol.getReadyState(), QueuePriorities.Standard);
            // Subscriptions are queued at low priority, so the standard-priority value queries are
            // sent ahead of them. Serial and firmware are queried once and never subscribed.
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeDeviceName(), QueuePriorities.Low);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeDeviceBuilding(), QueuePriorities.Low);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeDeviceFloor(), QueuePriorities.Low);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeDeviceRoom(), QueuePriorities.Low);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeReadyState(), QueuePriorities.Low);
		}

        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            // Any processor that is not an INorvivexCommandProcessor is ignored, and the previous
            // listener is kept.
            if (processor is INorvivexCommandProcessor)
                listener = processor as INorvivexCommandProcessor;
        }

        /// <summary>
        /// This returns true only when every state in the list has been initialized. An empty list
        /// would also give true.
        /// </summary>
        bool IInitialize.IsInitialized()
        {
            foreach (IComponentState item in myStates)
            {
                if (!item.IsInitialized())
                    return false;
            }
            return true;
        }

        void IInitialize.Reinitialize()
        {
            foreach (IComponentState item in myStates)
            {
                item.Reinitialize();
            }
        }
        #endregion
    }
}
