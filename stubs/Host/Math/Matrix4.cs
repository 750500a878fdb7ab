// Stand-in for the host program's math library: a mutable 4×4 frame matrix. Column vectors: x, y, z
// are the axes (w = 0) and t the position (w = 1), so a point maps as M·p, and A.Multiply(B) = A·B.
namespace DRAVEVIO.Robotics.Math
{
    public struct Matrix4
    {
        public Vector4 x;
        public Vector4 y;
        public Vector4 z;
        public Vector4 t;

        public Matrix4(Vector4 x, Vector4 y, Vector4 z, Vector4 t)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.t = t;
        }

        public Matrix4(Vector3 x, Vector3 y, Vector3 z, Vector3 t)
            : this(new Vector4(x, 0), new Vector4(y, 0), new Vector4(z, 0), new Vector4(t, 1))
        {
        }

        /// <summary>A pure translation.</summary>
        public Matrix4(Vector3 t)
            : this(Vector3.XVector, Vector3.YVector, Vector3.ZVector, t)
        {
        }

        public Matrix4(Vector3 t, Quaternion q)
        {
            double w = q.q1, a = q.q2, b = q.q3, c = q.q4;
            double n = w * w + a * a + b * b + c * c;
            double s = n > 0 ? 2 / n : 0;
            x = new Vector4(1 - s * (b * b + c * c), s * (a * b + w * c), s * (a * c - w * b), 0);
            y = new Vector4(s * (a * b - w * c), 1 - s * (a * a + c * c), s * (b * c + w * a), 0);
            z = new Vector4(s * (a * c + w * b), s * (b * c - w * a), 1 - s * (a * a + b * b), 0);
            this.t = new Vector4(t, 1);
        }

        /// <summary>Position t and Euler angles (rx, ry, rz) in radians with R = Rz·Ry·Rx.</summary>
        public Matrix4(Vector3 t, Vector3 eulerZYX)
            : this(t, new Quaternion(eulerZYX.x, eulerZYX.y, eulerZYX.z))
        {
        }

        public static Matrix4 Identity => new Matrix4(Vector3.ZeroVector);

        public Vector3 Translation
        {
            get { return new Vector3(t); }
            set { t = new Vector4(value, t.w); }
        }

