/*
 * Builds protocol Request objects for the device, one small factory method per readable, settable,
 * subscribable or triggerable property. Each public-facing method picks a NorvivexDataType and a
 * CommandId and passes them to a private helper. That helper sets the action (subscribe, perform,
 * retrieve, update or delete), an empty Id, and a CommandIdRequest holding exactly one command
 * entry under that data type. The Admin helpers build the same shape and also assign Password.
 * Every call creates fresh objects and the class keeps no fields, so requests share no state and
 * can be built in any order.
 */
using System;
using Newtonsoft.Json;

namespace GalraRel.Protocol_Support {
    
    /// <summary>
    /// 
    /// 
    /// ⚠️🔴🛑 DEPRECATED 🛑🔴⚠️
    /// 
    /// 
    /// 
    /// WHOA! I mean...uh..."Listen up! This class is now deprecated".
    /// 
    /// 
    /// See the NorvivexVB1.cs class for reference instead.
    /// See the RequestEnum.cs file for request strings as an alternative.
    /// 
    /// 
    /// 
    /// ⚠️🔴🛑 DEPRECATED 🛑🔴⚠️
    /// 
    /// 
    /// </summary>
    internal static class NorvivexVB1Protocol
    {
        #region Methods
        
        #region Subscribe Helpers
        
        /// <summary>
        /// Builds a subscribe request whose single command entry carries String.Empty as its value,
        /// so only the command key identifies what is being subscribed to. The subscribe* methods
        /// below use it for properties that also have a retrieve counterpart on the same CommandId.
        /// </summary>
        private static Request subscribe(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.subscribe;
            // Every helper here, and heartbeat, leaves Id as String.Empty, and no method in this
            // class assigns another value before returning.
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            // Data gets exactly one dataType key per request, so each built request names a single
            // data type with a single command under it.
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);
            
            return request;
        }
        
        /// <summary>
        /// Identical to subscribe except that Password is also assigned, to String.Empty. Each
        /// Admin helper in this class differs from its plain counterpart only by that one
        /// assignment.
        /// </summary>
        private static Request subscribeAdmin(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.subscribe;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);            
            request.Password = String.Empty;
            
