// Stand-in for the host program: the Set Position tool: the position (m, shown in mm) and the
// orientation (Euler angles in degrees, R = Rz*Ry*Rx) of the selected object in a chosen reference
// frame. The window follows the selection and the moves of the selected object. Apply moves the
// object there and then disables Apply until a value is edited or an object is shown again;
// nothing else disables it.
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIOInternal.ToolWindow;

namespace DRAVEVIO.Robotics.RobotStudio.Tools
{
    internal class SetPositionControl : UserControl
    {
        private readonly Label _object = new Label();
        private readonly ReferenceComboBox _reference = new ReferenceComboBox();
        private readonly PositionControl _position = new PositionControl();
        private readonly OrientationControl _orientation = new OrientationControl();
        private readonly Button _apply = new Button { Text = "&Apply" };
        private readonly Button _close = new Button { Text = "&Close" };
        private bool _showing;

        public SetPositionControl()
        {
            _object.Dock = DockStyle.Top;
            _reference.Dock = DockStyle.Top;
            _position.Dock = DockStyle.Top;
            _orientation.Dock = DockStyle.Top;
            // Docked controls stack from the last added, so the reference comes first on screen.
            Controls.Add(new ToolControlHostButtonRow(_apply, _close));
            Controls.Add(_orientation);
            Controls.Add(_position);
            Controls.Add(_reference);
            Controls.Add(_object);
            Size = new Size(260, 170);

            _reference.RefCoordSys.CurrentChanged += delegate { ShowSelected(); };
            _position.ValueChanged += Value_Changed;
            _orientation.ValueChanged += Value_Changed;
            _apply.Click += delegate { Apply(); };
            Selection.SelectedObjects.ObjectRemoved += delegate { ShowSelected(); };
            Selection.SelectedObjects.ObjectAdded += delegate { ShowSelected(); };
            ProjectObject.ProjectObjectChanged += ProjectObject_ProjectObjectChanged;
        }

        protected override void Dispose(bool disposing)
        {
            ProjectObject.ProjectObjectChanged -= ProjectObject_ProjectObjectChanged;
            base.Dispose(disposing);
        }

        /// <summary>Raised when Close is clicked.</summary>
        public event EventHandler CloseClicked
        {
            add { _close.Click += value; }
            remove { _close.Click -= value; }
        }

        /// <summary>
        /// Shows the pose of the selected object in the chosen frame; Apply is enabled when there is
        /// one. An empty selection leaves Apply as it is: only an apply disables it.
        /// </summary>
        public void ShowSelected()
        {
            Transform transform;
            string name;
            bool selected = FindSelected(out transform, out name);
            Matrix4 pose = selected ? PoseInReference(transform) : Matrix4.Identity;
            _showing = true;
            _object.Text = selected ? name : "(select an object)";
            _position.Value = pose.Translation;
            Vector3 euler = pose.EulerZYX;
            _orientation.Value = new Vector3(Degrees(euler.x), Degrees(euler.y), Degrees(euler.z));
            _showing = false;
            if (selected)
            {
                _apply.Enabled = true;
            }
        }

        /// <summary>Moves the selected object to the entered pose in the chosen frame, then disables Apply.</summary>
        public void Apply()
        {
            Transform transform;
            string name;
            if (!FindSelected(out transform, out name))
            {
                Logger.AddMessage(new LogMessage("Set Position: no object selected", "Set Position", LogMessageSeverity.Warning));
                return;
            }
            Vector3 angles = _orientation.Value;
            Matrix4 entered = new Matrix4(_position.Value, new Vector3(Globals.DegToRad(angles.x), Globals.DegToRad(angles.y), Globals.DegToRad(angles.z)));
            RefCoordSysItem reference = _reference.RefCoordSys.Current;
            if (reference is LocalRefCoordSys)
            {
                transform.GlobalMatrix = transform.GlobalMatrix.Multiply(entered);
            }
            else if (reference is ParentRefCoordSys)
            {
                transform.Matrix = entered;
            }
            else if (reference is UcsRefCoordSys)
            {
                transform.GlobalMatrix = Station.ActiveStation.UCS.GlobalMatrix.Multiply(entered);
            }
            else
            {
                transform.GlobalMatrix = entered;
            }
            ShowSelected();
            _apply.Enabled = false;
        }

        private void Value_Changed(object sender, EventArgs e)
        {
            Transform transform;
            string name;
            if (!_showing && FindSelected(out transform, out name))
            {
                _apply.Enabled = true;
            }
        }

        /// <summary>A selected object that was moved elsewhere is shown again at its new pose.</summary>
        private void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            foreach (object selected in Selection.SelectedObjects)
            {
                if (selected == e.ChangedObject || (selected is RsTarget && ((RsTarget)selected).RobTarget == e.ChangedObject))
                {
                    ShowSelected();
                    return;
                }
            }
        }

        /// <summary>The pose in the chosen frame; in the local frame the object sits at the origin.</summary>
        private Matrix4 PoseInReference(Transform transform)
        {
            RefCoordSysItem reference = _reference.RefCoordSys.Current;
            if (reference is LocalRefCoordSys)
            {
                return Matrix4.Identity;
            }
            if (reference is ParentRefCoordSys)
            {
                return transform.Matrix;
            }
            if (reference is UcsRefCoordSys)
            {
                return Station.ActiveStation.UCS.GlobalMatrix.Inverse().Multiply(transform.GlobalMatrix);
            }
            return transform.GlobalMatrix;
        }

        /// <summary>
        /// The last selected object that has a pose: a target, a part or robot, a frame, or a work
        /// object (its user frame).
        /// </summary>
        private static bool FindSelected(out Transform transform, out string name)
        {
            transform = null;
            name = null;
            foreach (object selected in Selection.SelectedObjects)
            {
                if (selected is RsTarget)
                {
                    transform = ((RsTarget)selected).Transform;
                }
                else if (selected is GraphicComponent)
                {
                    transform = ((GraphicComponent)selected).Transform;
                }
                else if (selected is Frame)
                {
                    transform = ((Frame)selected).Transform;
                }
                else if (selected is RsWorkObject)
                {
                    transform = ((RsWorkObject)selected).UserFrame;
                }
                else
                {
                    continue;
                }
                name = ((ProjectObject)selected).Name;
            }
            return transform != null;
        }

        private static double Degrees(double radians)
        {
            return radians * 180 / System.Math.PI;
        }
    }
}
