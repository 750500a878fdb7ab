// Stand-in for the host program: the project's undo stack. An undo step is a named list of IChange
// records; steps may nest (an inner Begin/Append and End add to the outer step), and a change added
// outside any step becomes a step of its own.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Project
{
    public static class UndoContext
    {
        private sealed class Step
        {
            public string Name;
            public readonly List<IChange> Changes = new List<IChange>();
        }

        // Done steps, the most recent last; undone steps, the most recently undone last.
        private static readonly List<Step> _undoSteps = new List<Step>();
        private static readonly List<Step> _redoSteps = new List<Step>();
        private static Step _openStep;
        private static int _depth;
        private static bool _cancelled;

        public static bool IsInUndoStep
        {
            get { return _depth > 0; }
        }

        public static int NumUndoSteps
        {
            get { return _undoSteps.Count; }
        }

        /// <summary>The name of the open step.</summary>
        public static string CurrentUndoStepName
        {
            get { return OpenStep().Name; }
            set { OpenStep().Name = value; }
        }

        /// <summary>The names of the steps that can be undone, the most recent first.</summary>
        public static string[] GetUndoNames()
        {
            string[] names = new string[_undoSteps.Count];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = _undoSteps[_undoSteps.Count - 1 - i].Name;
            }
            return names;
        }

        public static void BeginUndoStep(string name)
        {
            if (_depth == 0)
            {
                _openStep = new Step { Name = name };
                _cancelled = false;
            }
            _depth++;
        }

        /// <summary>
        /// Opens a step that adds to the last done step when that one has this name; otherwise it
        /// begins a new step. Inside an open step it nests like BeginUndoStep.
        /// </summary>
        public static void AppendToUndoStep(string name)
        {
            if (_depth == 0 && _undoSteps.Count > 0 && _undoSteps[_undoSteps.Count - 1].Name == name)
            {
                _openStep = _undoSteps[_undoSteps.Count - 1];
                _undoSteps.RemoveAt(_undoSteps.Count - 1);
                _cancelled = false;
                _depth = 1;
                return;
            }
            BeginUndoStep(name);
        }

        /// <summary>Records a change already made. Outside any step it becomes a step of its own.</summary>
        public static void AddChange(IChange change)
        {
            if (_depth == 0)
            {
                BeginUndoStep(change.GetType().Name);
                _openStep.Changes.Add(change);
                EndUndoStep();
                return;
            }
            if (!_cancelled)
            {
                _openStep.Changes.Add(change);
            }
        }

        /// <summary>Cancels the open step; it is still closed by EndUndoStep, and it leaves nothing to undo.</summary>
        public static void CancelUndoStep(CancelUndoStepType type)
        {
            OpenStep().Changes.Clear();
            _cancelled = true;
        }

        /// <summary>Closes a step; the outermost close puts a step with changes on the undo stack.</summary>
        public static void EndUndoStep()
        {
            Step step = OpenStep();
            _depth--;
            if (_depth > 0)
            {
                return;
            }
            _openStep = null;
            if (!_cancelled && step.Changes.Count > 0)
            {
                _undoSteps.Add(step);
                _redoSteps.Clear();
            }
        }

        /// <summary>Undoes the last done step, its changes in reverse order.</summary>
        public static void Undo()
        {
            if (_depth > 0 || _undoSteps.Count == 0)
            {
                return;
            }
            Step step = _undoSteps[_undoSteps.Count - 1];
            _undoSteps.RemoveAt(_undoSteps.Count - 1);
            for (int i = step.Changes.Count - 1; i >= 0; i--)
            {
                step.Changes[i].Undo();
            }
            _redoSteps.Add(step);
        }

        /// <summary>Redoes the last undone step, its changes in their order.</summary>
        public static void Redo()
        {
            if (_depth > 0 || _redoSteps.Count == 0)
            {
                return;
            }
            Step step = _redoSteps[_redoSteps.Count - 1];
            _redoSteps.RemoveAt(_redoSteps.Count - 1);
            foreach (IChange change in step.Changes)
            {
                change.Redo();
            }
            _undoSteps.Add(step);
        }

        private static Step OpenStep()
        {
            if (_depth == 0)
            {
                throw new InvalidOperationException("No undo step is open.");
            }
            return _openStep;
        }
    }
}
