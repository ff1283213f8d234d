/*
 * Keeps three string values for the wired network link (state, IP and MAC) and re-raises each
 * change as its own public event. Configure registers the component and sets Ready.
 * UpdateMainProcess must supply an INorvivexCommandProcessor before GetInitialized queues the
 * initial reads and subscriptions on it. ProcessSubscription routes incoming network values by
 * command id to one of the three states, and each state's update event is forwarded to the
 * matching public event. The myStates list lets the IInitialize members check and reset all three
 * states together.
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
    public class NetworkVb1Component : INorvivexComponent, IComponent<Request, Response>
    {
        #region events

        /// <summary>
        /// Each event carries the new text in a SerialEventArgs, with this component as sender, and
        /// fires only when the matching state reports an update.
        /// </summary>
        public event SerialEventHandler OnEthernetStateState;
        public event SerialEventHandler OnEthernetIpState;
        public event SerialEventHandler OnEthernetMacState;

        #endregion events

        #region properties
        private bool isReady
        {
            get { return listener != null && Ready; }
        }
        /// <summary>
        /// False from construction until Configure has finished registering the component.
        /// </summary>
        public bool Ready {
            get;
            private set;
        }
        #endregion properties

        #region fields

        /// <summary>
        /// The processor that requests are queued on. It stays null until UpdateMainProcess
        /// receives an INorvivexCommandProcessor, so GetInitialized must not run before then.
        /// </summary>
        private INorvivexCommandProcessor listener = null;

        /// <summary>
        /// A state counts toward IsInitialized and is reset by Reinitialize only if it is added to
        /// this list.
        /// </summary>
        private List<IComponentState> myStates = null;

        private StringComponentState ethernetStateState = null;
        private StringComponentState ethernetIpState = null;
        private StringComponentState ethernetMacState = null;

        #endregion

        public NetworkVb1Component()
        {
            if(myStates==null)myStates = new List<IComponentState>();

            ethernetStateState = new StringComponentState();
            ethernetIpState = new StringComponentState();
            ethernetMacState = new StringComponentState();

            // This wiring is what turns a stored state update into a public event; a state left
            // unwired here would change without notifying anyone.
            ethernetStateState.OnProcessUpdate += new StringEventHandler(ethernetStateState_OnProcessUpdate);
            ethernetIpState.OnProcessUpdate += new StringEventHandler(ethernetIpState_OnProcessUpdate);
            ethernetMacState.OnProcessUpdate += new StringEventHandler(ethernetMacState_OnProcessUpdate);

            myStates.Add(ethernetStateState);
			myStates.Add(ethernetIpState);
			myStates.Add(ethernetMacState);

            Ready = false;
        }

        #region event handlers

        private void ethernetStateState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            // The null check skips raising the event when nobody has subscribed; the same pattern
            // is used in the two handlers below.
            if (OnEthernetStateState != null)
                OnEthernetStateState(this, new GalraRel.EventArguments.SerialEventArgs(args.Payload));
        }
        private void ethernetIpState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnEthernetIpState != null)
                OnEthernetIpState(this, new GalraRel.EventArguments.SerialEventArgs(args.Payload));
        }
        private void ethernetMacState_OnProcessUpdate(object sender, StringEventArgs args)
        {
            if (OnEthernetMacState != null)
                OnEthernetMacState(this, new GalraRel.EventArguments.SerialEventArgs(args.Payload));
        }

        #endregion event handlers

        public void Configure(ushort CommandProcessorId)
        {
            // Id is taken from the Registrar before Register is called, so the component is
            // registered with its id already set. Ready turns true only after both steps.
            this.CommandProcessorId = CommandProcessorId;
            Id = Registrar.GetNextComponentId(this);
            Registrar.Register(this);
            Ready = true;
        }

        #region IComponent<Request, Response> members

        void IComponent<Request, Response>.ProcessSubscription(Response response)
        {
            NorvivexDataType dataFlag = NorvivexDataType.network;

            // Responses whose action is subscribed are skipped, and so are responses that hold no
            // network data.
            if ((response.Action != NorvivexResponseActionType.subscribed) &&
                (response.Data.ContainsKey(dataFlag)))
            {
                // Only the first entry under the network flag is read, so any further entries are
                // ignored. An empty collection under the flag would make ElementAt(0) throw. For
                // example, a first entry keyed CommandId.Network_Ip with value v sends v to
                // ethernetIpState.
                string id = response.Data[dataFlag].ElementAt(0).Key,
                        value = response.Data[dataFlag].ElementAt(0).Value;

                /// ethernetStateState process update
                if (id == CommandId.Network_State)
                {
                    // An id that matches none of the three command ids leaves every state
                    // unchanged.
                    ethernetStateState.UpdateState(value);
                }
                /// ethernetIpState process update
                else if (id == CommandId.Network_Ip)
                {
                    ethernetIpState.UpdateState(value);
                }
                /// ethernetMacState process update
                else if (id == CommandId.Network_Mac)
                {
                    ethernetMacState.UpdateState(value);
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
		    // The listener must already be set, because a null listener makes this first Enqueue
		    // throw. The three reads are queued without a priority argument, then the state and IP
		    // subscriptions at Low priority. MAC is only read and never subscribed to.
		    listener.Enqueue(this, NorvivexVB1Protocol.getEthernetState());
		    listener.Enqueue(this, NorvivexVB1Protocol.getEthernetIp());
		    listener.Enqueue(this, NorvivexVB1Protocol.getEthernetMac());
		    listener.Enqueue(this, NorvivexVB1Protocol.subscribeEthernetState(), QueuePriorities.Low);
		    listener.Enqueue(this, NorvivexVB1Protocol.subscribeEthernetIp(), QueuePriorities.Low);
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
            // The loop returns false at the first uninitialized state, so the result is true only
            // when all three states report initialized.
            foreach (IComponentState state in myStates)
            {
                if (!state.IsInitialized()) { return false; }
            }
            return true;
        }

        void IInitialize.Reinitialize()
        {
            foreach (IComponentState state in myStates)
            {
                // Only the states are reset; no requests are queued here.
                state.Reinitialize();
            }
        }

        #endregion
    }
}
