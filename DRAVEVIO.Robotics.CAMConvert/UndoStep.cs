/*
 * Opens and closes undo steps on the host's UndoContext while showing the wait cursor. Start
 * either appends to the step named first by GetUndoNames, renames and appends to a step already
 * open, or begins a new step. End restores the cursor, optionally cancels with Dispose, then ends
 * the step, so each Start needs a matching End.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Project;
namespace DRAVEVIO.Robotics.CAMConvert {
  internal class UndoStep {
    static void UndoStepStart(string Name, bool AppendIfPossible) {
      Cursor.Current = Cursors.WaitCursor;
      if (AppendIfPossible == true && UndoContext.NumUndoSteps > 0) {
        string[] NameStack = UndoContext.GetUndoNames();
        UndoContext.AppendToUndoStep(NameStack[0]);
      } else {
        if (UndoContext.IsInUndoStep) {
          UndoContext.CurrentUndoStepName = Name;
          UndoContext.AppendToUndoStep(Name);
        } else
          UndoContext.BeginUndoStep(Name);
      }
    }
    static void UndoStepEnd(bool ClearUndoBuffer) {
      Cursor.Current = Cursors.Default;
      if (ClearUndoBuffer == true)
        UndoContext.CancelUndoStep(CancelUndoStepType.Dispose);
      UndoContext.EndUndoStep();
    }
  }
}
