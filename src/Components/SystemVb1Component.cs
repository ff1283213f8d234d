/*
 * Extends the shared system component with one more tracked value, the GPI mute status, which is
 * held in an analog state and republished as a ushort through OnGpiMuteState. Incoming
 * subscription responses are first checked for the GPI mute command and then passed to the base
 * class for the other system fields. Initialization queues the GPI mute query and subscription
 * ahead of the base requests.
 */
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
    public class SystemVb1Component : SystemAbstractComponent
    {
        /// <summary>
        /// Event is raised when the press state GPI MUTE response is received
        /// </summary>
        public event UshortEventHandler OnGpiMuteState = null;

        /// <summary>
        /// Instance declaration of the GPI MUTE response state component
        /// </summary>
		private AnalogComponentState gpiMuteState = null;

        public SystemVb1Component()
        {
            if (myStates == null)
                myStates = new List<IComponentState>();

            gpiMuteState = new AnalogComponentState();

            gpiMuteState.OnProcessUpdate += new AnalogEventHandler(gpiMuteState_OnProcessUpdate);

            // Adding this state to myStates means IsInitialized also waits for a GPI mute value,
            // and Reinitialize resets it along with the base states.
            myStates.Add(gpiMuteState);
        }
        #region State Process Handlers
        /// <summary>
        /// Process the GPI MUTE response
        /// </summary>
        private void gpiMuteState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnGpiMuteState != null)
                OnGpiMuteState(this, new UshortEventArgs(args.Payload));
        }
        #endregion
        public override void ProcessSubscription(Response response)
        {
            NorvivexDataType bdt = NorvivexDataType.system;
            if (response.Action != NorvivexResponseActionType.subscribed)
            {
                if (response.Data.ContainsKey(bdt))
                {
                    string commandId = response.Data[bdt].ElementAt(0).Key;
                    string payload = response.Data[bdt].ElementAt(0).Value;

                    // The string id is compared with the CommandId through its implicit string
                    // conversion, and only the first entry of the system data is examined.
                    if (commandId == CommandId.System_GpiMuteStatus)
                        gpiMuteState.UpdateState(payload);
                }
            }
            // The base class runs its own subscribed check and command dispatch on the same
            // response, and the GPI mute id matches none of its branches, so no state is updated
            // twice.
            base.ProcessSubscription(response);
        }
        /// <summary>
        /// Prompts component to send query messages for all appropriate values
        /// </summary>
        public override void GetInitialized()
        {
            // The listener must already have been set through UpdateMainProcess, and these two
            // requests are queued before any of the base requests.
            listener.Enqueue(this, NorvivexVB1Protocol.getGpiMute(), QueuePriorities.Standard);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeGpiMute(), QueuePriorities.Low);
            base.GetInitialized();
        }
    }
}
