// Stand-in for the host program: one argument of a RAPID instruction, as its source text.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsInstructionArgument
    {
        public RsInstructionArgument(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public string Value { get; set; }
    }
}
