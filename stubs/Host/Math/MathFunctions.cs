// Stand-in for the host program's math library: geometric helper functions.
namespace DRAVEVIO.Robotics.Math
{
    public static class MathFunctions
    {
        /// <summary>
        /// The circle through three points: its radius, centre and unit normal ((p2−p1)×(p3−p1), so the
        /// points run counter-clockwise about it). False, with the outputs untouched, when the points are
        /// collinear or coincide.
        /// </summary>
        public static bool ThreePointCircle(Vector3 p1, Vector3 p2, Vector3 p3, ref double radius, ref Vector3 center, ref Vector3 normal)
        {
            Vector3 a = p1 - p3;
            Vector3 b = p2 - p3;
            Vector3 axb = a.Cross(b);
            double axb2 = axb.Dot(axb);
            double scale = a.Dot(a) * b.Dot(b);
            if (axb2 <= 1e-18 * scale || scale == 0)
            {
                return false;
            }
            Vector3 offset = (b * a.Dot(a) - a * b.Dot(b)).Cross(axb) / (2 * axb2);
            center = p3 + offset;
            radius = offset.Length();
            normal = (p2 - p1).Cross(p3 - p1);
            normal.Normalize();
            return true;
        }
    }
}
