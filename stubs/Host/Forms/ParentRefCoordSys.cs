// Stand-in for the host program: the reference frame "Parent": the frame of the object's parent (its work object).
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class ParentRefCoordSys : RefCoordSysItem
    {
        public ParentRefCoordSys()
            : base("Parent")
        {
        }
    }
}
