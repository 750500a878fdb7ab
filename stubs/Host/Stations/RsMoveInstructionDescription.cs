// Stand-in for the host program: the description of a RAPID move instruction and its motion.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum MotionType
    {
        Undefined,
        Joint,
        Linear,
        Circular
    }

    public class RsMoveInstructionDescription : RsInstructionDescription
    {
        internal RsMoveInstructionDescription(string name, MotionType motionType)
            : base(name)
        {
            MotionType = motionType;
        }

        public MotionType MotionType { get; }
    }
}
