/*
 * One program group: the operations cut with one tool, taken from one CNC file. FileName and
 * CutterTag (the tool word of the file) name it in the program tree, ToolData is the robot tool
 * data it is converted and exported with, and ProgName ("Program N ...", the number second) names
 * it in the exported modules. Tool and robot paths of the group are the operations' paths joined
 * in order.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class ProgramGroupData
    {
        public string ProgName = string.Empty;
        public string FileName = string.Empty;
        public string CutterTag = string.Empty;
        public RsToolData ToolData;
        public List<OperationData> OperationDataList = new List<OperationData>();

        public OperationData this[int index]
        {
            get { return OperationDataList[index]; }
        }

        public int Count
        {
            get { return OperationDataList.Count; }
        }

        /// <summary>
        /// Number of tool path targets of all operations.
        /// </summary>
        public int PointCount
        {
            get
            {
                int count = 0;
                foreach (OperationData op in OperationDataList)
                {
                    count += op.ToolPath.Count;
                }
                return count;
            }
        }

        public List<TargetInfo> ToolPath
        {
            get
            {
                List<TargetInfo> path = new List<TargetInfo>();
                foreach (OperationData op in OperationDataList)
                {
                    path.AddRange(op.ToolPath);
                }
                return path;
            }
        }

        public List<RobotInstructionNode> RobotPath
        {
            get
            {
                List<RobotInstructionNode> path = new List<RobotInstructionNode>();
                foreach (OperationData op in OperationDataList)
                {
                    path.AddRange(op.RobotPath);
                }
                return path;
            }
        }

        public void DeleteCurrent_OperationData(OperationData operation)
        {
            OperationDataList.Remove(operation);
        }
    }
}
