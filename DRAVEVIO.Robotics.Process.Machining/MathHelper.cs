/*
 * Frame geometry for the cutter-location conversion, in mm. A target frame has its Z axis along
 * the tool direction of the CL move and its X axis along the travel direction, made orthogonal to
 * Z; Y completes a right-handed frame. When the travel direction gives no X (a plunge along the
 * tool, or no travel), the X axis of the reference frame, the frame of the previous target, is
 * used instead, so the tool does not spin. Arcs are resolved into start, via and end frames about
 * the centre, turning about the plane normal, with the tool direction blended from start to end.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class MathHelper
    {
        private const double EPS = 1E-9;

        /// <summary>
        /// Frame at pos with Z = toolDir and X = moveDir made orthogonal to Z. prev is only read:
        /// its X, then its Y, then the world axes stand in when moveDir is parallel to toolDir.
        /// </summary>
        public static Matrix4 GetMatrix(Vector3 toolDir, Vector3 moveDir, Vector3 pos, ref Matrix4 prev)
        {
            Vector3 z = toolDir;
            if (z.Length() < EPS)
            {
                z = prev.GetAxisVector(Axis.Z);
            }
            z.Normalize();

            Vector3[] candidates = { moveDir, prev.GetAxisVector(Axis.X), prev.GetAxisVector(Axis.Y), Vector3.XVector, Vector3.YVector };
            Vector3 x = Vector3.XVector;
            foreach (Vector3 c in candidates)
            {
                Vector3 p = c - z * c.Dot(z);
                if (p.Length() > 1E-6)
                {
                    x = p;
                    break;
                }
            }
            x.Normalize();
            Vector3 y = z.Cross(x);
            y.Normalize();
            return new Matrix4(x, y, z, pos);
        }

        /// <summary>
        /// Start, via and end frames of the arc from start to end about centre, clockwise or
        /// counter-clockwise about the normal n (looking against n, counter-clockwise is a positive
        /// turn about n). The via point lies at half the sweep and, on a helix, at half the rise. n
        /// is normalised; when it is zero it is taken from the arc itself. Each frame uses the one
        /// before it as reference, the first uses prev. sweepRad is the turned angle, in (0, 2π];
        /// an end equal to the start counts as a full turn.
        /// </summary>
        public static List<Matrix4> GetArcInfo(Vector3 start, Vector3 sDir, Vector3 end, Vector3 eDir, Vector3 center, bool isClockwise, ref Vector3 n, ref Matrix4 prev, out double sweepRad)
        {
            Vector3 v0 = start - center;
            Vector3 v1 = end - center;
            if (n.Length() < EPS)
            {
                n = v0.Cross(v1);
                if (n.Length() < EPS)
                {
                    n = Vector3.ZVector;
                }
                else if (isClockwise)
                {
                    n = -n;
                }
            }
            n.Normalize();

            double h0 = v0.Dot(n);
            double h1 = v1.Dot(n);
            Vector3 p0 = v0 - n * h0;
            Vector3 p1 = v1 - n * h1;

            // Turning axis: +n for counter-clockwise, -n for clockwise.
            Vector3 axis = isClockwise ? -n : n;
            double sweep = System.Math.Atan2(p0.Cross(p1).Dot(axis), p0.Dot(p1));
            if (sweep <= EPS)
            {
                sweep += 2 * System.Math.PI;
            }
            sweepRad = sweep;

            double r0 = p0.Length();
            double r1 = p1.Length();
            Vector3 pMid = Rotate(p0, axis, sweep / 2);
            if (r0 > EPS)
            {
                pMid = pMid * ((r0 + r1) / 2 / r0);
            }
            Vector3 via = center + pMid + n * ((h0 + h1) / 2);

            Vector3 midDir = sDir + eDir;
            if (midDir.Length() < EPS)
            {
                midDir = sDir;
            }
            midDir.Normalize();

            List<Matrix4> frames = new List<Matrix4>();
            Matrix4 refMat = prev;
            Matrix4 m0 = GetMatrix(sDir, axis.Cross(p0), start, ref refMat);
            frames.Add(m0);
            Matrix4 m1 = GetMatrix(midDir, axis.Cross(pMid), via, ref m0);
            frames.Add(m1);
            Matrix4 m2 = GetMatrix(eDir, axis.Cross(p1), end, ref m1);
            frames.Add(m2);
            return frames;
        }

        /// <summary>
        /// Centre of the arc of radius r from start to end in the plane normal to n. A positive r
        /// gives the arc of half a turn or less, a negative r the longer one. Returns false when
        /// the chord is longer than the diameter or has no length.
        /// </summary>
        public static bool GetCenterPoint(Vector3 start, Vector3 end, Vector3 n, double r, bool isClockwise, out Vector3 center)
        {
            center = Vector3.ZeroVector;
            Vector3 normal = n;
            if (normal.Length() < EPS)
            {
                normal = Vector3.ZVector;
            }
            normal.Normalize();

            Vector3 chord = end - start;
            chord = chord - normal * chord.Dot(normal);
            double d = chord.Length();
            double radius = System.Math.Abs(r);
            if (d < EPS || d > 2 * radius + 1E-6)
            {
                return false;
            }
            chord.Normalize();
            double half = d / 2;
            double h = radius * radius - half * half;
            h = h > 0 ? System.Math.Sqrt(h) : 0;

            // Left of the chord (seen against the normal) for a short counter-clockwise arc.
            Vector3 left = normal.Cross(chord);
            double side = isClockwise ? -1 : 1;
            if (r < 0)
            {
                side = -side;
            }
            Vector3 mid = start + chord * half;
            center = mid + left * (h * side);
            return true;
        }

        /// <summary>
        /// Rodrigues rotation of v about the unit axis by angle rad.
        /// </summary>
        internal static Vector3 Rotate(Vector3 v, Vector3 axis, double angle)
        {
            double c = System.Math.Cos(angle);
            double s = System.Math.Sin(angle);
            return v * c + axis.Cross(v) * s + axis * (axis.Dot(v) * (1 - c));
        }
    }
}
