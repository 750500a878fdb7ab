// Stand-in for the host program's math library: a mutable three-component vector.
using System;

namespace DRAVEVIO.Robotics.Math
{
    [Serializable]
    public struct Vector3
    {
        public double x;
        public double y;
        public double z;

        public Vector3(double x, double y, double z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        /// <summary>The x, y and z of a four-component vector (w is dropped).</summary>
        public Vector3(Vector4 v)
            : this(v.x, v.y, v.z)
        {
        }

        public static Vector3 XVector => new Vector3(1, 0, 0);

        public static Vector3 YVector => new Vector3(0, 1, 0);

        public static Vector3 ZVector => new Vector3(0, 0, 1);

        public static Vector3 ZeroVector => new Vector3(0, 0, 0);

        public double this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException();
                }
            }
            set
            {
                switch (index)
                {
                    case 0: x = value; break;
                    case 1: y = value; break;
                    case 2: z = value; break;
                    default: throw new IndexOutOfRangeException();
                }
            }
        }

        public double Length()
        {
            return System.Math.Sqrt(x * x + y * y + z * z);
        }

        /// <summary>Scales the vector to unit length in place; a zero vector stays as it is.</summary>
        public void Normalize()
        {
            double length = Length();
            if (length > 0)
            {
                x /= length;
                y /= length;
                z /= length;
            }
        }

        public double Dot(Vector3 v)
        {
            return x * v.x + y * v.y + z * v.z;
        }

        /// <summary>Right-handed cross product this × v.</summary>
        public Vector3 Cross(Vector3 v)
        {
            return new Vector3(y * v.z - z * v.y, z * v.x - x * v.z, x * v.y - y * v.x);
        }

        /// <summary>The angle to v in radians, 0..π (0 when either vector is zero).</summary>
        public double Angle(Vector3 v)
        {
            return System.Math.Atan2(Cross(v).Length(), Dot(v));
        }

        /// <summary>this − v.</summary>
        public Vector3 Subtract(Vector3 v)
        {
            return this - v;
        }

        public bool AlmostEquals(Vector3 v)
        {
            return x.AlmostEquals(v.x) && y.AlmostEquals(v.y) && z.AlmostEquals(v.z);
        }

        /// <summary>Takes this point from the frame <paramref name="from"/> into the frame <paramref name="to"/>: to⁻¹·from·p.</summary>
        public Vector3 TransformPoint(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().Multiply(from).MultiplyPoint(this);
        }

        /// <summary>Takes this direction from the frame <paramref name="from"/> into the frame <paramref name="to"/> (rotation only).</summary>
        public Vector3 TransformVector(Matrix4 from, Matrix4 to)
        {
            return to.Inverse().Multiply(from).MultiplyVector(this);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator -(Vector3 a)
        {
            return new Vector3(-a.x, -a.y, -a.z);
        }

        public static Vector3 operator *(Vector3 a, double s)
        {
            return new Vector3(a.x * s, a.y * s, a.z * s);
        }

        public static Vector3 operator *(double s, Vector3 a)
        {
            return a * s;
        }

        public static Vector3 operator /(Vector3 a, double s)
        {
            return new Vector3(a.x / s, a.y / s, a.z / s);
        }

        public override string ToString()
        {
            return "[" + x + ", " + y + ", " + z + "]";
        }
    }
}
