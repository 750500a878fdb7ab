/*
 * Simulates a program group's robot paths without the virtual controller. Setpath takes the
 * paths, and UpdatePaths rebuilds the shown points and the interpolated steps from them. Start
 * steps through the steps on a UI timer, faster for a higher RunSpeed (0 to 4): at each step the
 * robot takes the step's pose (the conversion's joints for a shown target, otherwise the inverse
 * kinematics solution closest to the previous step's joints), the collision set is checked, the
 * step's shown point gets its error flags and OnUpdate is raised. A collision pauses the run when
 * CollisionStop is set. With Trace on, a line follows the tool centre point. The last step, Stop
 * and Pause raise OnStop. JumpTo poses the robot at one step without touching the flags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Quick simulator, without the virtual controller
    /// </summary>
    public class QuickSimulator : CAMSimulator
    {
        /// <summary>
        /// Timer interval (ms) for RunSpeed 0 (slowest) to 4 (fastest).
        /// </summary>
        private static readonly int[] kStepIntervals = { 400, 200, 80, 30, 1 };

        private readonly SimOperationData _data = new SimOperationData();
        private List<SimPathProcedure> _paths = new List<SimPathProcedure>();
        private Mechanism _robot;
        private RsMechanicalUnit[] _exAxisList;
        private int[] _config = new int[3];
        private Timer _timer;
        private RobotCollisionDetector _detector;
        private double[] _prevJoints;
        private EditPoint _lastPoint;
        private Vector3? _lastTcp;
        private List<TemporaryGraphic> _traceLines = new List<TemporaryGraphic>();
        private int _runSpeed = 2;

        /// <summary>
        /// Inverse kinematics of the robot, prepared with the tool and work object of the run.
        /// </summary>
        public Kin kin;

        /// <summary>
        /// Pause at a step whose pose collides.
        /// </summary>
        public bool CollisionStop { get; set; }

        /// <summary>
        /// Draw the path of the tool centre point while running.
        /// </summary>
        public bool Trace { get; set; }

        /// <summary>
        /// 0 (slowest) to 4 (fastest)
        /// </summary>
        public int RunSpeed
        {
            get { return _runSpeed; }
            set
            {
                _runSpeed = System.Math.Max(0, System.Math.Min(kStepIntervals.Length - 1, value));
                if (_timer != null)
                {
                    _timer.Interval = kStepIntervals[_runSpeed];
                }
            }
        }

        public SimOperationData Data
        {
            get { return _data; }
        }

        public void SetMechanism(Mechanism robot, RsMechanicalUnit[] exAxisList)
        {
            _robot = robot;
            _exAxisList = exAxisList;
        }

        /// <summary>
        /// Robot configuration (cf1, cf4, cf6) the inverse kinematics keeps to.
        /// </summary>
        public void Setconfig(int[] config)
        {
            _config = (int[])config.Clone();
        }

        public void Setpath(List<SimPathProcedure> paths)
        {
            _paths = paths;
            UpdatePaths();
        }

        /// <summary>
        /// Rebuilds the shown points and the steps from the paths, for example after targets were
        /// spliced into them. Flags found by earlier runs are dropped.
        /// </summary>
        public void UpdatePaths()
        {
            _data.Clear();
            foreach (SimPathProcedure path in _paths)
            {
                _data.AddInPoints(path);
            }
            _data.InterpolationInpoints();
            if (_data.CurrentIndex >= _data.InPoints.Count)
            {
                _data.CurrentIndex = 0;
            }
        }

        #region ========== Run ==========

        /// <summary>
        /// Starts from the current step, or from the first one when the current step is the last;
        /// a run from the first step clears the points' results and the trace.
        /// </summary>
        public override bool Start()
        {
            if (_data.InPoints.Count == 0 || _robot == null)
            {
                Stop();
                return false;
            }
            if (_data.CurrentIndex < 0 || _data.CurrentIndex >= _data.InPoints.Count - 1)
            {
                _data.CurrentIndex = 0;
            }
            if (_data.CurrentIndex == 0)
            {
                foreach (EditPoint point in _data.ShowPoints)
                {
                    point.IsReady = false;
                }
                ClearTrace();
            }
            _detector = new RobotCollisionDetector(_robot, ExAxisSlots(), SimulationGlobal.GetStationCollisionSet());
            _prevJoints = _robot.GetJointValues();
            _lastPoint = null;
            _lastTcp = null;
            base.Start();
            StartTimer();
            return true;
        }

        /// <summary>
        /// Goes on with the step after the one the run paused at.
        /// </summary>
        public override void Resume()
        {
            if (_detector == null || _data.CurrentIndex >= _data.InPoints.Count - 1)
            {
                Start();
                return;
            }
            _data.CurrentIndex++;
            base.Resume();
            StartTimer();
        }

        public override void Pause()
        {
            StopTimer();
            base.Pause();
            if (OnStop != null)
            {
                OnStop();
            }
        }

        public override void Stop()
        {
            StopTimer();
            base.Stop();
            if (_detector != null)
            {
                _detector.Dispose();
                _detector = null;
            }
            if (OnStop != null)
            {
                OnStop();
            }
        }

        private void StartTimer()
        {
            if (_timer == null)
            {
                _timer = new Timer();
                _timer.Tick += Timer_Tick;
            }
            _timer.Interval = kStepIntervals[_runSpeed];
            _timer.Start();
        }

        private void StopTimer()
        {
            if (_timer != null)
            {
                _timer.Stop();
            }
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            if (State != SimulationState.Running)
            {
                StopTimer();
                return;
            }
            bool collided = Step(_data.InPoints[_data.CurrentIndex]);
            if (collided && CollisionStop)
            {
                Pause();
            }
            else if (_data.CurrentIndex >= _data.InPoints.Count - 1)
            {
                Stop();
            }
            else
            {
                _data.CurrentIndex++;
            }
        }

        /// <summary>
        /// Poses the robot at one step, checks it and records the result on the step's point.
        /// Returns whether the pose collides.
        /// </summary>
        private bool Step(SimTarget target)
        {
            double[] joints;
            MotionErrorType error = Solve(target, out joints);
            bool collided = false;
            if (joints != null)
            {
                collided = _detector.JumpWithCheck(joints, ExAngles(target));
                _prevJoints = joints;
                if (collided)
                {
                    error = MotionErrorType.Collision;
                }
                DrawTrace(target);
            }

            EditPoint point = target.EditPoint;
            ErrorType flags = SimulationGlobal.ErrorTrans(error, target.IsInterpolated);
            if (point.IsReady)
            {
                point.mError |= flags;
            }
            else
            {
                point.mError = flags;
                point.IsReady = true;
            }

            EditPoint from = (_lastPoint != null && _lastPoint.totalIndex <= point.totalIndex) ? _lastPoint : point;
            _lastPoint = point;
            if (OnUpdate != null)
            {
                OnUpdate(from, point);
            }
            return collided;
        }

        /// <summary>
        /// A shown target keeps the joints and error of the conversion; an inserted one, or one
        /// without joints, is solved in the set configuration, closest to the previous joints.
        /// </summary>
        private MotionErrorType Solve(SimTarget target, out double[] joints)
        {
            if (!target.IsInterpolated && target.Joints != null && target.Joints[0] > -9E8)
            {
                joints = target.Joints;
                return target.ErrorType;
            }
            joints = null;
            if (kin == null)
            {
                return MotionErrorType.Other;
            }
            double[] solutions;
            string message;
            MotionErrorType error = kin.GetIKSolutionInConfig(target.CurrMatrix, _config, out solutions, out message);
            if (error == MotionErrorType.NONE)
            {
                double[] found = null;
                error = kin.GetJointsClose2Prev(solutions, _prevJoints, ref found, ref message);
                if (found != null)
                {
                    joints = new double[6];
                    Array.Copy(found, joints, 6);
                }
            }
            target.Joints = joints;
            target.ErrorType = error;
            return error;
        }

        #endregion

        /// <summary>
        /// Poses the robot and external axes at a step.
        /// </summary>
        public void JumpTo(SimTarget target)
        {
            if (target == null || _robot == null)
            {
                return;
            }
            double[] joints;
            Solve(target, out joints);
            if (joints == null)
            {
                return;
            }
            RobotCollisionDetector detector = _detector
                ?? new RobotCollisionDetector(_robot, ExAxisSlots(), SimulationGlobal.GetStationCollisionSet());
            detector.JumpTo(joints, ExAngles(target));
            _prevJoints = joints;
        }

        /// <summary>
        /// The detector reads the external units by slot (0 rotary table, 1 track), so the list is
        /// given with both slots.
        /// </summary>
        private RsMechanicalUnit[] ExAxisSlots()
        {
            RsMechanicalUnit[] slots = new RsMechanicalUnit[2];
            if (_exAxisList != null)
            {
                Array.Copy(_exAxisList, slots, System.Math.Min(2, _exAxisList.Length));
            }
            return slots;
        }

        private static double[] ExAngles(SimTarget target)
        {
            return target.ExAngles ?? (target.EditPoint != null ? target.EditPoint.ExAngles : null) ?? new double[6];
        }

        #region ========== Trace ==========

        private void DrawTrace(SimTarget target)
        {
            if (!Trace)
            {
                return;
            }
            Vector3 tcp = _robot.Transform.GlobalMatrix.Multiply(target.CurrMatrix).Translation;
            if (_lastTcp.HasValue)
            {
                _traceLines.Add(Station.ActiveStation.TemporaryGraphics.DrawLine(_lastTcp.Value, tcp, 2, Color.Yellow));
            }
            _lastTcp = tcp;
        }

        private void ClearTrace()
        {
            foreach (TemporaryGraphic line in _traceLines)
            {
                Station.ActiveStation.TemporaryGraphics.Remove(line);
            }
            _traceLines.Clear();
        }

        #endregion
    }
}
