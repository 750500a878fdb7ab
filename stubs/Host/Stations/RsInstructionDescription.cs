// Stand-in for the host program: the description of a RAPID instruction a task knows.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionDescription
    {
        internal RsInstructionDescription(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
