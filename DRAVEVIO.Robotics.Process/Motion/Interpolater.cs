/*
 * The poses a move passes through, from its start pose to its end pose, both included. A linear
 * move runs straight between the positions; a circular move runs on the arc through its via
 * position, and falls back to two straight pieces through the via pose when the three positions
 * give no circle. The orientation turns evenly about one axis from pose to pose (on an arc, from the
 * start to the via pose and on to the end pose). The steps are even and as few as keep each one
 * within maxDistPos of travel and maxDistOri radians of turn.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion.Geometry;

namespace DRAVEVIO.Robotics.Process.Motion
{
    public class Interpolater : List<Matrix4>
    {
        public Interpolater(Matrix4 from, Matrix4 to, double maxDistPos, double maxDistOri)
        {
            this.AddLine(from, to, maxDistPos, maxDistOri);
        }

        public Interpolater(Matrix4 from, Matrix4 circ, Matrix4 to, double maxDistPos, double maxDistOri)
        {
            CircularArc arc;
            if (!CircularArc.Fit(from.Translation, circ.Translation, to.Translation, out arc))
            {
                this.AddLine(from, circ, maxDistPos, maxDistOri);
                this.RemoveAt(this.Count - 1);
                this.AddLine(circ, to, maxDistPos, maxDistOri);
                return;
            }
            double turnToVia = TurnAngle(from, circ);
            double turnToEnd = TurnAngle(circ, to);
            int steps = StepCount(arc.Length, turnToVia + turnToEnd, maxDistPos, maxDistOri);
            for (int i = 0; i < steps; i++)
            {
                double angle = arc.SweepAngle * i / steps;
                Matrix4 pose = angle <= arc.ViaAngle
                    ? Turn(from, circ, angle / arc.ViaAngle)
                    : Turn(circ, to, (angle - arc.ViaAngle) / (arc.SweepAngle - arc.ViaAngle));
                pose.Translation = arc.PointAt(angle);
                this.Add(pose);
            }
            this.Add(to);
        }

        private void AddLine(Matrix4 from, Matrix4 to, double maxDistPos, double maxDistOri)
        {
            Vector3 start = from.Translation;
            Vector3 travel = to.Translation - start;
            int steps = StepCount(travel.Length(), TurnAngle(from, to), maxDistPos, maxDistOri);
            for (int i = 0; i < steps; i++)
            {
                double s = (double)i / steps;
                Matrix4 pose = Turn(from, to, s);
                pose.Translation = start + travel * s;
                this.Add(pose);
            }
            this.Add(to);
        }

        private static int StepCount(double travel, double turn, double maxDistPos, double maxDistOri)
        {
            int steps = 1;
            if (maxDistPos > 0)
            {
                steps = System.Math.Max(steps, (int)System.Math.Ceiling(travel / maxDistPos));
            }
            if (maxDistOri > 0)
            {
                steps = System.Math.Max(steps, (int)System.Math.Ceiling(turn / maxDistOri));
            }
            return steps;
        }

        /// <summary>
        /// The angle (rad, 0..π) of the turn that takes the orientation of a onto that of b.
        /// </summary>
        private static double TurnAngle(Matrix4 a, Matrix4 b)
        {
            Quaternion relative = (a.Inverse() * b).Quaternion;
            return 2 * System.Math.Acos(System.Math.Min(1.0, relative.q1));
        }

        /// <summary>
        /// The orientation of a turned towards that of b by the fraction s of the turn between
        /// them, at the position of a.
        /// </summary>
        private static Matrix4 Turn(Matrix4 a, Matrix4 b, double s)
        {
            Quaternion relative = (a.Inverse() * b).Quaternion;
            double angle = 2 * System.Math.Acos(System.Math.Min(1.0, relative.q1));
            Matrix4 pose = a;
            if (angle > 1e-12)
            {
                // The turn's axis in a's frame, taken into the world frame.
                Vector3 axis = new Vector3(relative.q2, relative.q3, relative.q4).TransformVector(a, Matrix4.Identity);
                pose.Rotate(a.Translation, axis, angle * s);
            }
            return pose;
        }
    }
}
