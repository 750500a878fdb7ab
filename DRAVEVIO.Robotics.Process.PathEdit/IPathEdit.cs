/*
 * Declares callbacks a path editor gets about an operation's targets and instructions, plus a
 * query for the operation's name, settings and lock state.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public interface IPathEdit
    {
        void TargetSelectionChanged(List<RobotTarget> targets);

        void TargetsUpdated(int operationId, List<RobotTarget> targets, List<Matrix4> matrices);

        void InstructionNodeUpdated(int operationId, RobotInstructionNode node);

        void TargetsAdded(int operationId, List<RobotTarget> targets);

        void TargetsDeleted(int operationId, List<RobotTarget> targets);

        /// <summary>
        /// Because locked is passed by ref, an implementer may leave the caller's value as it is,
        /// while both out values must be assigned.
        /// </summary>
        void GetOperationInfo(int operationId, out string name, out PathConvertSettings convertSettings, ref bool locked);
    }
}
