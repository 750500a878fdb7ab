// Stand-in for the host program: the controls of a tool bar.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBar
    {
        public CommandBar()
        {
            Controls = new CommandBarControlCollection();
        }

        public CommandBarControlCollection Controls { get; private set; }
    }
}
