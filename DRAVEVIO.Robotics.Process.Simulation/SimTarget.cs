/*
 * One step of a simulation run: the pose the robot takes (robot frame, m), the joints and
 * external axis values for it and the motion error found for it. A target made for a shown point
 * takes that point's joints; a target inserted by interpolation has none until a run solves its
 * pose, and refers to the shown point whose move it lies on.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// A pose the simulation steps through
    /// </summary>
    public class SimTarget
    {
        public SimMoveType motionType;
        public EditPoint EditPoint;
        public Matrix4 CurrMatrix = Matrix4.Identity;
        /// <summary>
        /// Robot joints (rad), null until known.
        /// </summary>
        public double[] Joints;
        public double[] ExAngles;
        public bool[] ExFlags;
        public MotionErrorType ErrorType;
        /// <summary>
        /// Set once interpolation has handled this target.
        /// </summary>
        public bool InterpolateFlag;
        /// <summary>
        /// True for a target that interpolation inserted between shown points.
        /// </summary>
        public bool IsInterpolated;

        public SimTarget(SimMoveType type, EditPoint point)
        {
            motionType = type;
            EditPoint = point;
        }
    }
}
