// Stand-in for the host program: one undoable change, recorded in an undo step of UndoContext.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public interface IChange
    {
        void Undo();

        void Redo();
    }
}
