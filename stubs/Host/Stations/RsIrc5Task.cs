// Stand-in for the host program: a task of an IRC5 robot controller.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsIrc5Task : RsTask
    {
    }
}
