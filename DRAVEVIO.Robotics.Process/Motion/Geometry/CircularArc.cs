/*
 * The arc that runs from a start point through a via point to an end point: the circle through the
 * three points, the angle of the via point and the angle swept to the end point, both measured
 * about the circle's normal from the start point. Fit fails for coincident or collinear points,
 * which give no circle.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Motion.Geometry
{
    public class CircularArc
    {
        public Vector3 Center { get; private set; }

        public Vector3 Normal { get; private set; }

        public double Radius { get; private set; }

        /// <summary>
        /// Angle from the start point to the via point (rad, 0..2π).
        /// </summary>
        public double ViaAngle { get; private set; }

        /// <summary>
        /// Angle from the start point to the end point (rad, 0..2π), through the via point.
        /// </summary>
        public double SweepAngle { get; private set; }

        private Vector3 _startRadial;

        public double Length
        {
            get { return this.Radius * this.SweepAngle; }
        }

        public static bool Fit(Vector3 start, Vector3 via, Vector3 end, out CircularArc arc)
        {
            arc = null;
            double radius = 0.0;
            Vector3 center = Vector3.ZeroVector;
            Vector3 normal = Vector3.ZeroVector;
            if (!MathFunctions.ThreePointCircle(start, via, end, ref radius, ref center, ref normal))
            {
                return false;
            }
            arc = new CircularArc();
            arc.Center = center;
            arc.Normal = normal;
            arc.Radius = radius;
            arc._startRadial = start - center;
            arc.ViaAngle = arc.AngleOf(via);
            arc.SweepAngle = arc.AngleOf(end);
            // The points run counter-clockwise about the normal, so the via point comes before the
            // end point; were it otherwise, the arc would not pass through it.
            if (arc.ViaAngle > arc.SweepAngle)
            {
                arc.Normal = -normal;
                arc.ViaAngle = 2 * System.Math.PI - arc.ViaAngle;
                arc.SweepAngle = 2 * System.Math.PI - arc.SweepAngle;
            }
            return true;
        }

        /// <summary>
        /// The point of the circle at the given angle from the start point.
        /// </summary>
        public Vector3 PointAt(double angle)
        {
            Matrix4 turn = new Matrix4(this._startRadial);
            turn.Rotate(Vector3.ZeroVector, this.Normal, angle);
            return this.Center + turn.Translation;
        }

        /// <summary>
        /// Angle of a point of the circle from the start point about the normal, in 0..2π.
        /// </summary>
        private double AngleOf(Vector3 point)
        {
            Vector3 radial = point - this.Center;
            double angle = System.Math.Atan2(this.Normal.Dot(this._startRadial.Cross(radial)), this._startRadial.Dot(radial));
            return angle < 0 ? angle + 2 * System.Math.PI : angle;
        }
    }
}
