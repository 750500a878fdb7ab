/*
 * Solves joint values for robot path targets in one fixed arm configuration. PrepareCalculation
 * builds the Kin solver from the robot, tool and work object, records the track axis if one is
 * given, and stores the three configuration values; it must run before any solving.
 * PrepareRobotPath turns TargetInfo entries into joint, linear and circular instruction nodes, and
 * CalculatePath then solves every target in list order. The joints found for each target stay in
 * _prevJoints and are used to pick the nearest solution for the next one, so the order of targets
 * shapes the result. Errors are stored on each target and collected in _result.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using System;
    using System.Collections.Generic;

    public class TargetConfiguration
    {
        /// <summary>
        /// Three configuration values copied in PrepareCalculation and passed unchanged to every
        /// GetIKSolutionInConfig call.
        /// </summary>
        private int[] _config = new int[3];
        private DRAVEVIO.Robotics.Process.Motion.Kin _kin;
        /// <summary>
        /// Joints of the last solved target; GetJointsClose2Prev picks the candidate nearest to
        /// these, so a path is solved as a chain. Set to zeros at the start of each single-target
        /// or whole-path calculation.
        /// </summary>
        private double[] _prevJoints = new double[6];
        private List<RobotInstructionNode> _listPathNode;
        private ConfigurationResult _result;
        /// <summary>
        /// Zero-based slot of the track axis in each target's ExAxisValues, or -1 when there is no
        /// track, which makes CalculateSolution skip the track step.
        /// </summary>
        private int _trackIndex = -1;
        /// <summary>
        /// Track joint position read during preparation, times 1000; each target's track value is
        /// measured against it.
        /// </summary>
        private double _robotOffset;
        /// <summary>
        /// Global frame of the track base, scaled by MatM2MM; turns the along-track offset into a
        /// vector in that frame.
        /// </summary>
        private DRAVEVIO.Robotics.Math.Matrix4 _exAxisFrame;

        public DRAVEVIO.Robotics.Process.Motion.Kin KIN
        {
            get
            {
                return this._kin;
            }
        }

        public List<string> RobotTypes
        {
            get
            {
                return this._kin.RobotTypes;
            }
        }

        public List<RobotInstructionNode> Path
        {
            get
            {
                return this._listPathNode;
            }
            set
            {
                this._listPathNode = value;
            }
        }

        /// <summary>
        /// Create a KIN.
        /// </summary>
        public DRAVEVIO.Robotics.Process.Motion.Kin CreateKin(DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism robot, RsToolData rsTool, RsWorkObject rsWobj)
        {
            // Built in steps: robot model first, then tool and work object on that robot, then
            // PrepareIKCalculation; the returned object is the one CalculateSolution solves with.
            DRAVEVIO.Robotics.Process.Motion.Kin kin = new DRAVEVIO.Robotics.Process.Motion.Kin();
            kin.DefineRobotDH(robot);
            kin.SetTool(rsTool, robot);
            kin.SetWorkObject(rsWobj, robot);
            kin.PrepareIKCalculation();
            return kin;
        }
        /// <summary>
        /// exAxisList needs at least two entries, since entry 1 is read as the track, and config
        /// needs at least three.
        /// </summary>
        public void PrepareCalculation(DRAVEVIO.Robotics.RobotStudio.Stations.Mechanism robot, RsToolData rsTool, RsWorkObject rsWobj, RsMechanicalUnit[] exAxisList, int[] config)
        {
            this._kin = this.CreateKin(robot, rsTool, rsWobj);
            if(exAxisList[1] != null)
            {
                RsMechanicalUnit track = exAxisList[1];
                // Turns the track's first logical axis number into a slot in ExAxisValues: logical
                // axis 7 gives 0, axis 8 gives 1.
                this._trackIndex = track.GetLogicalAxis()[0] - 7;
                double[] pos = track.Mechanism.GetJointValues();
                // Current track position times 1000, so 1.5 becomes 1500; CalculateSolution
                // subtracts each target's track value from it.
                this._robotOffset = pos[0] * 1000;
                this._exAxisFrame = track.BaseFrame.GlobalMatrix;
                TargetInfoHelper.MatM2MM(ref this._exAxisFrame);
            }
            else
            {
                // Without a track, -1 leaves TranslationForTrack untouched in every later solve.
                this._trackIndex = -1;
            }
            for (int i = 0; i < 3; i++)
                this._config[i] = config[i];
        }

        /// <summary>
        /// Rebuilds _listPathNode from scratch; each RobotTarget also gets its entry's index n in
        /// listTarget.
        /// </summary>
        public void PrepareRobotPath(ref List<TargetInfo> listTarget)
        {
            var target = default(RobotTarget);
            var robotInst = default(RobotInstructionNode);
            this._listPathNode = new List<RobotInstructionNode>();
            // Count is the number of input entries, not of nodes, since a circular move uses two
            // entries.
            this._result.Count = listTarget.Count;
            for (int n = 0; n < listTarget.Count; n++)
            {
                var ti = listTarget[n];
                robotInst = null;
                if (ti.Type == e_MotionType.Joint)
                {
                    target = new RobotTarget(ti, n);
                    robotInst = new RobotInstructionNode(MoveType.Joint, target, ti.Federate);
                }
                else if (ti.Type == e_MotionType.Linear)
                {
                    target = new RobotTarget(ti, n);
                    robotInst = new RobotInstructionNode(MoveType.Linear, target, ti.Federate);
                }
                else if (ti.Type == e_MotionType.CircularVia)
                {
                    // A CircularVia entry must be followed by a Circular entry, and the pair
                    // becomes one circular node. When the next entry has another type, both are
                    // skipped, because n has already moved onto it: for Joint, CircularVia, Linear
                    // the Linear entry is dropped too.
                    var tiMid = ti;
                    n += 1;
                    if (n >= listTarget.Count)
                        break;
                    var tiEnd = listTarget[n];
                    if (tiEnd.Type != e_MotionType.Circular)
                        continue;
                    var targetMid = new RobotTarget(tiMid, n - 1);
                    var targetTo = new RobotTarget(tiEnd, n);
                    robotInst = new RobotInstructionNode(MoveType.Circular, targetMid, targetTo, tiMid.Federate);
                }
                if ((robotInst != null))
                {
                    // UDE attributes and UDEs come from ti, which for a circular node is the via
                    // entry, not the end entry.
                    robotInst.AddUDEAtts(ti.UDEAttList);
                    robotInst.AddUDEs(ti.UDElist);
                    this._listPathNode.Add(robotInst);
                }
            }
        }

        public ConfigurationResult CalculateTarget(RobotTarget target)
        {
            // With no previous target, the nearest solution is chosen against all-zero joints.
            for (int i = 0; i < 6; i++)
                this._prevJoints[i] = 0.0f;
            this._result.ResetError();
            Motion.MotionErrorType error = this.CalculateSolution(target);
            target.ErrorType = error;
            this._result.SetError(error);
            return this._result;
        }
        public ConfigurationResult CalculateTarget(RobotTarget curTarget, RobotTarget prevTarget)
        {
            // Seeds _prevJoints from prevTarget, or zeros when it is null, so the chosen solution
            // stays close to the previous target.
            if (prevTarget == null)
            {
                for (int i = 0; i < 6; i++)
                    this._prevJoints[i] = 0.0f;
            }
            else
            {
                for (int i = 0; i < 6; i++)
                    this._prevJoints[i] = prevTarget.Joints[i];
            }
            this._result.ResetError();
            Motion.MotionErrorType error = this.CalculateSolution(curTarget);
            curTarget.ErrorType = error;
            this._result.SetError(error);
            return this._result;
        }

        /// <summary>
        /// Needs _listPathNode filled first, by PrepareRobotPath or the Path setter. A circular
        /// node solves its via point and then its end point, so the end is chosen near the via.
        /// </summary>
        public ConfigurationResult CalculatePath()
        {
            for (int i = 0; i < 6; i++)
                this._prevJoints[i] = 0.0f;
            this._result.ResetError();
            foreach (RobotInstructionNode node in this._listPathNode)
            {
                if (node.MotionType == MoveType.Circular)
                {
                    Motion.MotionErrorType error = this.CalculateSolution(node.Target1);
                    node.Target1.ErrorType = error;
                    this._result.SetError(error);
                    error = this.CalculateSolution(node.Target2);
                    node.Target2.ErrorType = error;
                    this._result.SetError(error);
                }
                else
                {
                    Motion.MotionErrorType error = this.CalculateSolution(node.Target1);
                    node.Target1.ErrorType = error;
                    this._result.SetError(error);
                }
            }
            return this._result;
        }

        public ConfigurationResult CalculatePath(List<RobotInstructionNode> robotPath)
        {
            // Counts non-null targets so _result.Count matches the number of solves, two per
            // circular node.
            int count = 0;
            foreach (RobotInstructionNode node in robotPath)
            {
                if (node.Target1 != null)
                    count++;
                if (node.Target2 != null)
                    count++;
            }
            this._result.Count = count;
            this.Path = robotPath;
            return this.CalculatePath();
        }

        /// <summary>
        /// Solves one target against the current _prevJoints and then moves _prevJoints to the new
        /// joints, which is what chains the solutions in CalculatePath.
        /// </summary>
        private Motion.MotionErrorType CalculateSolution(RobotTarget target)
        {
            Motion.MotionErrorType error;
            double[] configurations;
            double[] jointValues = null;
            string strMsg;
            if (this._trackIndex >= 0)
            {
                // Offset along the track's x direction: with _robotOffset 1500 and a target track
                // value 1200 the vector is (300, 0, 0), then expressed through _exAxisFrame.
                var translationOnTrack = new DRAVEVIO.Robotics.Math.Vector3(this._robotOffset - target.ExAxisValues[this._trackIndex], 0, 0);
                target.TranslationForTrack = translationOnTrack.TransformVector(this._exAxisFrame, DRAVEVIO.Robotics.Math.Matrix4.Identity);
            }
            var translation = target.MatInRobotFrame.Translation;
            // The target translation is divided by 1000 before the IK call; the rotation is passed
            // as is.
            var matInRobotFrame = new DRAVEVIO.Robotics.Math.Matrix4(translation / 1000, target.MatInRobotFrame.Quaternion);
            // Gets candidate solutions in the fixed _config; joints are picked and written only if
            // this step reports NONE.
            error = this._kin.GetIKSolutionInConfig(matInRobotFrame, this._config, out configurations, out strMsg);
            if (error == Motion.MotionErrorType.NONE)
            {
                error = this._kin.GetJointsClose2Prev(configurations, this._prevJoints, ref jointValues, ref strMsg);
                if (error != Motion.MotionErrorType.NONE)
                    return error;
                for (int i = 0; i < 6; i++)
                    this._prevJoints[i] = target.Joints[i] = (float)jointValues[i];
                for (int i = 0; i < 4; i++)
                    target.Config[i] = (short)jointValues[i + 6];
            }
            return error;
        }

        /// <summary>
        /// Unlike the private overload, this one seeds _prevJoints from prevTarget (zeros when
        /// null) only after IK succeeds, writes joints only when the nearest-solution step also
        /// succeeds, and leaves ErrorType and _result unchanged; afterward _prevJoints holds
        /// prevTarget's joints, not the new ones.
        /// </summary>
        public Motion.MotionErrorType CalculateSolution(RobotTarget target, RobotTarget prevTarget)
        {
            Motion.MotionErrorType error;
            double[] configurations;
            double[] jointValues = null;
            string strMsg;
            if (this._trackIndex >= 0)
            {
                var translationOnTrack = new DRAVEVIO.Robotics.Math.Vector3(this._robotOffset - target.ExAxisValues[this._trackIndex], 0, 0);
                target.TranslationForTrack = translationOnTrack.TransformVector(this._exAxisFrame, DRAVEVIO.Robotics.Math.Matrix4.Identity);
            }
            var translation = target.MatInRobotFrame.Translation;
            var matInRobotFrame = new DRAVEVIO.Robotics.Math.Matrix4(translation / 1000, target.MatInRobotFrame.Quaternion);
            error = this._kin.GetIKSolutionInConfig(matInRobotFrame, this._config, out configurations, out strMsg);
            if (error == Motion.MotionErrorType.NONE)
            {
                if (prevTarget == null)
                {
                    for (int i = 0; i < 6; i++)
                        this._prevJoints[i] = 0.0f;
                }
                else
                {
                    for (int i = 0; i < 6; i++)
                        this._prevJoints[i] = prevTarget.Joints[i];
                }
                error = this._kin.GetJointsClose2Prev(configurations, this._prevJoints, ref jointValues, ref strMsg);
                if (error == Motion.MotionErrorType.NONE)
                {
                    for (int i = 0; i < 6; i++)
                        target.Joints[i] = (float)jointValues[i];
                    for (int i = 0; i < 4; i++)
                        target.Config[i] = (short)jointValues[i + 6];
                }
            }
            return error;
        }

        /// <summary>
        /// Write-only; copies the first six values so the next solve starts near them, so value
        /// needs at least six entries.
        /// </summary>
        public double[] PrevJoints
        {
            set
            {
                for (int i = 0; i < 6; i++)
                    this._prevJoints[i] = value[i];
            }
        }
    }
}
