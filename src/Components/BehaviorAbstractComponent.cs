/*
 * Tracks a device's Bluetooth enabled and Bluetooth button enabled settings as two analog states
 * and re-raises their updates as ushort events. UpdateMainProcess supplies the command processor
 * and Configure registers the component, and the toggle methods queue set commands only once both
 * have happened. GetInitialized queues reads and subscriptions, and incoming data flows through
 * ProcessSubscription into the state objects. Subclasses add their own states to the shared
 * myStates list, so the initialization checks cover those states too.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CCI.SimplSharp.Library.Components;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.EventArguments;
using CCI.SimplSharp.Library.Components.Registration;
using CCI.SimplSharp.Library.Components.States;
using GalraRel.EventArguments;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;

namespace GalraRel.Components
{
    public abstract class BehaviorAbstractComponent : INorvivexComponent
    {
        public event UshortEventHandler OnBluetoothEnabledState;
        public event UshortEventHandler OnBluetoothButtonEnabledState;


        /// <summary>
        /// Set only through UpdateMainProcess and null until a matching processor arrives;
        /// GetInitialized needs it set first.
        /// </summary>
        public INorvivexCommandProcessor listener
        {
            get;
            private set;
        }

        /// <summary>
        /// True only after UpdateMainProcess has stored a processor and Configure has run; until
        /// then the toggle methods do nothing.
        /// </summary>
        public bool isReady
        {
            get { return listener != null && Ready; }
        }

        public bool Ready
        {
            get;
            private set;
        }

        public List<IComponentState> myStates
        {
            get;
            set;
        }
        private AnalogComponentState bluetoothEnabledState = null;
        private AnalogComponentState bluetoothButtonEnabledState = null;


        /// <summary>
        /// Each state's update event is wired before the state is added, and a subclass constructor
        /// running after this finds the two Bluetooth states already at the front of myStates.
        /// </summary>
        public BehaviorAbstractComponent()
        {
            if (myStates == null)
                myStates = new List<IComponentState>();


            bluetoothEnabledState = new AnalogComponentState();
            bluetoothButtonEnabledState = new AnalogComponentState();

            bluetoothEnabledState.OnProcessUpdate += bluetoothEnabledState_OnProcessUpdate;
            bluetoothButtonEnabledState.OnProcessUpdate += bluetoothButtonEnabledState_OnProcessUpdate;

            
            myStates.Add(bluetoothEnabledState);
            myStates.Add(bluetoothButtonEnabledState);
            Ready = false;
        }

        private void bluetoothEnabledState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnBluetoothEnabledState != null)
            {
                OnBluetoothEnabledState(this, new UshortEventArgs(args.Payload));
            }
        }
        private void bluetoothButtonEnabledState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnBluetoothButtonEnabledState != null)
                OnBluetoothButtonEnabledState(this, new UshortEventArgs(args.Payload));
        }


        #region listener

        /// <summary>
        /// The processor id is stored and an Id fetched from the Registrar before registering, and
        /// Ready is set last so isReady cannot turn true before registration.
        /// </summary>
        public void Configure(ushort CommandProcessorId)
        {
            this.CommandProcessorId = CommandProcessorId;

            Id = Registrar.GetNextComponentId(this);

            Registrar.Register(this);

            Ready = true;
        }
        #endregion
        /// <summary>
        /// Toggles rather than sets: a State of 1 queues setBluetoothEnabled(0), and any other
        /// value, such as 0, queues setBluetoothEnabled(1). The local state is not changed here;
        /// ProcessSubscription updates it.
        /// </summary>
        public void BluetoothEnable()
        {
            if (isReady)
            {
                if (bluetoothEnabledState.State == 1)
                    listener.Enqueue(this, NorvivexVB1Protocol.setBluetoothEnabled(0), QueuePriorities.NORMAL);
                else
                    listener.Enqueue(this, NorvivexVB1Protocol.setBluetoothEnabled(1), QueuePriorities.NORMAL);
            }
        }

        /// <summary>
        /// Same toggle for the button setting: a State of 1 sends 0, and any other value sends 1.
        /// </summary>
        public void BluetoothButtonEnable()
        {
            if (isReady)
            {
                if (bluetoothButtonEnabledState.State == 1)
                    listener.Enqueue(this, NorvivexVB1Protocol.setBluetoothButtonEnabled(0), QueuePriorities.NORMAL);
                else
                    listener.Enqueue(this, NorvivexVB1Protocol.setBluetoothButtonEnabled(1), QueuePriorities.NORMAL);
            }
        }


        /// <summary>
        /// Skips responses whose action is subscribed and responses without behavior data. It reads
        /// only the first key/value pair of the behavior data, whose key chooses which state gets
        /// the raw string; unknown keys are ignored. BehaviorVb1Component calls this after its HDMI
        /// check.
        /// </summary>
        public virtual void ProcessSubscription(Response response)
        {
            NorvivexDataType type = NorvivexDataType.behavior;

            if (response.Action != NorvivexResponseActionType.subscribed &&
                response.Data.ContainsKey(type))
            {

                string dataItem = response.Data[type].ElementAt(0).Key;
                string data = response.Data[type].ElementAt(0).Value;

                if (dataItem == CommandId.Behavior_BluetoothEnabled)
                {
                    bluetoothEnabledState.UpdateState(data);
                }
                else if (dataItem == CommandId.Behavior_BluetoothButtonEnabled)
                {
                    bluetoothButtonEnabledState.UpdateState(data);
                }
            }
        }

        #region IComponent

        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            get { return listener; }
        }

        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
        {
        }

        #endregion

        #region IRegisterableComponent
        /// <summary>
        /// Contains this component's id
        /// </summary>
        public ushort Id
        {
            get;
            private set;
        }

        /// <summary>
        /// Contains the id of the Command Processor this component 
        /// uses for sending/receiving serial data
        /// </summary>
        public ushort CommandProcessorId
        {
            get;
            private set;
        }
        #endregion


        /// <summary>
        /// Does not check isReady. The reads go in at NORMAL priority and the subscriptions at
        /// HIGH, so the processor's queue decides which is sent first.
        /// </summary>
        public virtual void GetInitialized()
        {            
            listener.Enqueue(this, NorvivexVB1Protocol.getBluetoothEnabled(), QueuePriorities.NORMAL);
            listener.Enqueue(this, NorvivexVB1Protocol.getBluetoothButtonEnabled(), QueuePriorities.NORMAL);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeBluetoothEnabled(), QueuePriorities.HIGH);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeBluetoothButtonEnabled(), QueuePriorities.HIGH);            
        }

        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            // A processor of any other type leaves the current listener unchanged.
            if (processor is INorvivexCommandProcessor)
            {
                listener = (INorvivexCommandProcessor)processor;
            }
        }

        /// <summary>
        /// True only when every state, including those added by subclasses, reports initialized.
        /// </summary>
        bool IInitialize.IsInitialized()
        {
            foreach (IComponentState state in myStates)
            {
                if (!state.IsInitialized())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Resets the states only and queues nothing, so re-reading values is left to
        /// GetInitialized.
        /// </summary>
        void IInitialize.Reinitialize()
        {
            foreach (IComponentState state in myStates)
            {
                state.Reinitialize();
            }
        }


    }
}
