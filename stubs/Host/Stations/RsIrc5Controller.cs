// Stand-in for the host program: a robot controller of the station: its system folder, its tasks
// and mechanical units, and its connection to the virtual controller that runs the system.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsIrc5Controller : ProjectObject
    {
        internal RsIrc5Controller(string name, string systemPath)
        {
            Name = name;
            SystemPath = systemPath;
            Tasks = new ProjectObjectCollection<RsTask>(this);
            MechanicalUnits = new ProjectObjectCollection<RsMechanicalUnit>(this);
        }

        /// <summary>The folder of the controller's system.</summary>
        public string SystemPath { get; }

        public ProjectObjectCollection<RsTask> Tasks { get; }

        internal ProjectObjectCollection<RsMechanicalUnit> MechanicalUnits { get; }

        /// <summary>The link to the running virtual controller, or null while none runs.</summary>
        public ControllerConnection ControllerConnection { get; internal set; }

        /// <summary>The mechanical units that the task drives, in the controller's order.</summary>
        public static RsMechanicalUnit[] FindMechanicalUnitsByTask(RsTask task)
        {
            List<RsMechanicalUnit> found = new List<RsMechanicalUnit>();
            RsIrc5Controller controller = task == null ? null : task.Parent as RsIrc5Controller;
            if (controller != null)
            {
                foreach (RsMechanicalUnit unit in controller.MechanicalUnits)
                {
                    if (unit.Task == task)
                    {
                        found.Add(unit);
                    }
                }
            }
            return found.ToArray();
        }
    }
}
