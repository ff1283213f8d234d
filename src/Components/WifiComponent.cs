/*
 * Keeps the wireless link's state, IP and MAC as three string states and re-raises each change
 * through its own public event. Configure registers the component and marks it Ready.
 * UpdateMainProcess must hand it an INorvivexCommandProcessor before GetInitialized queues the
 * reads and subscriptions on that processor. ProcessSubscription sends each wifi value to the
 * state whose command id matches, and that state's update event reaches the matching public event.
 * myStates drives the IInitialize checks and resets.
 */
#region directives
using System.Collections.Generic;
using System.Linq;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.Registration;
using CCI.SimplSharp.Library.Components.States;
using CCI.SimplSharp.Library.Components.EventArguments;
using GalraRel.EventArguments;
using GalraRel.Protocol_Support;
using GalraRel.Interfaces;
#endregion

namespace GalraRel.Components
{
    public class WifiComponent : INorvivexComponent, IComponent<Request, Response>
    {
        #region events

        /// <summary>
        /// Each event fires only when its state reports an update, and passes the new text in a
        /// SerialEventArgs with this component as sender.
        /// </summary>
        public event SerialEventHandler OnWifiStateState;
        public event SerialEventHandler OnWifiIpState;
        public event SerialEventHandler OnWifiMacState;

        #endregion events

        #region properties
        private bool isReady
        {
            get { return listener != null && Ready; }
        }
        /// <summary>
        /// False until Configure has obtained an id and registered the component.
        /// </summary>
        public bool Ready {
            get;
            private set;
        }
        #endregion properties

        #region fields

        /// <summary>
        /// Null until UpdateMainProcess receives an INorvivexCommandProcessor. GetInitialized
        /// dereferences it, so it must be set first.
        /// </summary>
        private INorvivexCommandProcessor listener = null;

        /// <summary>
        /// IsInitialized and Reinitialize look only at the states held here, so any new state must
        /// be added to this list.
        /// </summary>
        private List<IComponentState> myStates = null;

        private StringComponentState wifiStateState = null;
        private StringComponentState wifiIpState = null;
        private StringComponentState wifiMacState = null;

        #endregion

        public WifiComponent()
        {
            myStates = new List<IComponentState>();

            wifiStateState = new StringComponentState();
            wifiIpState = new StringComponentState();
            wifiMacState = new StringComponentState();

            // Subscribing these handlers links each stored state to its public event; without
            // this, updates would be kept but never announced.
            wifiStateState.OnProcessUpdate += new StringEventHandler(wifiStateState_OnProcessUpdate);
            wifiIpState.OnProcessUpdate += new StringEventHandler(wifiIpState_OnProcessUpdate);
            wifiMacState.OnProcessUpdate += new StringEventHandler(wifiMacState_OnProcessUpdate);

            myStates.Add(wifiStateState);
			myStates.Add(wifiIpState);
			myStates.Add(wifiMacState);

            Ready = false;
        }

        #region event handlers

        private void wifiStateState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            // Skips raising when there are no subscribers; the two handlers below do the same for
            // IP and MAC.
            if (OnWifiStateState != null)
                OnWifiStateState(this, new GalraRel.EventArguments.SerialEventArgs(args.Payload));
        }
        private void wifiIpState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnWifiIpState != null)
                OnWifiIpState(this, new GalraRel.EventArguments.SerialEventArgs(args.Payload));
        }
        private void wifiMacState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnWifiMacState != null)
                OnWifiMacState(this, new GalraRel.EventArguments.SerialEventArgs(args.Payload));
        }

        #endregion event handlers

        public void Configure(ushort CommandProcessorId)
        {
            this.CommandProcessorId = CommandProcessorId;
            // The id is obtained before Register so registration sees a set Id, and Ready becomes
            // true last.
            Id = Registrar.GetNextComponentId(this);
            Registrar.Register(this);
            Ready = true;
        }

        #region IComponent<Request, Response> members

        void IComponent<Request, Response>.ProcessSubscription(Response response)
        {
            NorvivexDataType dataFlag = NorvivexDataType.wifi;

            // Both subscribed-action responses and responses without wifi data are skipped.
            if ((response.Action != NorvivexResponseActionType.subscribed) &&
                (response.Data.ContainsKey(dataFlag)))
            {
                // Only the first entry stored under the wifi flag is used, and ElementAt(0) throws
                // if that collection is empty. For example, a first entry keyed CommandId.Wifi_Mac
                // with value m updates wifiMacState to m.
                string id = response.Data[dataFlag].ElementAt(0).Key,
                        value = response.Data[dataFlag].ElementAt(0).Value;

                /// wifiStateState process update
                if (id == CommandId.Wifi_State)
                {
                    // Ids other than the three wifi command ids fall through without changing any
                    // state.
                    wifiStateState.UpdateState(value);
                }
                /// wifiIpState process update
                else if (id == CommandId.Wifi_Ip)
                {
                    wifiIpState.UpdateState(value);
                }
                /// wifiMacState process update
                else if (id == CommandId.Wifi_Mac)
                {
                    wifiMacState.UpdateState(value);
                }
            }
        }

        /// <summary>
        /// Null until UpdateMainProcess has supplied an INorvivexCommandProcessor.
        /// </summary>
        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            get { return listener; }
        }

        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
        {
        }

        public ushort Id { get; private set; }
        public ushort CommandProcessorId { get; private set; }
        #endregion

        #region IComponent members

        void IComponent.GetInitialized()
        {
		    // With listener still null this first Enqueue throws. The state, IP and MAC reads are
		    // queued without a priority argument, then the state and IP subscriptions at Low
		    // priority. MAC gets no subscription.
		    listener.Enqueue(this, NorvivexVB1Protocol.getWifiState());
		    listener.Enqueue(this, NorvivexVB1Protocol.getWifiIp());
		    listener.Enqueue(this, NorvivexVB1Protocol.getWifiMac());
		    listener.Enqueue(this, NorvivexVB1Protocol.subscribeWifiState(), QueuePriorities.Low);
		    listener.Enqueue(this, NorvivexVB1Protocol.subscribeWifiIp(), QueuePriorities.Low);
        }

        /// <summary>
        /// A processor that is not an INorvivexCommandProcessor is ignored, and any earlier
        /// listener is kept.
        /// </summary>
        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            if (processor is INorvivexCommandProcessor)
            {
                listener = (INorvivexCommandProcessor)processor;
            }
        }

        #endregion
        #region IInitialize members

        bool IInitialize.IsInitialized()
        {
            // Returns false as soon as one state is not initialized; only when all three pass is
            // the result true.
            foreach (IComponentState state in myStates)
            {
                if (!state.IsInitialized()) { return false; }
            }
            return true;
        }

        void IInitialize.Reinitialize()
        {
            // Each state is reset in turn; nothing is requested from the device here.
            foreach (IComponentState state in myStates)
            {
                state.Reinitialize();
            }
        }

        #endregion
    }
}
