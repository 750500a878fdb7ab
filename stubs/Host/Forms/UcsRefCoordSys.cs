// Stand-in for the host program: the reference frame "UCS": the station's user coordinate system.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class UcsRefCoordSys : RefCoordSysItem
    {
        public UcsRefCoordSys()
            : base("UCS")
        {
        }
    }
}
