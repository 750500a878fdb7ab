// Stand-in for the host program: the simulation's event table (actions triggered by signals);
// the stand-in starts with none.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class EventTable
    {
        internal EventTable()
        {
            EventTableEntries = new List<string>();
        }

        /// <summary>The entries, by their descriptions.</summary>
        public List<string> EventTableEntries { get; }
    }
}
