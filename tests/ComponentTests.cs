using System.Collections.Generic;
using System.Threading;
using CCI.SimplSharp.Library.Components.Common;
using GalraRel.Components;
using Xunit;

namespace GalraRel.Tests
{
    /// <summary>
    /// Each job of a component, through the processor and the video bar stand-in.
    /// </summary>
    public class ComponentTests
    {
        [Fact]
        public void AudioMutesAndVolume()
        {
            using (Bench bench = new Bench())
            {
                AudioComponent audio = new AudioComponent();
                audio.Configure(bench.Id);
                audio.OnMicrophoneMuteState += (s, a) => bench.Add("mic", a.Payload);
                audio.OnLoudspeakerMuteState += (s, a) => bench.Add("speaker", a.Payload);
                audio.OnLoudseakerLevelState += (s, a) => bench.Add("level", a.Payload);
                // The loudspeaker level read during connection arrives before "initialized=1", so
                // it is among the events Connect returns.
                Assert.Contains("level=50", bench.Connect());

                audio.MicrophoneMuteOn();
                bench.Expect("mic=1");
                audio.MicrophoneMuteOff();
                bench.Expect("mic=0");
                // The toggle flips the last reported state, so after the off at 210 it gives 1.
                audio.MicrophoneMuteToggle();
                bench.Expect("mic=1");
                audio.LoudspeakerMuteOn();
                bench.Expect("speaker=1");
                audio.LoudspeakerMuteOff();
                bench.Expect("speaker=0");
                audio.LoudspeakerMuteToggle();
                bench.Expect("speaker=1");

                audio.LoudspeakerVolumeDiscrete(30);
                bench.Expect("level=30");
                // A level of 101 must produce no level report; the mute toggle gives a later
                // marker, and everything between "level=30" and "mic=0" must hold no level entry.
                audio.LoudspeakerVolumeDiscrete(101);
                audio.MicrophoneMuteToggle();
                Assert.DoesNotContain(bench.Expect("mic=0"), e => e.StartsWith("level"));

                // Volume up steps the level by 2 from 30, giving 32 then 34, and keeps stepping
                // until LoudspeakerVolumeStop.
                audio.LoudspeakerVolumeUp();
                bench.Expect("level=32");
                bench.Expect("level=34");
                audio.LoudspeakerVolumeStop();
                // The first wait and toggle let any step already under way at the stop land before
                // "mic=1", where Expect skips it.
                Thread.Sleep(500);
                audio.MicrophoneMuteToggle();
                bench.Expect("mic=1");
                // Only the 900 ms wait lies between "mic=1" and "mic=0", so a level entry there
                // would mean the ramp kept running after the stop.
                Thread.Sleep(900);
                audio.MicrophoneMuteToggle();
                Assert.DoesNotContain(bench.Expect("mic=0"), e => e.StartsWith("level"));

                audio.LoudspeakerVolumeDiscrete(60);
                bench.Expect("level=60");
                // Volume down steps by 2 the other way: 60 gives 58, then 56.
                audio.LoudspeakerVolumeDown();
                bench.Expect("level=58");
                bench.Expect("level=56");
                audio.LoudspeakerVolumeStop();
            }
        }

        [Fact]
        public void AutoframingOnOffToggle()
        {
            using (Bench bench = new Bench())
            {
                AutoframingComponent autoframing = new AutoframingComponent();
                autoframing.Configure(bench.Id);
                autoframing.OnAutoframingState += (s, a) => bench.Add("autoframing", a.Payload);
                bench.Connect();

                // Off comes first, so each later call starts from a known state: on gives 1 and
                // each toggle flips it.
                autoframing.AutoframeOff();
                bench.Expect("autoframing=0");
                autoframing.AutoframeOn();
                bench.Expect("autoframing=1");
                autoframing.AutoframeToggle();
                bench.Expect("autoframing=0");
                autoframing.AutoframeToggle();
                bench.Expect("autoframing=1");
            }
        }

        [Fact]
        public void BehaviorVb1Toggles()
        {
            using (Bench bench = new Bench())
            {
                BehaviorVb1Component behavior = new BehaviorVb1Component();
                behavior.Configure(bench.Id);
                behavior.OnBluetoothEnabledState += (s, a) => bench.Add("bluetooth", a.Payload);
                behavior.OnBluetoothButtonEnabledState += (s, a) => bench.Add("button", a.Payload);
                behavior.OnHdmiEnabledState += (s, a) => bench.Add("hdmi", a.Payload);
                bench.Connect();

                // BluetoothEnable acts as a flip of the reported state: the first call gives 0
                // from the initial value, and the second gives 1.
                behavior.BluetoothEnable();
                bench.Expect("bluetooth=0");
                behavior.BluetoothEnable();
                bench.Expect("bluetooth=1");
                // The button and HDMI enables flip the same way, starting from 1.
                behavior.BluetoothButtonEnable();
                bench.Expect("button=0");
                behavior.HdmiDlEnable();
                bench.Expect("hdmi=0");
                behavior.HdmiDlEnable();
                bench.Expect("hdmi=1");
            }
        }

