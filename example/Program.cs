// The host's part: creates the command processor and every component, prints every event with its
// payload, connects, then calls "component method [argument]" lines read from its input.
using System;
using System.Collections.Generic;
using System.Reflection;
using GalraRel;
using GalraRel.Components;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// The processor and every component are configured with this id, and the processor's
        /// Components() finds the components through it.
        /// </summary>
        private const ushort ProcessorId = 1;

        public static void Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.WriteLine("usage: ADDRESS PORT [vb1|vbs]");
                return;
            }
            // A missing third argument, or any value other than "vbs", chooses the VB1 classes.
            bool vbs = args.Length > 2 && args[2] == "vbs";

            NorvivexCommandProcessor processor = new NorvivexCommandProcessor();
            // ushort.Parse throws if the port is not a number from 0 to 65535, which ends the
            // program before anything connects.
            processor.Configure(ProcessorId, args[0], ushort.Parse(args[1]));

            AudioComponent audio = new AudioComponent();
            AutoframingComponent autoframing = new AutoframingComponent();
            BehaviorAbstractComponent behavior = vbs ? new BehaviorVbsComponent() : new BehaviorVb1Component();
            BluetoothComponent bluetooth = new BluetoothComponent();
            CameraComponent camera = new CameraComponent();
            UsbComponent usb = new UsbComponent();
            WifiComponent wifi = new WifiComponent();
            SystemAbstractComponent system = vbs ? new SystemVbsComponent() : new SystemVb1Component();
            audio.Configure(ProcessorId);
            autoframing.Configure(ProcessorId);
            behavior.Configure(ProcessorId);
            bluetooth.Configure(ProcessorId);
            camera.Configure(ProcessorId);
            usb.Configure(ProcessorId);
            wifi.Configure(ProcessorId);
            system.Configure(ProcessorId);

            // Maps the first word of an input line to the object whose method it calls;
            // "processor" is listed so Connect and Disconnect can be called by hand.
            Dictionary<string, object> targets = new Dictionary<string, object>
            {
                { "processor", processor }, { "audio", audio }, { "autoframing", autoframing }, { "behavior", behavior },
                { "bluetooth", bluetooth }, { "camera", camera }, { "usb", usb }, { "wifi", wifi }, { "system", system }
            };
            // Only the VB1 set has a network component, so with "vbs" the word "network" gets the
            // usage message.
            if (!vbs)
            {
                NetworkVb1Component network = new NetworkVb1Component();
                network.Configure(ProcessorId);
                targets.Add("network", network);
            }
            // Handlers are attached before Connect so the events Connect raises, such as the
            // communication state, are printed.
            foreach (KeyValuePair<string, object> target in targets)
                Watch(target.Key, target.Value);

            // If the connection fails, Connect only reports it through OnDebugState and returns,
            // so the loop below still runs and "processor Connect" can retry.
            processor.Connect();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // The split makes at most three parts, so the argument keeps its inner spaces:
                // "wifi M hello world" gives ["wifi", "M", "hello world"].
                string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                object target;
                if (words.Length < 2 || !targets.TryGetValue(words[0], out target))
                {
                    Console.WriteLine("usage: component method [argument]; components: " + string.Join(", ", targets.Keys));
                    continue;
                }
                try
                {
                    // GetMethod finds public methods by exact, case-sensitive name and throws
                    // AmbiguousMatchException for overloaded names such as the processor's
                    // Enqueue; the catch below prints that error.
                    MethodInfo method = target.GetType().GetMethod(words[1]) ?? throw new MissingMethodException(words[0], words[1]);
                    ParameterInfo[] parameters = method.GetParameters();
                    // A parameterless method ignores any third word. Otherwise words[2] is
                    // converted to the first parameter's type, so "50" becomes 50 for a ushort. A
                    // missing or unconvertible argument throws, and the catch prints the error.
                    method.Invoke(target, parameters.Length == 0 ? null : new[] { Convert.ChangeType(words[2], parameters[0].ParameterType) });
                }
                catch (Exception ex)
                {
                    Console.WriteLine("cannot call " + line + ": " + ex.Message);
                }
            }
            // End of input, whether a closed pipe or end-of-file, ends the loop and closes the
            // connection.
            processor.Disconnect();
        }

        /// <summary>
        /// Prints each public event of target as "name.Event: payload".
        /// </summary>
        private static void Watch(string name, object target)
        {
            // Print is private, so NonPublic is needed to find it; this is its open generic
            // definition, which is closed per event below.
            MethodInfo print = typeof(Program).GetMethod("Print", BindingFlags.NonPublic | BindingFlags.Static);
            foreach (EventInfo e in target.GetType().GetEvents())
            {
                // The args type is the type of the second parameter of the event's delegate, the
                // one after sender.
                Type argsType = e.EventHandlerType.GetMethod("Invoke").GetParameters()[1].ParameterType;
                // The delegate is bound to the string, so "name.Event" fills Print's source
                // parameter, and the event's sender and args fill the rest.
                e.AddEventHandler(target, Delegate.CreateDelegate(e.EventHandlerType, name + "." + e.Name, print.MakeGenericMethod(argsType)));
            }
        }

        private static void Print<T>(string source, object sender, T args)
        {
            // The args type T must have a public Payload property, as GenericEventArgs<T> does;
            // its value is printed through string concatenation.
            Console.WriteLine(source + ": " + typeof(T).GetProperty("Payload").GetValue(args));
        }
    }
}
