/*
 * The tool builder panel: makes milling cutters and the tool data that carries them. New creates
 * a robot-held tool data in the active task whose tool centre point lies the cutter's length
 * along the flange z axis, and a cutter of the chosen type and size for it in the cutter library
 * (the type fixes the corner radius of flat and ball end mills); Apply changes the selected
 * cutter and moves its tool centre point; Delete asks CheckTooldataUsing whether a program still
 * uses the tool data, and only when none does removes the tool data and the cutter and raises
 * DidDeleteCutter. Every change is written to the library file.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    /// <summary>
    /// Each list item's Tag holds the library's own Cutter object, so Apply changes that cutter in
    /// place. The list is rebuilt after each change.
    /// </summary>
    public class ToolBuilderCtrl : UserControl
    {
        /// <summary>
        /// Asked before a delete; true stops it.
        /// </summary>
        public event TooldataInUseChecker CheckTooldataUsing;
        /// <summary>
        /// Raised after a cutter and its tool data are deleted.
        /// </summary>
        public event DidDeleteCutterHandler DidDeleteCutter;

        private ListView _cutterList;
        private Label _nameLabel;
        private TextBox _nameText;
        private Label _typeLabel;
        private ComboBox _typeCombo;
        private Label _diameterLabel;
        private NumericUpDown _diameterNum;
        private Label _radiusLabel;
        private NumericUpDown _radiusNum;
        private Label _lengthLabel;
        private NumericUpDown _lengthNum;
        private Button _newButton;
        private Button _applyButton;
        private Button _deleteButton;

        public ToolBuilderCtrl()
        {
            // InitializeComponent must run before FillList, which fills _cutterList. The list
            // shows the library's cutters as they are when the panel is created.
            InitializeComponent();
            FillList();
        }

        private static RsTask ActiveTask
        {
            // Needs an active station. It is read on each use, so the handlers act on whichever
            // task is active when the button is clicked.
            get { return Station.ActiveStation.ActiveTask; }
        }

        private static RsToolData FindToolData(string name)
        {
            // The handlers treat a null result as meaning the active task has no tool data of that
            // name.
            return StationEntity.GetToolData(ActiveTask, name);
        }

        /// <summary>
        /// The tool centre point of a cutter: its length (mm) along the flange z axis, in metres.
        /// </summary>
        private static Matrix4 TcpOf(double length)
        {
            // Tool data frames are in metres and cutters in mm. For example, a length of 200 mm
            // gives a translation of 0.2 along z.
            return new Matrix4(new Vector3(0, 0, length / 1000.0), new Quaternion(0, 0, 0));
        }

        private void FillList()
        {
            // The list is cleared and rebuilt in library order, so any earlier selection is lost.
            _cutterList.Items.Clear();
            foreach (Cutter cutter in CutterLib.Instance.Cutters)
            {
                ListViewItem item = new ListViewItem(cutter.Name);
                item.SubItems.Add(cutter.Type.ToString());
                // These numbers are formatted with the current culture.
                item.SubItems.Add(cutter.Diameter.ToString());
                item.SubItems.Add(cutter.CornerRadius.ToString());
                item.SubItems.Add(cutter.Length.ToString());
                item.Tag = cutter;
                _cutterList.Items.Add(item);
            }
        }

        private Cutter SelectedCutter
        {
            get
            {
                // MultiSelect is off, so there is at most one selection. Null means nothing is
                // selected.
                if (_cutterList.SelectedItems.Count != 1)
                {
                    return null;
                }
                return (Cutter)_cutterList.SelectedItems[0].Tag;
            }
        }

        private void _cutterList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cutter cutter = SelectedCutter;
            if (cutter == null)
            {
                return;
            }
            _nameText.Text = cutter.Name;
            // The combo holds boxed CutterType values, so the cutter's type selects the matching
            // entry. Selecting it also raises _typeCombo_SelectedIndexChanged, which enables or
            // disables the radius field.
            _typeCombo.SelectedItem = cutter.Type;
            _diameterNum.Value = (decimal)cutter.Diameter;
            _radiusNum.Value = (decimal)cutter.CornerRadius;
            _lengthNum.Value = (decimal)cutter.Length;
        }

        private CutterType SelectedType
        {
            // The cast holds because the combo holds only CutterType values and
            // InitializeComponent selects the first one.
            get { return (CutterType)_typeCombo.SelectedItem; }
        }

        /// <summary>
        /// Only a bull nose cutter takes a corner radius of its own.
        /// </summary>
        private void _typeCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A disabled field keeps its value, but SetShape ignores it unless the type is bull
            // nose.
            _radiusNum.Enabled = SelectedType == CutterType.BullNose;
        }

        /// <summary>
        /// The name becomes the tool data's name, so it must be a valid, unused RAPID name.
        /// </summary>
        private void _newButton_Click(object sender, EventArgs e)
        {
            string name = _nameText.Text.Trim();
            // The cutter and its tool data share this name, so the cutter's part will be named
            // with the geometry prefix plus this name.
            if (!RsTask.IsValidRapidName(name) || !ActiveTask.IsValidRapidNameInTaskScope(name))
            {
                MessageBox.Show(string.Format("'{0}' is not a free RAPID name in the task.", name));
                return;
            }
            Cutter cutter;
            try
            {
                // The cutter is built before any tool data is added to the task. A refused shape
                // therefore adds nothing; for example, a bull nose with diameter 10 and corner
                // radius 5 fails because 5 >= 5.
                cutter = new Cutter(name, name, SelectedType, (double)_diameterNum.Value, (double)_radiusNum.Value, (double)_lengthNum.Value);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            RsToolData toolData = new RsToolData();
            toolData.Name = name;
            toolData.RobotHold = true;
            toolData.Frame.Matrix = TcpOf((double)_lengthNum.Value);
            ActiveTask.DataDeclarations.Add(toolData);

            CutterLib.Instance.Add(cutter);
            // Each change writes the library file at once.
            CutterLib.Instance.Save();
            FillList();
        }

        private void _applyButton_Click(object sender, EventArgs e)
        {
            Cutter cutter = SelectedCutter;
            if (cutter == null)
            {
                return;
            }
            try
            {
                // SetShape throws before it assigns anything, so a refused shape leaves the
                // cutter, its length and its TCP unchanged.
                cutter.SetShape(SelectedType, (double)_diameterNum.Value, (double)_radiusNum.Value);
            }
            catch (ArgumentException ex)
            {
                MessageBox.Show(ex.Message);
                return;
            }
            cutter.Length = (double)_lengthNum.Value;
            RsToolData toolData = FindToolData(cutter.ToolDataName);
            if (toolData != null)
            {
                toolData.Frame.Matrix = TcpOf(cutter.Length);
                // The geometry is remounted only for the active tool. MountCutterGeometry replaces
                // the part mounted before, so the view follows the new shape.
                if (ActiveTask.ActiveTool == toolData)
                {
                    CutterLib.Instance.MountCutterGeometry(toolData);
                }
            }
            CutterLib.Instance.Save();
            FillList();
        }

        private void _deleteButton_Click(object sender, EventArgs e)
        {
            Cutter cutter = SelectedCutter;
            if (cutter == null)
            {
                return;
            }
            string toolDataName = cutter.ToolDataName;
            // With several subscribers, only the last handler's return value decides. With no
            // subscriber, the delete goes ahead.
            if (CheckTooldataUsing != null && CheckTooldataUsing(toolDataName))
            {
                MessageBox.Show(string.Format("The tool data '{0}' is used by a program and cannot be deleted.", toolDataName));
                return;
            }
            RsToolData toolData = FindToolData(toolDataName);
            if (toolData != null)
            {
                ActiveTask.DataDeclarations.Remove(toolData);
            }
            // The tool data goes first, then the cutter and its parts. The event is raised last,
            // with the name captured before removal.
            CutterLib.Instance.Remove(cutter);
            CutterLib.Instance.Save();
            FillList();
            if (DidDeleteCutter != null)
            {
                DidDeleteCutter(toolDataName);
            }
        }

        /// <summary>
        /// Labels sit at x 8 and inputs at x 122, with the label 3 px lower. The callers space the
        /// rows 26 px apart.
        /// </summary>
        private static void Place(Control label, Control input, string text, int y)
        {
            label.Text = text;
            label.Location = new Point(8, y + 3);
            label.Size = new Size(110, 18);
            input.Location = new Point(122, y);
            input.Size = new Size(110, 20);
        }

        /// <summary>
        /// The type handler is attached before SelectedIndex is set to 0, so the radius field
        /// starts disabled for the flat end type. Each decimal built from an int array here is the
        /// whole number it lists first, such as 10 or 200.
        /// </summary>
        private void InitializeComponent()
        {
            this._cutterList = new ListView();
            this._nameLabel = new Label();
            this._nameText = new TextBox();
            this._typeLabel = new Label();
            this._typeCombo = new ComboBox();
            this._diameterLabel = new Label();
            this._diameterNum = new NumericUpDown();
            this._radiusLabel = new Label();
            this._radiusNum = new NumericUpDown();
            this._lengthLabel = new Label();
            this._lengthNum = new NumericUpDown();
            this._newButton = new Button();
            this._applyButton = new Button();
            this._deleteButton = new Button();
            this.SuspendLayout();
            // 
            // _cutterList
            // 
            this._cutterList.FullRowSelect = true;
            this._cutterList.HideSelection = false;
            this._cutterList.Location = new Point(8, 8);
            this._cutterList.MultiSelect = false;
            this._cutterList.Size = new Size(240, 150);
            this._cutterList.View = View.Details;
            this._cutterList.Columns.Add("Cutter", 60);
            this._cutterList.Columns.Add("Type", 55);
            this._cutterList.Columns.Add("D (mm)", 40);
            this._cutterList.Columns.Add("R (mm)", 40);
            this._cutterList.Columns.Add("L (mm)", 40);
            this._cutterList.SelectedIndexChanged += new EventHandler(this._cutterList_SelectedIndexChanged);
            // 
            // fields: type; diameter, corner radius and length in mm
            // 
            Place(this._nameLabel, this._nameText, "Name", 168);
            Place(this._typeLabel, this._typeCombo, "Type", 194);
            Place(this._diameterLabel, this._diameterNum, "Diameter (mm)", 220);
            Place(this._radiusLabel, this._radiusNum, "Corner radius (mm)", 246);
            Place(this._lengthLabel, this._lengthNum, "Length (mm)", 272);
            this._typeCombo.DropDownStyle = ComboBoxStyle.DropDownList;
            this._typeCombo.Items.AddRange(new object[] { CutterType.FlatEnd, CutterType.BallEnd, CutterType.BullNose });
            this._typeCombo.SelectedIndexChanged += new EventHandler(this._typeCombo_SelectedIndexChanged);
            this._typeCombo.SelectedIndex = 0;
            this._diameterNum.DecimalPlaces = 2;
            this._diameterNum.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this._diameterNum.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this._radiusNum.DecimalPlaces = 2;
            this._radiusNum.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this._lengthNum.DecimalPlaces = 2;
            this._lengthNum.Maximum = new decimal(new int[] { 5000, 0, 0, 0 });
            this._lengthNum.Value = new decimal(new int[] { 200, 0, 0, 0 });
            // 
            // buttons
            // 
            this._newButton.Text = "New";
            this._newButton.Location = new Point(8, 302);
            this._newButton.Size = new Size(75, 23);
            this._newButton.Click += new EventHandler(this._newButton_Click);
            this._applyButton.Text = "Apply";
            this._applyButton.Location = new Point(89, 302);
            this._applyButton.Size = new Size(75, 23);
            this._applyButton.Click += new EventHandler(this._applyButton_Click);
            this._deleteButton.Text = "Delete";
            this._deleteButton.Location = new Point(170, 302);
            this._deleteButton.Size = new Size(75, 23);
            this._deleteButton.Click += new EventHandler(this._deleteButton_Click);
            // 
            // ToolBuilderCtrl
            // 
            this.Controls.Add(this._cutterList);
            this.Controls.Add(this._nameLabel);
            this.Controls.Add(this._nameText);
            this.Controls.Add(this._typeLabel);
            this.Controls.Add(this._typeCombo);
            this.Controls.Add(this._diameterLabel);
            this.Controls.Add(this._diameterNum);
            this.Controls.Add(this._radiusLabel);
            this.Controls.Add(this._radiusNum);
            this.Controls.Add(this._lengthLabel);
            this.Controls.Add(this._lengthNum);
            this.Controls.Add(this._newButton);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._deleteButton);
            this.Name = "ToolBuilderCtrl";
            this.Size = new Size(256, 336);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
