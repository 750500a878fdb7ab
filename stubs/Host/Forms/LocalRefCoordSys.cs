// Stand-in for the host program: the reference frame "Local": the object's own frame.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class LocalRefCoordSys : RefCoordSysItem
    {
        public LocalRefCoordSys()
            : base("Local")
        {
        }
    }
}
