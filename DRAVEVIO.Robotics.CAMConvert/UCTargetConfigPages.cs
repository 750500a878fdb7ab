/*
 * Two Windows Forms panels that load a settings object into their controls and write the edited
 * values back. UCTargetConfigRobot maps the three entries of RobotConfig.config onto pairs of
 * radio buttons, 0 for the first choice and 1 for the second. UCTargetConfigToolAxis edits a
 * ToolRollSetting: CheckAxisSettings takes a working clone and fills the combo box and angle. User
 * changes flow through the combo, numeric box and polygon control and raise the update event.
 * UpdatePolygon supplies per-angle data for the percentage label, and SaveAxisSettings copies the
 * result into the caller's object; it does nothing unless CheckAxisSettings ran first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The three radio pairs sit in separate panels, and WinForms makes sibling radio buttons
    /// mutually exclusive only within one container, so each pair toggles on its own without
    /// affecting the other two.
    /// </summary>
    public class UCTargetConfigRobot : UserControl
    {
        public UCTargetConfigRobot()
        {
            // Must run before BuildControls, which writes to the radio buttons and labels that
            // InitializeComponent creates; in the other order those fields would still be null.
            InitializeComponent();

            BuildControls();
        }

        /// <summary>
        /// Replaces the design-time English captions with resource strings, so the texts set in
        /// InitializeComponent are overwritten whenever the control is constructed.
        /// </summary>
        private void BuildControls()
        {
            m_radWristNegative.Text = ResManager.GetString("TARGETCONFIG_PAGE1_NEGATIVE");
            m_radWristPositive.Text = ResManager.GetString("TARGETCONFIG_PAGE1_POSITIVE");
            label3.Text = ResManager.GetString("TARGETCONFIG_PAGE1_WRIST");

            m_radElbowDown.Text = ResManager.GetString("TARGETCONFIG_PAGE1_DOWN");
            m_radElbowUp.Text = ResManager.GetString("TARGETCONFIG_PAGE1_UP");
            label2.Text = ResManager.GetString("TARGETCONFIG_PAGE1_ELBOW");

            m_radArmBehind.Text = ResManager.GetString("TARGETCONFIG_PAGE1_BEHIND");
            m_radArmFront.Text = ResManager.GetString("TARGETCONFIG_PAGE1_FRONT");
            label1.Text = ResManager.GetString("TARGETCONFIG_PAGE1_ARM");
        }

        /// <summary>
        /// A config value other than 0 or 1 leaves both radios of that pair unchecked; _hideFirst
        /// disables all six radios and is applied even when Config is null.
        /// </summary>
        public void CheckRobotConfig(RobotConfig Config, bool _hideFirst)
        {
            // A null Config leaves every radio in whatever state a previous call or the user left
            // it.
            if (Config != null)
            {
                #region Arm
                // Index 0 is the arm pair, 1 the elbow pair and 2 the wrist pair; the same mapping
                // is used in SaveRobotConfig, so a value of 0 or 1 survives a load and save
                // unchanged.
                m_radArmFront.Checked = Config.config[0] == 0 ? true : false;
                m_radArmBehind.Checked = Config.config[0] == 1 ? true : false;
                #endregion

                #region Elbow
                m_radElbowUp.Checked = Config.config[1] == 0 ? true : false;
                m_radElbowDown.Checked = Config.config[1] == 1 ? true : false;
                #endregion

                #region Wrist
                m_radWristPositive.Checked = Config.config[2] == 0 ? true : false;
                m_radWristNegative.Checked = Config.config[2] == 1 ? true : false;
                #endregion
            }

            // Passing false never re-enables the radios, so once a call has disabled them they
            // stay disabled for later calls on the same instance.
            if (_hideFirst)
            {
                m_radArmFront.Enabled = false;
                m_radArmBehind.Enabled = false;
                m_radElbowUp.Enabled = false;
                m_radElbowDown.Enabled = false;
                m_radWristPositive.Enabled = false;
                m_radWristNegative.Enabled = false;
            }
        }

        /// <summary>
        /// Each pair collapses to one value: 0 only when the first radio is checked, so a pair with
        /// neither radio checked is saved as 1. Config.config needs at least three entries.
        /// </summary>
        public void SaveRobotConfig(RobotConfig Config)
        {
            // With a null Config nothing is written.
            if (Config != null)
            {
                Config.config[0] = m_radArmFront.Checked ? 0 : 1;
                Config.config[1] = m_radElbowUp.Checked ? 0 : 1;
                Config.config[2] = m_radWristPositive.Checked ? 0 : 1;
            }
        }

        /// <summary>
        /// Designer container; Dispose releases it only when disposing is true and it was created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one group box holding three 576x53 panels stacked at y 39, 108 and 177, each with
        /// a caption label at the left and two radios at x 214 and 417; the first radio of each
        /// pair is the one SaveRobotConfig reads.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_radWristNegative = new System.Windows.Forms.RadioButton();
            this.m_radWristPositive = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.m_radElbowDown = new System.Windows.Forms.RadioButton();
            this.m_radElbowUp = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_radArmBehind = new System.Windows.Forms.RadioButton();
            this.m_radArmFront = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.panel3);
            this.groupBox1.Controls.Add(this.panel2);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(3, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(615, 260);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.m_radWristNegative);
            this.panel3.Controls.Add(this.m_radWristPositive);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Location = new System.Drawing.Point(19, 177);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(576, 53);
            this.panel3.TabIndex = 2;
            // 
            // m_radWristNegative
            // 
            this.m_radWristNegative.AutoSize = true;
            this.m_radWristNegative.Location = new System.Drawing.Point(417, 18);
            this.m_radWristNegative.Name = "m_radWristNegative";
            this.m_radWristNegative.Size = new System.Drawing.Size(85, 21);
            this.m_radWristNegative.TabIndex = 2;
            this.m_radWristNegative.TabStop = true;
            this.m_radWristNegative.Text = "Negative";
            this.m_radWristNegative.UseVisualStyleBackColor = true;
            // 
            // m_radWristPositive
            // 
            this.m_radWristPositive.AutoSize = true;
            this.m_radWristPositive.Location = new System.Drawing.Point(214, 18);
            this.m_radWristPositive.Name = "m_radWristPositive";
            this.m_radWristPositive.Size = new System.Drawing.Size(78, 21);
            this.m_radWristPositive.TabIndex = 1;
            this.m_radWristPositive.TabStop = true;
            this.m_radWristPositive.Text = "Positive";
            this.m_radWristPositive.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(22, 18);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(40, 17);
            this.label3.TabIndex = 0;
            this.label3.Text = "Wrist";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.m_radElbowDown);
            this.panel2.Controls.Add(this.m_radElbowUp);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Location = new System.Drawing.Point(19, 108);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(576, 53);
            this.panel2.TabIndex = 1;
            // 
            // m_radElbowDown
            // 
            this.m_radElbowDown.AutoSize = true;
            this.m_radElbowDown.Location = new System.Drawing.Point(417, 17);
            this.m_radElbowDown.Name = "m_radElbowDown";
            this.m_radElbowDown.Size = new System.Drawing.Size(64, 21);
            this.m_radElbowDown.TabIndex = 2;
            this.m_radElbowDown.TabStop = true;
            this.m_radElbowDown.Text = "Down";
            this.m_radElbowDown.UseVisualStyleBackColor = true;
            // 
            // m_radElbowUp
            // 
            this.m_radElbowUp.AutoSize = true;
            this.m_radElbowUp.Location = new System.Drawing.Point(214, 17);
            this.m_radElbowUp.Name = "m_radElbowUp";
            this.m_radElbowUp.Size = new System.Drawing.Size(47, 21);
            this.m_radElbowUp.TabIndex = 1;
            this.m_radElbowUp.TabStop = true;
            this.m_radElbowUp.Text = "Up";
            this.m_radElbowUp.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(22, 17);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(45, 17);
            this.label2.TabIndex = 0;
            this.label2.Text = "Elbow";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_radArmBehind);
            this.panel1.Controls.Add(this.m_radArmFront);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Location = new System.Drawing.Point(19, 39);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(576, 53);
            this.panel1.TabIndex = 0;
            // 
            // m_radArmBehind
            // 
            this.m_radArmBehind.AutoSize = true;
            this.m_radArmBehind.Location = new System.Drawing.Point(417, 16);
            this.m_radArmBehind.Name = "m_radArmBehind";
            this.m_radArmBehind.Size = new System.Drawing.Size(73, 21);
            this.m_radArmBehind.TabIndex = 2;
            this.m_radArmBehind.TabStop = true;
            this.m_radArmBehind.Text = "Behind";
            this.m_radArmBehind.UseVisualStyleBackColor = true;
            // 
            // m_radArmFront
            // 
            this.m_radArmFront.AutoSize = true;
            this.m_radArmFront.Location = new System.Drawing.Point(214, 16);
            this.m_radArmFront.Name = "m_radArmFront";
            this.m_radArmFront.Size = new System.Drawing.Size(62, 21);
            this.m_radArmFront.TabIndex = 1;
            this.m_radArmFront.TabStop = true;
            this.m_radArmFront.Text = "Front";
            this.m_radArmFront.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(19, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(33, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Arm";
            // 
            // UCTargetConfigRobot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "UCTargetConfigPage1";
            this.Size = new System.Drawing.Size(621, 280);
            this.groupBox1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Panel panel3;
        /// <summary>
        /// The radio buttons are public, so code outside this class can check or disable them
        /// without going through CheckRobotConfig.
        /// </summary>
        public System.Windows.Forms.RadioButton m_radWristNegative;
        public System.Windows.Forms.RadioButton m_radWristPositive;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panel2;
        public System.Windows.Forms.RadioButton m_radElbowDown;
        public System.Windows.Forms.RadioButton m_radElbowUp;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.RadioButton m_radArmBehind;
        public System.Windows.Forms.RadioButton m_radArmFront;
        private System.Windows.Forms.Label label1;
    }

    /// <summary>
    /// Both update paths below check ActiveAxisSettings first, so until CheckAxisSettings has been
    /// given a non-null object the combo, numeric box, polygon and percentage label can change on
    /// screen but nothing is stored and update is never raised from those handlers.
    /// </summary>
    public class UCTargetConfigToolAxis : UserControl
    {
        /// <summary>
        /// Working copy taken in CheckAxisSettings; the combo handler edits it, so the caller's
        /// object changes only in SaveAxisSettings. While it is null, every event handler returns
        /// early.
        /// </summary>
        private ToolRollSetting ActiveAxisSettings;

        /// <summary>
        /// Per-bucket fractions from UpdatePolygon; SetPercentage shows the entry for the current
        /// angle multiplied by 100.
        /// </summary>
        private double[] _data;
        /// <summary>
        /// Width in degrees of each bucket in _data, used to turn an angle into an index.
        /// </summary>
        private double _step;
        private int[] _validCount;

        public UCTargetConfigToolAxis()
        {
            // Runs first because ucPolygon1 only exists once InitializeComponent has created it,
            // and the Changed subscription below needs that instance.
            InitializeComponent();
            // Angle changes made on the polygon reach ucPolygon1_Change, which mirrors them into
            // m_numAngleZ.
            ucPolygon1.Changed += new AngleChanged(ucPolygon1_Change);

            BuildControls();
        }

        private void BuildControls()
        {
            label6.Text = ResManager.GetString("TARGETCONFIG_PAGE2_ANGLE");
            // Removes the three design-time items before the localized ones are added, keeping the
            // list at exactly three entries.
            m_cmbType.Items.Clear();
            // SelectedIndex is cast directly to ToolRollInterpolationType elsewhere, so these
            // items must stay in the enum's numeric order.
            m_cmbType.Items.AddRange(new object[] { 
                ResManager.GetString("TARGETCONFIG_PAGE2_FOLLOWPATH"),
                ResManager.GetString("TARGETCONFIG_PAGE2_FIX"),
                ResManager.GetString("TARGETCONFIG_PAGE2_ROTATION")
            });
            label4.Text = ResManager.GetString("TARGETCONFIG_PAGE2_TYPE");

            // The label stays empty until UpdatePolygon supplies data or an angle change runs
            // SetPercentage with data present.
            lbl_Percentage.Text = "";
        }        

        /// <summary>
        /// AngleZ has to lie between m_numAngleZ's Minimum and Maximum set in InitializeComponent,
        /// because NumericUpDown.Value throws ArgumentOutOfRangeException outside that range;
        /// likewise (int)Type must be a valid combo index. A null argument keeps the previous
        /// working copy and screen state.
        /// </summary>
        public void CheckAxisSettings(ToolRollSetting AxisSettings)
        {
            if (AxisSettings == null)
                return;

            // Edits made later on screen land in this clone.
            ActiveAxisSettings = AxisSettings.Clone();

            // Cleared so that setting SelectedIndex skips m_cmbType_SelectedIndexChanged, which
            // would otherwise copy stale radio state into the fresh clone and raise update.
            checkchange = false;
            // The ComboBox.SelectedIndex setter throws ArgumentOutOfRangeException for any value
            // at or above the item count, here three.
            m_cmbType.SelectedIndex = (int)AxisSettings.Type;
            checkchange = true;

            // When the value differs, this runs m_numAngleZ_ValueChanged, which moves the polygon,
            // refreshes the percentage and raises update.
            m_numAngleZ.Value = (decimal)AxisSettings.AngleZ;

            // Called directly because the combo handler was suppressed above.
            FormatType(m_cmbType.SelectedIndex);
        }

        /// <summary>
        /// Writes Type, NoZRotation and AngleZ to the given object every time, even when nothing
        /// was changed; a null argument or a missing working copy leaves it untouched.
        /// </summary>
        public void SaveAxisSettings(ToolRollSetting AxisSettings)
        {
            if (ActiveAxisSettings == null || AxisSettings == null)
                return;

            AxisSettings.Type = (ToolRollInterpolationType)m_cmbType.SelectedIndex;
            // Taken from the working copy first, so for the other two types it keeps whatever was
            // last chosen while the type was FixedAngle.
            AxisSettings.NoZRotation = ActiveAxisSettings.NoZRotation;
            // The decimal from the numeric box, limited to two decimal places, is stored as a
            // double.
            AxisSettings.AngleZ = (double)m_numAngleZ.Value;

            // For indices 0 and 1 the radios are hidden, so the NoZRotation value already copied
            // from the working copy stands.
            if (m_cmbType.SelectedIndex == 0)
            {
                return;
            }
            else if (m_cmbType.SelectedIndex == 1)
            {
                return;
            }
            else if (m_cmbType.SelectedIndex == 2)
            {
                // Index 2 shows the two radios, so their current state overrides the copied value;
                // m_radFirst checked gives NoZRotation false.
                AxisSettings.NoZRotation = !m_radFirst.Checked;
            }
        }

        /// <summary>
        /// Shows the radios only for FixedAngle and reloads them from the working copy's
        /// NoZRotation; the other types hide them and show a description instead. Any unknown value
        /// falls to the AlongPath layout.
        /// </summary>
        private void FormatType(int type)
        {
            // Without a working copy there is no NoZRotation value to load into the radios, so the
            // layout is left as it is.
            if (ActiveAxisSettings == null)
                return;

            switch (type)
            {
                case (int)ToolRollInterpolationType.Fixed:
                    m_radFirst.Visible = false;
                    m_radSecond.Visible = false;
                    m_PicPositioner.Image = Resources.ppImages.fixed_tool_rotation;
                    fixedDescription.Text = ResManager.GetString("FIXED_TOOL_ORIENTATION_DESCRIPTION");
                    fixedDescription.Visible = true;
                    break;

                case (int)ToolRollInterpolationType.FixedAngle:
                    m_radFirst.Visible = true;
                    m_radFirst.Text = ResManager.GetString("TARGETCONFIG_PAGE2_WITHZ");
                    // Both radios are assigned because they are siblings in groupBox2; setting
                    // Checked from code fires m_radSecond_CheckedChanged when the value changes,
                    // so this branch can raise update, even during CheckAxisSettings.
                    m_radFirst.Checked = !ActiveAxisSettings.NoZRotation;
                    m_radSecond.Visible = true;
                    m_radSecond.Text = ResManager.GetString("TARGETCONFIG_PAGE2_NOZ");
                    m_radSecond.Checked = ActiveAxisSettings.NoZRotation;
                    m_PicPositioner.Image = Resources.ppImages.z_axis_interpolation;
                    fixedDescription.Visible = false;
                    break;

                case (int)ToolRollInterpolationType.AlongPath:
                default:
                    m_radFirst.Visible = false;
                    m_radSecond.Visible = false;
                    m_PicPositioner.Image = Resources.ppImages.follow_path;
                    fixedDescription.Text = ResManager.GetString("FOLLOW_PATH_DESCRIPTION");
                    fixedDescription.Visible = true;
                    break;
            }
        }

        /// <summary>
        /// False only while CheckAxisSettings sets the combo from code.
        /// </summary>
        private bool checkchange = true;
        /// <summary>
        /// Changes from the user land here; the change CheckAxisSettings makes is filtered out by
        /// checkchange.
        /// </summary>
        private void m_cmbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ActiveAxisSettings == null)
                return;

            if (!checkchange)
                return;

            // ActiveAxisSettings.Type still holds the previous type here, so when leaving
            // FixedAngle the radio choice is stored before the radios are hidden; FormatType
            // restores it on return.
            if (ActiveAxisSettings.Type == ToolRollInterpolationType.FixedAngle)
            {
                ActiveAxisSettings.NoZRotation = !m_radFirst.Checked;
            }

            // Relies on the combo items being in enum order, as BuildControls notes.
            ActiveAxisSettings.Type = (ToolRollInterpolationType)m_cmbType.SelectedIndex;

            // Hides or shows the radios, sets the picture and description for the new type, and on
            // returning to FixedAngle reloads the radio state saved above.
            FormatType(m_cmbType.SelectedIndex);

            if (update != null)
                update();
        }

        /// <summary>
        /// Keeps the data both in the polygon and locally, then refreshes the label for the current
        /// numeric angle.
        /// </summary>
        public void UpdatePolygon(double step, double[] data, int[] validCount)
        {
            // The polygon gets the same step and data so its drawing and the percentage label read
            // the same buckets.
            ucPolygon1.Step = step;
            ucPolygon1.Datas = data;
            _step = step;
            _data = data;
            _validCount = validCount;

            // Uses the numeric box rather than the polygon angle; the two are kept equal by the
            // two change handlers.
            SetPercentage((double)m_numAngleZ.Value);
        }

        /// <summary>
        /// Raised after every user edit of type, angle or the radio choice, with no arguments;
        /// subscribers have to read the state back themselves, for instance through
        /// SaveAxisSettings.
        /// </summary>
        public event UIUpdate update;

        /// <summary>
        /// The numeric box and the polygon update each other. Each flag marks the next event from
        /// the other control as an echo of this control's own write, which is swallowed once so the
        /// two do not loop.
        /// </summary>
        private bool _blockTrackBarEvent = false;
        private bool _blockNumericUpDownEvent = false;

        /// <summary>
        /// Writes the polygon angle and refreshes the label but does not store the angle in
        /// ActiveAxisSettings; SaveAxisSettings reads it from this box directly.
        /// </summary>
        private void m_numAngleZ_ValueChanged(object sender, EventArgs e)
        {
            if (ActiveAxisSettings == null)
                return;

            if (_blockNumericUpDownEvent)
            {
                _blockNumericUpDownEvent = false;
                return;
            }

            // Set before writing the polygon angle, whose Changed event would otherwise push the
            // value back into m_numAngleZ.
            _blockTrackBarEvent = true;
            ucPolygon1.Angle = (double)m_numAngleZ.Value;
            // Cleared again after the write in case the polygon did not raise Changed, for example
            // when the angle was already equal; otherwise the next real polygon change would be
            // swallowed.
            _blockTrackBarEvent = false;
            // Refreshes the label from the numeric value, so it shows the bucket for the angle the
            // box holds.
            SetPercentage((double)m_numAngleZ.Value);

            if (update != null)
                update();
        }

        /// <summary>
        /// Only user moves on the polygon should reach the end of this method; the echo of a write
        /// made by m_numAngleZ_ValueChanged is swallowed by the flag check.
        /// </summary>
        private void ucPolygon1_Change(double angle)
        {
            if (ActiveAxisSettings == null)
                return;

            if (_blockTrackBarEvent)
            {
                _blockTrackBarEvent = false;
                return;
            }

            // Set before writing m_numAngleZ, whose ValueChanged event would otherwise push the
            // angle back into the polygon.
            _blockNumericUpDownEvent = true;
            m_numAngleZ.Value = (decimal)angle;
            // Cleared after the write for the same reason as in m_numAngleZ_ValueChanged: an
            // unchanged value raises no ValueChanged, which would leave the flag set.
            _blockNumericUpDownEvent = false;
            SetPercentage(angle);

            if (update != null)
                update();
        }

        /// <summary>
        /// Normalizes the angle into [0, 360) and picks bucket (int)(angle / _step); C# % keeps the
        /// sign of the angle, hence the +360. Example: -90 stays -90, then becomes 270; with _step
        /// 10 the index is 27, and the label shows _data[27] * 100 rounded to two decimals. An
        /// index past the end leaves the label unchanged.
        /// </summary>
        private void SetPercentage(double angle)
        {
            // With no data, or an empty array, the label keeps its previous text.
            if (_data != null && _data.Length > 0)
            {
                angle %= 360;
                if (angle < 0)
                {
                    angle += 360;
                }
                int step = (int)(angle / _step);
                // The index is never negative here because the angle was normalized first and
                // (int) truncates toward zero.
                if (step < _data.Length)
                {
                    // Shows the resource text, the bucket value times 100 rounded to two decimals,
                    // and a percent sign; for 0.4567 it reads 45.67%.
                    lbl_Percentage.Text = ResManager.GetString("TARGET_PAGE2_SOLVABILITY") + System.Math.Round(_data[step] * 100, 2).ToString() + "%.";
                }
            }
        }

        /// <summary>
        /// Only m_radSecond is wired, but the two sibling radios toggle together, so this fires for
        /// a change to either choice.
        /// </summary>
        private void m_radSecond_CheckedChanged(object sender, EventArgs e)
        {
            if (update != null)
                update();
        }

        /// <summary>
        /// Designer container, released in Dispose when disposing is true and it exists.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The combo's design-time items are replaced in BuildControls, and the radio captions are
        /// replaced in FormatType.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.fixedDescription = new System.Windows.Forms.Label();
            this.lbl_Percentage = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.ucPolygon1 = new UCPolygon();
            this.m_numAngleZ = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.m_radSecond = new System.Windows.Forms.RadioButton();
            this.m_radFirst = new System.Windows.Forms.RadioButton();
            this.m_cmbType = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_PicPositioner = new System.Windows.Forms.PictureBox();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAngleZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicPositioner)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.fixedDescription);
            this.groupBox2.Controls.Add(this.lbl_Percentage);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.ucPolygon1);
            this.groupBox2.Controls.Add(this.m_numAngleZ);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.m_radSecond);
            this.groupBox2.Controls.Add(this.m_radFirst);
            this.groupBox2.Controls.Add(this.m_cmbType);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Controls.Add(this.m_PicPositioner);
            this.groupBox2.Location = new System.Drawing.Point(2, 2);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(461, 320);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            // 
            // fixedDescription
            // 
            this.fixedDescription.AutoSize = true;
            this.fixedDescription.Location = new System.Drawing.Point(32, 70);
            this.fixedDescription.Name = "fixedDescription";
            this.fixedDescription.Size = new System.Drawing.Size(82, 13);
            this.fixedDescription.TabIndex = 13;
            this.fixedDescription.Text = "fixedDescription";
            // 
            // lbl_Percentage
            // 
            this.lbl_Percentage.AutoSize = true;
            this.lbl_Percentage.ForeColor = System.Drawing.Color.Blue;
            this.lbl_Percentage.Location = new System.Drawing.Point(276, 278);
            this.lbl_Percentage.Name = "lbl_Percentage";
            this.lbl_Percentage.Size = new System.Drawing.Size(15, 13);
            this.lbl_Percentage.TabIndex = 11;
            this.lbl_Percentage.Text = "%";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(115, 293);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(22, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "-90";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(118, 145);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(19, 13);
            this.label3.TabIndex = 9;
            this.label3.Text = "90";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(195, 219);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(13, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "0";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 220);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(25, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "180";
            // 
            // ucPolygon1
            // 
            this.ucPolygon1.Angle = 0D;
            this.ucPolygon1.Datas = null;
            this.ucPolygon1.Location = new System.Drawing.Point(62, 161);
            this.ucPolygon1.Name = "ucPolygon1";
            this.ucPolygon1.Size = new System.Drawing.Size(130, 130);
            this.ucPolygon1.Step = 0D;
            this.ucPolygon1.TabIndex = 6;
            // 
            // m_numAngleZ
            // 
            this.m_numAngleZ.DecimalPlaces = 2;
            this.m_numAngleZ.Location = new System.Drawing.Point(178, 122);
            this.m_numAngleZ.Margin = new System.Windows.Forms.Padding(2);
            this.m_numAngleZ.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_numAngleZ.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_numAngleZ.Name = "m_numAngleZ";
            this.m_numAngleZ.Size = new System.Drawing.Size(60, 20);
            this.m_numAngleZ.TabIndex = 5;
            this.m_numAngleZ.Value = new decimal(new int[] { 9999, 0, 0, 131072 });
            this.m_numAngleZ.ValueChanged += new System.EventHandler(this.m_numAngleZ_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 124);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(154, 13);
            this.label6.TabIndex = 4;
            this.label6.Text = "Initial angle around Z axis (deg)";
            // 
            // m_radSecond
            // 
            this.m_radSecond.AutoSize = true;
            this.m_radSecond.Location = new System.Drawing.Point(35, 95);
            this.m_radSecond.Margin = new System.Windows.Forms.Padding(2);
            this.m_radSecond.Name = "m_radSecond";
            this.m_radSecond.Size = new System.Drawing.Size(85, 17);
            this.m_radSecond.TabIndex = 3;
            this.m_radSecond.TabStop = true;
            this.m_radSecond.Text = "radioButton2";
            this.m_radSecond.UseVisualStyleBackColor = true;
            this.m_radSecond.CheckedChanged += new System.EventHandler(this.m_radSecond_CheckedChanged);
            // 
            // m_radFirst
            // 
            this.m_radFirst.AutoSize = true;
            this.m_radFirst.Location = new System.Drawing.Point(35, 68);
            this.m_radFirst.Margin = new System.Windows.Forms.Padding(2);
            this.m_radFirst.Name = "m_radFirst";
            this.m_radFirst.Size = new System.Drawing.Size(85, 17);
            this.m_radFirst.TabIndex = 2;
            this.m_radFirst.TabStop = true;
            this.m_radFirst.Text = "radioButton1";
            this.m_radFirst.UseVisualStyleBackColor = true;
            // 
            // m_cmbType
            // 
            this.m_cmbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbType.FormattingEnabled = true;
            this.m_cmbType.Items.AddRange(new object[] {
            "Follow path",
            "Fixed tool rotation/orientation",
            "Z axis rotation by spherical interpolation"});
            this.m_cmbType.Location = new System.Drawing.Point(20, 37);
            this.m_cmbType.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbType.Name = "m_cmbType";
            this.m_cmbType.Size = new System.Drawing.Size(218, 21);
            this.m_cmbType.TabIndex = 1;
            this.m_cmbType.SelectedIndexChanged += new System.EventHandler(this.m_cmbType_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(20, 15);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Tool Roll Type";
            // 
            // m_PicPositioner
            // 
            this.m_PicPositioner.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_PicPositioner.Location = new System.Drawing.Point(279, 37);
            this.m_PicPositioner.Margin = new System.Windows.Forms.Padding(2);
            this.m_PicPositioner.Name = "m_PicPositioner";
            this.m_PicPositioner.Size = new System.Drawing.Size(167, 198);
            this.m_PicPositioner.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_PicPositioner.TabIndex = 12;
            this.m_PicPositioner.TabStop = false;
            // 
            // UCTargetConfigToolAxis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCTargetConfigPage2";
            this.Size = new System.Drawing.Size(466, 330);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_numAngleZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicPositioner)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Public, so an outside write to Value runs m_numAngleZ_ValueChanged just as a user edit
        /// does.
        /// </summary>
        public System.Windows.Forms.NumericUpDown m_numAngleZ;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.RadioButton m_radSecond;
        private System.Windows.Forms.RadioButton m_radFirst;
        public System.Windows.Forms.ComboBox m_cmbType;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// Angle dial kept in step with m_numAngleZ; its Step and Datas come from UpdatePolygon.
        /// </summary>
        private UCPolygon ucPolygon1;
        /// <summary>
        /// The four fixed labels around the polygon mark 180, -90, 90 and 0 and are never
        /// localized.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lbl_Percentage;
        private System.Windows.Forms.PictureBox m_PicPositioner;
        private System.Windows.Forms.Label fixedDescription;
    }
}
