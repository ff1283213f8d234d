using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using CCI.SimplSharp.Library.Components.Common;
using GalraRel.Components;
using Xunit;

namespace GalraRel.Tests
{
    public class ProcessorTests
    {
        [Fact]
        public void ConnectReportsModelAndInitializedThenDisconnectResets()
        {
            using (Bench bench = new Bench())
            {
                SystemVb1Component system = new SystemVb1Component();
                system.Configure(bench.Id);
                system.OnSerialNumberState += (s, a) => bench.Add("serial", a.Payload);

                // The processor is connected directly rather than through bench.Connect, so each
                // report can be expected in turn: communication, then model, then the component's
                // value, then initialization.
                bench.Processor.Connect();
                bench.Expect("communication=1");
                bench.Expect("model=1");
                // The system component waits on the serial number that the heartbeat brings.
                bench.Expect("serial=NVX-000123");
                bench.Expect("initialized=1");
                Assert.True(((IInitialize)system).IsInitialized());

                // Disconnect reports the loss and resets the component's initialized flag.
                bench.Processor.Disconnect();
                bench.Expect("communication=0");
                bench.Expect("initialized=0");
                Assert.False(((IInitialize)system).IsInitialized());
            }
        }

        [Fact]
        public void ErrorReplyReachesNoComponentAndLossIsReported()
        {
            // Without system 16 the bar answers the firmware request with an error.
            using (Bench bench = new Bench(values => values["system"].Remove("16")))
            {
                SystemVbsComponent system = new SystemVbsComponent();
                system.Configure(bench.Id);
                system.OnFirmwareState += (s, a) => bench.Add("firmware", a.Payload);
                system.OnDeviceNameState += (s, a) => bench.Add("name", a.Payload);

                bench.Processor.Connect();
                // The firmware is asked before the name, so its error reply came first.
                List<string> passed = bench.Expect("name=Video bar");
                Assert.Contains(passed, e => e.StartsWith("debug=ID_ERROR"));
                // The error reply is reported as a debug event and never reaches the component as
                // a firmware value.
                Assert.DoesNotContain(passed, e => e.StartsWith("firmware"));

                bench.Bar.Stop();
                // Stopping the bar must be reported as "communication=0"; "initialized=1" never
                // came, because the firmware value was missing.
                Assert.DoesNotContain("initialized=1", bench.Expect("communication=0"));
            }
        }

        [Fact]
        public void HigherPriorityGoesOutFirst()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            using (Bench bench = new Bench())
            {
                // The processor is pointed at the listener before Connect, so it talks to the
                // listener instead of the bar.
                bench.Processor.Configure(bench.Id, "127.0.0.1", (ushort)((IPEndPoint)listener.LocalEndpoint).Port);
                AudioComponent audio = new AudioComponent();
                audio.Configure(bench.Id);

                bench.Processor.Connect();
                StreamReader reader = new StreamReader(listener.AcceptTcpClient().GetStream());
                // Each ReadLine blocks until the processor sends a line, so reading seven lines
                // takes the first seven requests in order.
                List<string> lines = Enumerable.Range(0, 7).Select(i => reader.ReadLine()).ToList();
                listener.Stop();

                // Audio queues its reads at Low after its subscriptions at Medium.
                int lastSubscribe = lines.FindLastIndex(l => l.Contains("\"subscribe\""));
                int firstAudioRead = lines.FindIndex(l => l.Contains("\"retrieve\"") && l.Contains("audio"));
                Assert.Equal(3, lines.Count(l => l.Contains("\"subscribe\"")));
                Assert.True(lastSubscribe < firstAudioRead, string.Join("\n", lines));
            }
        }
    }
}
