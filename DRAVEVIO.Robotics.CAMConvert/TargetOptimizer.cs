/*
 * Looks for better tool orientations for the erroneous targets of a program group's robot path.
 * Each target of the given span is cloned; a clone without error is kept as it is, otherwise the
 * tool is turned about its own z axis and then its x axis in the configured steps and ranges
 * (degrees), and the turn with the smallest total angle whose joint solution (found near the
 * previous target's joints) has no error, and no collision when collision checking is on, is
 * kept. A target for which no turn helps keeps its original frame. The clones are the result
 * (clonedTargets); UpdateTargets writes them into the original targets. Cancelled stops a run
 * between targets, leaving the rest unchanged.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Simulation;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TargetOptimizer
    {
        private ProgramGroup _group;
        /// <summary>
        /// One prepared configuration calculation per operation index, since each operation has
        /// its own convert settings.
        /// </summary>
        private Dictionary<int, TargetConfiguration> _configurations = new Dictionary<int, TargetConfiguration>();
        private RobotCollisionDetector _detector;

        /// <summary>
        /// The result of the last Optimize, one clone per given target in the same order; null
        /// before the first run and after the result was applied.
        /// </summary>
        public List<RobotTarget> clonedTargets;

        public bool Cancelled { get; set; }
        public bool CollisionCheck { get; set; }
        public double ZStep { get; set; }
        public double ZAxisMinAngle { get; set; }
        public double ZAxisMaxAngle { get; set; }
        public double XStep { get; set; }
        public double XAxisMinAngle { get; set; }
        public double XAxisMaxAngle { get; set; }
        /// <summary>
        /// Called with the number of targets done so far.
        /// </summary>
        public Action<int> ReportProgress { get; set; }

        public TargetOptimizer(ProgramGroup group)
        {
            _group = group;
        }

        private PathConvertSettings SettingsOf(RobotTarget target)
        {
            return _group.Operationlist[target.OperationIndex].GetConvertSettings();
        }

        private TargetConfiguration ConfigurationOf(RobotTarget target)
        {
            TargetConfiguration configuration;
            if (!_configurations.TryGetValue(target.OperationIndex, out configuration))
            {
                PathConvertSettings settings = SettingsOf(target);
                configuration = new TargetConfiguration();
                configuration.PrepareCalculation(settings._robotConfigSettings.Robot, settings.ToolData,
                    settings._robotConfigSettings.Wobj0, settings._robotConfigSettings.ExAxisList,
                    settings._targetConfigSettings.Config.config);
                _configurations[target.OperationIndex] = configuration;
            }
            return configuration;
        }

        /// <summary>
        /// Angles from min to max in steps of step; a step that is not positive gives min only.
        /// </summary>
        private static List<double> Angles(double min, double max, double step)
        {
            List<double> angles = new List<double>();
            if (step <= 0)
            {
                angles.Add(min);
                return angles;
            }
            for (double a = min; a <= max + 1e-9; a += step)
            {
                angles.Add(a);
            }
            return angles;
        }

        /// <summary>
        /// With collision checking on, the target's Collision flag is set from the check.
        /// </summary>
        private bool IsGood(RobotTarget target)
        {
            if (target.ErrorType != MotionErrorType.NoError)
            {
                return false;
            }
            if (CollisionCheck)
            {
                target.Collision = CheckCollision(target);
                return !target.Collision;
            }
            return true;
        }

        /// <summary>
        /// True when the robot, put at the target's joints, touches something of the station's
        /// collision set. The robot is put back where it was afterwards. A target without joint
        /// solution is not checked.
        /// </summary>
        public bool CheckCollision(RobotTarget target)
        {
            double[] joints = target.DoubleJoints();
            if (joints == null || !target.IsSolved())
            {
                return false;
            }
            StationSetting station = SettingsOf(target)._robotConfigSettings;
            if (_detector == null)
            {
                _detector = new RobotCollisionDetector(station.Robot, station.ExAxisList, SimulationGlobal.GetStationCollisionSet());
            }
            double[] before = station.Robot.GetJointValues();
            bool collision = _detector.JumpWithCheck(joints, target.ExAxisValues);
            station.Robot.SetJointValues(before, false);
            return collision;
        }

        /// <summary>
        /// previous and next are the valid neighbours of the span, or null at the path's ends;
        /// previous seeds the joint solution of the first target.
        /// </summary>
        public void Optimize(List<RobotTarget> targets, RobotTarget previous, RobotTarget next)
        {
            clonedTargets = new List<RobotTarget>();
            RobotTarget prev = previous;
            for (int i = 0; i < targets.Count; i++)
            {
                RobotTarget original = targets[i];
                RobotTarget result = original.Clone();
                result.OperationIndex = original.OperationIndex;
                if (!Cancelled && !IsGood(result))
                {
                    RobotTarget best = FindBestOrientation(original, prev);
                    if (best != null)
                    {
                        result = best;
                    }
                }
                clonedTargets.Add(result);
                prev = result;
                if (ReportProgress != null)
                {
                    ReportProgress(i + 1);
                }
            }
        }

        /// <summary>
        /// The turned clone with the smallest |z| + |x| that is good, or null.
        /// </summary>
        private RobotTarget FindBestOrientation(RobotTarget original, RobotTarget prev)
        {
            PathConvertSettings settings = SettingsOf(original);
            TargetConfiguration configuration = ConfigurationOf(original);
            RobotTarget best = null;
            double bestCost = double.MaxValue;
            foreach (double z in Angles(ZAxisMinAngle, ZAxisMaxAngle, ZStep))
            {
                foreach (double x in Angles(XAxisMinAngle, XAxisMaxAngle, XStep))
                {
                    if (Cancelled)
                    {
                        return best;
                    }
                    double cost = System.Math.Abs(z) + System.Math.Abs(x);
                    if (cost >= bestCost)
                    {
                        continue;
                    }
                    RobotTarget candidate = original.Clone();
                    candidate.OperationIndex = original.OperationIndex;
                    Matrix4 turn = new Matrix4(Vector3.ZeroVector, new Vector3(x * System.Math.PI / 180.0, 0, z * System.Math.PI / 180.0));
                    candidate.UpdateMatInActiveWobj(original.MatInWobj0.Multiply(turn), settings);
                    configuration.CalculateTarget(candidate, prev);
                    if (IsGood(candidate))
                    {
                        best = candidate;
                        bestCost = cost;
                    }
                }
            }
            return best;
        }

        /// <summary>
        /// Writes the result of the last run into the targets it was made from, in the same
        /// order.
        /// </summary>
        public void UpdateTargets(List<RobotTarget> targets)
        {
            for (int i = 0; i < targets.Count && i < clonedTargets.Count; i++)
            {
                RobotTarget target = targets[i];
                RobotTarget result = clonedTargets[i];
                target.Mat = result.Mat;
                target.MatInWobj0 = result.MatInWobj0;
                target.MatInActiveWobj = result.MatInActiveWobj;
                target.ErrorType = result.ErrorType;
                target.Collision = result.Collision;
                target.JointTarget = result.JointTarget;
                Array.Copy(result.Config, target.Config, target.Config.Length);
                Array.Copy(result.Joints, target.Joints, target.Joints.Length);
                Array.Copy(result.ExAxisValues, target.ExAxisValues, target.ExAxisValues.Length);
            }
        }
    }
}
