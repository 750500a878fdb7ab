// Stand-in for the host program: a text label among command bar controls.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarHeader : CommandBarControl
    {
        public CommandBarHeader(string caption)
            : base(caption)
        {
        }
    }
}
