/*
 * The inverse kinematics of the station's six-axis robot, whose wrist axes 4, 5 and 6 meet in one
 * point. DefineRobotDH reads the robot's standard Denavit-Hartenberg rows, joint limits and base
 * frame from the host mechanism; SetTool and SetWorkObject give the tool and the work object that
 * the poses refer to, and PrepareIKCalculation joins them, so it comes last. A pose is the tool
 * centre point in the work object (m). GetIKSolutionInConfig solves it analytically in one arm
 * configuration {shoulder, elbow, wrist}, each 0 or 1 as RobotConfig holds them: 0 is the wrist
 * centre in front of axis 1, 0 the wrist centre in front of the lower arm (elbow up), 0 a
 * positive axis 5. It gives every joint set of that configuration within the limits, axes 1, 4
 * and 6 also turned by whole turns, as six joint values (rad) each, or the error that stops it.
 * GetJointsClose2Prev picks the set nearest the previous joints and adds the configuration data
 * cf1, cf4, cf6 (the quadrants of axes 1, 4 and 6) and cfx = 4 * shoulder + 2 * elbow + wrist.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion.Geometry;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Motion
{
    public class Kin
    {
        private const int AxisCount = 6;

        /// <summary>
        /// The kinematic type that the analytic solution handles.
        /// </summary>
        private const string SphericalWristType = "Six-axis arm with a spherical wrist";

        /// <summary>
        /// Below this distance (m) the wrist centre lies on axis 1, and below this sine axes 4
        /// and 6 are in line: both are singular.
        /// </summary>
        private const double SingularTolerance = 1e-6;

        /// <summary>
        /// Arc points closer than this (mm) give no certain circle.
        /// </summary>
        private const double MinArcPointDistance = 0.1;

        private const double GeometryTolerance = 1e-9;

        private double[] _a;
        private double[] _alpha;
        private double[] _d;
        private double[] _thetaOffset;
        private double[] _minLimits;
        private double[] _maxLimits;
        private Matrix4 _baseFrame = Matrix4.Identity;
        private Tooling _tool;
        private Matrix4 _workObjectFrame = Matrix4.Identity;
        private bool _workObjectRobotHold;
        private bool _prepared;
        private Matrix4 _baseInverse = Matrix4.Identity;
        private Matrix4 _toolFrame = Matrix4.Identity;
        private Matrix4 _toolInverse = Matrix4.Identity;
        private Matrix4 _workObjectInverse = Matrix4.Identity;
        private List<string> _robotTypes = new List<string>();

        /// <summary>
        /// The kinematic type of the defined robot when the analytic solution handles it; empty
        /// before DefineRobotDH or for another geometry.
        /// </summary>
        public List<string> RobotTypes
        {
            get
            {
                return this._robotTypes;
            }
        }

        public void DefineRobotDH(Mechanism robot)
        {
            double[][] rows = robot.GetDHParameters();
            if (rows.Length != AxisCount)
            {
                throw new ArgumentException(robot.Name + " has " + rows.Length + " joints; the solution needs " + AxisCount + ".");
            }
            this._a = new double[AxisCount];
            this._alpha = new double[AxisCount];
            this._d = new double[AxisCount];
            this._thetaOffset = new double[AxisCount];
            for (int i = 0; i < AxisCount; i++)
            {
                this._a[i] = rows[i][0];
                this._alpha[i] = rows[i][1];
                this._d[i] = rows[i][2];
                this._thetaOffset[i] = rows[i][3];
            }
            robot.GetJointLimits(out this._minLimits, out this._maxLimits);
            this._baseFrame = robot.Transform.GlobalMatrix;
            this._robotTypes = new List<string>();
            if (this.HasSphericalWrist())
            {
                this._robotTypes.Add(SphericalWristType);
            }
            this._prepared = false;
        }

        public void SetTool(RsToolData tool, Mechanism robot)
        {
            this._tool = new Tooling(tool);
            this._baseFrame = robot.Transform.GlobalMatrix;
            this._prepared = false;
        }

        /// <summary>
        /// A robot-held work object lies on the flange (its user frame, then its object frame);
        /// otherwise its object frame lies in the world.
        /// </summary>
        public void SetWorkObject(RsWorkObject workObject, Mechanism robot)
        {
            this._workObjectRobotHold = workObject.RobotHold;
            this._workObjectFrame = workObject.RobotHold
                ? workObject.UserFrame.Matrix * workObject.ObjectFrame.Matrix
                : workObject.ObjectFrame.GlobalMatrix;
            this._baseFrame = robot.Transform.GlobalMatrix;
            this._prepared = false;
        }

        /// <summary>
        /// Without a tool the flange is the tool centre point; without a work object the poses are
        /// in the world.
        /// </summary>
        public void PrepareIKCalculation()
        {
            if (this._a == null)
            {
                throw new InvalidOperationException("DefineRobotDH must come before PrepareIKCalculation.");
            }
            this._baseInverse = this._baseFrame.Inverse();
            this._toolFrame = this._tool != null ? this._tool.Frame : Matrix4.Identity;
            this._toolInverse = this._toolFrame.Inverse();
            this._workObjectInverse = this._workObjectFrame.Inverse();
            this._prepared = true;
        }

        /// <summary>
        /// solutions holds six joint values (rad) for each joint set; it is empty unless NONE is
        /// returned.
        /// </summary>
        public MotionErrorType GetIKSolutionInConfig(Matrix4 pose, int[] config, out double[] solutions, out string msg)
        {
            solutions = new double[0];
            msg = string.Empty;
            this.CheckPrepared();
            if (this._robotTypes.Count == 0)
            {
                msg = "The robot's geometry is not a six-axis arm with a spherical wrist.";
                return MotionErrorType.NoSolution;
            }
            Matrix4 flange = this.FlangeInBase(pose);
            Vector3 wrist = this.WristCentre(flange);
            double horizontal = this.HorizontalReach(wrist);
            if (horizontal < 0)
            {
                msg = "The wrist centre " + FormatPosition(wrist) + " is outside the robot's reach.";
                return MotionErrorType.OutsideReachError;
            }
            if (horizontal < SingularTolerance)
            {
                msg = "The wrist centre " + FormatPosition(wrist) + " lies on axis 1.";
                return MotionErrorType.SingularError;
            }
            double[] arm;
            if (!this.SolveArm(wrist, config[0] == 0, config[1] == 0, out arm))
            {
                msg = "The wrist centre " + FormatPosition(wrist) + " is outside the robot's reach in configuration " + FormatConfig(config) + ".";
                return MotionErrorType.OutsideReachError;
            }
            double[] joints;
            if (!this.SolveWrist(flange, arm, config[2] == 0, out joints))
            {
                msg = "Axes 4 and 6 are in line.";
                return MotionErrorType.SingularError;
            }
            List<double>[] values = new List<double>[AxisCount];
            for (int i = 0; i < AxisCount; i++)
            {
                values[i] = this.ValuesInLimits(i, joints[i], i == 0 || i == 3 || i == 5);
                if (values[i].Count == 0)
                {
                    msg = string.Format("Axis {0} is out of range: {1:0.00} deg (limits {2:0.00} to {3:0.00} deg).", i + 1,
                        RadToDeg(joints[i]), RadToDeg(this._minLimits[i]), RadToDeg(this._maxLimits[i]));
                    return MotionErrorType.OutofRangeError;
                }
            }
            List<double> sets = new List<double>();
            foreach (double q1 in values[0])
            {
                foreach (double q4 in values[3])
                {
                    foreach (double q6 in values[5])
                    {
                        sets.AddRange(new double[] { q1, values[1][0], values[2][0], q4, values[4][0], q6 });
                    }
                }
            }
            solutions = sets.ToArray();
            return MotionErrorType.NONE;
        }

        /// <summary>
        /// joints gets the chosen six joint values (rad), then cf1, cf4, cf6 and cfx. The nearest
        /// set has the least sum of squared joint differences; no previous joints count as zeros.
        /// </summary>
        public MotionErrorType GetJointsClose2Prev(double[] solutions, double[] prevJoints, ref double[] joints, ref string msg)
        {
            if (solutions == null || solutions.Length < AxisCount)
            {
                msg = "There is no joint solution to choose from.";
                return MotionErrorType.NoSolution;
            }
            int best = 0;
            double bestDistance = double.MaxValue;
            for (int start = 0; start + AxisCount <= solutions.Length; start += AxisCount)
            {
                double distance = 0;
                for (int i = 0; i < AxisCount; i++)
                {
                    double delta = solutions[start + i] - (prevJoints != null ? prevJoints[i] : 0.0);
                    distance += delta * delta;
                }
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = start;
                }
            }
            joints = new double[AxisCount + 4];
            Array.Copy(solutions, best, joints, 0, AxisCount);
            joints[6] = Quadrant(joints[0]);
            joints[7] = Quadrant(joints[3]);
            joints[8] = Quadrant(joints[5]);
            int[] config = this.ConfigurationOf(joints);
            joints[9] = 4 * config[0] + 2 * config[1] + config[2];
            return MotionErrorType.NONE;
        }

        /// <summary>
        /// True when axes 1 to 3 can bring the pose's wrist centre into place within their limits,
        /// in any configuration; the tool's orientation is not checked.
        /// </summary>
        public bool ReachabilityToWristCenterPos(Matrix4 pose, ref string msg)
        {
            this.CheckPrepared();
            Vector3 wrist = this.WristCentre(this.FlangeInBase(pose));
            bool reached = false;
            if (this.HorizontalReach(wrist) >= 0)
            {
                for (int shoulder = 0; shoulder < 2; shoulder++)
                {
                    for (int elbow = 0; elbow < 2; elbow++)
                    {
                        double[] arm;
                        if (!this.SolveArm(wrist, shoulder == 0, elbow == 0, out arm))
                        {
                            continue;
                        }
                        reached = true;
                        bool inLimits = true;
                        for (int i = 0; i < 3; i++)
                        {
                            inLimits &= this.ValuesInLimits(i, arm[i], false).Count > 0;
                        }
                        if (inLimits)
                        {
                            return true;
                        }
                    }
                }
            }
            msg = reached
                ? "The wrist centre " + FormatPosition(wrist) + " needs axes 1 to 3 beyond their limits."
                : "The wrist centre " + FormatPosition(wrist) + " is outside the robot's reach.";
            return false;
        }

        /// <summary>
        /// MathErrors when the arc's points (mm) give no certain circle: two of them closer than
        /// 0.1 mm, or all three on one line.
        /// </summary>
        public static MotionErrorType CheckMoveCircle(Matrix4 start, Matrix4 via, Matrix4 end)
        {
            Vector3 p1 = start.Translation;
            Vector3 p2 = via.Translation;
            Vector3 p3 = end.Translation;
            if ((p2 - p1).Length() < MinArcPointDistance || (p3 - p2).Length() < MinArcPointDistance || (p3 - p1).Length() < MinArcPointDistance)
            {
                return MotionErrorType.MathErrors;
            }
            CircularArc arc;
            if (!CircularArc.Fit(p1, p2, p3, out arc))
            {
                return MotionErrorType.MathErrors;
            }
            return MotionErrorType.NONE;
        }

        private void CheckPrepared()
        {
            if (!this._prepared)
            {
                throw new InvalidOperationException("PrepareIKCalculation must come before solving.");
            }
        }

        private bool HasSphericalWrist()
        {
            return System.Math.Abs(this._a[3]) < GeometryTolerance
                && System.Math.Abs(this._a[4]) < GeometryTolerance
                && System.Math.Abs(this._d[4]) < GeometryTolerance
                && System.Math.Abs(this._alpha[1]) < GeometryTolerance
                && System.Math.Abs(System.Math.Cos(this._alpha[0])) < GeometryTolerance
                && System.Math.Abs(System.Math.Cos(this._alpha[2])) < GeometryTolerance
                && System.Math.Abs(System.Math.Cos(this._alpha[3])) < GeometryTolerance
                && System.Math.Abs(System.Math.Cos(this._alpha[4])) < GeometryTolerance
                && System.Math.Abs(this._a[1]) > GeometryTolerance
                && this.ForearmLength > GeometryTolerance;
        }

        /// <summary>
        /// The flange pose in the robot base frame for a tool centre point pose in the work object.
        /// With a robot-held work object the tool stands in the world and the flange carries the
        /// work object to it.
        /// </summary>
        private Matrix4 FlangeInBase(Matrix4 pose)
        {
            if (this._workObjectRobotHold)
            {
                return this._baseInverse * this._toolFrame * pose.Inverse() * this._workObjectInverse;
            }
            return this._baseInverse * this._workObjectFrame * pose * this._toolInverse;
        }

        /// <summary>
        /// The point where the wrist axes meet: back from the flange along axis 6's offsets.
        /// </summary>
        private Vector3 WristCentre(Matrix4 flange)
        {
            Vector3 x6 = flange.GetAxisVector(Axis.X);
            Vector3 y6 = flange.GetAxisVector(Axis.Y);
            Vector3 z6 = flange.GetAxisVector(Axis.Z);
            x6.Normalize();
            y6.Normalize();
            z6.Normalize();
            Vector3 z5 = y6 * System.Math.Sin(this._alpha[5]) + z6 * System.Math.Cos(this._alpha[5]);
            return flange.Translation - z5 * this._d[5] - x6 * this._a[5];
        }

        /// <summary>
        /// Side offset of the wrist centre from the arm's plane, in the frame turned by axis 1.
        /// </summary>
        private double SideOffset
        {
            get { return -System.Math.Sin(this._alpha[0]) * (this._d[1] + this._d[2]); }
        }

        /// <summary>
        /// From the elbow to the wrist centre: the length and its angle from the link's x axis.
        /// </summary>
        private double ForearmLength
        {
            get { return System.Math.Sqrt(this._a[2] * this._a[2] + this._d[3] * this._d[3]); }
        }

        private double ForearmAngle
        {
            get { return System.Math.Atan2(-System.Math.Sin(this._alpha[2]) * this._d[3], this._a[2]); }
        }

        /// <summary>
        /// Distance of the wrist centre from axis 1 within the arm's plane; negative when the side
        /// offset cannot be met.
        /// </summary>
        private double HorizontalReach(Vector3 wrist)
        {
            double square = wrist.x * wrist.x + wrist.y * wrist.y - this.SideOffset * this.SideOffset;
            return square < 0 ? -1 : System.Math.Sqrt(square);
        }

        /// <summary>
        /// Axes 1 to 3 (rad) that put the wrist centre in place, the centre in front of axis 1 or
        /// behind it, and in front of the lower arm or behind it; false when it is out of reach.
        /// </summary>
        private bool SolveArm(Vector3 wrist, bool front, bool elbowUp, out double[] arm)
        {
            arm = null;
            double reach = (front ? 1 : -1) * this.HorizontalReach(wrist);
            double theta1 = System.Math.Atan2(wrist.y, wrist.x) - System.Math.Atan2(this.SideOffset, reach);
            // The wrist centre in the plane of the arm, from axis 2.
            double px = reach - this._a[0];
            double py = (wrist.z - this._d[0]) / System.Math.Sin(this._alpha[0]);
            double a2 = this._a[1];
            double l3 = this.ForearmLength;
            double cosine = (px * px + py * py - a2 * a2 - l3 * l3) / (2 * a2 * l3);
            if (System.Math.Abs(cosine) > 1 + GeometryTolerance)
            {
                return false;
            }
            double phi = (elbowUp ? 1 : -1) * System.Math.Acos(System.Math.Max(-1, System.Math.Min(1, cosine)));
            double theta3 = phi - this.ForearmAngle;
            double theta2 = System.Math.Atan2(py, px) - System.Math.Atan2(l3 * System.Math.Sin(phi), a2 + l3 * System.Math.Cos(phi));
            arm = new double[]
            {
                NormalizeAngle(theta1 - this._thetaOffset[0]),
                NormalizeAngle(theta2 - this._thetaOffset[1]),
                NormalizeAngle(theta3 - this._thetaOffset[2])
            };
            return true;
        }

        /// <summary>
        /// Axes 4 to 6 (rad) for the flange's orientation, with axis 5 positive or negative; false
        /// when axes 4 and 6 are in line.
        /// </summary>
        private bool SolveWrist(Matrix4 flange, double[] arm, bool positive, out double[] joints)
        {
            joints = null;
            Matrix4 forearm = Matrix4.Identity;
            for (int i = 0; i < 3; i++)
            {
                forearm = forearm * this.Link(i, arm[i]);
            }
            // The wrist's own rotation RotZ(t4)·RotX(alpha4)·RotZ(t5)·RotX(alpha5)·RotZ(t6).
            Matrix4 wrist = forearm.Inverse() * flange * RotX(-this._alpha[5]);
            wrist.Translation = Vector3.ZeroVector;
            Vector3 m = wrist.GetAxisVector(Axis.Z);
            double sinAlpha4 = System.Math.Sin(this._alpha[3]);
            double sinAlpha5 = System.Math.Sin(this._alpha[4]);
            double cos5 = -m.z / (sinAlpha4 * sinAlpha5);
            double sin5 = System.Math.Sqrt(m.x * m.x + m.y * m.y);
            if (sin5 < SingularTolerance)
            {
                return false;
            }
            for (int sign = 1; sign >= -1; sign -= 2)
            {
                double s5 = sign * sin5;
                double k4 = System.Math.Sign(sinAlpha5 * s5);
                double k6 = System.Math.Sign(sinAlpha4 * s5);
                double q5 = NormalizeAngle(System.Math.Atan2(s5, cos5) - this._thetaOffset[4]);
                if ((q5 >= 0) != positive)
                {
                    continue;
                }
                joints = new double[]
                {
                    arm[0], arm[1], arm[2],
                    NormalizeAngle(System.Math.Atan2(k4 * m.y, k4 * m.x) - this._thetaOffset[3]),
                    q5,
                    NormalizeAngle(System.Math.Atan2(-k6 * wrist.y.z, k6 * wrist.x.z) - this._thetaOffset[5])
                };
                return true;
            }
            return false;
        }

        /// <summary>
        /// The configuration {shoulder, elbow, wrist} of a joint set, by the rules SolveArm and
        /// SolveWrist follow.
        /// </summary>
        private int[] ConfigurationOf(double[] joints)
        {
            double theta2 = joints[1] + this._thetaOffset[1];
            double phi = joints[2] + this._thetaOffset[2] + this.ForearmAngle;
            double l3 = this.ForearmLength;
            double reach = this._a[0] + System.Math.Cos(theta2) * (this._a[1] + l3 * System.Math.Cos(phi)) - System.Math.Sin(theta2) * l3 * System.Math.Sin(phi);
            return new int[]
            {
                reach >= 0 ? 0 : 1,
                System.Math.Sin(phi) >= 0 ? 0 : 1,
                NormalizeAngle(joints[4]) >= 0 ? 0 : 1
            };
        }

        /// <summary>
        /// The joint's value and, for a turning axis, the value turned by whole turns, within the
        /// joint's limits.
        /// </summary>
        private List<double> ValuesInLimits(int axis, double value, bool allTurns)
        {
            List<double> values = new List<double>();
            double turn = 2 * System.Math.PI;
            double lowest = value - turn * System.Math.Floor((value - this._minLimits[axis]) / turn + GeometryTolerance);
            for (double candidate = lowest; candidate <= this._maxLimits[axis] + GeometryTolerance; candidate += turn)
            {
                values.Add(candidate);
                if (!allTurns)
                {
                    break;
                }
            }
            return values;
        }

        /// <summary>
        /// A_i = RotZ(q + thetaOffset)·TransZ(d)·TransX(a)·RotX(alpha).
        /// </summary>
        private Matrix4 Link(int i, double q)
        {
            double theta = q + this._thetaOffset[i];
            double ct = System.Math.Cos(theta);
            double st = System.Math.Sin(theta);
            double ca = System.Math.Cos(this._alpha[i]);
            double sa = System.Math.Sin(this._alpha[i]);
            return new Matrix4(
                new Vector3(ct, st, 0),
                new Vector3(-st * ca, ct * ca, sa),
                new Vector3(st * sa, -ct * sa, ca),
                new Vector3(this._a[i] * ct, this._a[i] * st, this._d[i]));
        }

        private static Matrix4 RotX(double angle)
        {
            double c = System.Math.Cos(angle);
            double s = System.Math.Sin(angle);
            return new Matrix4(Vector3.XVector, new Vector3(0, c, s), new Vector3(0, -s, c), Vector3.ZeroVector);
        }

        /// <summary>
        /// The quadrant of a joint value: floor(q / 90°), so -90°..0 gives -1.
        /// </summary>
        private static int Quadrant(double q)
        {
            return (int)System.Math.Floor(q / (System.Math.PI / 2) + GeometryTolerance);
        }

        private static double NormalizeAngle(double angle)
        {
            angle = System.Math.IEEERemainder(angle, 2 * System.Math.PI);
            return angle <= -System.Math.PI ? angle + 2 * System.Math.PI : angle;
        }

        private static double RadToDeg(double rad)
        {
            return rad * 180.0 / System.Math.PI;
        }

        private static string FormatPosition(Vector3 p)
        {
            return string.Format("({0:0.000}, {1:0.000}, {2:0.000}) m", p.x, p.y, p.z);
        }

        private static string FormatConfig(int[] config)
        {
            return "[" + config[0] + "," + config[1] + "," + config[2] + "]";
        }
    }
}
