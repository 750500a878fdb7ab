// Stand-in for the host program: RAPID tool data. Frame is the tool centre point relative to the
// flange of the task's robot (metres, radians) when the robot holds the tool, else in the world.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsToolData : RsDataDeclaration
    {
        public RsToolData()
        {
            RobotHold = true;
            Frame = new Transform(this, FrameParent);
            LoadData = new RsLoadData();
        }

        public bool RobotHold { get; set; }

        public Transform Frame { get; }

        public RsLoadData LoadData { get; set; }

        private Matrix4 FrameParent()
        {
            if (RobotHold && Task != null && Task.Mechanism != null)
            {
                return Task.Mechanism.GetFlangeMatrix();
            }
            return Matrix4.Identity;
        }
    }
}
