/*
 * Exposes a device's Bluetooth pairing controls and tracks three Bluetooth status values reported
 * through a command processor. UpdateMainProcess supplies the processor, and Configure assigns
 * ids, registers the component and sets Ready; pairing commands are enqueued only after both have
 * run. GetInitialized queues one query per status plus three lowest-priority subscriptions.
 * Subscription responses are routed by parameter into one of three analog states, whose update
 * events are raised again as ushort events. IsInitialized and Reinitialize act on all three states
 * through a shared list.
 */
namespace GalraRel.Components
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using GalraRel.Protocol_Support;
    using GalraRel.Interfaces;
    using CCI.SimplSharp.Library.Components.EventArguments;
    using CCI.SimplSharp.Library.Components.States;
    using CCI.SimplSharp.Library.Components.Common;
    using CCI.SimplSharp.Library.Components.Registration;
    using GalraRel.EventArguments;

    public class BluetoothComponent:INorvivexComponent, IComponent<Request,Response>, IResponseHandler<Request,Response>, IComponent, IInitialize
    {
        #region Public Events

        public event UshortEventHandler OnBluetoothConnectionStatusState;
        public event UshortEventHandler OnBluetoothStreamStatusState;
        public event UshortEventHandler OnBluetoothPairingStateState;

        #endregion Public Events

        #region Private Events

        #endregion Private Events

        #region Protected Properties

        #endregion Protected Properties

        #region Private Properties

        /// <summary>
        /// True only when a processor has been supplied and Configure has run, since Ready alone
        /// says nothing about the processor.
        /// </summary>
        private bool isReady { get { return listener != null && Ready; } }

        /// <summary>
        /// Holds the ready state of the component
        /// </summary>
        public bool Ready { get; private set; }

        private INorvivexCommandProcessor listener = null;

        /// <summary>
        /// Holds the three analog states in creation order so IsInitialized and Reinitialize can
        /// treat them uniformly.
        /// </summary>
        List<IComponentState> myStates = null;

        private AnalogComponentState bluetoothConnectionStatusState = null;
        private AnalogComponentState bluetoothStreamStatusState = null;
        private AnalogComponentState bluetoothPairingStateState = null;

        #endregion Private Properties

        #region Constructors

        public BluetoothComponent()
        {
            this.myStates = new List<IComponentState>();
            this.bluetoothConnectionStatusState = new AnalogComponentState();
            this.bluetoothStreamStatusState = new AnalogComponentState();
            this.bluetoothPairingStateState = new AnalogComponentState();

            // Each state's update event is wired to its own handler, which raises the matching
            // public event.
            this.bluetoothConnectionStatusState.OnProcessUpdate += new CCI.SimplSharp.Library.Components.EventArguments.AnalogEventHandler(bluetoothConnectionStatusState_OnProcessUpdate);
            this.bluetoothStreamStatusState.OnProcessUpdate += new CCI.SimplSharp.Library.Components.EventArguments.AnalogEventHandler(bluetoothStreamStatusState_OnProcessUpdate);
            this.bluetoothPairingStateState.OnProcessUpdate += new CCI.SimplSharp.Library.Components.EventArguments.AnalogEventHandler(bluetoothPairingStateState_OnProcessUpdate);

            this.myStates.Add(this.bluetoothConnectionStatusState);
            this.myStates.Add(this.bluetoothStreamStatusState);
            this.myStates.Add(this.bluetoothPairingStateState);

            // Ready stays false until Configure, so the pairing methods do nothing before then.
            this.Ready = false;
        }

        #endregion Constructors

        #region Public Methods

        #region State Provider Section

        private void bluetoothConnectionStatusState_OnProcessUpdate(object sender, CCI.SimplSharp.Library.Components.EventArguments.AnalogEventArgs args)
        {
            // Raises the event only when something has subscribed, passing the state's payload on
            // unchanged as a ushort.
            if (OnBluetoothConnectionStatusState != null) OnBluetoothConnectionStatusState(this, new UshortEventArgs(args.Payload));
        }

        private void bluetoothStreamStatusState_OnProcessUpdate(object sender, CCI.SimplSharp.Library.Components.EventArguments.AnalogEventArgs args)
        {
            if (OnBluetoothStreamStatusState != null) OnBluetoothStreamStatusState(this, new UshortEventArgs(args.Payload));
        }

        private void bluetoothPairingStateState_OnProcessUpdate(object sender, CCI.SimplSharp.Library.Components.EventArguments.AnalogEventArgs args)
        {
            if (OnBluetoothPairingStateState != null) OnBluetoothPairingStateState(this, new UshortEventArgs(args.Payload));
        }

        #endregion State Provider Section

        #region Initialization Section

        /// <summary>
        /// The parameter shares the property's name, so the this qualifier is what makes the
        /// assignment reach the property.
        /// </summary>
        public void Configure(ushort CommandProcessorId)
        {
            this.CommandProcessorId = CommandProcessorId;
			// The id is obtained from the registrar before Register is called, and Ready is set
			// only after registration.
			this.Id = Registrar.GetNextComponentId(this);
            Registrar.Register(this);
			this.Ready = true;
        }

        #endregion Initialization Section

        #region Feature Section

        public void BluetoothPairingOn()
        {
            // Pairing on sends the value 1 and pairing off sends 0 through the same set request.
            if (isReady) this.listener.Enqueue(this, NorvivexVB1Protocol.setBluetoothPairingState(1));
        }

        public void BluetoothPairingOff()
        {
            if (isReady) this.listener.Enqueue(this, NorvivexVB1Protocol.setBluetoothPairingState(0));
        }

        public void BluetoothPairingToggle()
        {
            // Toggle sends a post request that carries no explicit pairing value.
            if (isReady) this.listener.Enqueue(this, NorvivexVB1Protocol.postBluetoothPairingState());
        }

        #endregion Feature Section

        #region Subscription Section

        void IComponent<Request, Response>.ProcessSubscription(Response response)
        {
            // Only entries under the bluetooth data type are examined.
            var type = NorvivexDataType.bluetooth;

            // Responses whose action is subscribed are skipped, as are responses with no bluetooth
            // data.
            if (response.Action != NorvivexResponseActionType.subscribed && response.Data.ContainsKey(type) )
            {
                // Only the first entry of the bluetooth data is read, so any later entries in the
                // same response are ignored.
                var param = response.Data[type].ElementAt(0).Key;
                var value = response.Data[type].ElementAt(0).Value;
                // A parameter that matches none of the three command ids leaves every state
                // unchanged.
                if (param == CommandId.Bluetooth_Connected)
                {
                    bluetoothConnectionStatusState.UpdateState(value);
                }
                else if (param == CommandId.Bluetooth_StreamState)
                {
                    bluetoothStreamStatusState.UpdateState(value);
                }
                else if (param == CommandId.Bluetooth_PairingState)
                {
                    bluetoothPairingStateState.UpdateState(value);
                }
            }
        }

        #endregion Subscription Section

        #region Required Interface Methods

        #region IComponent

        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            // Returns null until UpdateMainProcess has supplied a processor of the right type.
            get { return this.listener; }
        }

        #endregion IComponent

        #region IReponseHandler

        /// <summary>
        /// Left empty, so within this component the states change only through ProcessSubscription.
        /// </summary>
        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request) { }

        #endregion IReponseHandler

        #region INorvivexComponent

        public ushort Id { get; private set; }
        public ushort CommandProcessorId { get; private set; }

        #endregion INorvivexComponent

        #region BaseComponent

        void IComponent.GetInitialized()
        {
            // The listener is used without a check, so UpdateMainProcess must have supplied a
            // processor first. The three queries go at default priority and the subscriptions at
            // LOWEST.
            this.listener.Enqueue(this, NorvivexVB1Protocol.getBluetoothConnectionStatus());
            this.listener.Enqueue(this, NorvivexVB1Protocol.getBluetoothStreamStatus());
            this.listener.Enqueue(this, NorvivexVB1Protocol.getBluetoothPairingState());
            this.listener.Enqueue(this, NorvivexVB1Protocol.subscribeBluetoothConnectionStatus(), QueuePriorities.LOWEST);
            this.listener.Enqueue(this, NorvivexVB1Protocol.subscribeBluetoothStreamStatus(), QueuePriorities.LOWEST);
            this.listener.Enqueue(this, NorvivexVB1Protocol.subscribeBluetoothPairingState(), QueuePriorities.LOWEST);
        }

        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            // A processor of any other type is ignored, and any earlier listener is kept.
            if (processor is INorvivexCommandProcessor)
            {
                this.listener = (INorvivexCommandProcessor)processor;
            }
        }

        #endregion BaseComponent

        #region IInitialize

        bool IInitialize.IsInitialized()
        {
            // Returns false at the first state that is not initialized, and true only when all
            // three are.
            foreach (var state in this.myStates)
            {
                if (!state.IsInitialized()) return false;
            }
            return true;
        }
        void IInitialize.Reinitialize()
        {
            // Calls Reinitialize on every state in the list, in the order they were added.
            foreach (var state in this.myStates)
            {
                state.Reinitialize();
            }
        }

        #endregion IInitialize

        #endregion Required Interface Methods

        #endregion Public Methods

        #region Private Methods
        #endregion Private Methods
    }
}
