/*
 * Dialog that picks the robot task, tool, work object and optional track, and writes the choices
 * back into a PathConvertSettings object and the station. The caller builds the form, then calls
 * UpdateControls with the settings, and only then shows it, because filling the combos reads those
 * settings. Each combo index maps into the list filled at the same time, which is how OK finds the
 * chosen objects. Opening the form greys the add-in UI, and the Closed event turns it back on.
 * This happens whether OK or Cancel closed the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Controllers.PC;
using DRAVEVIO.Robotics.Process.Motion;


namespace DRAVEVIO.Robotics.CAMConvert
{
    public class FrmEditStation : Form
    {
        #region members

        /// <summary>
        /// Set only by UpdateControls. InitEditStation reads it to preselect items, and
        /// m_BtnOK_Click writes the user's choices into it.
        /// </summary>
        public PathConvertSettings _robotSettings;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox m_cmbWorkObject;
        private System.Windows.Forms.ComboBox m_cmbTooling;
        private System.Windows.Forms.ComboBox m_cmbRobot;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_BtnOK;
        private System.Windows.Forms.Button m_btnCancel;
        private System.Windows.Forms.Label _trackLabel;
        private System.Windows.Forms.ComboBox _trackCombo;

        /// <summary>
        /// Filled in the same order as m_cmbRobot's items, so a robot combo index is also an index
        /// into this list.
        /// </summary>
        public List<RsTask> taskList = new List<RsTask>();
        /// <summary>
        /// Filled in the same order as m_cmbWorkObject's items, so a work object combo index
        /// selects the matching object here.
        /// </summary>
        public List<RsWorkObject> _workObjs = new List<RsWorkObject>();
        /// <summary>
        /// The active task's external axis units. OK searches them by name for the unit that moves
        /// the chosen work object.
        /// </summary>
        public List<RsMechanicalUnit> _mechanicalUnits = new List<RsMechanicalUnit>();

        #endregion



        /// <summary>
        /// Greys the add-in UI as soon as the form is built. Only Frm_close turns it back on, so
        /// the form must be closed for the UI to return.
        /// </summary>
        public FrmEditStation()
        {
            InitializeComponent();
            BuildControls();
            MainClass.EnableUI(false);//gray all UIItem
        }
        public void    UpdateControls(PathConvertSettings settings)
        {
            _robotSettings = settings;
            InitEditStation();
        }
        private void BuildControls()
        {
            label3.Text = ResManager.GetString("STATION_WORKOBJECT");
            label2.Text = ResManager.GetString("STATION_TOOL");
			label1.Text = ResManager.GetString("STATION_ROBOT");
			m_BtnOK.Text = ResManager.GetString("BUTTON_OK");
            m_btnCancel.Text = CAMConvert.Resources.ppText.BUTTON_CANCEL;
			this.Text = ResManager.GetString("STATION_TITLE");
            _trackLabel.Text = ResManager.GetString("STATION_TRACK");
        }
        /// <summary>
        /// Marks a work object whose user frame is not programmed. Example: "wobj1" moved by unit
        /// "STN1" shows as "wobj1 (Stationary / Moved by STN1)", and with no unit it shows as
        /// "wobj1 (Stationary)". A programmed frame shows its plain name.
        /// </summary>
        private string GetWorkObjectDisplayName(RsWorkObject workObj)
        {
            string wobjDisplay = workObj.Name;
            if (!workObj.UserFrameProgrammed)
            {
                if (workObj.UserFrameMechanicalUnit != null) // It is a movable work object
                {
                    wobjDisplay = String.Format("{0} (Stationary / Moved by {1})", workObj.Name, workObj.UserFrameMechanicalUnit);
                }
                else // It is a fixed work object
                {
                    wobjDisplay = String.Format("{0} (Stationary)", workObj.Name);
                }
            }
            return wobjDisplay;
        }
        /// <summary>
        /// The robot list covers all tasks, but tools, work objects and track units come from the
        /// current active task only. The selected robot does not change them while the dialog is
        /// open.
        /// </summary>
        private void InitEditStation()
        {

            this.taskList = StationEntity.GetAllTask();
            RsTask activeTask = StationEntity.GetCurrentTask();

            this.m_cmbRobot.Items.Clear();
            foreach (RsTask t in this.taskList)
            {
                this.m_cmbRobot.Items.Add(t.Mechanism.Name);
            }

            // These combos are drop-down lists, so setting Text selects an item only when one
            // matches exactly. When nothing matches, Text stays empty and the fallbacks at the end
            // pick the first item.
            this.m_cmbRobot.Text = _robotSettings._robotConfigSettings.Robot.Name;

            this.m_cmbTooling.Items.Clear();
            foreach (RsToolData tool in activeTask.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                this.m_cmbTooling.Items.Add(tool.Name);
            }
            this.m_cmbTooling.Text = _robotSettings._robotConfigSettings.BaseTooling.Name;

            this.m_cmbWorkObject.Items.Clear();
            this._workObjs = StationEntity.GetAllWorkObjects(activeTask);

            foreach (RsWorkObject wObj in this._workObjs)
            {
                this.m_cmbWorkObject.Items.Add(GetWorkObjectDisplayName(wObj));
            }

            // The display name is matched here, not the raw name, because the items were added as
            // display names.
            this.m_cmbWorkObject.Text = GetWorkObjectDisplayName(_robotSettings._robotConfigSettings.WorkObject);

            // Add mechanical units
            this._mechanicalUnits = StationEntity.GetAllExternalAxisUnits(activeTask);
            
            this._trackCombo.Items.Clear();
            // The empty first entry means "no track", so index 0 never stands for a real unit.
            this._trackCombo.Items.Add(string.Empty);
            foreach (RsMechanicalUnit mechUnit in this._mechanicalUnits)
            {
                // Only units whose names start with "TRACK" are offered. Each one is added by its
                // mechanism name, which OK later uses to look the unit up.
                if (mechUnit.Name.StartsWith("TRACK"))
                {
                    this._trackCombo.Items.Add(mechUnit.Mechanism.Name);
                }
            }

            if (_robotSettings._robotConfigSettings.Track != null)
            {
                // IndexOf returns -1 if the stored track is not in the list, which leaves the
                // combo with no selection.
                this._trackCombo.SelectedIndex = this._trackCombo.Items.IndexOf(_robotSettings._robotConfigSettings.Track.Mechanism.Name);
            }
            else
            {
                this._trackCombo.SelectedIndex = 0;
            }

            if (this.m_cmbRobot.Text == string.Empty && this.m_cmbRobot.Items.Count > 0)
            {
                this.m_cmbRobot.SelectedIndex = 0;
            }
            if (this.m_cmbTooling.Text == string.Empty && this.m_cmbTooling.Items.Count > 0)
            {
                this.m_cmbTooling.SelectedIndex = 0;
            }
            if (this.m_cmbWorkObject.Text == string.Empty && this.m_cmbWorkObject.Items.Count > 0)
            {
                this.m_cmbWorkObject.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Applies the choices in order. First it sets the station's active task and calls the
        /// robot group's two output methods. Then it updates robot, tool and work object, and
        /// finally builds the external axis array.
        /// </summary>
        private void m_BtnOK_Click(object sender, EventArgs e)
        {
            Station station = Project.ActiveProject as Station;

            // Robot
            RsTask targetTask = this.taskList[this.m_cmbRobot.SelectedIndex];

            station.ActiveTask = targetTask;

            CAMConvertMainDatas.Instance.RobotGroupRoot.ConvertSettingOut();
            CAMConvertMainDatas.Instance.RobotGroupRoot.RobotpathOut();

            this._robotSettings._robotConfigSettings.Robot = targetTask.Mechanism;
            CAMConvert.CAMConvertLogger.WriteToLog("Station Edit - Robot : " + this._robotSettings._robotConfigSettings.Robot.Name, DebugLevel.General);

            // Tooling
            RsToolData selectedTool = StationEntity.GetToolData(targetTask, this.m_cmbTooling.Text);
            if (selectedTool != null)
            {
                targetTask.ActiveTool = selectedTool;
            }
            this._robotSettings._robotConfigSettings.BaseTooling = targetTask.ActiveTool;
            CAMConvert.CAMConvertLogger.WriteToLog("Station Edit - Tooling : " + this._robotSettings._robotConfigSettings.BaseTooling.Name, DebugLevel.General);

            // Relies on the combo's order matching _workObjs.
            RsWorkObject activeWorkObject = this._workObjs[this.m_cmbWorkObject.SelectedIndex];

            targetTask.ActiveWorkObject = activeWorkObject;

            this._robotSettings._robotConfigSettings.WorkObject = activeWorkObject;
            CAMConvert.CAMConvertLogger.WriteToLog("Station Edit - WorkObject : " + activeWorkObject.Name, DebugLevel.General);

            // Slot 0 holds the unit that moves the work object and slot 1 holds the track. Either
            // slot may stay null; with a fixed work object and no track, both are null.
            RsMechanicalUnit[] exAxisList = new RsMechanicalUnit[StationSetting.kExAxisCount];
            if (!activeWorkObject.UserFrameProgrammed && activeWorkObject.UserFrameMechanicalUnit != null)
            {
                for (int i = 0; i < this._mechanicalUnits.Count; i++)
                {
                    RsMechanicalUnit mechanicalUnit = this._mechanicalUnits[i];
                    // The match is by name, because UserFrameMechanicalUnit is compared as a
                    // string. If no unit matches, slot 0 stays null.
                    if (mechanicalUnit.Name == activeWorkObject.UserFrameMechanicalUnit)
                    {
                        exAxisList[StationSetting.kRotaryTable] = mechanicalUnit;
                        break;
                    }
                }
            }

            // Index 0 is the empty "no track" entry, so only a real track fills slot 1.
            if (this._trackCombo.SelectedIndex > 0)//Track
            {
                exAxisList[StationSetting.kTrack] = StationEntity.GetExternalAxisUnit(targetTask, this._trackCombo.SelectedItem.ToString());
            }

            this._robotSettings._robotConfigSettings.ExAxisList = exAxisList;
            string loginfo = "Station Edit - External Axis : ";
            // Null slots are skipped. Example: with only a track whose mechanism is "TRACK_1", the
            // log line ends with "TRACK_1".
            if (_robotSettings._robotConfigSettings.HasExAxis)
            {
                foreach (RsMechanicalUnit unit in _robotSettings._robotConfigSettings.ExAxisList)
                {
                    if (unit != null)
                        loginfo += unit.Mechanism.Name;
                }
            }
            else
            {
                loginfo += "null";
            }
            CAMConvert.CAMConvertLogger.WriteToLog(loginfo, DebugLevel.General);
            // The same array goes to the target settings and the robot group, so both see the same
            // units in the same slots.
            this._robotSettings._targetConfigSettings.UpdateExAxis(_robotSettings._robotConfigSettings.ExAxisList);
            CAMConvertMainDatas.Instance.RobotGroupRoot.UpdateExtAxisData(_robotSettings._robotConfigSettings.ExAxisList);

            // Close raises Closed, which runs Frm_close and turns the add-in UI back on.
            ExportEntity.ResetRobot(_robotSettings);
            this.Close();
        }

        private void m_cmbRobot_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Wired to the Closed event, so it runs for OK, Cancel and the window's close box alike.
        /// </summary>
        private void Frm_close(object sender, EventArgs e)
        {
            MainClass.EnableUI(true);//enabled all UIItem
        }

        private void m_cmbWorkObject_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Closes without touching the settings or the station. The UI still comes back through
        /// Frm_close.
        /// </summary>
        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this._trackLabel = new System.Windows.Forms.Label();
            this._trackCombo = new System.Windows.Forms.ComboBox();
            this.m_cmbWorkObject = new System.Windows.Forms.ComboBox();
            this.m_cmbTooling = new System.Windows.Forms.ComboBox();
            this.m_cmbRobot = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_BtnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this._trackLabel);
            this.groupBox1.Controls.Add(this._trackCombo);
            this.groupBox1.Controls.Add(this.m_cmbWorkObject);
            this.groupBox1.Controls.Add(this.m_cmbTooling);
            this.groupBox1.Controls.Add(this.m_cmbRobot);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(9, 10);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(365, 177);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // _trackLabel
            // 
            this._trackLabel.AutoSize = true;
            this._trackLabel.Location = new System.Drawing.Point(13, 141);
            this._trackLabel.Name = "_trackLabel";
            this._trackLabel.Size = new System.Drawing.Size(35, 13);
            this._trackLabel.TabIndex = 11;
            this._trackLabel.Text = "Track";
            // 
            // _trackCombo
            // 
            this._trackCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this._trackCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._trackCombo.FormattingEnabled = true;
            this._trackCombo.Location = new System.Drawing.Point(105, 138);
            this._trackCombo.Name = "_trackCombo";
            this._trackCombo.Size = new System.Drawing.Size(244, 21);
            this._trackCombo.TabIndex = 10;
            // 
            // m_cmbWorkObject
            // 
            this.m_cmbWorkObject.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmbWorkObject.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbWorkObject.FormattingEnabled = true;
            this.m_cmbWorkObject.Location = new System.Drawing.Point(105, 100);
            this.m_cmbWorkObject.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbWorkObject.Name = "m_cmbWorkObject";
            this.m_cmbWorkObject.Size = new System.Drawing.Size(244, 21);
            this.m_cmbWorkObject.TabIndex = 6;
            this.m_cmbWorkObject.SelectedIndexChanged += new System.EventHandler(this.m_cmbWorkObject_SelectedIndexChanged);
            // 
            // m_cmbTooling
            // 
            this.m_cmbTooling.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmbTooling.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbTooling.FormattingEnabled = true;
            this.m_cmbTooling.Location = new System.Drawing.Point(105, 60);
            this.m_cmbTooling.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbTooling.Name = "m_cmbTooling";
            this.m_cmbTooling.Size = new System.Drawing.Size(244, 21);
            this.m_cmbTooling.TabIndex = 5;
            // 
            // m_cmbRobot
            // 
            this.m_cmbRobot.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cmbRobot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbRobot.FormattingEnabled = true;
            this.m_cmbRobot.Location = new System.Drawing.Point(105, 20);
            this.m_cmbRobot.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbRobot.Name = "m_cmbRobot";
            this.m_cmbRobot.Size = new System.Drawing.Size(244, 21);
            this.m_cmbRobot.TabIndex = 4;
            this.m_cmbRobot.SelectedIndexChanged += new System.EventHandler(this.m_cmbRobot_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 105);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(64, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "WorkObject";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 63);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Tooling";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Robot";
            // 
            // m_BtnOK
            // 
            this.m_BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnOK.Location = new System.Drawing.Point(220, 191);
            this.m_BtnOK.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnOK.Name = "m_BtnOK";
            this.m_BtnOK.Size = new System.Drawing.Size(76, 26);
            this.m_BtnOK.TabIndex = 1;
            this.m_BtnOK.Text = "OK";
            this.m_BtnOK.UseVisualStyleBackColor = true;
            this.m_BtnOK.Click += new System.EventHandler(this.m_BtnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new System.Drawing.Point(300, 191);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(76, 26);
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // FrmEditStation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(384, 223);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_BtnOK);
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmEditStation";
            this.Text = "Read existing station";
            this.Closed += new System.EventHandler(this.Frm_close);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