            return request;
        }
        
        #endregion // Subscribe Helpers
 
        
        #region Perform Helpers
        
        /// <summary>
        /// Builds a perform request for one-shot actions that take no argument: toggles, volume
        /// steps, camera steps, preset apply and save, and reboot through performAdmin. The command
        /// value is String.Empty, so any direction or target must be encoded in the CommandId
        /// itself.
        /// </summary>
        private static Request perform(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.perform;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);
            
            return request;
        }
        
        private static Request performAdmin(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.perform;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);            
            request.Password = String.Empty;
            
            return request;
        }

        #endregion // Perform Helpers
  
        
        #region Retrieve Helpers
        
        /// <summary>
        /// Builds a retrieve request that reads a property's current value. The get* methods and
        /// heartbeat use this shape, and the value slot stays String.Empty.
        /// </summary>
        private static Request retrieve(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.retrieve;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);
            
            return request;
        }
        
        private static Request retrieveAdmin(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.retrieve;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);            
            request.Password = String.Empty;
            
            return request;
        }
        
        #endregion // Retrieve Helpers

        
        
        #region Update Helpers
        
        /// <summary>
        /// This is the only helper family whose entry carries a real value. The int state is turned
        /// into decimal text with ToString, and ushort or short arguments from callers widen to int
        /// implicitly. For example, setLoudspeakerVolumeDiscrete(35) produces the entry
        /// Audio_LoudspeakerVolume mapped to "35".
        /// </summary>
        private static Request update(NorvivexDataType dataType, string command, int state)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.update;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, state.ToString());
            
            return request;
        }

        /// <summary>
        /// Int overload of the Admin update, used by the HDMI and Bluetooth-button enable setters.
        /// The state is formatted the same way as in update, so 1 becomes "1".
        /// </summary>
        private static Request updateAdmin(NorvivexDataType dataType, string command, int state)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.update;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, state.ToString());
            request.Password = String.Empty;
            
            return request;
        }

        /// <summary>
        /// This string overload sends the value verbatim with no conversion. The input-source
        /// setters rely on it to pass non-numeric values.
        /// </summary>
        private static Request updateAdmin(NorvivexDataType dataType, string command, string state)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.update;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, state);
            request.Password = String.Empty;
            
            return request;
        }
                
        #endregion // Update Helpers
     
        
        #region Delete Helpers
        
        /// <summary>
        /// Same shape as the other helpers, with the delete action and an empty value. deleteAdmin
        /// below adds only the Password assignment.
        /// </summary>
        private static Request delete(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.delete;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);            
            
            return request;
        }
        
        private static Request deleteAdmin(NorvivexDataType dataType, string command)
        {
            var request = new Request();
            request.Action = NorvivexRequestActionType.delete;
            request.Id = String.Empty;
            
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(dataType, CmdIdRequest);
            
            CmdIdRequest.Add(command, String.Empty);            
            request.Password = String.Empty;
            
            return request;
        }
        
        #endregion // Delete Helpers
      
        #endregion // Methods

        
        
        //****************************************************** Request JObject methods
        // @see RequestEnum.cs to view varbatim JSON strings instead
        
        internal static Request heartbeat()
        {
            // The heartbeat is a plain retrieve of the serial number on the system type.
            var request = new Request();
            // Builds the same structure that retrieve(NorvivexDataType.system,
            // CommandId.System_SerialNumber) would return, written inline instead of through the
            // helper.
            request.Action = NorvivexRequestActionType.retrieve;
            request.Id = String.Empty;
            var CmdIdRequest = new CommandIdRequest();
            request.Data.Add(NorvivexDataType.system, CmdIdRequest);
            CmdIdRequest.Add(CommandId.System_SerialNumber, String.Empty);

            return request;   
        }
        
        #region Audio Requests

        /// <summary>
        /// Microphone mute get, set and subscribe all target Audio_MicMute, while the toggle below
        /// uses a separate Audio_MicMuteToggle command with the perform action. Setting and
        /// toggling therefore travel as different commands.
        /// </summary>
        internal static Request getMicrophoneMute()
        {
            return retrieve(NorvivexDataType.audio, CommandId.Audio_MicMute);
        }
        
        /// <summary>
        /// The ushort state is not range-checked here and reaches the wire as decimal text; for
        /// example, state 1 becomes "1".
        /// </summary>
        internal static Request setMicrophoneMute(ushort state)
        {
            return update(NorvivexDataType.audio, CommandId.Audio_MicMute, state);
        }     

        internal static Request postMicrophoneMuteToggle()
        {
            return perform(NorvivexDataType.audio, CommandId.Audio_MicMuteToggle);
        }     

        internal static Request subscribeMicrophoneMute()
        {
            return subscribe(NorvivexDataType.audio, CommandId.Audio_MicMute);
        }
          
        
        /// <summary>
        /// Loudspeaker mute follows the same pattern as microphone mute: retrieve, update and
        /// subscribe share Audio_LoudspeakerMute, and the toggle has its own command.
        /// </summary>
        internal static Request getLoudspeakerMute()
        {
            return retrieve(NorvivexDataType.audio, CommandId.Audio_LoudspeakerMute);
        }
        
        internal static Request setLoudspeakerMute(ushort state)
        {
            return update(NorvivexDataType.audio, CommandId.Audio_LoudspeakerMute, state);
        }

        internal static Request postLoudspeakerMuteToggle()
        {
            return perform(NorvivexDataType.audio, CommandId.Audio_LoudspeakerMuteToggle);
        }

        internal static Request subscribeLoudspeakerMute()
        {
            return subscribe(NorvivexDataType.audio, CommandId.Audio_LoudspeakerMute);
        }        

        
        /// <summary>
        /// Volume steps are perform requests with no amount, so each call asks for one
        /// device-defined step. The discrete volume setter, getter and subscription instead share
        /// Audio_LoudspeakerVolume.
        /// </summary>
        internal static Request postLoudspeakerVolumeUp()
        {
            return perform(NorvivexDataType.audio, CommandId.Audio_LoudspeakerVolumeUp);
        }

        internal static Request postLoudspeakerVolumeDown()
        {
            return perform(NorvivexDataType.audio, CommandId.Audio_LoudspeakerVolumeDown);
        }

        /// <summary>
        /// No clamping happens here: a volume of 200 is sent as "200", and any limit is left to the
        /// device.
        /// </summary>
        internal static Request setLoudspeakerVolumeDiscrete(ushort volume)
        {
            return update(NorvivexDataType.audio, CommandId.Audio_LoudspeakerVolume, volume);
        }

        internal static Request getLoudspeakerVolume()
        {
            return retrieve(NorvivexDataType.audio, CommandId.Audio_LoudspeakerVolume);
        }

        internal static Request subscribeLoudspeakerVolume()
        {
            return subscribe(NorvivexDataType.audio, CommandId.Audio_LoudspeakerVolume);
        }                
        
        
        /// <summary>
        /// All input-source requests go through the Admin helpers, so each one carries Password.
        /// The toggle uses Audio_InputSourceToggle, while the set, get and subscribe methods share
        /// Audio_InputSource.
        /// </summary>
        internal static Request postInputSourceToggle()
        {
            return performAdmin(NorvivexDataType.audio, CommandId.Audio_InputSourceToggle);
        }

        internal static Request setInputSourceAll()
        {
        	// The literal goes through the string overload of updateAdmin, so the device receives
        	// exactly this text as the Audio_InputSource value.
        	return updateAdmin(NorvivexDataType.audio, CommandId.Audio_InputSource, "all");
        }

        internal static Request setInputSourceUSB()
        {
        	return updateAdmin(NorvivexDataType.audio, CommandId.Audio_InputSource, "usb");
        }

        internal static Request setInputSourceBluetooth()
        {
        	return updateAdmin(NorvivexDataType.audio, CommandId.Audio_InputSource, "bt");
        }

        internal static Request setInputSourceAux()
        {
        	return updateAdmin(NorvivexDataType.audio, CommandId.Audio_InputSource, "aux");
        }

        internal static Request getInputSource()
        {
            return retrieveAdmin(NorvivexDataType.audio, CommandId.Audio_InputSource);
        }

        internal static Request subscribeInputSource()
        {
            return subscribeAdmin(NorvivexDataType.audio, CommandId.Audio_InputSource);
        }
        
        #endregion // Audio Requests
        
        
        #region Autoframing Requests
        
        /// <summary>
        /// Reads the autoframing state.
        /// </summary>
        internal static Request getAutoframing()
        {
            // Retrieve, subscribe and update all address Autoframing_State, so a value read here
            // matches the key that setAutoframing writes.
            return retrieve(NorvivexDataType.autoframing, CommandId.Autoframing_State);
        }
        
        internal static Request subscribeAutoframing()
        {
            return subscribe(NorvivexDataType.autoframing, CommandId.Autoframing_State);
        }
        
        internal static Request setAutoframing(ushort state)
        {
            // The ushort state is sent as decimal text through update, for example 0 as "0".
            return update(NorvivexDataType.autoframing, CommandId.Autoframing_State, state);
        }  
        
        #endregion // Autoframing Requests
 
        
        #region Behavior Requests

        /// <summary>
        /// The Bluetooth-enabled methods use the plain helpers. The HDMI and Bluetooth-button
        /// methods below use the Admin helpers, so only those two carry Password.
        /// </summary>
        internal static Request getBluetoothEnabled()
        {
            return retrieve(NorvivexDataType.behavior, CommandId.Behavior_BluetoothEnabled);
        }

        internal static Request subscribeBluetoothEnabled()
        {
            return subscribe(NorvivexDataType.behavior, CommandId.Behavior_BluetoothEnabled);
        }
        
        internal static Request setBluetoothEnabled(ushort state)
        {
            return update(NorvivexDataType.behavior, CommandId.Behavior_BluetoothEnabled, state);
        }

        
        /// <summary>
        /// HDMI enable is read, subscribed and set only through the Admin helpers, all on
        /// Behavior_HdmiEnabled.
        /// </summary>
        internal static Request getHdmiEnabled()
        {
            return retrieveAdmin(NorvivexDataType.behavior, CommandId.Behavior_HdmiEnabled);
        }
        
        internal static Request subscribeHdmiEnabled()
        {
            return subscribeAdmin(NorvivexDataType.behavior, CommandId.Behavior_HdmiEnabled);
        }
        
        internal static Request setHdmiEnabled(ushort state)
        {
            return updateAdmin(NorvivexDataType.behavior, CommandId.Behavior_HdmiEnabled, state);
        }

        
        internal static Request getBluetoothButtonEnabled()
        {
            return retrieveAdmin(NorvivexDataType.behavior, CommandId.Behavior_BluetoothButtonEnabled);
        }
        
        internal static Request subscribeBluetoothButtonEnabled()
        {
            return subscribeAdmin(NorvivexDataType.behavior, CommandId.Behavior_BluetoothButtonEnabled);
        }

        internal static Request setBluetoothButtonEnabled(ushort state)
        {
            // The state is formatted by the int overload of updateAdmin, not the string one,
            // because ushort widens to int.
            return updateAdmin(NorvivexDataType.behavior, CommandId.Behavior_BluetoothButtonEnabled, state);
        }
        
     	#endregion // Behavior Requests

        
        #region Bluetooth Requests
        
        /// <summary>
        /// Connection status and pairing state use the plain helpers, while stream state and paired
        /// use the Admin helpers in both their get and subscribe forms.
        /// </summary>
        internal static Request getBluetoothConnectionStatus()
        {
            return retrieve(NorvivexDataType.bluetooth, CommandId.Bluetooth_Connected);
        }

        internal static Request getBluetoothStreamStatus()
        {
            return retrieveAdmin(NorvivexDataType.bluetooth, CommandId.Bluetooth_StreamState);
        }

        internal static Request getBluetoothPairingState()
        {
            return retrieve(NorvivexDataType.bluetooth, CommandId.Bluetooth_PairingState);
        }

        internal static Request getBluetoothPaired()
        {
            return retrieveAdmin(NorvivexDataType.bluetooth, CommandId.Bluetooth_Paired);
        }

        internal static Request subscribeBluetoothConnectionStatus()
        {
            return subscribe(NorvivexDataType.bluetooth, CommandId.Bluetooth_Connected);
        }

        internal static Request subscribeBluetoothStreamStatus()
        {
            return subscribeAdmin(NorvivexDataType.bluetooth, CommandId.Bluetooth_StreamState);
        }

        internal static Request subscribeBluetoothPairingState()
        {
            return subscribe(NorvivexDataType.bluetooth, CommandId.Bluetooth_PairingState);
        }

        internal static Request subscribeBluetoothPaired()
        {
            return subscribeAdmin(NorvivexDataType.bluetooth, CommandId.Bluetooth_Paired);
        }

        /// <summary>
        /// Sets pairing state by value on Bluetooth_PairingState, the same command that
        /// getBluetoothPairingState and subscribeBluetoothPairingState use.
        /// </summary>
        internal static Request setBluetoothPairingState(ushort state)
        {
            return update(NorvivexDataType.bluetooth, CommandId.Bluetooth_PairingState, state);
        }

        /// <summary>
        /// Despite the post name, this performs Bluetooth_PairingStateToggle with no value rather
        /// than updating the pairing state.
        /// </summary>
        internal static Request postBluetoothPairingState()
        {
            return perform(NorvivexDataType.bluetooth, CommandId.Bluetooth_PairingStateToggle);
        }
        
        #endregion // Bluetooth Requests
        
        
        #region Camera Requests
        
        /// <summary>
        /// Pan, tilt and zoom can be read and subscribed, but this class has no setters for them.
        /// Movement goes through the directional perform commands further down.
        /// </summary>
        internal static Request getCameraPan()
        {
            return retrieve(NorvivexDataType.camera, CommandId.Camera_Pan);
        }
        
        internal static Request getCameraTilt()
        {
            return retrieve(NorvivexDataType.camera, CommandId.Camera_Tilt);
        }
        
        internal static Request getCameraZoom()
        {
            return retrieve(NorvivexDataType.camera, CommandId.Camera_Zoom);
        }

        internal static Request subscribeCameraPan()
        {
            return subscribe(NorvivexDataType.camera, CommandId.Camera_Pan);
        }

        internal static Request subscribeCameraTilt()
        {
            return subscribe(NorvivexDataType.camera, CommandId.Camera_Tilt);
        }

        internal static Request subscribeCameraZoom()
        {
            return subscribe(NorvivexDataType.camera, CommandId.Camera_Zoom);
        }

        internal static Request getCameraActivePreset()
        {
            return retrieve(NorvivexDataType.camera, CommandId.Camera_ActivePreset);
        }

        internal static Request subscribeCameraActivePreset()
        {
            return subscribe(NorvivexDataType.camera, CommandId.Camera_ActivePreset);
        }

        internal static Request getCameraState()
        {
            return retrieve(NorvivexDataType.camera, CommandId.Camera_State);
        }

        internal static Request subscribeCameraState()
        {
            return subscribe(NorvivexDataType.camera, CommandId.Camera_State);
        }
        
        
        /// <summary>
        /// Each directional move is a single perform with no amount or speed, so the direction
        /// lives entirely in the CommandId.
        /// </summary>
        internal static Request postCameraPanLeft()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_PanLeft);
        }
        
        internal static Request postCameraPanRight()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_PanRight);
        }
        
        internal static Request postCameraTiltUp()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_TiltUp);
        }
        
        internal static Request postCameraTiltDown()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_TiltDown);
        }
        
        internal static Request postCameraZoomIn()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_ZoomIn);
        }
        
        internal static Request postCameraZoomOut()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_ZoomOut);
        }

        /// <summary>
        /// The short preset widens to int in update, so negatives pass through unchanged; for
        /// example, -1 is sent as "-1". This writes Camera_ActivePreset, the same command that the
        /// active-preset getter and subscription read.
        /// </summary>
        internal static Request setCameraPresetRecall(short preset)
        {
            return update(NorvivexDataType.camera, CommandId.Camera_ActivePreset, preset);
        }

        internal static Request postCameraPresetApply()
        {
            // Applying a preset is a separate perform request on Camera_ApplyActivePreset.
            // Recalling and applying are therefore two distinct messages.
            return perform(NorvivexDataType.camera, CommandId.Camera_ApplyActivePreset);
        }

        internal static Request postCameraPresetHomeSave()
        {
            // Each save command targets a fixed slot with no slot argument, so home, first and
            // second are the only presets this class can save.
            return perform(NorvivexDataType.camera, CommandId.Camera_SavePresetHome);
        }

        internal static Request postCameraPresetFirstSave()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_SavePresetFirst);
        }

        internal static Request postCameraPresetSecondSave()
        {
            return perform(NorvivexDataType.camera, CommandId.Camera_SavePresetSecond);
        }

        #endregion // Camera Requests
        
        
        #region Network (Ethenet) Requests

        /// <summary>
        /// The Ethernet state, IP and MAC methods each have a retrieve and a subscribe form, and
        /// none can be set from here.
        /// </summary>
        internal static Request getEthernetState()
        {
            return retrieve(NorvivexDataType.network, CommandId.Network_State);
        }
        
        internal static Request getEthernetIp()
        {
            return retrieve(NorvivexDataType.network, CommandId.Network_Ip);
        }
        
        internal static Request getEthernetMac()
        {
            return retrieve(NorvivexDataType.network, CommandId.Network_Mac);
        }
        
        
        internal static Request subscribeEthernetState()
        {
            return subscribe(NorvivexDataType.network, CommandId.Network_State);
        }
        
        internal static Request subscribeEthernetIp()
        {
            return subscribe(NorvivexDataType.network, CommandId.Network_Ip);
        }
        
        internal static Request subscribeEthernetMac()
        {
            return subscribe(NorvivexDataType.network, CommandId.Network_Mac);
        }

        #endregion // Network (Ethenet) Requests
        
        #region System Requests
        
        internal static Request getModel()
        {
            // Model and firmware version can only be retrieved, while name, building, floor and
            // room also have subscribe methods below.
            return retrieve(NorvivexDataType.system, CommandId.System_Model);
        }

        internal static Request getFirmware()
        {
            return retrieve(NorvivexDataType.system, CommandId.System_FirmwareVersion);
        }
        
        internal static Request getDeviceName()
        {
            return retrieve(NorvivexDataType.system, CommandId.System_Name);
        }
        
        internal static Request getDeviceBuilding()
        {
            return retrieve(NorvivexDataType.system, CommandId.System_Building);
        }
        
        internal static Request getDeviceFloor()
        {
            return retrieve(NorvivexDataType.system, CommandId.System_Floor);
        }
        
        internal static Request getDeviceRoom()
        {
            return retrieve(NorvivexDataType.system, CommandId.System_Room);
        }

        internal static Request getGpiMute()
        {
            // GPI mute status is the one system property read and subscribed through the Admin
            // helpers.
            return retrieveAdmin(NorvivexDataType.system, CommandId.System_GpiMuteStatus);
        }

        internal static Request getReadyState()
        {
            // Ready state uses plain retrieve and subscribe on System_Ready.
            return retrieve(NorvivexDataType.system, CommandId.System_Ready);
        }
        
        
        internal static Request subscribeDeviceName()
        {
            return subscribe(NorvivexDataType.system, CommandId.System_Name);
        }
        
        internal static Request subscribeDeviceBuilding()
        {
            return subscribe(NorvivexDataType.system, CommandId.System_Building);
        }
        
        internal static Request subscribeDeviceFloor()
        {
            return subscribe(NorvivexDataType.system, CommandId.System_Floor);
        }
        
        internal static Request subscribeDeviceRoom()
        {
            return subscribe(NorvivexDataType.system, CommandId.System_Room);
        }

        internal static Request subscribeGpiMute()
        {
            return subscribeAdmin(NorvivexDataType.system, CommandId.System_GpiMuteStatus);
        }

        internal static Request subscribeReadyState()
        {
            return subscribe(NorvivexDataType.system, CommandId.System_Ready);
        }

        internal static Request postReboot()
        {
            // Reboot uses performAdmin, so the request carries Password along with the
            // System_Reboot command.
            return performAdmin(NorvivexDataType.system, CommandId.System_Reboot);
        }
        
        #endregion // System Requests
        
        #region USB Requests
        
        internal static Request getUsbConnectionStatus()
        {
            // The USB connection and call status methods can be read and subscribed, with no
            // setters.
            return retrieve(NorvivexDataType.usb, CommandId.USB_ConnectionStatus);
        }
        
        internal static Request getUsbCallStatus()
        {
            return retrieve(NorvivexDataType.usb, CommandId.USB_CallStatus);
        }
        
        internal static Request subscribeUsbConnectionStatus()
        {
            return subscribe(NorvivexDataType.usb, CommandId.USB_ConnectionStatus);
        }
        
        internal static Request subscribeUsbCallStatus()
        {
            return subscribe(NorvivexDataType.usb, CommandId.USB_CallStatus);
        }
           
        #endregion // USB Requests
        
        #region Network (Wifi) Requests        
        
        internal static Request getWifiState()
        {
            // The Wifi methods mirror the Ethernet group, using the wifi data type and the
            // Wifi_State, Wifi_Ip and Wifi_Mac commands in retrieve and subscribe forms only.
            return retrieve(NorvivexDataType.wifi, CommandId.Wifi_State);
        }
        
        internal static Request getWifiIp()
        {
            return retrieve(NorvivexDataType.wifi, CommandId.Wifi_Ip);
        }
        
        internal static Request getWifiMac()
        {
            return retrieve(NorvivexDataType.wifi, CommandId.Wifi_Mac);
        }
        
        
        internal static Request subscribeWifiState()
        {
            return subscribe(NorvivexDataType.wifi, CommandId.Wifi_State);
        }
        
        internal static Request subscribeWifiIp()
        {
            return subscribe(NorvivexDataType.wifi, CommandId.Wifi_Ip);
        }
        
        internal static Request subscribeWifiMac()
        {
            return subscribe(NorvivexDataType.wifi, CommandId.Wifi_Mac);
        }
           
        #endregion // Network (Wifi) Requests
     
    }
}
