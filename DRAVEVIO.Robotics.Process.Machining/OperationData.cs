/*
 * One operation of a program group: the tool path read from the CNC file (a TargetInfo per
 * target) and, once converted, the robot path built from it. The robot targets are read out of
 * the robot path's nodes in order. The two static settings decide, while a CNC file is read,
 * whether an operation with fewer targets than MinPointCount is merged with its neighbour.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class OperationData
    {
        /// <summary>
        /// When true, RobotGroupData merges operations with fewer than MinPointCount targets into
        /// the operation before them (or, for a first operation, keeps filling it).
        /// </summary>
        public static bool MergeOperationEnabled = false;
        public static int MinPointCount = 0;

        public string OperationName = string.Empty;
        public List<TargetInfo> ToolPath = new List<TargetInfo>();

        private List<RobotInstructionNode> _robotPath = new List<RobotInstructionNode>();

        /// <summary>
        /// Set when the robot path changed and a drawn preview of it must be rebuilt.
        /// </summary>
        public bool RobotPathPreviewOutofData;

        /// <summary>
        /// External axis values (six slots) and their validity, copied from the group's target
        /// configuration by RobotGroupData.SetExtAxisSettings.
        /// </summary>
        public List<double> ExAngles = new List<double>(new double[TargetInfo.EXAXIS_COUNT]);
        public List<bool> ExFlags = new List<bool>(new bool[TargetInfo.EXAXIS_COUNT]);

        /// <summary>
        /// Setting null leaves an empty path, so readers never see null.
        /// </summary>
        public List<RobotInstructionNode> RobotPath
        {
            get { return _robotPath; }
            set { _robotPath = value ?? new List<RobotInstructionNode>(); }
        }

        /// <summary>
        /// Target1 and, for circular nodes, Target2 of every node, in path order.
        /// </summary>
        public List<RobotTarget> RobotTargets
        {
            get
            {
                List<RobotTarget> targets = new List<RobotTarget>();
                foreach (RobotInstructionNode node in _robotPath)
                {
                    targets.AddRange(node.Targets);
                }
                return targets;
            }
        }
    }
}
