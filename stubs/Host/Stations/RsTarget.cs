// Stand-in for the host program: a target shown in the station: a robot target seen in one work
// object. Its Transform is the robot target's frame.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsTarget : ProjectObject
    {
        private RsWorkObject _workObject;

        public RsTarget(RsWorkObject workObject, RsRobTarget robTarget)
        {
            RobTarget = robTarget;
            WorkObject = workObject;
            Name = robTarget.Name;
            Visible = true;
        }

        public RsRobTarget RobTarget { get; }

        public RsWorkObject WorkObject
        {
            get { return _workObject; }
            set
            {
                _workObject = value;
                RobTarget.WorkObject = value;
                NotifyModified();
            }
        }

        public Transform Transform
        {
            get { return RobTarget.Frame; }
        }

        public bool Visible { get; set; }

        public bool ShowName { get; set; }
    }
}
