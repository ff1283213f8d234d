/*
 * Wraps a device's audio controls behind a command processor. Public calls build requests through
 * NorvivexVB1Protocol and queue them on the processor. Subscription pushes come back through
 * ProcessSubscription into three AnalogComponentState objects, whose updates are raised again as
 * this class's events. Configure must run, and UpdateMainProcess must supply a matching processor,
 * before the control methods send anything. GetInitialized queues a read of each value, then a
 * subscription to each. Volume ramping holds one request in repeatCommand and resends it from a
 * timer until LoudspeakerVolumeStop clears both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CCI.SimplSharp.Library.Components;
using CCI.SimplSharp.Library.Components.Common;
using GalraRel.EventArguments;
using CCI.SimplSharp.Library.Components.Registration;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;
using CCI.SimplSharp.Library.Components.States;
using Crestron.SimplSharp;

namespace GalraRel.Components
{
    public class AudioComponent : INorvivexComponent, IInitialize
    {
        #region Event Handlers
        /// <summary>
        /// Each of these events carries the payload of its state object when that state reports an
        /// update; nothing is raised while an event has no subscriber.
        /// </summary>
        public event UshortEventHandler OnLoudspeakerMuteState;
        public event UInt16EventHandler OnLoudseakerLevelState;
        public event UshortEventHandler OnMicrophoneMuteState;
        #endregion

        #region Container state variables

        AnalogComponentState loudspeakerMuteState; //!0 = yes
        AnalogComponentState loudspeakerLevelState;
        AnalogComponentState microphoneMuteState;

        public bool Ready { get; private set; }

        /// <summary>
        /// Gates each public send method: it needs Configure to have set Ready and
        /// UpdateMainProcess to have supplied a listener.
        /// </summary>
        private bool isReady
        {
            get { return listener != null && Ready; }
        }
        #endregion

        #region Initialize the component
        INorvivexCommandProcessor listener = null;
        private CTimer repeatTimer = null;
        private Request repeatCommand = null;
        /// <summary>
        /// Holds the three state objects so IsInitialized and Reinitialize can walk them together;
        /// a state left out of this list is not covered by either.
        /// </summary>
        List<IComponentState> myStates = null;
        public AudioComponent()
        {
            myStates = new List<IComponentState>();
            loudspeakerMuteState = new AnalogComponentState();
            loudspeakerLevelState = new AnalogComponentState();
            microphoneMuteState = new AnalogComponentState();

            // Subscribed once per instance, so each state object's update reaches the matching
            // public event through the handlers below.
            this.loudspeakerMuteState.OnProcessUpdate += new CCI.SimplSharp.Library.Components.EventArguments.AnalogEventHandler(loudspeakerMuteState_OnProcessUpdate);
            this.loudspeakerLevelState.OnProcessUpdate += new CCI.SimplSharp.Library.Components.EventArguments.AnalogEventHandler(loudspeakerLevelState_OnProcessUpdate);
            this.microphoneMuteState.OnProcessUpdate += new CCI.SimplSharp.Library.Components.EventArguments.AnalogEventHandler(microphoneMuteState_OnProcessUpdate);

            myStates.Add(loudspeakerMuteState);
            myStates.Add(loudspeakerLevelState);
            myStates.Add(microphoneMuteState);

            Ready = false;
        }


        #region Event Handlers

        /// <summary>
        /// Copies the state payload into the library's own event-args type; the level and
        /// microphone handlers follow the same pattern.
        /// </summary>
        void loudspeakerMuteState_OnProcessUpdate(object sender, CCI.SimplSharp.Library.Components.EventArguments.AnalogEventArgs args)
        {
            if (this.OnLoudspeakerMuteState != null)
            {
                this.OnLoudspeakerMuteState(this, new GalraRel.EventArguments.UshortEventArgs(args.Payload));
            }
        }
        void loudspeakerLevelState_OnProcessUpdate(object sender, CCI.SimplSharp.Library.Components.EventArguments.AnalogEventArgs args)
        {
            if (this.OnLoudseakerLevelState != null)
            {
                this.OnLoudseakerLevelState(this, new GalraRel.EventArguments.UInt16EventArgs(args.Payload));
            }
        }
        void microphoneMuteState_OnProcessUpdate(object sender, CCI.SimplSharp.Library.Components.EventArguments.AnalogEventArgs args)
        {
            if (this.OnMicrophoneMuteState != null)
            {
                this.OnMicrophoneMuteState(this, new GalraRel.EventArguments.UshortEventArgs(args.Payload));
            }
        }
        #endregion

        #region TIMER


        private void repeatTimerStart()
        {
            if (repeatTimer == null)
            {
                // A due time of 0 makes the first send immediate, and it then repeats every 400
                // ms. An existing timer is left running, so calling Down while Up is ramping only
                // swaps repeatCommand.
                repeatTimer = new CTimer(onRepeatTimerElapsed, null, 0, 400);

            }
        }
        private void repeatTimerStop()
        {
            if (repeatTimer != null)
            {
                // Stopping, disposing and nulling lets the next Up or Down build a fresh timer,
                // since repeatTimerStart only creates one when the field is null.
                repeatTimer.Stop();
                repeatTimer.Dispose();
                repeatTimer = null;
            }
        }
        private void onRepeatTimerElapsed(object sender)
        {

            // A tick that overlaps LoudspeakerVolumeStop can find repeatCommand already cleared,
            // and then sends nothing. The field is read once, so a stop between check and send
            // cannot queue null.
            Request command = repeatCommand;
            if (command != null)
                listener.Enqueue(this, command, QueuePriorities.Low);
        }

        #endregion



        /// <summary>
        /// Stores the processor id as given, takes a component id from Registrar and registers this
        /// instance; Ready turns true only after that.
        /// </summary>
        public void Configure(ushort CommandProcessorId)
        {
            this.CommandProcessorId = CommandProcessorId;
            this.Id = Registrar.GetNextComponentId(this);
            Registrar.Register(this);

            Ready = true;
        }

        #region Public methods

        public void LoudspeakerVolumeUp()
        {
            if (isReady)
            {
                // The command is set before the timer starts, so the immediate first tick already
                // sends this direction.
                this.repeatCommand = NorvivexVB1Protocol.postLoudspeakerVolumeUp();
                repeatTimerStart();
            }
        }

        public void LoudspeakerVolumeStop()
        {
            // There is no ready check here, so a ramp can be ended in any state.
            repeatTimerStop();
            repeatCommand = null;
        }

        public void LoudspeakerVolumeDown()
        {
            if (isReady)
            {
                this.repeatCommand = NorvivexVB1Protocol.postLoudspeakerVolumeDown();
                repeatTimerStart();
            }
        }

        public void LoudspeakerVolumeDiscrete(ushort volume)
        {
            if (isReady)
            {
                // Only 0 through 100 are sent; a larger value is dropped without notice.
                if (volume >= 0 && volume <= 100)
                {
                    this.listener.Enqueue(this, NorvivexVB1Protocol.setLoudspeakerVolumeDiscrete(volume), QueuePriorities.Low);
                }
            }
        }

        /// <summary>
        /// On and off send the explicit values 1 and 0, while toggle uses a separate post request.
        /// </summary>
        public void LoudspeakerMuteOn()
        {
            if (isReady)
                this.listener.Enqueue(this, NorvivexVB1Protocol.setLoudspeakerMute(1), QueuePriorities.Low);
        }

        public void LoudspeakerMuteOff()
        {
            if (isReady)
                this.listener.Enqueue(this, NorvivexVB1Protocol.setLoudspeakerMute(0), QueuePriorities.Low);
        }

        public void LoudspeakerMuteToggle()
        {
            if (isReady)
                this.listener.Enqueue(this, NorvivexVB1Protocol.postLoudspeakerMuteToggle(), QueuePriorities.Low);
        }

        public void MicrophoneMuteOn()
        {
            if (isReady)
                this.listener.Enqueue(this, NorvivexVB1Protocol.setMicrophoneMute(1), QueuePriorities.Low);
        }

        public void MicrophoneMuteOff()
        {
            if (isReady)
                this.listener.Enqueue(this, NorvivexVB1Protocol.setMicrophoneMute(0), QueuePriorities.Low);
        }

        public void MicrophoneMuteToggle()
        {
            if (isReady)
                this.listener.Enqueue(this, NorvivexVB1Protocol.postMicrophoneMuteToggle(), QueuePriorities.Low);
        }

        #endregion


        #endregion


        void IComponent<Request, Response>.ProcessSubscription(Response response)
        {
            NorvivexDataType c = NorvivexDataType.audio;
            // Subscription acknowledgements and responses without an audio entry are skipped.
            // Otherwise only the first id/value pair of the audio data is read, so further pairs
            // in the same response are not applied.
            if (response.Action != NorvivexResponseActionType.subscribed && response.Data.ContainsKey(c))
            {
                string id = response.Data[c].ElementAt(0).Key;
                string value = response.Data[c].ElementAt(0).Value;

                // The id chooses which state receives the raw string; an unknown id changes
                // nothing.
                if (id == CommandId.Audio_MicMute)
                {
                    this.microphoneMuteState.UpdateState(value);
                }
                else if (id == CommandId.Audio_LoudspeakerMute)
                {
                    this.loudspeakerMuteState.UpdateState(value);
                }
                else if (id == CommandId.Audio_LoudspeakerVolume)
                {
                    this.loudspeakerLevelState.UpdateState(value);
                }
            }
        }

        IProcessor<Request> IComponent<Request, Response>.Processor
        {
            // Null until UpdateMainProcess supplies a processor of the matching type.
            get { return listener; }
        }

        /// <summary>
        /// Replies to direct requests are ignored; state changes reach this class only through
        /// ProcessSubscription.
        /// </summary>
        void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
        {
        }

        public ushort Id { get; private set; }
        public ushort CommandProcessorId { get; private set; }
        /// <summary>
        /// The three reads are queued first at Low priority, then the three subscriptions at
        /// Medium, in this order.
        /// </summary>
        void IComponent.GetInitialized()
        {
            this.listener.Enqueue(this, NorvivexVB1Protocol.getLoudspeakerMute(), QueuePriorities.Low);
            this.listener.Enqueue(this, NorvivexVB1Protocol.getLoudspeakerVolume(), QueuePriorities.Low);
            this.listener.Enqueue(this, NorvivexVB1Protocol.getMicrophoneMute(), QueuePriorities.Low);

            this.listener.Enqueue(this, NorvivexVB1Protocol.subscribeLoudspeakerMute(), QueuePriorities.Medium);
            this.listener.Enqueue(this, NorvivexVB1Protocol.subscribeLoudspeakerVolume(), QueuePriorities.Medium);
            this.listener.Enqueue(this, NorvivexVB1Protocol.subscribeMicrophoneMute(), QueuePriorities.Medium);
        }

        void IComponent.UpdateMainProcess(IProcessor processor)
        {
            // A processor of any other type is ignored, and the previous listener, possibly null,
            // stays in place.
            if (processor is INorvivexCommandProcessor)
            {
                this.listener = (INorvivexCommandProcessor)processor;
            }
        }


        bool IInitialize.IsInitialized()
        {
            // Returns true only when all three states report initialized; the first one that has
            // not ends the check with false.
            foreach (IComponentState component in myStates)
            {
                if (!component.IsInitialized())
                {
                    return false;
                }
            }
            return true;
        }

        void IInitialize.Reinitialize()
        {
            // Passes the reset on to each state in list order.
            foreach (IComponentState component in myStates)
            {
                component.Reinitialize();
            }
        }
    }
}
