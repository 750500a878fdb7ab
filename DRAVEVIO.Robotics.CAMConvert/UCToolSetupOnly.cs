/*
 * Tool setup panel: maps each cutter tag of the imported programs (the tool word of the CNC file)
 * to a tool data of the active task. Confirm stores the choices in the tool setup, applies them to
 * the programs, sets the tooling status of each program and of the robot group, marks converted
 * robot paths of programs whose tool changed out of date, and closes the panel through CloseEvent
 * (raised by the confirm button, a direct child of the panel).
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class UCToolSetupOnly : UserControl
    {
        /// <summary>
        /// Id of the tool window that shows this panel.
        /// </summary>
        public string strID;

        /// <summary>
        /// Raised by the confirm button after the setup was applied.
        /// </summary>
        public event EventHandler CloseEvent;

        private Label _infoLabel;
        private DataGridView _toolGrid;
        private DataGridViewTextBoxColumn _tagColumn;
        private DataGridViewComboBoxColumn _toolColumn;
        private Button _confirmButton;

        public UCToolSetupOnly(string id)
        {
            strID = id;
            InitializeComponent();
            _infoLabel.Text = ResManager.GetString("TOOLSETUP_INFO1");
            _tagColumn.HeaderText = ResManager.GetString("TOOLSETUP_TOOL_NUMBER");
            _toolColumn.HeaderText = ResManager.GetString("TOOLSETUP_ROBOT_TOOL");
            _confirmButton.Text = ResManager.GetString("TOOLSETUP_CONFIRM");
            FillGrid();
        }

        private static RsTask ActiveTask
        {
            get { return Station.ActiveStation.ActiveTask; }
        }

        /// <summary>
        /// One row per mapping, after the tool setup has made a mapping for every program's tag.
        /// </summary>
        private void FillGrid()
        {
            ToolSetup setup = CAMConvertMainDatas.Instance.ToolSetup;
            setup.RobotGroup = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData;
            setup.UpdateRobotGroup();

            _toolColumn.Items.Clear();
            foreach (RsDataDeclaration declaration in ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                _toolColumn.Items.Add(declaration.Name);
            }
            _toolGrid.Rows.Clear();
            foreach (ToolMapping mapping in setup.ToolMappingList)
            {
                string tool = _toolColumn.Items.Contains(mapping.ToolDataName) ? mapping.ToolDataName : null;
                _toolGrid.Rows.Add(mapping.CutterTag, tool);
            }
        }

        private void _confirmButton_Click(object sender, EventArgs e)
        {
            ToolSetup setup = CAMConvertMainDatas.Instance.ToolSetup;
            for (int i = 0; i < setup.ToolMappingList.Count; i++)
            {
                object tool = _toolGrid.Rows[i].Cells[1].Value;
                if (tool == null)
                {
                    MessageBox.Show(ResManager.GetString("TOOLSETUP_TOOLDATA_NULL"));
                    return;
                }
                setup.ToolMappingList[i].ToolData = StationEntity.GetToolData(ActiveTask, tool.ToString());
            }

            RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
            List<RsToolData> before = new List<RsToolData>();
            foreach (ProgramGroup program in root.Programlist)
            {
                before.Add(program.GetRsToolData());
            }
            setup.RobotGroup = root.RgData;
            setup.UpdateRobotGroup();

            bool allMapped = true;
            for (int i = 0; i < root.Programlist.Count; i++)
            {
                ProgramGroup program = root.Programlist[i];
                bool mapped = program.GetRsToolData() != null;
                allMapped = allMapped && mapped;
                program.Property.Tooling.Status = mapped ? NodeStatus.Right : NodeStatus.None;
                if (program.GetRsToolData() != before[i])
                {
                    program.EnsureEmptyConvertSettings();
                    foreach (Operation operation in program.Operationlist)
                    {
                        operation.EnsureEmptyConvertSettings();
                        if (operation.Robotpath.Status != NodeStatus.UserEdited && operation.Robotpath.Status != NodeStatus.None)
                        {
                            operation.Robotpath.Status = NodeStatus.OutOfTime;
                        }
                    }
                }
            }
            root.Property.ToolSetup.Status = allMapped ? NodeStatus.Right : NodeStatus.None;

            if (CloseEvent != null)
            {
                CloseEvent(sender, e);
            }
        }

        private void InitializeComponent()
        {
            this._infoLabel = new Label();
            this._toolGrid = new DataGridView();
            this._tagColumn = new DataGridViewTextBoxColumn();
            this._toolColumn = new DataGridViewComboBoxColumn();
            this._confirmButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this._toolGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _infoLabel
            // 
            this._infoLabel.Location = new Point(6, 6);
            this._infoLabel.Size = new Size(260, 32);
            // 
            // _toolGrid
            // 
            this._toolGrid.AllowUserToAddRows = false;
            this._toolGrid.AllowUserToDeleteRows = false;
            this._toolGrid.BackgroundColor = Color.White;
            this._toolGrid.Columns.AddRange(new DataGridViewColumn[] { this._tagColumn, this._toolColumn });
            this._toolGrid.Location = new Point(6, 42);
            this._toolGrid.RowHeadersVisible = false;
            this._toolGrid.Size = new Size(260, 200);
            this._tagColumn.ReadOnly = true;
            this._tagColumn.Width = 100;
            this._toolColumn.Width = 150;
            // 
            // _confirmButton
            // 
            this._confirmButton.Location = new Point(191, 250);
            this._confirmButton.Size = new Size(75, 23);
            this._confirmButton.Click += new EventHandler(this._confirmButton_Click);
            // 
            // UCToolSetupOnly
            // 
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this._toolGrid);
            this.Controls.Add(this._confirmButton);
            this.Name = "UCToolSetupOnly";
            this.Size = new Size(272, 282);
            ((System.ComponentModel.ISupportInitialize)(this._toolGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
