/*
 * Records one undoable set-position step. The constructor saves each target's current
 * MatInActiveWobj, the frame the new matrices are given in, so it must run before they are
 * applied. Undo reapplies the saved matrices and Redo the given ones, both through
 * PathEdit.ApplyNewPositionImpl.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class SetPositionUndoChange: IChange
    {
        public SetPositionUndoChange(List<RobotTarget> targets, List<Matrix4> matrices, PathEdit pathEdit)
        {
            _targets = targets;
            _matrices = matrices;
            _pathEdit = pathEdit;
            _curMatrices = new List<Matrix4>();
            foreach (RobotTarget target in targets)
            {
                _curMatrices.Add(target.MatInActiveWobj);
            }
        }
        
        public void Undo()
        {
            _pathEdit.ApplyNewPositionImpl(_targets, _curMatrices);
        }

        public void Redo()
        {
            _pathEdit.ApplyNewPositionImpl(_targets, _matrices);
        }

        List<RobotTarget> _targets;
        List<Matrix4> _matrices;
        PathEdit _pathEdit;
        List<Matrix4> _curMatrices;
    }
}
