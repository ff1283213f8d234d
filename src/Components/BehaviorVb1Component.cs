/*
 * Adds a third analog state to the Bluetooth behavior component for the HDMI enabled setting. It
 * follows the same pattern: a toggle queues a set command, subscription data is routed into the
 * state, and the state's update is re-raised as a ushort event. Its HDMI handling runs before the
 * base class handling in both ProcessSubscription and GetInitialized.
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
    public class BehaviorVb1Component : BehaviorAbstractComponent
    {
        public event UshortEventHandler OnHdmiEnabledState;

        private AnalogComponentState hdmiEnabledState = null;

        /// <summary>
        /// Runs after the base constructor, so the HDMI state becomes the third entry of myStates,
        /// behind the two Bluetooth states, and the base initialization checks include it.
        /// </summary>
        public BehaviorVb1Component() : base()
        {
            if (myStates == null)
                myStates = new List<IComponentState>();
            
            hdmiEnabledState = new AnalogComponentState();

            hdmiEnabledState.OnProcessUpdate += hdmiEnabledState_OnProcessUpdate;

            myStates.Add(hdmiEnabledState);
        }

        private void hdmiEnabledState_OnProcessUpdate(object sender, AnalogEventArgs args)
        {
            if (OnHdmiEnabledState != null)
                OnHdmiEnabledState(this, new UshortEventArgs(args.Payload));
        }

        /// <summary>
        /// A State of 1 queues setHdmiEnabled(0), and any other value queues setHdmiEnabled(1);
        /// nothing is sent while isReady is false.
        /// </summary>
        public void HdmiDlEnable()
        {
            if (isReady)
            {
                if (hdmiEnabledState.State == 1)
                    listener.Enqueue(this, NorvivexVB1Protocol.setHdmiEnabled(0), QueuePriorities.NORMAL);
                else
                    listener.Enqueue(this, NorvivexVB1Protocol.setHdmiEnabled(1), QueuePriorities.NORMAL);
            }
        }

        public override void ProcessSubscription(Response response)
        {
            NorvivexDataType type = NorvivexDataType.behavior;

            if (response.Action != NorvivexResponseActionType.subscribed &&
                response.Data.ContainsKey(type))
            {

                string dataItem = response.Data[type].ElementAt(0).Key;
                string data = response.Data[type].ElementAt(0).Value;

                if (dataItem == CommandId.Behavior_HdmiEnabled &&
                    hdmiEnabledState != null)
                {
                    hdmiEnabledState.UpdateState(data);
                }
            }

            // Runs for every response, so a Bluetooth item, which fails the HDMI check above,
            // still reaches its state through the base class.
            base.ProcessSubscription(response);
        }

        public override void GetInitialized()
        {
            // The HDMI get and subscribe are queued before the base class's Bluetooth requests.
            listener.Enqueue(this, NorvivexVB1Protocol.getHdmiEnabled(), QueuePriorities.NORMAL);
            listener.Enqueue(this, NorvivexVB1Protocol.subscribeHdmiEnabled(), QueuePriorities.HIGH);
            base.GetInitialized();
        }
    }
}
