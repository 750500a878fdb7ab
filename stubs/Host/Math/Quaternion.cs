// Stand-in for the host program's math library: a rotation as a unit quaternion (q1 is the scalar part).
namespace DRAVEVIO.Robotics.Math
{
    public struct Quaternion
    {
        /// <summary>The scalar part (w).</summary>
        public double q1;
        public double q2;
        public double q3;
        public double q4;

        internal Quaternion(double q1, double q2, double q3, double q4)
        {
            this.q1 = q1;
            this.q2 = q2;
            this.q3 = q3;
            this.q4 = q4;
        }

        /// <summary>The rotation R = Rz(rz)·Ry(ry)·Rx(rx), angles in radians.</summary>
        public Quaternion(double rx, double ry, double rz)
        {
            double cx = System.Math.Cos(rx / 2), sx = System.Math.Sin(rx / 2);
            double cy = System.Math.Cos(ry / 2), sy = System.Math.Sin(ry / 2);
            double cz = System.Math.Cos(rz / 2), sz = System.Math.Sin(rz / 2);
            q1 = cx * cy * cz + sx * sy * sz;
            q2 = sx * cy * cz - cx * sy * sz;
            q3 = cx * sy * cz + sx * cy * sz;
            q4 = cx * cy * sz - sx * sy * cz;
        }

        public static Quaternion Identity => new Quaternion(1, 0, 0, 0);

        public override string ToString()
        {
            return "[" + q1 + ", " + q2 + ", " + q3 + ", " + q4 + "]";
        }
    }
}
