// Stand-in for the host program: how UndoContext.CancelUndoStep treats the open step's changes.
namespace DRAVEVIO.Robotics.RobotStudio.Project
{
    public enum CancelUndoStepType
    {
        /// <summary>Forgets the step's changes as they are, without undoing them.</summary>
        Dispose
    }
}
