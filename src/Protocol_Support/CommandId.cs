/*
 * Implements an enumeration-like set of protocol command identifiers as static instances, each
 * wrapping a short string code. Every instance adds itself to a shared static list when it is
 * constructed, which lets FindCommandId map a received string back to its instance. The two
 * implicit operators let instances and strings be compared or assigned interchangeably, as the
 * component code does when matching response ids. A string with no registered match resolves to
 * the Invalid instance rather than to null.
 */
using System;
using System.Collections.Generic;

namespace GalraRel.Protocol_Support
{
    public class CommandId
    {
        #region Fields
        String Id = String.Empty;
        /// <summary>
        /// This must stay declared above every static instance. Static initializers run in textual
        /// order, so if the list came later it would still be null when the first constructor calls
        /// items.Add, and the type initializer would fail.
        /// </summary>
        static List<CommandId> items = new List<CommandId>();
        /// <summary>
        /// Invalid is itself registered, with an empty code, so looking up the empty string returns
        /// this same instance.
        /// </summary>
        public static CommandId Invalid = new CommandId("");
        #endregion

        #region Keys

        #region System
        /// <summary>
        /// Codes are strings compared exactly, so "0A" and "A", or "9" and "09", are different ids.
        /// Each instance is appended to items in the order it is declared here.
        /// </summary>
        public static CommandId System_Reboot = new CommandId("32");
        public static CommandId System_SerialNumber = new CommandId("10");
        public static CommandId System_FirmwareVersion = new CommandId("16");
        public static CommandId System_Model = new CommandId("D6");
        public static CommandId System_Name = new CommandId("25");
        public static CommandId System_Room = new CommandId("26");
        public static CommandId System_Floor = new CommandId("27");
        public static CommandId System_Building = new CommandId("28");
        public static CommandId System_GpiMuteStatus = new CommandId("C7");
        public static CommandId System_MaxOccupancy = new CommandId("DF");
        public static CommandId System_Ready = new CommandId("BF");
        #endregion

        #region Behavior
        public static CommandId Behavior_EthernetEnabled = new CommandId("38");
        public static CommandId Behavior_BluetoothEnabled = new CommandId("3A");
        public static CommandId Behavior_WifiEnabled = new CommandId("3B");
        public static CommandId Behavior_HdmiEnabled = new CommandId("C9");
        public static CommandId Behavior_BluetoothButtonEnabled = new CommandId("3C");
        #endregion

        #region USB
        public static CommandId USB_ConnectionStatus = new CommandId("36");
        public static CommandId USB_CallStatus = new CommandId("37");
        #endregion

        #region Audio
        public static CommandId Audio_MicMute = new CommandId("2");
        public static CommandId Audio_MicMuteToggle = new CommandId("15");
        public static CommandId Audio_LoudspeakerMute = new CommandId("33");
        public static CommandId Audio_LoudspeakerMuteToggle = new CommandId("34");
        public static CommandId Audio_LoudspeakerVolume = new CommandId("3");
        public static CommandId Audio_LoudspeakerVolumeUp = new CommandId("4");
        public static CommandId Audio_LoudspeakerVolumeDown = new CommandId("5");
        public static CommandId Audio_InputSource = new CommandId("50");
        public static CommandId Audio_InputSourceToggle = new CommandId("51");
        #endregion

        #region Camera
        public static CommandId Camera_Zoom = new CommandId("6");
        public static CommandId Camera_Pan = new CommandId("7");
        public static CommandId Camera_Tilt = new CommandId("8");
        public static CommandId Camera_ZoomIn = new CommandId("9");
        public static CommandId Camera_ZoomOut = new CommandId("0A");
        public static CommandId Camera_PanLeft = new CommandId("0B");
        public static CommandId Camera_PanRight = new CommandId("0C");
        public static CommandId Camera_TiltUp = new CommandId("0D");
        public static CommandId Camera_TiltDown = new CommandId("0E");
        public static CommandId Camera_HomePreset = new CommandId("56");
        public static CommandId Camera_FirstPreset = new CommandId("57");
        public static CommandId Camera_SecondPreset = new CommandId("58");
        public static CommandId Camera_SavePresetHome = new CommandId("12");
        public static CommandId Camera_SavePresetFirst = new CommandId("17");
        public static CommandId Camera_SavePresetSecond = new CommandId("18");
        public static CommandId Camera_ApplyActivePreset = new CommandId("0F");
        public static CommandId Camera_ActivePreset = new CommandId("13");
        public static CommandId Camera_State = new CommandId("60");
        public static CommandId Autoframing_State = new CommandId("19");
        #endregion

