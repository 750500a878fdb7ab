// Stand-in for the host program: the handler of a selection change.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
}
