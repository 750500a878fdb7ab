/*
 * A circular cutter-location move. Position is the arc's end point; the start is the position of
 * the move before it. The centre is given either by IJKOffset (start to centre) or by Radius, and
 * the arc runs clockwise or counter-clockwise about RefNormal, the normal of the active plane.
 * RefNormal is a field because MathHelper.GetArcInfo takes it by ref.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class CLCircleInfo : CLBaseInfo
    {
        public Vector3 IJKOffset;
        /// <summary>
        /// True when the centre comes from IJKOffset, false when it comes from Radius.
        /// </summary>
        public bool IsIJKFlag;
        public bool IsClockwise;
        /// <summary>
        /// Radius of an R-form arc; a negative radius selects the arc longer than half a turn.
        /// </summary>
        public double Radius;
        public Vector3 RefNormal = Vector3.ZVector;

        public CLCircleInfo()
        {
            Type = CL_MoveType.Circular;
        }
    }
}
