/*
 * Edits a pose as position (mm) and orientation (Euler angles Z-Y-X, degrees) in six number
 * boxes, while Offset gives and takes it as a host matrix (m, rad). Setting Offset fills the
 * boxes without notice; an edit in a box raises ValueChanged when EnableNotify is set.
 * EnableNumericUpDowns switches the boxes on or off together.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Position and orientation editor
    /// </summary>
    public class OffsetEditor : UserControl
    {
        public delegate void OnValueChanged();

        /// <summary>
        /// Raised after the user changed a value, while EnableNotify is set.
        /// </summary>
        public event OnValueChanged ValueChanged;

        private const double kMaxPosition = 100000;   // mm
        private const double kMaxAngle = 360;        // degrees

        private readonly NumericUpDown[] _position = new NumericUpDown[3];
        private readonly NumericUpDown[] _orientation = new NumericUpDown[3];
        private bool _filling;

        /// <summary>
        /// Whether edits raise ValueChanged.
        /// </summary>
        public bool EnableNotify { get; set; }

        public OffsetEditor()
        {
            string[] axes = { "X", "Y", "Z" };
            GroupBox positionGroup = NewGroup("Position (mm)", 0);
            GroupBox orientationGroup = NewGroup("Orientation (deg)", 1);
            for (int i = 0; i < 3; i++)
            {
                _position[i] = NewBox(positionGroup, axes[i], i, kMaxPosition, 2);
                _orientation[i] = NewBox(orientationGroup, "R" + axes[i], i, kMaxAngle, 2);
            }
            // The filling group goes in first, so the top group docks before it.
            Controls.Add(orientationGroup);
            Controls.Add(positionGroup);
            Size = new Size(279, 99);
        }

        private GroupBox NewGroup(string caption, int row)
        {
            GroupBox group = new GroupBox();
            group.Text = caption;
            group.Dock = row == 0 ? DockStyle.Top : DockStyle.Fill;
            group.Height = 48;
            return group;
        }

        private NumericUpDown NewBox(GroupBox group, string caption, int column, double limit, int decimals)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            label.Location = new Point(6 + column * 92, 20);
            NumericUpDown box = new NumericUpDown();
            box.DecimalPlaces = decimals;
            box.Minimum = (decimal)-limit;
            box.Maximum = (decimal)limit;
            box.Location = new Point(28 + column * 92, 17);
            box.Width = 66;
            box.ValueChanged += Box_ValueChanged;
            group.Controls.Add(label);
            group.Controls.Add(box);
            return box;
        }

        /// <summary>
        /// The pose (m, rad) the boxes show.
        /// </summary>
        public Matrix4 Offset
        {
            get
            {
                Vector3 position = new Vector3((double)_position[0].Value, (double)_position[1].Value, (double)_position[2].Value) / 1000.0;
                Vector3 euler = new Vector3((double)_orientation[0].Value, (double)_orientation[1].Value, (double)_orientation[2].Value) * (System.Math.PI / 180.0);
                return new Matrix4(position, euler);
            }
            set
            {
                Vector3 position = value.Translation * 1000.0;
                Vector3 euler = value.EulerZYX * (180.0 / System.Math.PI);
                _filling = true;
                try
                {
                    for (int i = 0; i < 3; i++)
                    {
                        _position[i].Value = Fit(_position[i], position[i]);
                        _orientation[i].Value = Fit(_orientation[i], euler[i]);
                    }
                }
                finally
                {
                    _filling = false;
                }
            }
        }

        private static decimal Fit(NumericUpDown box, double value)
        {
            decimal d = (decimal)System.Math.Round(value, box.DecimalPlaces);
            return System.Math.Max(box.Minimum, System.Math.Min(box.Maximum, d));
        }

        public void EnableNumericUpDowns(bool enable)
        {
            for (int i = 0; i < 3; i++)
            {
                _position[i].Enabled = enable;
                _orientation[i].Enabled = enable;
            }
        }

        private void Box_ValueChanged(object sender, EventArgs e)
        {
            if (!_filling && EnableNotify && ValueChanged != null)
            {
                ValueChanged();
            }
        }
    }
}
