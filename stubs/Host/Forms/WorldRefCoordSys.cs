// Stand-in for the host program: the reference frame "World": the world frame.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class WorldRefCoordSys : RefCoordSysItem
    {
        public WorldRefCoordSys()
            : base("World")
        {
        }
    }
}
