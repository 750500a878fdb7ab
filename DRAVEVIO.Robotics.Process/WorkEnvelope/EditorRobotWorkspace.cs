/*
 * Work envelope editor: one slider per joint of the active task's robot, spanning the joint's
 * limits in degrees, which moves the robot so the reach of the tool can be tried out in the
 * station. Home puts the robot back to its home position, Refresh reads the joint values again
 * after the robot was moved elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    public class EditorRobotWorkspace : UserControl
    {
        private Mechanism _robot;
        private List<SliderEx> _sliders = new List<SliderEx>();
        private Button _homeButton;
        private Button _refreshButton;
        /// <summary>
        /// Set while the sliders are filled from the robot, so that doing so does not move it.
        /// </summary>
        private bool _updating;

        public EditorRobotWorkspace()
        {
            _robot = Station.ActiveStation.ActiveTask.Mechanism;
            BuildControls();
            ReadJoints();
        }

        private static double ToDeg(double rad)
        {
            return rad * 180.0 / System.Math.PI;
        }

        private void BuildControls()
        {
            double[] min, max;
            _robot.GetJointLimits(out min, out max);
            int y = 8;
            for (int i = 0; i < min.Length; i++)
            {
                Label label = new Label();
                label.Text = "J" + (i + 1).ToString();
                label.Location = new Point(8, y + 2);
                label.Size = new Size(28, 18);
                this.Controls.Add(label);

                SliderEx slider = new SliderEx();
                slider.Location = new Point(40, y);
                slider.Size = new Size(240, 20);
                slider.OuterMinLimit = ToDeg(min[i]);
                slider.OuterMaxLimit = ToDeg(max[i]);
                slider.InnerMinLimit = ToDeg(min[i]);
                slider.InnerMaxLimit = ToDeg(max[i]);
                slider.ValueChanged += new EventHandler(this.slider_ValueChanged);
                this.Controls.Add(slider);
                _sliders.Add(slider);
                y += 26;
            }

            _homeButton = new Button();
            _homeButton.Text = "Home";
            _homeButton.Location = new Point(40, y + 4);
            _homeButton.Size = new Size(75, 23);
            _homeButton.Click += new EventHandler(this._homeButton_Click);
            this.Controls.Add(_homeButton);

            _refreshButton = new Button();
            _refreshButton.Text = "Refresh";
            _refreshButton.Location = new Point(121, y + 4);
            _refreshButton.Size = new Size(75, 23);
            _refreshButton.Click += new EventHandler(this._refreshButton_Click);
            this.Controls.Add(_refreshButton);

            this.Name = "EditorRobotWorkspace";
            this.Size = new Size(290, y + 36);
        }

        private void ReadJoints()
        {
            _updating = true;
            double[] joints = _robot.GetJointValues();
            for (int i = 0; i < _sliders.Count && i < joints.Length; i++)
            {
                _sliders[i].Value = ToDeg(joints[i]);
            }
            _updating = false;
        }

        private void slider_ValueChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }
            double[] joints = _robot.GetJointValues();
            for (int i = 0; i < _sliders.Count && i < joints.Length; i++)
            {
                joints[i] = _sliders[i].Value * System.Math.PI / 180.0;
            }
            _robot.SetJointValues(joints, false);
        }

        private void _homeButton_Click(object sender, EventArgs e)
        {
            _robot.SetJointValues(_robot.GetHomePosition(), false);
            ReadJoints();
        }

        private void _refreshButton_Click(object sender, EventArgs e)
        {
            ReadJoints();
        }
    }
}
