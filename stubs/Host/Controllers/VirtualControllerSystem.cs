// Stand-in for the host program: a virtual robot controller running in memory, found by the
// folder of its system. Its operating mode, motor state, mastership and RAPID tasks live here;
// every Controller made for the system sees the same state.
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.Controllers.RapidDomain;

namespace DRAVEVIO.Robotics.Controllers
{
    internal class VirtualControllerSystem
    {
        private static readonly Dictionary<string, VirtualControllerSystem> Running =
            new Dictionary<string, VirtualControllerSystem>(StringComparer.Ordinal);

        private VirtualControllerSystem(string systemPath, string name, string[] taskNames)
        {
            BaseDirectory = new DirectoryInfo(Path.GetFullPath(systemPath));
            Name = name;
            OperatingMode = ControllerOperatingMode.Auto;
            State = ControllerState.MotorsOff;
            Rapid = new Rapid(this);
            List<Task> tasks = new List<Task>();
            foreach (string taskName in taskNames)
            {
                tasks.Add(new Task(Rapid, taskName));
            }
            Tasks = tasks.ToArray();
        }

        /// <summary>Starts the virtual controller of the system in that folder (made if missing).</summary>
        internal static VirtualControllerSystem Start(string systemPath, string name, params string[] taskNames)
        {
            Directory.CreateDirectory(systemPath);
            VirtualControllerSystem system = new VirtualControllerSystem(systemPath, name, taskNames);
            Running[system.BaseDirectory.FullName] = system;
            return system;
        }

        /// <summary>The running virtual controller of the system in that folder, or null.</summary>
        internal static VirtualControllerSystem Find(string systemPath)
        {
            VirtualControllerSystem system;
            return Running.TryGetValue(Path.GetFullPath(systemPath), out system) ? system : null;
        }

        internal static IEnumerable<VirtualControllerSystem> All
        {
            get { return Running.Values; }
        }

        internal DirectoryInfo BaseDirectory { get; }

        internal string Name { get; }

        internal ControllerOperatingMode OperatingMode { get; set; }

        internal ControllerState State { get; set; }

        internal Rapid Rapid { get; }

        internal Task[] Tasks { get; }
    }
}
