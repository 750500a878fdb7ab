/*
 * The path data of one robot group: its program groups, each with its operations. It is also the
 * PathGroupInterface a CNC parser fills while it converts a file: targets go into the current
 * operation; a path attribute that asks for a new program group (a tool change) starts a new
 * program group named after its value, any other attribute starts a new operation. Groups and
 * operations are created on their first target, so none stays empty. When merging is enabled an
 * operation with fewer targets than OperationData.MinPointCount is merged with its neighbour.
 */
using System.Collections.Generic;
using System.IO;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class RobotGroupData : PathGroupInterface
    {
        public List<ProgramGroupData> PathCollectionList = new List<ProgramGroupData>();

        private string _fileName = string.Empty;
        private string _cutterTag = string.Empty;
        private bool _newProgram = true;
        private bool _newOperation = true;

        public int PathCount
        {
            get { return PathCollectionList.Count; }
        }

        public List<TargetInfo> ToolPath
        {
            get
            {
                List<TargetInfo> path = new List<TargetInfo>();
                foreach (ProgramGroupData program in PathCollectionList)
                {
                    path.AddRange(program.ToolPath);
                }
                return path;
            }
        }

        public List<RobotInstructionNode> RobotPath
        {
            get
            {
                List<RobotInstructionNode> path = new List<RobotInstructionNode>();
                foreach (ProgramGroupData program in PathCollectionList)
                {
                    path.AddRange(program.RobotPath);
                }
                return path;
            }
        }

        public void AddRange(List<ProgramGroupData> programs)
        {
            PathCollectionList.AddRange(programs);
        }

        public void DeleteCurrent_ProgramData(ProgramGroupData program)
        {
            PathCollectionList.Remove(program);
        }

        public void Reset()
        {
            PathCollectionList.Clear();
            _newProgram = true;
            _newOperation = true;
        }

        /// <summary>
        /// Copies the first six flags and angles into every operation.
        /// </summary>
        public void SetExtAxisSettings(bool[] exFlags, double[] exAngles)
        {
            foreach (ProgramGroupData program in PathCollectionList)
            {
                foreach (OperationData op in program.OperationDataList)
                {
                    for (int i = 0; i < TargetInfo.EXAXIS_COUNT; i++)
                    {
                        op.ExFlags[i] = exFlags[i];
                        op.ExAngles[i] = exAngles[i];
                    }
                }
            }
        }

        #region PathGroupInterface

        /// <summary>
        /// A new file starts a new program group; the name kept is the file name without folder.
        /// </summary>
        public void SetFileName(string fileName)
        {
            _fileName = Path.GetFileName(fileName);
            _cutterTag = string.Empty;
            _newProgram = true;
            _newOperation = true;
        }

        public void ChangeProgramGroupAndOperation(List<PathAttribute> attrs)
        {
            foreach (PathAttribute attr in attrs)
            {
                if (attr.NeedChangeProgramGroup)
                {
                    // The tag names the coming group; a group that has not started yet just takes it.
                    _cutterTag = attr.Value;
                    if (PathCollectionList.Count > 0 && !_newProgram)
                    {
                        MergeSmallOperation(PathCollectionList[PathCollectionList.Count - 1]);
                    }
                    _newProgram = true;
                }
                _newOperation = true;
            }
        }

        public void AddTargetInfo(TargetInfo targetInfo)
        {
            if (_newProgram || PathCollectionList.Count == 0)
            {
                ProgramGroupData program = new ProgramGroupData();
                program.FileName = _fileName;
                program.CutterTag = _cutterTag;
                program.ProgName = "Program " + (PathCollectionList.Count + 1).ToString();
                PathCollectionList.Add(program);
                _newProgram = false;
                _newOperation = true;
            }
            ProgramGroupData current = PathCollectionList[PathCollectionList.Count - 1];
            if (_newOperation || current.Count == 0)
            {
                // A small operation is kept open and goes on with the targets of the next one.
                bool keepFilling = current.Count > 0 && IsSmall(current[current.Count - 1]);
                if (!keepFilling)
                {
                    OperationData op = new OperationData();
                    op.OperationName = "Operation " + (current.Count + 1).ToString();
                    current.OperationDataList.Add(op);
                }
                _newOperation = false;
            }
            current[current.Count - 1].ToolPath.Add(targetInfo);
        }

        public void CheckTheLastProgramGroup()
        {
            if (PathCollectionList.Count > 0)
            {
                MergeSmallOperation(PathCollectionList[PathCollectionList.Count - 1]);
            }
            _newProgram = true;
            _newOperation = true;
        }

        #endregion

        private static bool IsSmall(OperationData op)
        {
            return OperationData.MergeOperationEnabled && op.ToolPath.Count < OperationData.MinPointCount;
        }

        /// <summary>
        /// A small last operation of a group is appended to the operation before it.
        /// </summary>
        private static void MergeSmallOperation(ProgramGroupData program)
        {
            int n = program.Count;
            if (n >= 2 && IsSmall(program[n - 1]))
            {
                program[n - 2].ToolPath.AddRange(program[n - 1].ToolPath);
                program.OperationDataList.RemoveAt(n - 1);
            }
        }
    }
}