        [Fact]
        public void VbsSystemAndBehavior()
        {
            // The bar reports model "vbs" and lacks system C7 and behavior C9, so Connect only
            // returns if the Vbs components reach "initialized=1" without those values.
            using (Bench bench = new Bench(values => { values["system"]["D6"] = "vbs"; values["system"].Remove("C7"); values["behavior"].Remove("C9"); }))
            {
                SystemVbsComponent system = new SystemVbsComponent();
                BehaviorVbsComponent behavior = new BehaviorVbsComponent();
                system.Configure(bench.Id);
                behavior.Configure(bench.Id);
                behavior.OnBluetoothButtonEnabledState += (s, a) => bench.Add("button", a.Payload);
                // The marker is recorded before Connect, so it is the first returned event; the
                // check at 307 excludes it and fails on any debug report from the processor during
                // connection.
                bench.Add("debug", "none");

                List<string> initial = bench.Connect();
                // A vbs bar is reported as model 2, against model 1 for the default vb1 values in
                // ProcessorTests.
                Assert.Contains("model=2", initial);
                Assert.DoesNotContain(initial, e => e.StartsWith("debug=") && e != "debug=none");

                behavior.BluetoothButtonEnable();
                bench.Expect("button=0");
            }
        }

        [Fact]
        public void BluetoothPairingAndFeedback()
        {
            using (Bench bench = new Bench())
            {
                BluetoothComponent bluetooth = new BluetoothComponent();
                bluetooth.Configure(bench.Id);
                bluetooth.OnBluetoothPairingStateState += (s, a) => bench.Add("pairing", a.Payload);
                bluetooth.OnBluetoothConnectionStatusState += (s, a) => bench.Add("connection", a.Payload);
                bluetooth.OnBluetoothStreamStatusState += (s, a) => bench.Add("stream", a.Payload);
                bench.Connect();

                // From off, the toggle gives 1.
                bluetooth.BluetoothPairingOn();
                bench.Expect("pairing=1");
                bluetooth.BluetoothPairingOff();
                bench.Expect("pairing=0");
                bluetooth.BluetoothPairingToggle();
                bench.Expect("pairing=1");
                // A change made on the bar side must reach the component as unsolicited feedback,
                // with no call from the test.
                bench.Bar.Command("bluetooth 6B 1");
                bench.Expect("connection=1");
                bench.Bar.Command("bluetooth C2 1");
                bench.Expect("stream=1");
            }
        }

        [Fact]
        public void CameraMovesAndPresets()
        {
            using (Bench bench = new Bench())
            {
                CameraComponent camera = new CameraComponent();
                camera.Configure(bench.Id);
                short pan = 0;
                // The last reported pan is kept so that the test can later check that recalling
                // the saved preset returns to it.
                camera.OnCameraActivePanState += (s, a) => { pan = a.Payload; bench.Add("pan", a.Payload); };
                camera.OnCameraActiveTiltState += (s, a) => bench.Add("tilt", a.Payload);
                camera.OnCameraActiveZoomState += (s, a) => bench.Add("zoom", a.Payload);
                camera.OnCameraActivePreset += (s, a) => bench.Add("preset", a.Payload);
                camera.OnCameraPresetSaved += (s, a) => bench.Add("saved", a.Payload);
                camera.OnCameraState += (s, a) => bench.Add("state", a.Payload);
                // The camera starts idle; that report arrives during connection.
                Assert.Contains("state=idle", bench.Connect());

                // Pan left steps by 10 from 0 until CameraStop, giving -10 then -20; tilt and zoom
                // step the same way.
                camera.CameraPanLeft();
                bench.Expect("pan=-10");
                bench.Expect("pan=-20");
                camera.CameraStop();
                camera.CameraTiltUp();
                bench.Expect("tilt=10");
                camera.CameraStop();
                camera.CameraZoomIn();
                bench.Expect("zoom=10");
                camera.CameraStop();
                // The waits give stray movement steps time to appear, yet Expect at 370 returns
                // only the events between "state=moving" and "state=idle", and these must all be
                // state entries.
                Thread.Sleep(900);
                bench.Bar.Command("camera 60 moving");
                bench.Expect("state=moving");
                Thread.Sleep(900);
                bench.Bar.Command("camera 60 idle");
                Assert.DoesNotContain(bench.Expect("state=idle"), e => !e.StartsWith("state"));

                // A save press, then a preset press saves it; the bar's report of the save recalls it.
                short saved = pan;
                camera.CameraPresetSave();
                bench.Expect("saved=1");
                // While saved is 1, the first-preset press stores the position, clears the flag to
                // 0 and reports preset 2. Preset numbers run home 1, first 2, second 3.
                camera.CameraPresetFirst();
                bench.Expect("saved=0");
                bench.Expect("preset=2");
                // Home recalls pan 0, so the recall at 382 must move the pan back to the value
                // saved before.
                camera.CameraHomePreset();
                bench.Expect("preset=1");
                bench.Expect("pan=0");
                camera.CameraPresetFirst();
                bench.Expect("preset=2");
                bench.Expect("pan=" + saved);
                // The second preset was never saved here, and recalling it reports pan 0.
                camera.CameraPresetSecond();
                bench.Expect("preset=3");
                bench.Expect("pan=0");
            }
        }

