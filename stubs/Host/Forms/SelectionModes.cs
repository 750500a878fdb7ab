// Stand-in for the host program: what a click in the 3D view may select.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public enum SelectionModes
    {
        Objects,
        All
    }
}
