// Stand-in for the Norvivex video bar: a TCP server on loopback that answers the library's JSON
// requests, one object a line, from a table of values (data type -> command id -> text), and pushes
// every change to the connections that subscribed to that id.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace NorvivexDevice
{
    public class VideoBar
    {
        private const string Ok = "\uE000";
        private const string IdError = "\uE001";
        private const string ActionError = "\uE004";
        private const int VolumeStep = 2;
        private const int CameraStep = 10;
        private const int RebootMilliseconds = 1000;

        private static readonly Dictionary<string, string> answers = new Dictionary<string, string>
        {
            { "retrieve", "retrieved" }, { "update", "updated" }, { "perform", "performed" }, { "subscribe", "subscribed" }
        };

        private class Connection
        {
            public TcpClient Client;
            public StreamWriter Writer;
            public HashSet<string> Subscriptions = new HashSet<string>();
        }

        private readonly object sync = new object();
        private readonly Dictionary<string, Dictionary<string, string>> values;
        /// <summary>
        /// Pan, tilt and zoom of the home, first and second preset, by the active preset's number.
        /// </summary>
        private readonly Dictionary<string, string[]> presets = new Dictionary<string, string[]>();
        private readonly List<Connection> connections = new List<Connection>();
        private TcpListener listener;

        public VideoBar(Dictionary<string, Dictionary<string, string>> values)
        {
            this.values = values;
            foreach (string preset in new[] { "1", "2", "3" }) presets[preset] = Camera();
        }

        public static Dictionary<string, Dictionary<string, string>> Load(string path)
        {
            return JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(File.ReadAllText(path));
        }

        /// <summary>
        /// Port 0 picks a free port; the port listened on is returned.
        /// </summary>
        public int Start(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            listener.Stop();
            lock (sync) foreach (Connection connection in connections) connection.Client.Close();
        }

        /// <summary>
        /// A console line "type id value" changes a value as the bar itself would; false when the
        /// line names no known value.
        /// </summary>
        public bool Command(string line)
        {
            string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            lock (sync)
            {
                if (words.Length < 3 || !Known(words[0], words[1])) return false;
                Change(words[0], words[1], words[2], null);
            }
            return true;
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Connection connection = new Connection { Client = client, Writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" } };
                    lock (sync) connections.Add(connection);
                    new Thread(() => Serve(connection)) { IsBackground = true }.Start();
                }
            }
            catch (SocketException)
            {
                // Stop ends the listener.
            }
        }

        private void Serve(Connection connection)
        {
            try
            {
                StreamReader reader = new StreamReader(connection.Client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    try
                    {
                        lock (sync) Answer(connection, JObject.Parse(line));
                    }
                    catch (Exception ex) when (ex is JsonException || ex is NullReferenceException)
                    {
                        Console.WriteLine("Request not read: " + line);
                    }
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
            }
            lock (sync) connections.Remove(connection);
            connection.Client.Close();
        }

        private void Answer(Connection connection, JObject request)
        {
            string action = (string)request["action"];
            var data = request["data"].ToObject<Dictionary<string, Dictionary<string, string>>>();
            var reply = new Dictionary<string, Dictionary<string, string>>();
            string status = Ok;

            foreach (var type in data)
            {
                reply[type.Key] = new Dictionary<string, string>();
                foreach (var entry in type.Value)
                {
                    string value = Handle(connection, action, type.Key, entry.Key, entry.Value);
                    if (value == IdError || value == ActionError) status = value;
                    reply[type.Key][entry.Key] = value;
                }
            }

            string answer;
            if (!answers.TryGetValue(action, out answer)) answer = action;
            Write(connection, answer, (string)request["id"], reply, status);
        }

        private string Handle(Connection connection, string action, string type, string id, string value)
        {
            if (action == "perform") return Perform(type, id) ? String.Empty : IdError;
            if (!Known(type, id)) return IdError;

            switch (action)
            {
                case "retrieve":
                    return values[type][id];
                case "update":
                    // The reply carries the new value, so the requester gets no push of it.
                    Change(type, id, value, connection);
                    return value;
                case "subscribe":
                    connection.Subscriptions.Add(type + "/" + id);
                    return String.Empty;
                default:
                    return ActionError;
            }
        }

        /// <summary>
        /// Carries out the action that a perform id names; false for an id that names none.
        /// </summary>
        private bool Perform(string type, string id)
        {
            string[] preset;
            switch (type + "/" + id)
            {
                case "audio/15": Flip("audio", "2"); break;
                case "audio/34": Flip("audio", "33"); break;
                case "audio/4": Step("audio", "3", VolumeStep, 0, 100); break;
                case "audio/5": Step("audio", "3", -VolumeStep, 0, 100); break;
                case "camera/0B": Step("camera", "7", -CameraStep, -100, 100); break;
                case "camera/0C": Step("camera", "7", CameraStep, -100, 100); break;
                case "camera/0D": Step("camera", "8", CameraStep, -100, 100); break;
                case "camera/0E": Step("camera", "8", -CameraStep, -100, 100); break;
                case "camera/9": Step("camera", "6", CameraStep, 0, 100); break;
                case "camera/0A": Step("camera", "6", -CameraStep, 0, 100); break;
                case "camera/12": presets["1"] = Camera(); break;
                case "camera/17": presets["2"] = Camera(); break;
                case "camera/18": presets["3"] = Camera(); break;
                case "camera/0F":
                    if (!presets.TryGetValue(values["camera"]["13"], out preset)) return false;
                    Change("camera", "7", preset[0], null);
                    Change("camera", "8", preset[1], null);
                    Change("camera", "6", preset[2], null);
                    break;
                case "bluetooth/C6": Flip("bluetooth", "14"); break;
                case "system/32":
                    Change("system", "BF", "0", null);
                    Task.Delay(RebootMilliseconds).ContinueWith(t => { lock (sync) Change("system", "BF", "1", null); });
                    break;
                default:
                    return false;
            }
            return true;
        }

        private bool Known(string type, string id)
        {
            return values.ContainsKey(type) && values[type].ContainsKey(id);
        }

        private string[] Camera()
        {
            return new[] { values["camera"]["7"], values["camera"]["8"], values["camera"]["6"] };
        }

        private void Flip(string type, string id)
        {
            Change(type, id, values[type][id] == "1" ? "0" : "1", null);
        }

        private void Step(string type, string id, int step, int minimum, int maximum)
        {
            int value = Math.Clamp(int.Parse(values[type][id]) + step, minimum, maximum);
            Change(type, id, value.ToString(), null);
        }

        /// <summary>
        /// Stores the value and pushes it, as updated, to every subscriber of the id but origin.
        /// </summary>
        private void Change(string type, string id, string value, Connection origin)
        {
            if (values[type][id] == value) return;
            values[type][id] = value;

            var data = new Dictionary<string, Dictionary<string, string>> { { type, new Dictionary<string, string> { { id, value } } } };
            foreach (Connection connection in connections)
                if (connection != origin && connection.Subscriptions.Contains(type + "/" + id))
                    Write(connection, "updated", String.Empty, data, Ok);
        }

        private void Write(Connection connection, string action, string id, Dictionary<string, Dictionary<string, string>> data, string status)
        {
            try
            {
                connection.Writer.WriteLine(JsonConvert.SerializeObject(new { action, id, data, status }));
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
            {
                // The connection is gone; Serve removes it.
            }
        }
    }
}
