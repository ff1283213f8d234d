/*
 * Wraps the device's autoframing setting behind on, off and toggle calls and a ushort change
 * event. Commands go onto a command processor received through UpdateMainProcess, and they are
 * sent only once Configure has also run. Values from the device arrive through ProcessSubscription
 * and are stored in one analog state. That state's update event is relayed as OnAutoframingState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraRel.Interfaces;
using CCI.SimplSharp.Library.Components.Registration;
using GalraRel.Protocol_Support;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.States;
using GalraRel.EventArguments;
using CCI.SimplSharp.Library.Components.EventArguments;

namespace GalraRel.Components
{
    public class AutoframingComponent : INorvivexComponent
    {
        #region Delegates
        #endregion

        #region Events

        /// <summary>
        /// Raised with the stored payload each time the autoframing value is updated; nothing is
        /// raised while no handler is attached.
        /// </summary>
        public event UshortEventHandler OnAutoframingState;

        #endregion

        #region Properties

        private bool isReady
        {
            // Needs both a processor and a finished Configure; the command methods check this and
            // silently send nothing when it is false.
            get { return listener != null && Ready; }
        }

        public bool Ready { get; private set; }

        #endregion

        #region Variables
        INorvivexCommandProcessor listener = null;

        List<IComponentState> myStates = null;
        AnalogComponentState autoframeState = null;

        #endregion

        #region Constructor
        public AutoframingComponent()
        {
            myStates = new List<IComponentState>();

            autoframeState = new AnalogComponentState();
            
            myStates.Add(autoframeState);

            // Attached once here, so every update of the state reaches OnAutoframingState,
            // whatever caused it.
            autoframeState.OnProcessUpdate += new AnalogEventHandler(autoframeState_OnProcessUpdate);

            Ready = false;
        }

        void autoframeState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnAutoframingState != null)
            {
                OnAutoframingState(this, new UshortEventArgs(args.Payload));
            }
        }
        #endregion

        #region Public Methods
        public void Configure(ushort CommandProcessorId)
        {
            this.CommandProcessorId = CommandProcessorId;

            // CommandProcessorId is already set before registration, and Ready turns true only
            // after the Registrar has taken the component.
            this.Id = Registrar.GetNextComponentId(this);
            Registrar.Register(this);

            Ready = true;
        }

        public void AutoframeOn()
        {
            if (isReady) listener.Enqueue(this, NorvivexVB1Protocol.setAutoframing(1), QueuePriorities.MEDIUM);
        }

        public void AutoframeOff()
        {
            if (isReady) listener.Enqueue(this, NorvivexVB1Protocol.setAutoframing(0), QueuePriorities.MEDIUM);
        }

        public void AutoframeToggle()
        {
            if (isReady)
            {
                // Decides from the cached value rather than a fresh read: only a stored 1 sends 0,
                // and any other value, including one never received, sends 1.
                if (autoframeState.State == 1)
                {
                    listener.Enqueue(this, NorvivexVB1Protocol.setAutoframing(0), QueuePriorities.MEDIUM);
                }
                else
                {
                    listener.Enqueue(this, NorvivexVB1Protocol.setAutoframing(1), QueuePriorities.MEDIUM);
                }
            }
        }

        #region INorvivexComponent Members
        void IComponent<Request, Response>.ProcessSubscription(Response response)
        {
            NorvivexDataType type = NorvivexDataType.autoframing;

            // Skips responses whose action is subscribed and responses without autoframing data;
            // for the rest, only the first entry is read.
            if (response.Action != NorvivexResponseActionType.subscribed && response.Data.ContainsKey(type))
            {
                string cmd = response.Data[type].ElementAt(0).Key;
                string val = response.Data[type].ElementAt(0).Value;

                if (cmd == GalraRel.Protocol_Support.CommandId.Autoframing_State)
                {
                    autoframeState.UpdateState(val);
                }
            }
        }

        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            get { return listener; }
        }

        /// <summary>
        /// Left empty: values reach this component only through ProcessSubscription.
        /// </summary>
        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
        {
        }

        public ushort Id { get; private set; }
        public ushort CommandProcessorId { get; private set; }

        void IComponent.GetInitialized()
        {
            // Uses listener without the isReady check, so UpdateMainProcess must have supplied a
            // processor first. The current value is requested at MEDIUM priority and the change
            // subscription at HIGH.
            listener.Enqueue(this, NorvivexVB1Protocol.getAutoframing(), QueuePriorities.MEDIUM);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeAutoframing(), QueuePriorities.HIGH);
        }

        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            // Processors of any other type are ignored, and listener keeps its previous value,
            // which may still be null.
            if (processor is INorvivexCommandProcessor)
            {
                listener = (INorvivexCommandProcessor)processor;
            }
        }

        bool IInitialize.IsInitialized()
        {
            // True only when every tracked state reports initialized; here that is autoframeState
            // alone.
            foreach (IComponentState state in myStates)
            {
                if (!state.IsInitialized())
                {
                    return false;
                }
            }

            return true;
        }

        void IInitialize.Reinitialize()
        {
            // Only resets the stored state and queues no new requests to the device.
            foreach (IComponentState state in myStates)
            {
                state.Reinitialize();
            }
        }

        #endregion
        #endregion

    }
}
