/*
 * Connects to the video bar over TCP and runs two background threads for each connection. Enqueue
 * puts requests in a priority queue guarded by `sync`, and the Send thread waits on that same
 * monitor and writes each request as one JSON line. The Receive thread parses each reply line,
 * passes it to the components registered under `Id`, and raises the model and initialization
 * events. `client` marks the live connection, so each thread stops once Drop, called on Disconnect
 * or on an I/O failure, replaces or clears it. Configure must run before Connect, because Connect
 * reads the address and port it stores.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CCI.SimplSharp.Library.Components.Common;
using CCI.SimplSharp.Library.Components.Registration;
using Crestron.SimplSharp;
using GalraRel.EventArguments;
using GalraRel.Interfaces;
using GalraRel.Protocol_Support;
using Newtonsoft.Json;

namespace GalraRel
{
    /// <summary>
    /// Connects to the video bar over TCP, sends the components' requests in order of priority,
    /// one JSON object a line, and hands every reply to the components registered under its id.
    /// </summary>
    public class NorvivexCommandProcessor : INorvivexCommandProcessor
    {
        #region Events
        /// <summary>
        /// Raised with 1 after a connection is made and with 0 when it is dropped.
        /// </summary>
        public event CommunicationEventHandler OnCommunicationState;
        /// <summary>
        /// Raised with 1 the first time all registered components report initialized after a reply,
        /// and with 0 on each drop.
        /// </summary>
        public event InitializationEventHandler OnInitializationState;
        /// <summary>
        /// Raised again for every processed reply whose model is not Unknown, not just once.
        /// </summary>
        public event ModelEventHandler OnModelState;
        /// <summary>
        /// Carries connect failures, error replies and replies whose processing threw.
        /// </summary>
        public event DebugEventHandler OnDebugState;
        #endregion

        #region Properties
        public ushort Id { get; private set; }
        #endregion

        #region Variables
        /// <summary>
        /// The heartbeat's reply carries the serial number, so it is sent at once and then repeated.
        /// </summary>
        private const long heartbeatPeriod = 10000;

        /// <summary>
        /// Guards queue, queued and client, and is the monitor the Send thread waits on.
        /// </summary>
        private readonly object sync = new object();
        /// <summary>
        /// PriorityQueue dequeues the lowest key first, and tuples compare priority before
        /// sequence. So HIGH request #9, key (0,9), goes before NORMAL #5 (1,5), which goes before
        /// NORMAL #7 (1,7).
        /// </summary>
        private readonly PriorityQueue<Request, (int, long)> queue = new PriorityQueue<Request, (int, long)>();
        /// <summary>
        /// The sequence number is never reset, so it keeps rising across connections.
        /// </summary>
        private long queued = 0;
        private string address = null;
        private int port = 0;
        /// <summary>
        /// The live connection, or null; each Send and Receive thread compares its own connection
        /// with it to learn that it was dropped.
        /// </summary>
        private TcpClient client = null;
        private CTimer heartbeatTimer = null;
        /// <summary>
        /// Cleared by Drop so the next connection can raise OnInitializationState(1) again.
        /// </summary>
        private bool initialized = false;
        #endregion

        #region Public Methods
        /// <summary>
        /// Registers with the Registrar under id, so the components configured with it find it.
        /// </summary>
        public void Configure(ushort id, string address, ushort port)
        {
            this.Id = id;
            this.address = address;
            this.port = port;
            Registrar.Register(id, this);
        }

        public void Connect()
        {
            TcpClient connection = new TcpClient();
            try
            {
                connection.Connect(address, port);
            }
            catch (SocketException ex)
            {
                Debug("Connect failed: " + ex.Message);
                return;
            }
            lock (sync)
            {
                // A second Connect while connected closes its new socket and starts no more
                // threads or timer.
                if (client != null)
                {
                    connection.Close();
                    return;
                }
                client = connection;
            }
            if (OnCommunicationState != null) OnCommunicationState(this, new CommunicationEventArgs(1));

            // All of these are queued at NORMAL before the Send thread starts. The model request
            // is first, the heartbeat (due at 0) usually comes next, and then the components'
            // requests.
            Enqueue(null, NorvivexVB1Protocol.getModel());
            heartbeatTimer = new CTimer(o => Enqueue(null, NorvivexVB1Protocol.heartbeat()), null, 0, heartbeatPeriod);
            foreach (INorvivexComponent component in Components())
                component.GetInitialized();

            // Background threads do not keep the process alive; each thread captures its own
            // connection, not the field.
            new Thread(() => Send(connection)) { IsBackground = true }.Start();
            new Thread(() => Receive(connection)) { IsBackground = true }.Start();
        }

        public void Disconnect()
        {
            TcpClient connection;
            // Drop takes the lock itself, so it is called after the lock is released; when not
            // connected nothing happens.
            lock (sync) connection = client;
            if (connection != null) Drop(connection);
        }

        public void Enqueue(INorvivexComponent component, Request request)
        {
            Enqueue(component, request, QueuePriorities.NORMAL);
        }

        /// <summary>
        /// Requests of one priority go out in the order they came.
        /// </summary>
        public void Enqueue(INorvivexComponent component, Request request, QueuePriorities priority)
        {
            lock (sync)
            {
                // Requests queued while no connection exists are kept, and their lower sequence
                // numbers put them ahead of same-priority requests queued by the next Connect.
                queue.Enqueue(request, ((int)priority, queued++));
                // Wakes the Send thread waiting in Monitor.Wait.
                Monitor.PulseAll(sync);
            }
        }
        #endregion

        #region Private Methods
        private List<INorvivexComponent> Components()
        {
            // A new list on every call, so callers iterate a snapshot of the registry for this id.
            return Registrar.GetComponents(Id).OfType<INorvivexComponent>().ToList();
        }

        private void Send(TcpClient connection)
        {
            // UTF8Encoding(false) writes no byte-order mark. AutoFlush sends each line at once,
            // and "\n" ends each JSON object.
            StreamWriter writer = new StreamWriter(connection.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" };
            while (true)
            {
                Request request;
                lock (sync)
                {
                    while (client == connection && queue.Count == 0) Monitor.Wait(sync);
                    // Reached after Drop changed client; the thread exits even if a newer
                    // connection has queued requests, so it never takes them.
                    if (client != connection) return;
                    request = queue.Dequeue();
                }
                try
                {
                    // Written outside the lock so Enqueue is not blocked by network writes; a
                    // dequeued request is lost if this write fails.
                    writer.WriteLine(JsonConvert.SerializeObject(request));
                }
                catch (Exception)
                {
                    Drop(connection);
                    return;
                }
            }
        }

        private void Receive(TcpClient connection)
        {
            try
            {
                StreamReader reader = new StreamReader(connection.GetStream(), Encoding.UTF8);
                string line;
                // ReadLine gives null when the bar closes the stream. Closing the socket makes it
                // throw instead, and both paths reach Drop.
                while ((line = reader.ReadLine()) != null)
                    Process(line);
            }
            catch (Exception)
            {
            }
            Drop(connection);
        }

        /// <summary>
        /// An error reply is reported and goes to no component.
        /// </summary>
        private void Process(string line)
        {
            try
            {
                Response response = JsonConvert.DeserializeObject<Response>(line);
                // A line that deserializes to null, or a reply without data, is ignored without a
                // debug message.
                if (response == null || response.Data == null) return;

                DataParser parser = new DataParser(response.Data);
                if (parser.IsError)
                {
                    Debug(parser.GetErrorDescription() + ": " + line);
                    return;
                }

                List<INorvivexComponent> components = Components();
                // Each registered component receives every non-error reply, on the receive thread,
                // in arrival order.
                foreach (INorvivexComponent component in components)
                    component.ProcessSubscription(response);

                DeviceModel model = response.MyModel();
                if (model != DeviceModel.Unknown && OnModelState != null)
                    OnModelState(this, new ModelEventArgs((ushort)model));

                // All() is true for an empty list, so with no registered components the first
                // non-error reply raises OnInitializationState(1).
                if (!initialized && components.All(c => c.IsInitialized()))
                {
                    initialized = true;
                    if (OnInitializationState != null) OnInitializationState(this, new InitializationEventArgs(1));
                }
            }
            catch (Exception ex)
            {
                // Parse errors and exceptions from component handlers are reported, and the
                // receive loop goes on with the next line.
                Debug("Reply not processed: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs once for each connection, on Disconnect or when the link is lost.
        /// </summary>
        private void Drop(TcpClient connection)
        {
            lock (sync)
            {
                // Send, Receive and Disconnect can each call this; only the first call for the
                // live connection continues, and calls for an older connection are ignored.
                if (client != connection) return;
                client = null;
                queue.Clear();
                // Wakes a waiting Send thread so it sees client changed and exits.
                Monitor.PulseAll(sync);
            }
            // Closing makes a blocked ReadLine in Receive fail, and its later Drop call returns at
            // the check above.
            connection.Close();
            heartbeatTimer.Stop();
            heartbeatTimer.Dispose();
            initialized = false;

            if (OnCommunicationState != null) OnCommunicationState(this, new CommunicationEventArgs(0));
            if (OnInitializationState != null) OnInitializationState(this, new InitializationEventArgs(0));
            foreach (INorvivexComponent component in Components())
                component.Reinitialize();
        }

        private void Debug(string text)
        {
            // With no subscriber the message is discarded.
            if (OnDebugState != null) OnDebugState(this, new DebugEventArgs(text));
        }
        #endregion
    }
}