        [Fact]
        public void NetworkAndWifiFeedback()
        {
            using (Bench bench = new Bench())
            {
                NetworkVb1Component network = new NetworkVb1Component();
                WifiComponent wifi = new WifiComponent();
                network.Configure(bench.Id);
                wifi.Configure(bench.Id);
                network.OnEthernetStateState += (s, a) => bench.Add("ethernet", a.Payload);
                network.OnEthernetIpState += (s, a) => bench.Add("ethernetIp", a.Payload);
                network.OnEthernetMacState += (s, a) => bench.Add("ethernetMac", a.Payload);
                wifi.OnWifiStateState += (s, a) => bench.Add("wifi", a.Payload);
                wifi.OnWifiIpState += (s, a) => bench.Add("wifiIp", a.Payload);
                wifi.OnWifiMacState += (s, a) => bench.Add("wifiMac", a.Payload);

                // Both components get their state, IP and MAC during connection, and all six
                // values are among the returned events.
                List<string> initial = bench.Connect();
                Assert.Contains("ethernet=connected", initial);
                Assert.Contains("ethernetIp=192.0.2.40", initial);
                Assert.Contains("ethernetMac=00:1B:44:11:3A:B7", initial);
                Assert.Contains("wifi=disconnected", initial);
                Assert.Contains("wifiIp=192.0.2.41", initial);
                Assert.Contains("wifiMac=00:1B:44:11:3A:B8", initial);

                // Device-side changes to ethernet state and wifi IP arrive later as unsolicited
                // feedback.
                bench.Bar.Command("network 7F disconnected");
                bench.Expect("ethernet=disconnected");
                bench.Bar.Command("wifi A2 192.0.2.60");
                bench.Expect("wifiIp=192.0.2.60");
            }
        }

        [Fact]
        public void UsbFeedbackAndInitialization()
        {
            using (Bench bench = new Bench())
            {
                UsbComponent usb = new UsbComponent();
                usb.Configure(bench.Id);
                usb.OnUsbConnectionStatusState += (s, a) => bench.Add("usb", a.Payload);
                usb.OnUsbCallStatusState += (s, a) => bench.Add("call", a.Payload);
                // The component reports itself not initialized before any connection.
                Assert.False(((IInitialize)usb).IsInitialized());

                List<string> initial = bench.Connect();
                Assert.Contains("usb=1", initial);
                Assert.Contains("call=0", initial);

                // Call and connection status update separately, each from its own bar command.
                bench.Bar.Command("usb 37 1");
                bench.Expect("call=1");
                bench.Bar.Command("usb 36 0");
                bench.Expect("usb=0");
            }
        }

        [Fact]
        public void SystemVb1FeedbackGpiMuteAndReboot()
        {
            using (Bench bench = new Bench())
            {
                SystemVb1Component system = new SystemVb1Component();
                system.Configure(bench.Id);
                system.OnFirmwareState += (s, a) => bench.Add("firmware", a.Payload);
                system.OnDeviceNameState += (s, a) => bench.Add("name", a.Payload);
                system.OnDeviceBuildingState += (s, a) => bench.Add("building", a.Payload);
                system.OnDeviceFloorState += (s, a) => bench.Add("floor", a.Payload);
                system.OnDeviceRoomState += (s, a) => bench.Add("room", a.Payload);
                system.OnSerialNumberState += (s, a) => bench.Add("serial", a.Payload);
                system.OnDeviceReadyState += (s, a) => bench.Add("ready", a.Payload);
                system.OnGpiMuteState += (s, a) => bench.Add("gpi", a.Payload);

                // All eight system values arrive during connection.
                List<string> initial = bench.Connect();
                foreach (string value in new[] { "firmware=2.4.1", "name=Video bar", "building=North building", "floor=Floor 3",
                                                 "room=Room 12", "serial=NVX-000123", "ready=1", "gpi=0" })
                    Assert.Contains(value, initial);

                bench.Bar.Command("system C7 1");
                bench.Expect("gpi=1");
                bench.Bar.Command("system 26 Room 14");
                bench.Expect("room=Room 14");
                // Reboot reports the device as not ready, then ready again once it is back.
                system.Reboot();
                bench.Expect("ready=0");
                bench.Expect("ready=1");
            }
        }
    }
}
