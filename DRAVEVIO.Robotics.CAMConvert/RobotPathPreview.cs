/*
 * Draws an operation's robot path in the graphics as temporary graphics: a line from each target
 * to the next, green between reachable targets and red where a target has no solution, and on
 * demand a marker on each of a set of selected targets. Target positions are in mm in the active
 * work object; they are drawn in metres in world coordinates through the work object's frame, and
 * Attach ties the drawing to that work object so that it follows when the work object moves.
 */
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class RobotPathPreview
    {
        /// <summary>
        /// Radius in metres of a selection marker drawn with size 1.0.
        /// </summary>
        private const double kMarkerRadius = 0.002;
        private const double kLineWidth = 2;

        private List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();
        private bool _visible;

        /// <summary>
        /// True between Show and Hide while something is drawn.
        /// </summary>
        public bool IsVisible
        {
            get { return _visible && _graphics.Count > 0; }
        }

        /// <summary>
        /// The active work object's frame, in which the targets' MatInActiveWobj are given.
        /// </summary>
        private static Matrix4 WorkObjectFrame
        {
            get { return Station.ActiveStation.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix; }
        }

        private static Vector3 ToWorld(RobotTarget target, Matrix4 frame)
        {
            Vector3 local = target.MatInActiveWobj.Translation / 1000.0;
            return local.TransformPoint(frame, Matrix4.Identity);
        }

        /// <summary>
        /// Adds the lines of the path, in instruction order with both targets of a circular move.
        /// </summary>
        public void Draw(List<RobotInstructionNode> path)
        {
            Station station = Station.ActiveStation;
            Matrix4 frame = WorkObjectFrame;
            RobotTarget previous = null;
            foreach (RobotInstructionNode node in path)
            {
                foreach (RobotTarget target in node.Targets)
                {
                    if (previous != null)
                    {
                        Color color = (previous.IsSolved() && target.IsSolved()) ? Color.Green : Color.Red;
                        _graphics.Add(station.TemporaryGraphics.DrawLine(ToWorld(previous, frame), ToWorld(target, frame), kLineWidth, color));
                    }
                    previous = target;
                }
            }
            _visible = true;
        }

        /// <summary>
        /// Adds a marker on each target; size 1.0 marks the original targets in orange, any other
        /// size (the optimizer passes 2.0) marks a second set in blue, larger by that factor.
        /// </summary>
        public void DrawSelection(List<RobotTarget> targets, double size)
        {
            if (targets == null)
            {
                return;
            }
            Station station = Station.ActiveStation;
            Matrix4 frame = WorkObjectFrame;
            Color color = size == 1.0 ? Color.Orange : Color.DeepSkyBlue;
            foreach (RobotTarget target in targets)
            {
                _graphics.Add(station.TemporaryGraphics.DrawSphere(ToWorld(target, frame), kMarkerRadius * size, color));
            }
            _visible = true;
        }

        /// <summary>
        /// Ties every drawn graphic to the active work object.
        /// </summary>
        public void Attach()
        {
            RsWorkObject wobj = Station.ActiveStation.ActiveTask.ActiveWorkObject;
            foreach (TemporaryGraphic tg in _graphics)
            {
                tg.Attach(wobj);
            }
        }

        public void Show()
        {
            SetVisible(true);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool visible)
        {
            foreach (TemporaryGraphic tg in _graphics)
            {
                tg.Visible = visible;
            }
            _visible = visible;
        }

        /// <summary>
        /// Deletes everything drawn.
        /// </summary>
        public void Clear()
        {
            foreach (TemporaryGraphic tg in _graphics)
            {
                tg.Delete();
            }
            _graphics.Clear();
            _visible = false;
        }

        /// <summary>
        /// Centres the graphics view on center (world, m) and zooms by zoom.
        /// </summary>
        public void TranslateViewCenter(Vector3 center, float zoom)
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                GraphicControl control = window.Control as GraphicControl;
                if (control != null)
                {
                    control.ViewCenter(center, zoom);
                }
            }
        }
    }
}
