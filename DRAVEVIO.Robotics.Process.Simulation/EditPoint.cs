/*
 * One robot target as the simulation shows it: its name, its pose in the robot frame (m), the
 * joints and external axis values the conversion found, and where it stands (path, instruction,
 * point within the path, running number over all paths). Intype is the motion error the
 * conversion left on the target; mError holds the display flags the bars paint, and IsReady says
 * whether a run has reached the point since the last reset. OpPoint is the simulation target the
 * slider jumps to for this point.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// A target point shown in the simulation
    /// </summary>
    public class EditPoint
    {
        public string Name = string.Empty;
        /// <summary>
        /// Pose in the active work object (m).
        /// </summary>
        public Matrix4 Mat = Matrix4.Identity;
        /// <summary>
        /// Pose in the robot frame (m); the simulation poses the robot from this one.
        /// </summary>
        public Matrix4 MatInWobj0 = Matrix4.Identity;
        /// <summary>
        /// Robot joints (rad) found by the conversion; null when it found none.
        /// </summary>
        public double[] Joints;
        public double[] ExAngles;
        public bool[] ExFlags;
        public MotionErrorType Intype;
        public ErrorType mError = ErrorType.NotReady;
        public bool IsReady;
        public SimMoveType motionType;
        public SimTarget OpPoint;

        public int pathindex;
        public int instructionindex;
        public int pointindex;
        public int totalIndex;
        /// <summary>
        /// True for the instruction's first target (the circle point of a circular move), false
        /// for its second.
        /// </summary>
        public bool IsFirstTarget;

        public EditPoint()
        {
        }

        public EditPoint(int instructionIndex, bool isFirstTarget, string name)
        {
            instructionindex = instructionIndex;
            IsFirstTarget = isFirstTarget;
            Name = name;
        }
    }
}
