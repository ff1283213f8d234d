/*
 * Tracks two USB values from the device, connection status and call status, and relays each change
 * as its own ushort event. The component sends no commands of its own. It queues reads and
 * subscriptions through a command processor received in UpdateMainProcess. Incoming data is routed
 * by command id in ProcessSubscription into one of two analog states, and each state's update
 * handler raises the matching public event. The initialization methods loop over both states
 * through myStates.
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
    public class UsbComponent : INorvivexComponent
    {
        #region Delegates
        #endregion

        #region Events

        /// <summary>
        /// Each event fires with the payload of its own state and is skipped while no handler is
        /// attached.
        /// </summary>
        public event UshortEventHandler OnUsbConnectionStatusState;
        public event UshortEventHandler OnUsbCallStatusState;

        #endregion

        #region Properties

        private bool isReady
        {
            // True only after both UpdateMainProcess has supplied a processor and Configure has
            // run. No method in this class reads it.
            get { return listener != null && Ready; }
        }

        public bool Ready { get; private set; }

        #endregion

        #region Variables
        INorvivexCommandProcessor listener = null;

        /// <summary>
        /// Lists both USB states so that IsInitialized and Reinitialize treat them together.
        /// </summary>
        List<IComponentState> myStates = null;
        AnalogComponentState usbConnectionStatusState = null;
        AnalogComponentState usbCallStatusState = null;

        #endregion

        #region Constructor
        public UsbComponent()
        {
            myStates = new List<IComponentState>();

            usbConnectionStatusState = new AnalogComponentState();
            usbCallStatusState = new AnalogComponentState();

            // Each state has its own handler, so an update to one status never raises the other
            // status's event.
            usbConnectionStatusState.OnProcessUpdate += new AnalogEventHandler(usbConnectionStatusState_OnProcessUpdate);
            usbCallStatusState.OnProcessUpdate += new AnalogEventHandler(usbCallStatusState_OnProcessUpdate);

            myStates.Add(usbConnectionStatusState);
            myStates.Add(usbCallStatusState);

            Ready = false;
        }

        void usbConnectionStatusState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnUsbConnectionStatusState != null)
            {
                OnUsbConnectionStatusState(this, new UshortEventArgs(args.Payload));
            }
        }

        void usbCallStatusState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnUsbCallStatusState != null)
            {
                OnUsbCallStatusState(this, new UshortEventArgs(args.Payload));
            }
        }
        #endregion

        #region Public Methods
        public void Configure(ushort CommandProcessorId)
        {
            this.CommandProcessorId = CommandProcessorId;

            // CommandProcessorId is assigned first, and Ready becomes true only after the
            // Registrar has taken the component.
            this.Id = Registrar.GetNextComponentId(this);
            Registrar.Register(this);

            Ready = true;
        }

        #region INorvivexComponent Members
        void IComponent<Request, Response>.ProcessSubscription(Response response)
        {
            NorvivexDataType type = NorvivexDataType.usb;

            // Responses marked subscribed are skipped, as are responses without USB data; only the
            // first entry under the USB key is examined.
            if (response.Action != NorvivexResponseActionType.subscribed && response.Data.ContainsKey(type))
            {
                string cmd = response.Data[type].ElementAt(0).Key;
                string val = response.Data[type].ElementAt(0).Value;

                // The command id chooses which state receives the value; entries with any other id
                // are ignored.
                if (cmd == GalraRel.Protocol_Support.CommandId.USB_ConnectionStatus)
                {
                    usbConnectionStatusState.UpdateState(val);
                }
                else if (cmd == GalraRel.Protocol_Support.CommandId.USB_CallStatus)
                {
                    usbCallStatusState.UpdateState(val);
                }
            }
        }

        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            get { return listener; }
        }

        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
        {
        }

        public ushort Id { get; private set; }
        public ushort CommandProcessorId { get; private set; }

        void IComponent.GetInitialized()
        {
            // Runs without an isReady check, so listener must already be set. Both current values
            // are requested at MEDIUM priority, and both change subscriptions at HIGH.
            listener.Enqueue(this, NorvivexVB1Protocol.getUsbConnectionStatus(), QueuePriorities.MEDIUM);
            listener.Enqueue(this, NorvivexVB1Protocol.getUsbCallStatus(), QueuePriorities.MEDIUM);

            listener.Enqueue(this, NorvivexVB1Protocol.subscribeUsbConnectionStatus(), QueuePriorities.HIGH);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeUsbCallStatus(), QueuePriorities.HIGH);
        }

        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            // Any other processor type is ignored, leaving listener unchanged and possibly null.
            if (processor is INorvivexCommandProcessor)
            {
                listener = (INorvivexCommandProcessor)processor;
            }
        }

        /// <summary>
        /// True only when both USB states in myStates are initialized.
        /// </summary>
        bool IInitialize.IsInitialized()
        {
            foreach (IComponentState state in myStates)
            {
                // Returns at the first state that is not ready, so call status is checked only
                // after connection status passes.
                if (!state.IsInitialized())
                {
                    return false;
                }
            }

            return true;
        }

        void IInitialize.Reinitialize()
        {
            // Resets both stored states but sends nothing; new values arrive only after fresh
            // reads or subscription data.
            foreach (IComponentState state in myStates)
            {
                state.Reinitialize();
            }
        }        
      #endregion
      #endregion
    }    
}
