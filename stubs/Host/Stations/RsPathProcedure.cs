// Stand-in for the host program: a RAPID path procedure: a named list of move instructions.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsPathProcedure : ProjectObject
    {
        public RsPathProcedure(string name)
        {
            Name = name;
            Instructions = new ProjectObjectCollection<RsMoveInstruction>(this);
        }

        public ProjectObjectCollection<RsMoveInstruction> Instructions { get; }
    }
}
