// Stand-in for the host program: a mechanical unit of a robot controller: a mechanism driven by
// one task, with the controller's logical axis numbers of its joints (1-6 for the robot, 7 and up
// for external axes).
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum MechanicalUnitActivationMode
    {
        Manual,
        ActiveMotionTask
    }

    public class RsMechanicalUnit : ProjectObject
    {
        private readonly int[] _logicalAxes;

        internal RsMechanicalUnit(string name, Mechanism mechanism, RsTask task, int[] logicalAxes)
        {
            Name = name;
            Mechanism = mechanism;
            Task = task;
            _logicalAxes = (int[])logicalAxes.Clone();
            ActivationMode = MechanicalUnitActivationMode.ActiveMotionTask;
        }

        public Mechanism Mechanism { get; }

        /// <summary>The task that drives the unit.</summary>
        internal RsTask Task { get; }

        /// <summary>The base frame of the unit: its mechanism's pose.</summary>
        public Transform BaseFrame
        {
            get { return Mechanism.Transform; }
        }

        public MechanicalUnitActivationMode ActivationMode { get; set; }

        public int[] GetLogicalAxis()
        {
            return (int[])_logicalAxes.Clone();
        }
    }
}
