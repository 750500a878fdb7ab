/*
 * Import page for the machine parameters a G-code file needs: when the file moves rotary axes,
 * the kinematics of the machine (its type, the sense of rotation of the fourth and fifth axes and
 * the pivot length, mm); when it selects work offsets (G54..G59), the value of each (x, y, z,
 * mm). The page starts from the parameters used last (CAMConvertMainDatas.Kin5AxisParam and the
 * offset list). SaveData hands them to the G-code parser and keeps them for the next import.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Page for the machine parameters of one G-code import. InitPageCampara has to run before
    /// ValidateParams and SaveData, because both read the grid rows it builds and SaveData also
    /// reads the digest it stores. Row i of the offset grid belongs to _digest.SubCoords[i].
    /// </summary>
    public class UCMachineParam : UserControl
    {
        /// <summary>
        /// Machine types in the order of the type box.
        /// </summary>
        private static readonly Kin5AxisCNCM.MachineType[] kTypes = new Kin5AxisCNCM.MachineType[]
        {
            Kin5AxisCNCM.MachineType._5_Axis_Head_Table,
            Kin5AxisCNCM.MachineType._5_Axis_Dual_Head,
            Kin5AxisCNCM.MachineType._5_Axis_Dual_Table,
            Kin5AxisCNCM.MachineType._4_Axis_Head,
            Kin5AxisCNCM.MachineType._4_Axis_Table
        };

        /// <summary>
        /// InitPageCampara replaces this digest. SaveData reads its AxisList for the rotary axis
        /// names and its SubCoords for the work offset indexes.
        /// </summary>
        private GcodeDigest _digest = new GcodeDigest();

        private GroupBox _machineGroup;
        private ComboBox _typeCombo;
        private Label _axis4Label;
        private ComboBox _axis4Combo;
        private Label _axis5Label;
        private ComboBox _axis5Combo;
        private Label _pivotLabel;
        private TextBox _pivotText;
        private GroupBox _subCoordGroup;
        private DataGridView _subCoordGrid;

        public UCMachineParam()
        {
            // This has to run first, since the lines below set texts and items on the controls it
            // creates.
            InitializeComponent();
            _machineGroup.Text = ResManager.GetString("IMPORT_CAMPARA_5AXIS_MACHINE_PARAMETER");
            // Items are added in the same order as kTypes, so the combo index equals the kTypes
            // index that the MachineType property uses.
            _typeCombo.Items.Add(ResManager.GetString("IMPORT_5AXIS_PARA_HEAD_TABLE"));
            _typeCombo.Items.Add(ResManager.GetString("IMPORT_5AXIS_PARA_DUAL_HEAD"));
            _typeCombo.Items.Add(ResManager.GetString("IMPORT_5AXIS_PARA_DUAL_TABLE"));
            _typeCombo.Items.Add(ResManager.GetString("IMPORT_4AXIS_PARA_HEAD"));
            _typeCombo.Items.Add(ResManager.GetString("IMPORT_4AXIS_PARA_TABLE"));
            _axis4Label.Text = ResManager.GetString("IMPORT_5AXIS_PARA_4TH_AXIS");
            _axis5Label.Text = ResManager.GetString("IMPORT_5AXIS_PARA_5TH_AXIS");
            // Each rotation box gets the standard item and then the reverse item. The rotation
            // properties convert between item index and AxisRotation with a plain cast.
            foreach (ComboBox combo in new ComboBox[] { _axis4Combo, _axis5Combo })
            {
                combo.Items.Add(ResManager.GetString("IMPORT_5AXIS_PARA_STANDARD"));
                combo.Items.Add(ResManager.GetString("IMPORT_5AXIS_PARA_REVERSE"));
            }
            _pivotLabel.Text = ResManager.GetString("IMPORT_CAMPARA_RELATED_PARAS") + " (mm)";
            _subCoordGroup.Text = ResManager.GetString("SUB_COORDINATE_SETTING_TITLE");
            _subCoordGrid.Columns.Add("Name", ResManager.GetString("IMPORT_CAMPARA_SUB_COORDINATE"));
            _subCoordGrid.Columns.Add("X", "X");
            _subCoordGrid.Columns.Add("Y", "Y");
            _subCoordGrid.Columns.Add("Z", "Z");
            // Only the X, Y and Z columns (1 to 3) can be edited. ValidateParams and SaveData read
            // exactly those columns.
            _subCoordGrid.Columns[0].ReadOnly = true;
            // Selecting the first items means the boxes are never left without a selection before
            // InitPageCampara sets the values used last.
            _typeCombo.SelectedIndex = 0;
            _axis4Combo.SelectedIndex = 0;
            _axis5Combo.SelectedIndex = 0;
        }

        #region Properties
        public Kin5AxisCNCM.MachineType MachineType
        {
            // No selection (-1) is clamped to 0, so it reads as the first type, head-table.
            get { return kTypes[System.Math.Max(0, _typeCombo.SelectedIndex)]; }
            // A type not in kTypes gives an IndexOf of -1, which is clamped to 0, so head-table is
            // selected.
            set { _typeCombo.SelectedIndex = System.Math.Max(0, Array.IndexOf(kTypes, value)); }
        }

        public Kin5AxisCNCM.AxisRotation Axis4Rotation
        {
            get { return (Kin5AxisCNCM.AxisRotation)System.Math.Max(0, _axis4Combo.SelectedIndex); }
            // The cast is not clamped. A value outside the two items makes the ComboBox throw
            // ArgumentOutOfRangeException.
            set { _axis4Combo.SelectedIndex = (int)value; }
        }

        public Kin5AxisCNCM.AxisRotation Axis5Rotation
        {
            get { return (Kin5AxisCNCM.AxisRotation)System.Math.Max(0, _axis5Combo.SelectedIndex); }
            set { _axis5Combo.SelectedIndex = (int)value; }
        }

        /// <summary>
        /// The pivot length in mm; text that is not a number reads as 0, which ValidateParams
        /// reports.
        /// </summary>
        public double PivotLength
        {
            get
            {
                double value;
                // Parsing uses the current culture, the same one the setter's ToString writes
                // with, so a stored value reads back unchanged.
                return double.TryParse(_pivotText.Text, out value) ? value : 0;
            }
            set { _pivotText.Text = value.ToString(); }
        }
        #endregion

        /// <summary>
        /// Shows the machine group only for a file with rotary axes and the offset table only for
        /// one with work offsets, both filled with the values used last.
        /// </summary>
        public void InitPageCampara(GcodeDigest digest)
        {
            _digest = digest;
            // The page starts from the machine parameters kept by the last SaveData.
            Kin5AxisParam last = CAMConvertMainDatas.Instance.Kin5AxisParam;
            MachineType = last.type;
            Axis4Rotation = last.axis4_rotation;
            Axis5Rotation = last.axis5_rotation;
            PivotLength = last.pivot_distance;
            // Only a file that moves rotary axes shows the machine group. ValidateParams and
            // SaveData both check this Visible flag before they use the machine fields.
            _machineGroup.Visible = digest.AxisList.Count > 0;

            // The stored list is indexed by work offset number, 0 being G54.
            List<double[]> offsets = UICAMConverterSettings.Instance.ListOffset;
            _subCoordGrid.Rows.Clear();
            foreach (int index in digest.SubCoords)
            {
                // An index past the end of the stored list starts at zeros instead of failing.
                double[] offset = index < offsets.Count ? offsets[index] : new double[] { 0, 0, 0 };
                // The row name is built from the index. For example, index 3 gives "G57".
                _subCoordGrid.Rows.Add("G" + (54 + index).ToString(), offset[0], offset[1], offset[2]);
            }
            _subCoordGroup.Visible = digest.SubCoords.Count > 0;
        }

        /// <summary>
        /// An empty string when the parameters can be used, else the reason.
        /// </summary>
        public string ValidateParams()
        {
            double value;
            // The pivot is checked only when the machine group is shown. Zero passes, while a
            // negative number or non-numeric text is rejected.
            if (_machineGroup.Visible && (!double.TryParse(_pivotText.Text, out value) || value < 0))
            {
                return ResManager.GetString("IMPORT_CAMPARA_SETTING") + ": " + _pivotLabel.Text;
            }
            // Every X, Y and Z cell has to parse as a number. A cell the user cleared is null and
            // fails too. The message names the row, for example "G55".
            foreach (DataGridViewRow row in _subCoordGrid.Rows)
            {
                for (int c = 1; c <= 3; c++)
                {
                    object cell = row.Cells[c].Value;
                    if (cell == null || !double.TryParse(cell.ToString(), out value))
                    {
                        return ResManager.GetString("IMPORT_CAMPARA_SETTING") + ": " + row.Cells[0].Value;
                    }
                }
            }
            // An empty string means the parameters passed every check.
            return string.Empty;
        }

        /// <summary>
        /// Fills the rotary axis of the given name: its vector and plane follow the name (A about
        /// x, B about y, C about z).
        /// </summary>
        private static void SetAxis(Kin5AxisCNCM.RotaryAxis axis, string name, Kin5AxisCNCM.RotoaryAxisType type, Kin5AxisCNCM.AxisRotation rotation)
        {
            // Type and rotation are set first. For any name other than A, B or C, such as the
            // empty string SaveData passes, the default branch overrides the type with None.
            axis.axis_type = type;
            axis.axis_rotation = rotation;
            switch (name)
            {
                case "A":
                    axis.axis_name = Kin5AxisCNCM.RotoaryAxisName.A;
                    axis.axis_vector = Vector3.XVector;
                    axis.axis_plane = Kin5AxisCNCM.RotoaryAxisPlane.YZ;
                    break;
                case "B":
                    axis.axis_name = Kin5AxisCNCM.RotoaryAxisName.B;
                    axis.axis_vector = Vector3.YVector;
                    axis.axis_plane = Kin5AxisCNCM.RotoaryAxisPlane.ZX;
                    break;
                case "C":
                    axis.axis_name = Kin5AxisCNCM.RotoaryAxisName.C;
                    axis.axis_vector = Vector3.ZVector;
                    axis.axis_plane = Kin5AxisCNCM.RotoaryAxisPlane.XY;
                    break;
                default:
                    axis.axis_name = Kin5AxisCNCM.RotoaryAxisName.None;
                    axis.axis_type = Kin5AxisCNCM.RotoaryAxisType.None;
                    break;
            }
        }

        /// <summary>
        /// The machine type decides which rotary axis turns the head and which the table; the
        /// axes are named in the order the file first moves them.
        /// </summary>
        public void SaveData()
        {
            // If the parser is not a GCodeParser, the cast gives null. The values are then only
            // kept for the next import and not handed to a parser.
            GCodeParser parser = CAMConvertHandlers.Instance.Parser as GCodeParser;
            if (_machineGroup.Visible)
            {
                // The defaults fit head-table: the fourth axis turns the head and the fifth the
                // table. The switch changes only what differs. For example, dual-table makes both
                // Table, and 4-axis table gives Table and None.
                Kin5AxisCNCM.RotoaryAxisType axis4Type = Kin5AxisCNCM.RotoaryAxisType.Head;
                Kin5AxisCNCM.RotoaryAxisType axis5Type = Kin5AxisCNCM.RotoaryAxisType.Table;
                switch (MachineType)
                {
                    case Kin5AxisCNCM.MachineType._5_Axis_Dual_Head: axis5Type = Kin5AxisCNCM.RotoaryAxisType.Head; break;
                    case Kin5AxisCNCM.MachineType._5_Axis_Dual_Table: axis4Type = Kin5AxisCNCM.RotoaryAxisType.Table; break;
                    case Kin5AxisCNCM.MachineType._4_Axis_Head: axis5Type = Kin5AxisCNCM.RotoaryAxisType.None; break;
                    case Kin5AxisCNCM.MachineType._4_Axis_Table: axis4Type = Kin5AxisCNCM.RotoaryAxisType.Table; axis5Type = Kin5AxisCNCM.RotoaryAxisType.None; break;
                }
                Kin5AxisCNCM.Kin5AxisData data = new Kin5AxisCNCM.Kin5AxisData();
                data.Type = MachineType;
                data.pivot_distance = PivotLength;
                // The fourth axis takes the first axis name the file moves. With no names, the
                // empty string makes it None.
                SetAxis(data.Axis4, _digest.AxisList.Count > 0 ? _digest.AxisList[0] : string.Empty, axis4Type, Axis4Rotation);
                // The fifth axis gets the second name only if the machine type has a fifth axis.
                // Otherwise the empty name makes SetAxis mark it None.
                SetAxis(data.Axis5, _digest.AxisList.Count > 1 && axis5Type != Kin5AxisCNCM.RotoaryAxisType.None ? _digest.AxisList[1] : string.Empty, axis5Type, Axis5Rotation);
                if (parser != null)
                {
                    parser.MachineData = data;
                }
                // The parameters are kept so that the next import starts from them.
                CAMConvertMainDatas.Instance.Kin5AxisParam = new Kin5AxisParam(data);
            }

            // The rows match SubCoords by position, as InitPageCampara built them. double.Parse
            // relies on ValidateParams having passed: a null or non-numeric cell would throw here.
            List<double[]> offsets = UICAMConverterSettings.Instance.ListOffset;
            for (int i = 0; i < _digest.SubCoords.Count; i++)
            {
                int index = _digest.SubCoords[i];
                DataGridViewRow row = _subCoordGrid.Rows[i];
                double[] offset = new double[3];
                for (int c = 0; c < 3; c++)
                {
                    offset[c] = double.Parse(row.Cells[c + 1].Value.ToString());
                }
                // An index past the end of the stored list still reaches the parser, but its value
                // is not kept for the next import.
                if (index < offsets.Count)
                {
                    offsets[index] = offset;
                }
                if (parser != null)
                {
                    parser.SetSubCoordSys(index, offset);
                }
            }
            if (parser != null)
            {
                // The parser gets the digest's own SubCoords list, not a copy.
                parser.ListUsedSubCoordIndex = _digest.SubCoords;
            }
        }

        /// <summary>
        /// Lays out the machine group above the offset group. The offset grid fills its group and
        /// lets the user neither add nor delete rows.
        /// </summary>
        private void InitializeComponent()
        {
            this._machineGroup = new GroupBox();
            this._typeCombo = new ComboBox();
            this._axis4Label = new Label();
            this._axis4Combo = new ComboBox();
            this._axis5Label = new Label();
            this._axis5Combo = new ComboBox();
            this._pivotLabel = new Label();
            this._pivotText = new TextBox();
            this._subCoordGroup = new GroupBox();
            this._subCoordGrid = new DataGridView();
            this._machineGroup.SuspendLayout();
            this._subCoordGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._subCoordGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _machineGroup
            // 
            this._machineGroup.Controls.Add(this._typeCombo);
            this._machineGroup.Controls.Add(this._axis4Label);
            this._machineGroup.Controls.Add(this._axis4Combo);
            this._machineGroup.Controls.Add(this._axis5Label);
            this._machineGroup.Controls.Add(this._axis5Combo);
            this._machineGroup.Controls.Add(this._pivotLabel);
            this._machineGroup.Controls.Add(this._pivotText);
            this._machineGroup.Location = new Point(6, 6);
            this._machineGroup.Name = "_machineGroup";
            this._machineGroup.Size = new Size(424, 138);
            this._machineGroup.TabIndex = 0;
            this._machineGroup.TabStop = false;
            this._typeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._typeCombo.Location = new Point(12, 22);
            this._typeCombo.Size = new Size(400, 21);
            this._axis4Label.Location = new Point(12, 54);
            this._axis4Label.Size = new Size(180, 18);
            this._axis4Combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._axis4Combo.Location = new Point(200, 51);
            this._axis4Combo.Size = new Size(212, 21);
            this._axis5Label.Location = new Point(12, 81);
            this._axis5Label.Size = new Size(180, 18);
            this._axis5Combo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._axis5Combo.Location = new Point(200, 78);
            this._axis5Combo.Size = new Size(212, 21);
            this._pivotLabel.Location = new Point(12, 108);
            this._pivotLabel.Size = new Size(180, 18);
            this._pivotText.Location = new Point(200, 105);
            this._pivotText.Size = new Size(212, 20);
            // 
            // _subCoordGroup
            // 
            this._subCoordGroup.Controls.Add(this._subCoordGrid);
            this._subCoordGroup.Location = new Point(6, 150);
            this._subCoordGroup.Name = "_subCoordGroup";
            this._subCoordGroup.Size = new Size(424, 180);
            this._subCoordGroup.TabIndex = 1;
            this._subCoordGroup.TabStop = false;
            this._subCoordGrid.AllowUserToAddRows = false;
            this._subCoordGrid.AllowUserToDeleteRows = false;
            this._subCoordGrid.BackgroundColor = Color.White;
            this._subCoordGrid.Dock = DockStyle.Fill;
            this._subCoordGrid.RowHeadersVisible = false;
            // 
            // UCMachineParam
            // 
            this.Controls.Add(this._machineGroup);
            this.Controls.Add(this._subCoordGroup);
            this.Name = "UCMachineParam";
            this.Size = new Size(436, 340);
            this._machineGroup.ResumeLayout(false);
            this._machineGroup.PerformLayout();
            this._subCoordGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._subCoordGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
