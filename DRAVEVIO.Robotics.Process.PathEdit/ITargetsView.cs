/*
 * Declares the view a path editor drives: open and close notices, added, deleted or moved points,
 * selected or changed instruction nodes, and jumps to a target or home. Delegates type cancel,
 * apply and target-change handlers.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public delegate void OnCancelHander();
    public delegate void OnApplyHander();
    public delegate void TargetChangedHandler(Matrix4 mat);

    public interface ITargetsView
    {
        void ViewDidOpen();

        void ViewDidClose();

        void AddPoints(List<RobotTarget> targets);
        void DeletePoints(List<RobotTarget> targets);
        void SetPosition(List<RobotTarget> targets);
        void SelectedTargetChanged(List<RobotInstructionNode> nodes);
        void GetOperationInfo(int operationId, out string name, out PathConvertSettings convertSettings, ref bool locked);
        void InstructionChanged(RobotInstructionNode node);
        void JumpToTarget(RobotTarget target);
        void JumpHome();
    }


    /// <summary>
    /// Explicit values keep each state's number fixed even if members are reordered.
    /// </summary>
    public enum PathPlayerState
    {
        Idle = 0,
        Running = 1,
        Paused = 2,
        Stopped = 3
    }
}
