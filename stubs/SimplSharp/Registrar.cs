// Stand-in for the component framework's Registrar (CCI.SimplSharp.Library.Components.Registration):
// joins each component to the command processor registered under its CommandProcessorId.
using System.Collections.Generic;
using CCI.SimplSharp.Library.Components.Common;

namespace CCI.SimplSharp.Library.Components.Registration
{
    public static class Registrar
    {
        private static readonly object sync = new object();
        private static readonly List<IComponent> components = new List<IComponent>();
        private static readonly Dictionary<ushort, IProcessor> processors = new Dictionary<ushort, IProcessor>();
        private static ushort lastComponentId = 0;

        public static ushort GetNextComponentId(IComponent component)
        {
            lock (sync) return ++lastComponentId;
        }

        /// <summary>
        /// A component registered before its processor gets it when the processor registers.
        /// </summary>
        public static void Register(IComponent component)
        {
            lock (sync)
            {
                components.Add(component);
                IProcessor processor;
                if (processors.TryGetValue(component.CommandProcessorId, out processor))
                    component.UpdateMainProcess(processor);
            }
        }

        public static void Register(ushort processorId, IProcessor processor)
        {
            lock (sync)
            {
                processors[processorId] = processor;
                foreach (IComponent component in components.FindAll(c => c.CommandProcessorId == processorId))
                    component.UpdateMainProcess(processor);
            }
        }

        public static List<IComponent> GetComponents(ushort processorId)
        {
            lock (sync) return components.FindAll(c => c.CommandProcessorId == processorId);
        }
    }
}
