// Stand-in for the host program: what a simulation runs: the simulated objects (controllers), the
// event table and the virtual time mode.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class SimulationConfiguration
    {
        internal SimulationConfiguration()
        {
            SimulatedObjects = new List<ProjectObject>();
            EventTable = new EventTable();
            VirtualTimeMode = VirtualTimeMode.Free;
        }

        public List<ProjectObject> SimulatedObjects { get; }

        public EventTable EventTable { get; }

        public VirtualTimeMode VirtualTimeMode { get; set; }
    }
}
