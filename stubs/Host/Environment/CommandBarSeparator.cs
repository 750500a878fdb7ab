// Stand-in for the host program: a dividing line among command bar controls.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarSeparator : CommandBarControl
    {
        public CommandBarSeparator()
            : base(string.Empty)
        {
        }
    }
}
