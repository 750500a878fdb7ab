// Stand-in for the host program: edits an orientation as Euler angles (rx, ry, rz) in degrees.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class OrientationControl : VectorControl
    {
        public OrientationControl()
        {
            LabelText = "Orientation (deg)";
        }

        protected override double DisplayScale
        {
            get { return 1.0; }
        }
    }
}
