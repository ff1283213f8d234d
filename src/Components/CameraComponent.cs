/*
 * Drives a camera through a Norvivex command processor and republishes camera values as typed
 * events. Control calls build protocol requests and enqueue them on the processor, while pan, tilt
 * and zoom calls start a repeating timer that re-sends one request until CameraStop. Values pushed
 * back by the processor go into component-state objects, and their update handlers raise the
 * public events. Control calls other than CameraStop act only after Configure has run and
 * UpdateMainProcess has supplied an INorvivexCommandProcessor. A save-preset toggle decides
 * whether the next preset call stores a position or recalls one.
 */
using GalraRel.EventArguments;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;
using Crestron.SimplSharp;
using CCI.SimplSharp.Library.Components;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.EventArguments;
using CCI.SimplSharp.Library.Components.States;
using CCI.SimplSharp.Library.Components.Registration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GalraRel.Components
{
	public class CameraComponent : INorvivexComponent
	{
		#region Events
		public event Int16EventHandler OnCameraActivePanState;

		public event Int16EventHandler OnCameraActiveTiltState;

		public event UInt16EventHandler OnCameraActiveZoomState;

		public event UInt16EventHandler OnCameraActivePreset;

		public event UInt16EventHandler OnCameraPresetSaved;

		public event SerialEventHandler OnCameraState;
		#endregion

		/// <summary>
		/// True only when a processor is attached and Configure has run; every control call except
		/// CameraStop checks it.
		/// </summary>
		private bool isReady
		{
			get { return listener != null && Ready; }
		}
		public bool Ready { get; private set; }
		private INorvivexCommandProcessor listener = null;
		/// <summary>
		/// Save mode: while true, the next preset call stores a position instead of recalling one.
		/// CameraPresetSave toggles it and each preset call clears it.
		/// </summary>
		private bool savePreset = false;
		/// <summary>
		/// Non-null while a pan, tilt or zoom movement is repeating; null means no movement is
		/// active.
		/// </summary>
		private CTimer movementTimer = null;
		/// <summary>
		/// States checked by IsInitialized and reset by Reinitialize; cameraPresetSaved is not
		/// added, so it neither holds back initialization nor is reset.
		/// </summary>
		private List<IComponentState> myStates = null;
		private SignedAnalogComponentState cameraActivePanState = null;
		private SignedAnalogComponentState cameraActiveTiltState = null;
		private AnalogComponentState cameraActiveZoomState = null;
		private AnalogComponentState cameraActivePreset = null;
		private AnalogComponentState cameraPresetSaved = null;
		private StringComponentState cameraState = null;

		public CameraComponent()
		{
			myStates = new List<IComponentState>();
			cameraActivePanState = new SignedAnalogComponentState();
			cameraActiveTiltState = new SignedAnalogComponentState();
			cameraActiveZoomState = new AnalogComponentState();
			cameraActivePreset = new AnalogComponentState();
			cameraPresetSaved = new AnalogComponentState();
			cameraState = new StringComponentState();

			// Each state's update handler forwards its payload as the matching public event, with
			// pan and tilt as signed values and the rest unsigned.
			cameraActivePanState.OnProcessUpdate += new SignedAnalogEventHandler(cameraActivePanState_OnProcessUpdate);
			cameraActiveTiltState.OnProcessUpdate += new SignedAnalogEventHandler(cameraActiveTiltState_OnProcessUpdate);
			cameraActiveZoomState.OnProcessUpdate += new AnalogEventHandler(cameraActiveZoomState_OnProcessUpdate);
			cameraActivePreset.OnProcessUpdate += new AnalogEventHandler(cameraActivePreset_OnProcessUpdate);
			cameraPresetSaved.OnProcessUpdate += new AnalogEventHandler(cameraPresetSaved_OnProcessUpdate);
			cameraState.OnProcessUpdate += new StringEventHandler(cameraState_OnProcessUpdate);

			myStates.Add(cameraActivePanState);
			myStates.Add(cameraActiveTiltState);
			myStates.Add(cameraActiveZoomState);
			myStates.Add(cameraActivePreset);
			myStates.Add(cameraState);

			// Starts the saved-preset indicator at 0, matching savePreset being false.
			cameraPresetSaved.UpdateState("0");
			Ready = false;
		}
		
		private void cameraActivePanState_OnProcessUpdate(Object sender, SignedAnalogEventArgs args)
		{
			if (OnCameraActivePanState != null) OnCameraActivePanState(this, new Int16EventArgs(args.Payload));
		}
		private void cameraActiveTiltState_OnProcessUpdate(Object sender, SignedAnalogEventArgs args)
		{
			if (OnCameraActiveTiltState != null) OnCameraActiveTiltState(this, new Int16EventArgs(args.Payload));
		}
		private void cameraActiveZoomState_OnProcessUpdate(Object sender, AnalogEventArgs args)
		{
			if (OnCameraActiveZoomState != null) OnCameraActiveZoomState(this, new UInt16EventArgs(args.Payload));
		}
		private void cameraActivePreset_OnProcessUpdate(Object sender, AnalogEventArgs args)
		{
			if (OnCameraActivePreset != null) OnCameraActivePreset(this, new UInt16EventArgs(args.Payload));
		}
		private void cameraPresetSaved_OnProcessUpdate(Object sender, AnalogEventArgs args)
		{
			if (OnCameraPresetSaved != null) OnCameraPresetSaved(this, new UInt16EventArgs(args.Payload));
		}
		private void cameraState_OnProcessUpdate(Object sender, StringEventArgs args)
		{
			if (OnCameraState != null) OnCameraState(this, new SerialEventArgs(args.Payload));
		}

		#region START - Motion Timer Routines

		/// <summary>
		/// Sends the request at once (due time 0) and again every 400 ms. If a timer is already
		/// running, the new request is dropped, so changing direction needs CameraStop first.
		/// </summary>
		private void movementTimerStart( Request r )
		{
			if( movementTimer == null )
			{
				movementTimer = new CTimer( onMovementTimerElapsed, r, 0, 400 );
			}
		}
		/// <summary>
		/// Stops and disposes the timer, then clears the field so the next movement call can start
		/// a new one; does nothing when no movement is active.
		/// </summary>
		private void movementTimerStop()
		{
			if( movementTimer != null )
			{
				movementTimer.Stop();
				movementTimer.Dispose();
				movementTimer = null;
			}
		}
		/// <summary>
		/// Re-enqueues, on each tick, the request passed as the timer state.
		/// </summary>
		private void onMovementTimerElapsed( object userState )
		{
			if(userState is Request )
				listener.Enqueue(this, (Request)userState );
		}
		#endregion

		#region START - Impelmentations

		/// <summary>
		/// Takes an Id from the Registrar before registering, then marks the component Ready;
		/// isReady stays false until a processor is also supplied.
		/// </summary>
		public void Configure( UInt16 CommandProcessorId  )
		{
			this.CommandProcessorId = CommandProcessorId;
			this.Id = Registrar.GetNextComponentId( this );
			Registrar.Register( this );

			Ready = true;
		}
		public void CameraPanLeft()
		{
			if (isReady)
			{
				movementTimerStart( NorvivexVB1Protocol.postCameraPanLeft() );
			}
		}
		public void CameraPanRight()
		{
			if (isReady)
			{
				movementTimerStart( NorvivexVB1Protocol.postCameraPanRight() );
			}
		}
		public void CameraTiltUp()
		{
			if (isReady)
			{
				movementTimerStart( NorvivexVB1Protocol.postCameraTiltUp() );
			}
		}
		public void CameraTiltDown()
		{
			if (isReady)
			{
				movementTimerStart( NorvivexVB1Protocol.postCameraTiltDown() );
			}
		}
		public void CameraZoomIn()
		{
			if (isReady)
			{
				movementTimerStart( NorvivexVB1Protocol.postCameraZoomIn() );
			}
		}
		public void CameraZoomOut()
		{
			if (isReady)
			{
				movementTimerStart( NorvivexVB1Protocol.postCameraZoomOut() );
			}
		}
		/// <summary>
		/// Not gated on isReady, so a running movement can always be stopped.
		/// </summary>
		public void CameraStop()
		{
			movementTimerStop();
		}
		/// <summary>
		/// Flips save mode and mirrors it into cameraPresetSaved as "1" or "0".
		/// </summary>
		public void CameraPresetSave()
		{
			if (isReady)
			{
				savePreset = !savePreset;

				if (savePreset) cameraPresetSaved.UpdateState("1");
				else cameraPresetSaved.UpdateState("0");
			
			}
		}
		/// <summary>
		/// In save mode, enqueues the home-save request; otherwise enqueues a recall of slot 1
		/// followed by apply, in that order. Save mode is cleared either way.
		/// </summary>
		public void CameraHomePreset()
		{
			if (isReady)
			{
				if (savePreset)
				{
					listener.Enqueue(this, NorvivexVB1Protocol.postCameraPresetHomeSave());
				}
				else
				{
					listener.Enqueue(this, NorvivexVB1Protocol.setCameraPresetRecall(1));
					listener.Enqueue(this, NorvivexVB1Protocol.postCameraPresetApply());
				}

				savePreset = false;
			}
		}
		/// <summary>
		/// Same pattern as CameraHomePreset, using slot 2 for the recall.
		/// </summary>
		public void CameraPresetFirst()
		{
			if (isReady)
			{
				if (savePreset)
				{
					listener.Enqueue(this, NorvivexVB1Protocol.postCameraPresetFirstSave());
				}
				else
				{
					listener.Enqueue(this, NorvivexVB1Protocol.setCameraPresetRecall(2));
					listener.Enqueue(this, NorvivexVB1Protocol.postCameraPresetApply());
				}

				savePreset = false;
			}
		}
		/// <summary>
		/// Same pattern, using slot 3 for the recall.
		/// </summary>
		public void CameraPresetSecond()
		{
			if (isReady)
			{
				if (savePreset)
				{
					listener.Enqueue(this, NorvivexVB1Protocol.postCameraPresetSecondSave());
				}
				else
				{
					listener.Enqueue(this, NorvivexVB1Protocol.setCameraPresetRecall(3));
					listener.Enqueue(this, NorvivexVB1Protocol.postCameraPresetApply());
				}

				savePreset = false;
			}
		}
		#endregion

		#region START - Interface Handling

		/// <summary>
		/// Responses whose action is subscribed are skipped, and only the first key/value pair of
		/// the camera data is read.
		/// </summary>
		void IComponent<Request, Response>.ProcessSubscription(Response response)
		{
			NorvivexDataType bdt = NorvivexDataType.camera;

			if (response.Action != NorvivexResponseActionType.subscribed && response.Data.ContainsKey(bdt))
			{
				String key = response.Data[bdt].ElementAt(0).Key;
				String value = response.Data[bdt].ElementAt(0).Value;

				// Pan, tilt, zoom, active preset and state keys pass the raw string value to their
				// state objects.
				if (key == CommandId.Camera_Pan) cameraActivePanState.UpdateState(value);
				else if (key == CommandId.Camera_Tilt) cameraActiveTiltState.UpdateState(value);
				else if (key == CommandId.Camera_Zoom) cameraActiveZoomState.UpdateState(value);
				else if (key == CommandId.Camera_ActivePreset) cameraActivePreset.UpdateState(value);
				else if (key == CommandId.Camera_State) cameraState.UpdateState(value);
				else if (key == CommandId.Camera_SavePresetHome)
				{
					// Leaves save mode and resets the indicator before calling the preset method,
					// so that method takes its recall branch; for example, Camera_SavePresetFirst
					// enqueues a recall of slot 2 followed by apply.
					savePreset = false;
					cameraPresetSaved.UpdateState("0");
					CameraHomePreset();
				}
				else if (key == CommandId.Camera_SavePresetFirst)
				{
					savePreset = false;
					cameraPresetSaved.UpdateState("0");
					CameraPresetFirst();
				}
				else if (key == CommandId.Camera_SavePresetSecond)
				{
					savePreset = false;
					cameraPresetSaved.UpdateState("0");
					CameraPresetSecond();
				}
			}
		}

		/// <summary>
		/// Null until UpdateMainProcess supplies a processor.
		/// </summary>
		IProcessor<Request> IComponent<Request, Response>.Processor { get { return this.listener; } }
		void IResponseHandler<Request, Response>.ProcessResponse(Response response, Request request)
		{
		}

		public UInt16 Id { get; private set; }
		public UInt16 CommandProcessorId { get; private set; }

		/// <summary>
		/// Needs a processor already attached. Enqueues a read of each value without a priority,
		/// then a subscription for each value at SUBSCRIPTIONS priority, so later changes reach
		/// ProcessSubscription.
		/// </summary>
		void IComponent.GetInitialized()
		{
			listener.Enqueue( this, NorvivexVB1Protocol.getCameraPan() );
			listener.Enqueue( this, NorvivexVB1Protocol.getCameraTilt() );
			listener.Enqueue( this, NorvivexVB1Protocol.getCameraZoom() );
			listener.Enqueue( this, NorvivexVB1Protocol.getCameraActivePreset() );
			listener.Enqueue( this, NorvivexVB1Protocol.getCameraState() );

			listener.Enqueue( this, NorvivexVB1Protocol.subscribeCameraPan(), QueuePriorities.SUBSCRIPTIONS );
			listener.Enqueue( this, NorvivexVB1Protocol.subscribeCameraTilt(), QueuePriorities.SUBSCRIPTIONS );
			listener.Enqueue( this, NorvivexVB1Protocol.subscribeCameraZoom(), QueuePriorities.SUBSCRIPTIONS );
			listener.Enqueue( this, NorvivexVB1Protocol.subscribeCameraActivePreset(), QueuePriorities.SUBSCRIPTIONS );
			listener.Enqueue( this, NorvivexVB1Protocol.subscribeCameraState(), QueuePriorities.SUBSCRIPTIONS );
		}
		/// <summary>
		/// A processor that does not implement INorvivexCommandProcessor is ignored, and the
		/// previous listener is kept.
		/// </summary>
		void IComponent.UpdateMainProcess(IProcessor processor)
		{
			if( processor is INorvivexCommandProcessor ) 
				this.listener = (INorvivexCommandProcessor)processor;
		}

		/// <summary>
		/// True only when every tracked state reports that it is initialized.
		/// </summary>
		bool IInitialize.IsInitialized()
		{
			foreach (IComponentState state in myStates)
				if (!state.IsInitialized()) return false;

			return true;
		}
		void IInitialize.Reinitialize()
		{
			foreach (IComponentState state in myStates) state.Reinitialize();
		}
		#endregion
	}
}
