// Stand-in for the host program: the controls of a ribbon group, popup or tool bar.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarControlCollection : HostCollection<CommandBarControl>
    {
    }
}
