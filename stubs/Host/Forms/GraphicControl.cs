// Stand-in for the host program: the 3D view. A plain panel: it shows the active station (or its RootObject alone) from
// above (world x to the right, y up) as lines: the robots' links and traces, the outlines of the
// other components, the targets, the temporary graphics and the selected objects. A click selects
// the nearest object; a drag in freehand mode moves the selected objects; otherwise, with picking
// enabled, it reports the dragged rectangle.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicControl : Panel
    {
        private static readonly List<GraphicControl> _controls = new List<GraphicControl>();

        private Vector3 _viewCenter = new Vector3(0.8, 0, 0);
        /// <summary>Pixels a metre.</summary>
        private double _scale = 180;
        private Point _dragStart;
        private Point _dragLast;
        private MouseButtons _dragButton = MouseButtons.None;
        private bool _freehandMoved;
        private TemporaryGraphics _shownGraphics;
        private GraphicComponent _rootObject;

        public GraphicControl()
        {
            BackColor = Color.FromArgb(200, 210, 225);
            DoubleBuffered = true;
            Picker = new GraphicPicker();
            _controls.Add(this);
            if (ActiveGraphicControl == null)
            {
                ActiveGraphicControl = this;
            }
            ProjectObject.ProjectObjectChanged += ProjectObject_ProjectObjectChanged;
        }

        /// <summary>The view last given focus (the first one made, until then).</summary>
        public static GraphicControl ActiveGraphicControl { get; private set; }

        /// <summary>Draws every view anew.</summary>
        public static void UpdateAll()
        {
            foreach (GraphicControl control in _controls.ToArray())
            {
                control.Invalidate();
                control.Update();
            }
        }

        public event MouseRectangleEventHandler MouseRectangle;

        public GraphicPicker Picker { get; private set; }

        /// <summary>Whether a drag outside freehand mode picks (reports MouseRectangle).</summary>
        public bool PickingEnabled { get; set; }

        /// <summary>The component the view shows alone, centred on it; null shows the whole active station.</summary>
        public GraphicComponent RootObject
        {
            get { return _rootObject; }
            set
            {
                _rootObject = value;
                if (value != null)
                {
                    _viewCenter = value.Transform.GlobalMatrix.Translation;
                }
                Invalidate();
            }
        }

        /// <summary>Centres the view on the world point; the view moves at once whatever the time (s).</summary>
        public void ViewCenter(Vector3 center, float time)
        {
            _viewCenter = center;
            Invalidate();
        }

        /// <summary>Brings the view nearer by the factor amount (above 1) or farther (below 1), at once.</summary>
        public void Zoom(float amount, float time)
        {
            if (amount > 0)
            {
                _scale *= amount;
                Invalidate();
            }
        }

        /// <summary>
        /// The world point's place in the view: X in client pixels from the left, Y in pixels
        /// above the view's middle (Height / 2 - client Y).
        /// </summary>
        public Point ProjectPointToScreen(Vector3 point)
        {
            Point client = ToClient(point);
            return new Point(client.X, Height / 2 - client.Y);
        }

        private Point ToClient(Vector3 point)
        {
            return new Point(
                (int)System.Math.Round(Width / 2.0 + (point.x - _viewCenter.x) * _scale),
                (int)System.Math.Round(Height / 2.0 - (point.y - _viewCenter.y) * _scale));
        }

        protected override void OnGotFocus(EventArgs e)
        {
            ActiveGraphicControl = this;
            base.OnGotFocus(e);
        }

        protected override void Dispose(bool disposing)
        {
            ProjectObject.ProjectObjectChanged -= ProjectObject_ProjectObjectChanged;
            Watch(null);
            _controls.Remove(this);
            if (ActiveGraphicControl == this)
            {
                ActiveGraphicControl = _controls.Count > 0 ? _controls[0] : null;
            }
            base.Dispose(disposing);
        }

        private void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            Redraw(sender, e);
        }

        private void Redraw(object sender, EventArgs e)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(Invalidate));
            }
            else
            {
                Invalidate();
            }
        }

        /// <summary>Redraws when the shown station's temporary graphics are updated.</summary>
        private void Watch(TemporaryGraphics graphics)
        {
            if (graphics == _shownGraphics)
            {
                return;
            }
            if (_shownGraphics != null)
            {
                _shownGraphics.Updated -= Redraw;
            }
            _shownGraphics = graphics;
            if (_shownGraphics != null)
            {
                _shownGraphics.Updated += Redraw;
            }
        }

        #region Mouse

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            _dragStart = _dragLast = e.Location;
            _dragButton = e.Button;
            _freehandMoved = false;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragButton == MouseButtons.None)
            {
                return;
            }
            int dx = e.X - _dragLast.X;
            int dy = e.Y - _dragLast.Y;
            _dragLast = e.Location;
            if (_dragButton != MouseButtons.Left)
            {
                // Another button pans the view.
                _viewCenter = _viewCenter - new Vector3(dx / _scale, -dy / _scale, 0);
            }
            else if (Picker.FreehandMode != FreehandMode.None)
            {
                Vector3 offset = Picker.FreehandMode == FreehandMode.Z
                    ? new Vector3(0, 0, -dy / _scale)
                    : new Vector3(dx / _scale, -dy / _scale, 0);
                _freehandMoved |= MoveSelection(offset) > 0;
            }
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            MouseButtons button = _dragButton;
            _dragButton = MouseButtons.None;
            if (button != MouseButtons.Left)
            {
                return;
            }
            if (Picker.FreehandMode != FreehandMode.None)
            {
                if (_freehandMoved)
                {
                    Picker.OnAfterFreehand(this, new List<object>(Selection.SelectedObjects).ToArray());
                }
            }
            else if (Picker.EnableSelection && IsClick(_dragStart, e.Location))
            {
                SelectNearest(e.Location);
            }
            else if (PickingEnabled && Picker.EnableSelection)
            {
                Rectangle rectangle = DragRectangle(_dragStart, e.Location);
                MouseRectangleEventHandler handler = MouseRectangle;
                if (handler != null && rectangle.Width > 0 && rectangle.Height > 0)
                {
                    handler(this, new MouseRectangleEventArgs(rectangle));
                }
            }
            Invalidate();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            Zoom(e.Delta > 0 ? 1.25f : 0.8f, 0);
        }

        private static Rectangle DragRectangle(Point a, Point b)
        {
            return Rectangle.FromLTRB(System.Math.Min(a.X, b.X), System.Math.Min(a.Y, b.Y), System.Math.Max(a.X, b.X), System.Math.Max(a.Y, b.Y));
        }

        private static bool IsClick(Point down, Point up)
        {
            return System.Math.Abs(up.X - down.X) < 3 && System.Math.Abs(up.Y - down.Y) < 3;
        }

        /// <summary>
        /// Selects the object whose origin lies nearest the point, within 8 pixels: a station
        /// component or target, and with SelectionModes.All also a part's frame. A click on nothing
        /// empties the selection.
        /// </summary>
        private void SelectNearest(Point at)
        {
            object nearest = null;
            double best = 8;
            foreach (object candidate in Pickable())
            {
                Point p = ToClient(TransformOf(candidate).GlobalMatrix.Translation);
                double distance = System.Math.Sqrt((p.X - at.X) * (p.X - at.X) + (p.Y - at.Y) * (p.Y - at.Y));
                if (distance <= best)
                {
                    best = distance;
                    nearest = candidate;
                }
            }
            Selection.SelectedObjects.Clear();
            if (nearest != null)
            {
                Selection.SelectedObjects.Add(nearest);
            }
        }

        private IEnumerable<object> Pickable()
        {
            Station station = Station.ActiveStation;
            if (station == null)
            {
                yield break;
            }
            foreach (GraphicComponent component in station.GraphicComponents)
            {
                yield return component;
                Part part = component as Part;
                if (part != null && Picker.SelectionMode == SelectionModes.All)
                {
                    foreach (Frame frame in part.Frames)
                    {
                        yield return frame;
                    }
                }
            }
            foreach (RsTarget target in Targets(station))
            {
                yield return target;
            }
        }

        private static IEnumerable<RsTarget> Targets(Station station)
        {
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                foreach (RsTask task in controller.Tasks)
                {
                    foreach (RsTarget target in task.Targets)
                    {
                        if (target.Visible)
                        {
                            yield return target;
                        }
                    }
                }
            }
        }

        /// <summary>Moves every selected object that has a pose by the world offset; returns how many moved.</summary>
        private static int MoveSelection(Vector3 offset)
        {
            int moved = 0;
            foreach (object selected in Selection.SelectedObjects)
            {
                Transform transform = TransformOf(selected);
                if (transform != null)
                {
                    Matrix4 matrix = transform.GlobalMatrix;
                    matrix.Translate(offset);
                    transform.GlobalMatrix = matrix;
                    moved++;
                }
            }
            return moved;
        }

        private static Transform TransformOf(object selected)
        {
            if (selected is RsTarget)
            {
                return ((RsTarget)selected).Transform;
            }
            if (selected is GraphicComponent)
            {
                return ((GraphicComponent)selected).Transform;
            }
            if (selected is Frame)
            {
                return ((Frame)selected).Transform;
            }
            return null;
        }

        #endregion

        #region Paint

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            DrawGrid(g);
            Station station = Station.ActiveStation;
            Watch(station != null ? station.TemporaryGraphics : null);
            if (_rootObject != null)
            {
                DrawComponent(g, _rootObject);
            }
            else if (station != null)
            {
                foreach (GraphicComponent component in station.GraphicComponents)
                {
                    DrawComponent(g, component);
                }
                foreach (RsTarget target in Targets(station))
                {
                    Point p = ToClient(target.Transform.GlobalMatrix.Translation);
                    g.DrawLine(Pens.DarkBlue, p.X - 3, p.Y, p.X + 3, p.Y);
                    g.DrawLine(Pens.DarkBlue, p.X, p.Y - 3, p.X, p.Y + 3);
                    if (target.ShowName)
                    {
                        DrawLabel(g, target.Name, p);
                    }
                }
                foreach (TemporaryGraphic graphic in station.TemporaryGraphics.Graphics)
                {
                    if (graphic.Visible)
                    {
                        DrawTemporaryGraphic(g, graphic);
                    }
                }
            }
            foreach (object selected in Selection.SelectedObjects)
            {
                Transform transform = TransformOf(selected);
                if (transform != null)
                {
                    Point p = ToClient(transform.GlobalMatrix.Translation);
                    g.DrawRectangle(Pens.Orange, p.X - 5, p.Y - 5, 10, 10);
                }
            }
            if (_dragButton == MouseButtons.Left && Picker.FreehandMode == FreehandMode.None && PickingEnabled)
            {
                using (Pen pen = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                {
                    g.DrawRectangle(pen, DragRectangle(_dragStart, _dragLast));
                }
            }
        }

        private void DrawGrid(Graphics g)
        {
            using (Pen grid = new Pen(Color.FromArgb(185, 195, 210)))
            {
                double step = 0.5;
                double halfWidth = Width / 2.0 / _scale;
                double halfHeight = Height / 2.0 / _scale;
                for (double x = System.Math.Floor((_viewCenter.x - halfWidth) / step) * step; x <= _viewCenter.x + halfWidth; x += step)
                {
                    int px = ToClient(new Vector3(x, 0, 0)).X;
                    g.DrawLine(grid, px, 0, px, Height);
                }
                for (double y = System.Math.Floor((_viewCenter.y - halfHeight) / step) * step; y <= _viewCenter.y + halfHeight; y += step)
                {
                    int py = ToClient(new Vector3(0, y, 0)).Y;
                    g.DrawLine(grid, 0, py, Width, py);
                }
            }
            Point origin = ToClient(Vector3.ZeroVector);
            g.DrawLine(Pens.Red, origin, ToClient(Vector3.XVector * 0.3));
            g.DrawLine(Pens.Green, origin, ToClient(Vector3.YVector * 0.3));
        }

        private void DrawComponent(Graphics g, GraphicComponent component)
        {
            Mechanism mechanism = component as Mechanism;
            if (mechanism != null && mechanism.MechanismType == MechanismType.Robot)
            {
                List<Point> links = new List<Point> { ToClient(mechanism.Transform.GlobalMatrix.Translation) };
                foreach (Matrix4 frame in mechanism.GetLinkFrames())
                {
                    links.Add(ToClient(frame.Translation));
                }
                using (Pen pen = new Pen(Color.FromArgb(230, 120, 0), 3))
                {
                    g.DrawLines(pen, links.ToArray());
                }
                DrawPolyline(g, Pens.DarkMagenta, mechanism.Trace);
                DrawLabel(g, mechanism.Name, links[0]);
                return;
            }
            foreach (Box box in component.GetWorldBoxes())
            {
                Point min = ToClient(box.Min);
                Point max = ToClient(box.Max);
                g.DrawRectangle(Pens.DimGray, DragRectangle(min, max));
            }
        }

        private void DrawTemporaryGraphic(Graphics g, TemporaryGraphic graphic)
        {
            Vector3[] points = graphic.GetWorldPoints();
            Color color = graphic.Color.IsEmpty ? Color.Black : graphic.Color;
            using (Pen pen = new Pen(color, (float)System.Math.Max(1, graphic.Width)))
            using (Brush brush = new SolidBrush(color))
            {
                switch (graphic.Kind)
                {
                    case "Sphere":
                    case "Cylinder":
                    case "Cone":
                        int r = (int)System.Math.Max(2, graphic.Sizes[0] * _scale);
                        Point c = ToClient(points[0]);
                        g.DrawEllipse(pen, c.X - r, c.Y - r, 2 * r, 2 * r);
                        if (points.Length > 1)
                        {
                            g.DrawLine(pen, c, ToClient(points[1]));
                        }
                        break;
                    case "Frame":
                        Point o = ToClient(points[0]);
                        g.DrawLine(Pens.Red, o, ToClient(points[1]));
                        g.DrawLine(Pens.Green, o, ToClient(points[2]));
                        g.DrawLine(Pens.Blue, o, ToClient(points[3]));
                        break;
                    case "Box":
                        for (int i = 0; i < 8; i++)
                        {
                            for (int bit = 1; bit < 8; bit <<= 1)
                            {
                                if ((i & bit) == 0)
                                {
                                    g.DrawLine(pen, ToClient(points[i]), ToClient(points[i | bit]));
                                }
                            }
                        }
                        break;
                    case "PointCloud":
                        foreach (Vector3 p in points)
                        {
                            Point q = ToClient(p);
                            g.FillRectangle(brush, q.X - 1, q.Y - 1, 3, 3);
                        }
                        break;
                    default:
                        DrawPolyline(g, pen, points);
                        break;
                }
            }
        }

        private void DrawPolyline(Graphics g, Pen pen, IList<Vector3> points)
        {
            if (points.Count < 2)
            {
                return;
            }
            Point[] client = new Point[points.Count];
            for (int i = 0; i < client.Length; i++)
            {
                client[i] = ToClient(points[i]);
            }
            g.DrawLines(pen, client);
        }

        private void DrawLabel(Graphics g, string text, Point at)
        {
            g.DrawString(text ?? string.Empty, Font, Brushes.Black, at.X + 4, at.Y + 4);
        }

        #endregion
    }
}
