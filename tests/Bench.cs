using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using GalraRel;
using NorvivexDevice;
using Xunit;

namespace GalraRel.Tests
{
    /// <summary>
    /// A video bar stand-in on a free port and a command processor of its own id, with every event
    /// the test hooks recorded in order as "name=payload".
    /// </summary>
    public sealed class Bench : IDisposable
    {
        private static int lastId = 100;
        private readonly List<string> events = new List<string>();
        private int cursor = 0;

        public readonly ushort Id = (ushort)Interlocked.Increment(ref lastId);
        public readonly VideoBar Bar;
        public readonly NorvivexCommandProcessor Processor = new NorvivexCommandProcessor();

        public Bench(Action<Dictionary<string, Dictionary<string, string>>> change = null)
        {
            var values = VideoBar.Load(Path.Combine(AppContext.BaseDirectory, "values.json"));
            if (change != null) change(values);
            Bar = new VideoBar(values);
            Processor.Configure(Id, "127.0.0.1", (ushort)Bar.Start(0));
            Processor.OnCommunicationState += (s, a) => Add("communication", a.Payload);
            Processor.OnInitializationState += (s, a) => Add("initialized", a.Payload);
            Processor.OnModelState += (s, a) => Add("model", a.Payload);
            Processor.OnDebugState += (s, a) => Add("debug", a.Payload);
        }

        public void Add(string name, object payload)
        {
            lock (events)
            {
                events.Add(name + "=" + payload);
                Monitor.PulseAll(events);
            }
        }

        /// <summary>
        /// Connects, waits until the processor reports every component initialized and returns the
        /// events that came before.
        /// </summary>
        public List<string> Connect()
        {
            Processor.Connect();
            return Expect("initialized=1");
        }

        /// <summary>
        /// Waits for the event after the last one expected and returns the events passed over.
        /// </summary>
        public List<string> Expect(string entry)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(5);
            lock (events)
            {
                while (true)
                {
                    int found = events.IndexOf(entry, cursor);
                    if (found >= 0)
                    {
                        List<string> passed = events.GetRange(cursor, found - cursor);
                        cursor = found + 1;
                        return passed;
                    }
                    TimeSpan left = end - DateTime.UtcNow;
                    if (left <= TimeSpan.Zero)
                        Assert.Fail("no " + entry + " after: " + string.Join(", ", events.GetRange(cursor, events.Count - cursor)));
                    Monitor.Wait(events, left);
                }
            }
        }

        public void Dispose()
        {
            Processor.Disconnect();
            Bar.Stop();
        }
    }
}
