// Stand-in for the host program: the simulation engine's inverse kinematics, numeric: damped
// least squares on the robot's own forward kinematics, starting from the given joint values, so
// it finds the solution nearest to them.
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal static class JointSolver
    {
        private const int MaxIterations = 200;
        private const double Tolerance = 1e-7;
        private const double Damping = 1e-3;
        private const double Step = 1e-6;
        private const double MaxJointStep = 0.2;

        /// <summary>Joint values that put the flange at goal (world), within the limits; false when none is found.</summary>
        public static bool Solve(Mechanism robot, Matrix4 goal, double[] start, out double[] joints)
        {
            joints = (double[])start.Clone();
            int n = joints.Length;
            for (int iteration = 0; iteration < MaxIterations; iteration++)
            {
                Matrix4 flange = robot.GetFlangeMatrix(joints);
                double[] error = PoseError(flange, goal);
                if (Norm(error) < Tolerance)
                {
                    return robot.WithinLimits(joints);
                }
                double[,] jacobian = new double[6, n];
                for (int j = 0; j < n; j++)
                {
                    double[] moved = (double[])joints.Clone();
                    moved[j] += Step;
                    double[] column = PoseError(flange, robot.GetFlangeMatrix(moved));
                    for (int r = 0; r < 6; r++)
                    {
                        jacobian[r, j] = column[r] / Step;
                    }
                }
                double[] delta = DampedLeastSquares(jacobian, error, n);
                double largest = 0;
                foreach (double d in delta)
                {
                    largest = System.Math.Max(largest, System.Math.Abs(d));
                }
                double scale = largest > MaxJointStep ? MaxJointStep / largest : 1;
                for (int j = 0; j < n; j++)
                {
                    joints[j] += delta[j] * scale;
                }
            }
            return false;
        }

        /// <summary>The move from pose a to pose b: translation, then the small rotation (world axes).</summary>
        private static double[] PoseError(Matrix4 a, Matrix4 b)
        {
            Vector3 dp = b.Translation - a.Translation;
            Vector3 dr = (Column(a, 0).Cross(Column(b, 0)) + Column(a, 1).Cross(Column(b, 1)) + Column(a, 2).Cross(Column(b, 2))) * 0.5;
            return new[] { dp.x, dp.y, dp.z, dr.x, dr.y, dr.z };
        }

        private static Vector3 Column(Matrix4 m, int index)
        {
            return new Vector3(index == 0 ? m.x : index == 1 ? m.y : m.z);
        }

        private static double Norm(double[] v)
        {
            double sum = 0;
            foreach (double d in v)
            {
                sum += d * d;
            }
            return System.Math.Sqrt(sum);
        }

        /// <summary>(J^T J + damping^2 I) dq = J^T e, solved by Gaussian elimination.</summary>
        private static double[] DampedLeastSquares(double[,] j, double[] e, int n)
        {
            double[,] a = new double[n, n + 1];
            for (int r = 0; r < n; r++)
            {
                for (int c = 0; c < n; c++)
                {
                    double sum = r == c ? Damping * Damping : 0;
                    for (int k = 0; k < 6; k++)
                    {
                        sum += j[k, r] * j[k, c];
                    }
                    a[r, c] = sum;
                }
                double rhs = 0;
                for (int k = 0; k < 6; k++)
                {
                    rhs += j[k, r] * e[k];
                }
                a[r, n] = rhs;
            }
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int r = col + 1; r < n; r++)
                {
                    if (System.Math.Abs(a[r, col]) > System.Math.Abs(a[pivot, col]))
                    {
                        pivot = r;
                    }
                }
                for (int c = 0; c <= n; c++)
                {
                    double t = a[col, c];
                    a[col, c] = a[pivot, c];
                    a[pivot, c] = t;
                }
                for (int r = 0; r < n; r++)
                {
                    if (r == col)
                    {
                        continue;
                    }
                    double f = a[r, col] / a[col, col];
                    for (int c = col; c <= n; c++)
                    {
                        a[r, c] -= f * a[col, c];
                    }
                }
            }
            double[] x = new double[n];
            for (int r = 0; r < n; r++)
            {
                x[r] = a[r, n] / a[r, r];
            }
            return x;
        }
    }
}
