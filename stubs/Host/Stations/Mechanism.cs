// Stand-in for the host program: a mechanism (a robot or an external axis) with joint values
// (radians, or metres for a linear joint), joint limits and a home position. A robot's geometry
// is a standard Denavit-Hartenberg table: one row {a, alpha, d, thetaOffset} (m, rad) a joint,
// A_i = RotZ(q_i + thetaOffset_i) * TransZ(d_i) * TransX(a_i) * RotX(alpha_i), and its flange
// lies at Transform.GlobalMatrix * A_1 * ... * A_n: the pose follows the joint values.
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum MechanismType
    {
        Robot,
        ExternalAxis
    }

    public class Mechanism : GraphicComponent
    {
        /// <summary>The half width of a robot link, for its collision boxes (m).</summary>
        private const double LinkRadius = 0.08;

        private readonly double[][] _dh;
        private readonly double[] _min;
        private readonly double[] _max;
        private readonly double[] _home;
        private double[] _joints;
        private readonly List<Vector3> _trace = new List<Vector3>();

        /// <summary>A robot with the given Denavit-Hartenberg rows; it starts at its home position.</summary>
        internal Mechanism(string name, double[][] dhParameters, double[] minLimits, double[] maxLimits, double[] home)
            : this(name, MechanismType.Robot, minLimits, maxLimits, home)
        {
            if (dhParameters.Length != home.Length)
            {
                throw new ArgumentException("One Denavit-Hartenberg row a joint is needed.");
            }
            _dh = new double[dhParameters.Length][];
            for (int i = 0; i < dhParameters.Length; i++)
            {
                _dh[i] = (double[])dhParameters[i].Clone();
            }
        }

        internal Mechanism(string name, MechanismType type, double[] minLimits, double[] maxLimits, double[] home)
        {
            if (minLimits.Length != home.Length || maxLimits.Length != home.Length)
            {
                throw new ArgumentException("One limit pair a joint is needed.");
            }
            Name = name;
            MechanismType = type;
            _min = (double[])minLimits.Clone();
            _max = (double[])maxLimits.Clone();
            _home = (double[])home.Clone();
            _joints = (double[])home.Clone();
        }

        public MechanismType MechanismType { get; }

        /// <summary>The task that moves the mechanism.</summary>
        public RsTask Task { get; internal set; }

        /// <summary>The Denavit-Hartenberg rows {a, alpha, d, thetaOffset} (m, rad), one a joint.</summary>
        public double[][] GetDHParameters()
        {
            if (_dh == null)
            {
                throw new InvalidOperationException(Name + " has no Denavit-Hartenberg geometry.");
            }
            double[][] rows = new double[_dh.Length][];
            for (int i = 0; i < _dh.Length; i++)
            {
                rows[i] = (double[])_dh[i].Clone();
            }
            return rows;
        }

        public double[] GetJointValues()
        {
            return (double[])_joints.Clone();
        }

        /// <summary>Moves the joints; updateGraphics only asks the view to redraw, which the stand-in does not.</summary>
        public void SetJointValues(double[] jointValues, bool updateGraphics)
        {
            if (jointValues.Length != _joints.Length)
            {
                throw new ArgumentException(string.Format("{0} has {1} joints, {2} values were given.", Name, _joints.Length, jointValues.Length));
            }
            _joints = (double[])jointValues.Clone();
            if (Simulator.State == SimulationState.Running)
            {
                _trace.Add(GetFlangeMatrix().Translation);
            }
            CollisionDetector.AutoCheckAfterMove(this);
        }

        /// <summary>As the other overload; the last flag (move attached objects too) changes nothing here.</summary>
        public void SetJointValues(double[] jointValues, bool updateGraphics, bool moveAttached)
        {
            SetJointValues(jointValues, updateGraphics);
        }

        public double[] GetHomePosition()
        {
            return (double[])_home.Clone();
        }

        public void GetJointLimits(out double[] minLimits, out double[] maxLimits)
        {
            minLimits = (double[])_min.Clone();
            maxLimits = (double[])_max.Clone();
        }

        /// <summary>The flange positions passed while the simulation ran (world, m).</summary>
        internal IList<Vector3> Trace
        {
            get { return _trace.AsReadOnly(); }
        }

        public void ClearTrace()
        {
            _trace.Clear();
        }

        /// <summary>
        /// The world frames of the base and of each joint for the current joint values; the last is
        /// the flange. An external axis without geometry has only its base.
        /// </summary>
        internal Matrix4[] GetLinkFrames()
        {
            return GetLinkFrames(_joints);
        }

        /// <summary>The world frames of the base and of each joint for the given joint values.</summary>
        internal Matrix4[] GetLinkFrames(double[] joints)
        {
            int n = _dh == null ? 0 : _dh.Length;
            Matrix4[] frames = new Matrix4[n + 1];
            frames[0] = Transform.GlobalMatrix;
            for (int i = 0; i < n; i++)
            {
                frames[i + 1] = frames[i].Multiply(DHMatrix(_dh[i], joints[i]));
            }
            return frames;
        }

        /// <summary>The world pose of the flange (the base for an external axis).</summary>
        internal Matrix4 GetFlangeMatrix()
        {
            return GetFlangeMatrix(_joints);
        }

        /// <summary>The world pose the flange would have at the given joint values.</summary>
        internal Matrix4 GetFlangeMatrix(double[] joints)
        {
            Matrix4[] frames = GetLinkFrames(joints);
            return frames[frames.Length - 1];
        }

        /// <summary>True when every joint value lies within its limits.</summary>
        internal bool WithinLimits(double[] joints)
        {
            for (int i = 0; i < joints.Length; i++)
            {
                if (joints[i] < _min[i] - 1e-9 || joints[i] > _max[i] + 1e-9)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>RotZ(q + thetaOffset) * TransZ(d) * TransX(a) * RotX(alpha).</summary>
        internal static Matrix4 DHMatrix(double[] row, double q)
        {
            double a = row[0], alpha = row[1], d = row[2], theta = q + row[3];
            double ct = System.Math.Cos(theta), st = System.Math.Sin(theta);
            double ca = System.Math.Cos(alpha), sa = System.Math.Sin(alpha);
            return new Matrix4(
                new Vector4(ct, st, 0, 0),
                new Vector4(-st * ca, ct * ca, sa, 0),
                new Vector4(st * sa, -ct * sa, ca, 0),
                new Vector4(a * ct, a * st, d, 1));
        }

        /// <summary>
        /// One box a link: it holds the link's start, its corner after the d offset and its end,
        /// grown by the link radius.
        /// </summary>
        internal override IEnumerable<Box> GetWorldBoxes()
        {
            Matrix4[] frames = GetLinkFrames();
            for (int i = 1; i < frames.Length; i++)
            {
                Vector3 start = frames[i - 1].Translation;
                Vector3 corner = start + new Vector3(frames[i - 1].z) * _dh[i - 1][2];
                Vector3 end = frames[i].Translation;
                yield return Box.Around(new[] { start, corner, end }, LinkRadius);
            }
        }
    }
}
