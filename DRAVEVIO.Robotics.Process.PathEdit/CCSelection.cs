/*
 * Turns a rectangle dragged in the main 3D view into a list of path targets, and keeps a temporary
 * frame drawn for every target in the shared selection. One lazily created instance and one static
 * target selection are shared. The constructor hooks the selection's add and remove callbacks,
 * which draw or delete a frame through the canvas. OnActivate must run before any target is added,
 * because it creates the canvas and subscribes to the events that OnDeactivate later unhooks.
 * Rectangle hits are only reported through OnSelect; adding them to the selection is left to
 * subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class CCSelection
    {
        static CCSelection _selection = null;
        private static CCTargetSelection _selectedTargets;
  
        private CCCanvas _canvas;
        private GraphicControl _gControl;
        /// <summary>
        /// Maps each selected target to its frame, so each frame is drawn once and can be deleted
        /// when its target leaves the selection.
        /// </summary>
        private Dictionary<RobotTarget, TemporaryGraphic> _targetGraphics;
        public event Action<object> OnClear;
        public event Action<object, List<RobotTarget>> OnSelect;

        public List<RobotTarget> Targets { get; set; }
        public RsWorkObject Wobj0 { get; set; }
        
        private CCSelection()
        {
            _gControl = RSHelper.GetMainGraphicControl();
            Targets = new List<RobotTarget>();
            // These are plain assignments, so they replace any handler set earlier on the shared
            // selection.
            SelectedTargets.ObjectAdded = SelectedTargets_ObjectAdded;
            SelectedTargets.ObjectRemoved = SelectedTargets_ObjectRemoved;
            _targetGraphics = new Dictionary<RobotTarget, TemporaryGraphic>();
        }
        /// <summary>
        /// Add target to canvas list & draw graphic
        /// </summary>
        private void SelectedTargets_ObjectAdded(object obj, RobotTarget target)
        {
            if (!_targetGraphics.ContainsKey(target))
            {
                // Add appends the target before calling back, so Count is 1 only for the first
                // target added to an empty selection, and that frame is drawn larger.
                TemporaryGraphic tg = _canvas.DrawFrame(target, SelectedTargets.Count == 1);
                _targetGraphics.Add(target, tg);
                tg.Attach(Wobj0);
            }
        }
        /// <summary>
        /// Remove the target from canvas list & graphic list
        /// </summary>
        private void SelectedTargets_ObjectRemoved(object obj, RobotTarget target)
        {
            if (_targetGraphics.ContainsKey(target))
            {
                _canvas.Remove(_targetGraphics[target]);
                _targetGraphics.Remove(target);
            }
        }

        public static CCTargetSelection SelectedTargets
        {
            get
            {
                if (_selectedTargets == null)
                {
                    _selectedTargets = new CCTargetSelection();
                }

                return _selectedTargets;
            }
        }

        public static CCSelection ActiveSelection
        {
            get
            {
                if (_selection == null)
                {
                    _selection = new CCSelection();
                }

                return _selection;
            }
        }

        public void OnActivate()
        {
            _canvas = new CCCanvas();
            _gControl.MouseRectangle += new MouseRectangleEventHandler(_gControl_MouseRectangle);
            _gControl.PickingEnabled = true;
            _gControl.Picker.EnableSelection = true;
            _gControl.Picker.SelectionMode = SelectionModes.Objects;
            Selection.SelectedObjects.ObjectRemoved += new DRAVEVIO.Robotics.RobotStudio.SelectionEventHandler(SelectedObjects_ObjectRemoved);

        }

        void SelectedObjects_ObjectRemoved(object sender, DRAVEVIO.Robotics.RobotStudio.SelectionEventArgs e)
        {
            // Acts only once the global selection is fully empty. It clears frames and targets,
            // then raises OnClear and an OnSelect with an empty list.
            if (Selection.SelectedObjects.Count == 0)
            {
                _canvas.Clear();
                SelectedTargets.Clear();
                if (OnClear != null) OnClear(this);
                _gControl.Invalidate();
                if (OnSelect != null) OnSelect(this, new List<RobotTarget>());
            }
        }

        public void OnDeactivate()
        {
            // A new delegate for the same instance and method compares equal, so this removes the
            // handler added in OnActivate.
            Selection.SelectedObjects.ObjectRemoved -= new DRAVEVIO.Robotics.RobotStudio.SelectionEventHandler(SelectedObjects_ObjectRemoved);
            _gControl.MouseRectangle -= new MouseRectangleEventHandler(_gControl_MouseRectangle);
            _canvas.Clear();
        }

        void _gControl_MouseRectangle(object sender, MouseRectangleEventArgs e)
        {
            _canvas.Clear();
            // Clearing the selection fires the remove callback for each target, which also empties
            // the frame dictionary.
            SelectedTargets.Clear();
            if (OnClear != null) OnClear(this);

            List<RobotTarget> selectedTargets = new List<RobotTarget>();
            Rectangle rect = e.Rectangle;
            if (Targets != null)
            {
                for (int i = 0; i < Targets.Count; i++)
                {
                    RobotTarget t = Targets[i];                
                    // Each target's position in the active task is projected to the screen, and
                    // the target is kept only if that point falls inside the dragged rectangle.
                    Point p = ProjectPointToScreen(_gControl, RSHelper.MatInActiveTask(t).Translation);

                    if (IsPointInRect(p, rect))
                    {
                        selectedTargets.Add(t);
                    }
                }
            }

            _gControl.Invalidate();
            if (OnSelect != null) OnSelect(this, selectedTargets);
        }

        public void UpdateGraphic()
        {
            _canvas.Clear();
            _targetGraphics.Clear();

            // The redraw runs after the list is already full, so Count is the full size here. A
            // frame is therefore drawn large only when exactly one target is selected.
            foreach (RobotTarget t in SelectedTargets)
            {
                SelectedTargets_ObjectAdded(this, t);
            }
        }

        private Point ProjectPointToScreen(GraphicControl gControl, Vector3 v)
        {
            Point p = gControl.ProjectPointToScreen(v);
            // The returned Y is replaced by half the control's height minus that value; with a
            // height of 600, a projected Y of 100 becomes 200.
            p.Y = gControl.Height / 2 - p.Y;
            return p;
        }

        private bool IsPointInRect(Point point, Rectangle rect)
        {
            // The strict comparisons leave the border out: for X 10 and width 20, X values 11 to
            // 29 pass, but 10 and 30 do not.
            return point.X > rect.X && point.X < (rect.X + rect.Width)
                && point.Y > rect.Y && point.Y < (rect.Y + rect.Height);
        }
    }
}