        /// <summary>The rotation part as a unit quaternion (q1 ≥ 0).</summary>
        public Quaternion Quaternion
        {
            get
            {
                Vector3 ax = new Vector3(x), ay = new Vector3(y), az = new Vector3(z);
                ax.Normalize();
                ay.Normalize();
                az.Normalize();
                double m00 = ax.x, m10 = ax.y, m20 = ax.z;
                double m01 = ay.x, m11 = ay.y, m21 = ay.z;
                double m02 = az.x, m12 = az.y, m22 = az.z;
                double trace = m00 + m11 + m22;
                Quaternion q;
                if (trace > 0)
                {
                    double s = System.Math.Sqrt(trace + 1) * 2;
                    q = new Quaternion(s / 4, (m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s);
                }
                else if (m00 > m11 && m00 > m22)
                {
                    double s = System.Math.Sqrt(1 + m00 - m11 - m22) * 2;
                    q = new Quaternion((m21 - m12) / s, s / 4, (m01 + m10) / s, (m02 + m20) / s);
                }
                else if (m11 > m22)
                {
                    double s = System.Math.Sqrt(1 + m11 - m00 - m22) * 2;
                    q = new Quaternion((m02 - m20) / s, (m01 + m10) / s, s / 4, (m12 + m21) / s);
                }
                else
                {
                    double s = System.Math.Sqrt(1 + m22 - m00 - m11) * 2;
                    q = new Quaternion((m10 - m01) / s, (m02 + m20) / s, (m12 + m21) / s, s / 4);
                }
                double norm = System.Math.Sqrt(q.q1 * q.q1 + q.q2 * q.q2 + q.q3 * q.q3 + q.q4 * q.q4);
                double sign = q.q1 < 0 ? -1 : 1;
                return new Quaternion(sign * q.q1 / norm, sign * q.q2 / norm, sign * q.q3 / norm, sign * q.q4 / norm);
            }
        }

        /// <summary>Euler angles (rx, ry, rz) in radians with R = Rz·Ry·Rx; the inverse of the (t, euler) constructor.</summary>
        public Vector3 EulerZYX
        {
            get
            {
                Matrix4 r = new Matrix4(Vector3.ZeroVector, Quaternion);
                double cy = System.Math.Sqrt(r.x.x * r.x.x + r.x.y * r.x.y);
                double ry = System.Math.Atan2(-r.x.z, cy);
                if (cy > 1e-12)
                {
                    return new Vector3(System.Math.Atan2(r.y.z, r.z.z), ry, System.Math.Atan2(r.x.y, r.x.x));
                }
                // Gimbal lock (ry = ±90°): only rz ∓ rx is defined; rx is taken as 0.
                return new Vector3(0, ry, System.Math.Atan2(-r.y.x, r.y.y));
            }
        }

        public bool IsNaN
        {
            get
            {
                return double.IsNaN(x.x) || double.IsNaN(x.y) || double.IsNaN(x.z) || double.IsNaN(x.w)
                    || double.IsNaN(y.x) || double.IsNaN(y.y) || double.IsNaN(y.z) || double.IsNaN(y.w)
                    || double.IsNaN(z.x) || double.IsNaN(z.y) || double.IsNaN(z.z) || double.IsNaN(z.w)
                    || double.IsNaN(t.x) || double.IsNaN(t.y) || double.IsNaN(t.z) || double.IsNaN(t.w);
            }
        }

        public bool IsIdentity()
        {
            return AlmostEquals(Identity);
        }

        public bool AlmostEquals(Matrix4 m)
        {
            return AlmostEquals(x, m.x) && AlmostEquals(y, m.y) && AlmostEquals(z, m.z) && AlmostEquals(t, m.t);
        }

        /// <summary>The axis column as a vector.</summary>
        public Vector3 GetAxisVector(Axis axis)
        {
            switch (axis)
            {
                case Axis.X: return new Vector3(x);
                case Axis.Y: return new Vector3(y);
                default: return new Vector3(z);
            }
        }

        /// <summary>The inverse of this (affine) matrix; the receiver is unchanged.</summary>
        public Matrix4 Inverse()
        {
            // Inverse of the 3×3 part by cofactors, then t' = −R⁻¹·t.
            double a = x.x, b = y.x, c = z.x;
            double d = x.y, e = y.y, f = z.y;
            double g = x.z, h = y.z, i = z.z;
            double c00 = e * i - f * h, c01 = c * h - b * i, c02 = b * f - c * e;
            double c10 = f * g - d * i, c11 = a * i - c * g, c12 = c * d - a * f;
            double c20 = d * h - e * g, c21 = b * g - a * h, c22 = a * e - b * d;
            double det = a * c00 + b * c10 + c * c20;
            Matrix4 inv = new Matrix4(
                new Vector4(c00 / det, c10 / det, c20 / det, 0),
                new Vector4(c01 / det, c11 / det, c21 / det, 0),
                new Vector4(c02 / det, c12 / det, c22 / det, 0),
                new Vector4(0, 0, 0, 1));
            inv.t = new Vector4(-inv.MultiplyVector(Translation), 1);
            return inv;
        }

        /// <summary>this·m: m is applied in this matrix's frame.</summary>
        public Matrix4 Multiply(Matrix4 m)
        {
            return new Matrix4(Transform(m.x), Transform(m.y), Transform(m.z), Transform(m.t));
        }

        /// <summary>Turns the frame by <paramref name="angle"/> radians about the world axis <paramref name="axis"/> through the world point <paramref name="point"/>.</summary>
        public void Rotate(Vector3 point, Vector3 axis, double angle)
        {
            axis.Normalize();
            double s = System.Math.Sin(angle / 2);
            Matrix4 rotation = new Matrix4(Vector3.ZeroVector, new Quaternion(System.Math.Cos(angle / 2), axis.x * s, axis.y * s, axis.z * s));
            rotation.Translation = point - rotation.MultiplyVector(point);
            this = rotation.Multiply(this);
        }

        /// <summary>Moves the frame by a world offset.</summary>
        public void Translate(Vector3 offset)
        {
            Translation = Translation + offset;
        }

        /// <summary>Moves the frame along its own axes.</summary>
        public void TranslateLocal(Vector3 offset)
        {
            Translation = Translation + MultiplyVector(offset);
        }

        public void TranslateLocal(double dx, double dy, double dz)
        {
            TranslateLocal(new Vector3(dx, dy, dz));
        }

        /// <summary>Scales the x, y and z rows (axes and position) by <paramref name="factor"/>.</summary>
        public void Scale(double factor)
        {
            x = new Vector4(x.x * factor, x.y * factor, x.z * factor, x.w);
            y = new Vector4(y.x * factor, y.y * factor, y.z * factor, y.w);
            z = new Vector4(z.x * factor, z.y * factor, z.z * factor, z.w);
            t = new Vector4(t.x * factor, t.y * factor, t.z * factor, t.w);
        }

        /// <summary>M·p for a point (w = 1).</summary>
        internal Vector3 MultiplyPoint(Vector3 p)
        {
            return new Vector3(Transform(new Vector4(p, 1)));
        }

        /// <summary>M·v for a direction (w = 0).</summary>
        internal Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3(Transform(new Vector4(v, 0)));
        }

        private Vector4 Transform(Vector4 v)
        {
            return x * v.x + y * v.y + z * v.z + t * v.w;
        }

        private static bool AlmostEquals(Vector4 a, Vector4 b)
        {
            return a.x.AlmostEquals(b.x) && a.y.AlmostEquals(b.y) && a.z.AlmostEquals(b.z) && a.w.AlmostEquals(b.w);
        }

        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            return a.Multiply(b);
        }

        public override string ToString()
        {
            return "[" + x + ", " + y + ", " + z + ", " + t + "]";
        }
    }
}
