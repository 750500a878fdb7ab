// Stand-in for the host program's math library: a mutable four-component vector (a matrix column).
namespace DRAVEVIO.Robotics.Math
{
    public struct Vector4
    {
        public double x;
        public double y;
        public double z;
        public double w;

        public Vector4(double x, double y, double z, double w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public Vector4(Vector3 v, double w)
            : this(v.x, v.y, v.z, w)
        {
        }

        /// <summary>Scales the vector to unit length in place; a zero vector stays as it is.</summary>
        public void Normalize()
        {
            double length = System.Math.Sqrt(x * x + y * y + z * z + w * w);
            if (length > 0)
            {
                x /= length;
                y /= length;
                z /= length;
                w /= length;
            }
        }

        public static Vector4 operator +(Vector4 a, Vector4 b)
        {
            return new Vector4(a.x + b.x, a.y + b.y, a.z + b.z, a.w + b.w);
        }

        public static Vector4 operator -(Vector4 a, Vector4 b)
        {
            return new Vector4(a.x - b.x, a.y - b.y, a.z - b.z, a.w - b.w);
        }

        public static Vector4 operator -(Vector4 a)
        {
            return new Vector4(-a.x, -a.y, -a.z, -a.w);
        }

        public static Vector4 operator *(Vector4 a, double s)
        {
            return new Vector4(a.x * s, a.y * s, a.z * s, a.w * s);
        }

        public override string ToString()
        {
            return "[" + x + ", " + y + ", " + z + ", " + w + "]";
        }
    }
}