        #region Bluetooth
        public static CommandId Bluetooth_PairingStateToggle = new CommandId("C6");
        public static CommandId Bluetooth_PairingState = new CommandId("14");
        public static CommandId Bluetooth_State = new CommandId("67");
        public static CommandId Bluetooth_Paired = new CommandId("6A");
        public static CommandId Bluetooth_Connected = new CommandId("6B");
        public static CommandId Bluetooth_StreamState = new CommandId("C2");
        public static CommandId Bluetooth_CallState = new CommandId("6C");
        public static CommandId Bluetooth_Disconnect = new CommandId("E4");
        #endregion

        #region Network
        public static CommandId Network_DhcpState = new CommandId("74");
        public static CommandId Network_Ip = new CommandId("75");
        public static CommandId Network_State = new CommandId("7F");
        public static CommandId Network_Mac = new CommandId("80");
        #endregion

        #region WiFi
        public static CommandId Wifi_DhcpState = new CommandId("A1");
        public static CommandId Wifi_Ip = new CommandId("A2");
        public static CommandId Wifi_State = new CommandId("B0");
        public static CommandId Wifi_Mac = new CommandId("AC");
        #endregion

        #region Telemetry
        public static CommandId Telemetry_PeopleCount = new CommandId("DA");
        public static CommandId Telemetry_PeoplePresent = new CommandId("DC");
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// Initializes the CommandId enumeration type
        /// </summary>
        /// <param name="id">Command Identifier string</param>
        protected CommandId(String id)
        {
            //Service Request
            items.Add(this);
            // The list holds only the reference, so the Id assigned after items.Add is still what
            // later lookups see.
            Id = id;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Returns the assigned ID of the service request command
        /// </summary>
        /// <returns></returns>
        public String GetCommandId()
        {
            // Returns exactly the code given to the constructor, which is also what the implicit
            // string conversion yields.
            return Id;
        }
        /// <summary>
        /// Performs a reverse lookup of the command identifier
        /// </summary>
        /// <param name="Id">Command Identifier string to lookup</param>
        /// <returns></returns>
        public static CommandId FindCommandId(String Id)
        {
            // String.Equals is ordinal and case-sensitive here, and Find returns the first match
            // in registration order. For example, FindCommandId("C7") gives System_GpiMuteStatus,
            // while "c7" matches nothing. A null argument matches no entry because Equals(null) is
            // false.
            CommandId result = items.Find(i => i.Id.Equals(Id));
            // A miss yields Invalid instead of null, so callers always get a non-null CommandId.
            // If two instances shared a code, the one declared earlier would win.
            return result != null ? result : Invalid;
        }
        #endregion
        #region Operators
        /// <summary>
        /// Allows the CommandId class type to be cast to a string
        /// This method converts the CommandId class object to its
        /// string representation.  It enables enumeration-like implicit
        /// conversion of custom enumeration classes.
        /// </summary>
        /// <param name="Id">Command Identifier type to cast to a string</param>
        public static implicit operator String(CommandId Id)
        {
            // This runs when a CommandId meets a string, for example in the string == comparisons
            // in ProcessSubscription. A null CommandId reference throws NullReferenceException
            // here.
            return Id.GetCommandId();
        }
        /// <summary>
        /// Allows a string representation to be cast to a CommandId.
        /// This method converts the string representation back to
        /// the enumeration member class type.  It enables enumeration-like
        /// implicit conversion of custom enumeration classes
        /// </summary>
        /// <param name="Id">String to cast to a Command Identifier type</param>
        public static implicit operator CommandId(String Id)
        {
            // Any string converts without error because unknown codes become Invalid. An
            // assignment such as CommandId c = "ZZ" therefore yields Invalid rather than failing.
            return FindCommandId(Id);
        }
        #endregion
    }
}
