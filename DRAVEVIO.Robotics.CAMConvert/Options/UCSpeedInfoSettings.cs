/*
 * Customized speed data page: the user's own speed data, which the export and the simulation
 * program declare beside the system ones. New and Edit open FrmSpeed, Delete removes the selected
 * speed. The page works on a copy of the list; Save puts the copy into the options'
 * CustomSpeedList, so Cancel leaves the options unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    public class UCSpeedInfoSettings : UserControl, IUCContentOption
    {
        private List<Speedinfo> _speeds;

        private GroupBox _speedGroup;
        private ListView _speedList;
        private Button _newButton;
        private Button _editButton;
        private Button _deleteButton;

        public UCSpeedInfoSettings(CCOptions options)
        {
            InitializeComponent();
            _speedGroup.Text = ResManager.GetString("SpeedValue");
            _newButton.Text = ResManager.GetString("EXPORT_BUTTON_NEW");
            _editButton.Text = ResManager.GetString("EXPORT_BUTTON_EDIT");
            _deleteButton.Text = ResManager.GetString("STRING_DELETE");
            _speedList.Columns.Add(ResManager.GetString("EXPORT_SPEED_NAME"), 120);
            _speedList.Columns.Add(ResManager.GetString("EXPORT_SPEED_VALUE"), 170);

            // This is a new list that holds the same Speedinfo objects as the options' list.
            // Adding and deleting stay local until Save, so Cancel keeps the options' entries as
            // they were.
            _speeds = new List<Speedinfo>(options.CustomSpeedList);
            FillList();
        }

        /// <summary>
        /// The contents of the options' list are replaced in place, because CustomSpeedList has no
        /// setter and that same list object is handed on to the program generator.
        /// </summary>
        public void Save(CCOptions options)
        {
            options.CustomSpeedList.Clear();
            options.CustomSpeedList.AddRange(_speeds);
        }

        private void FillList()
        {
            // The list is rebuilt after each change, so row i always shows _speeds[i]. The Edit
            // and Delete handlers rely on this when they index _speeds by the selected row.
            _speedList.Items.Clear();
            foreach (Speedinfo speed in _speeds)
            {
                ListViewItem item = new ListViewItem(speed.Name);
                // Example: TCP 100, Ori 500, Leax 5000 and Reax 1000 show as [ 100 500 5000 1000
                // ].
                item.SubItems.Add(string.Format("[ {0} {1} {2} {3} ]", speed.TCP, speed.Ori, speed.Leax, speed.Reax));
                _speedList.Items.Add(item);
            }
        }

        private void _newButton_Click(object sender, EventArgs e)
        {
            // FrmSpeed gets the whole list, with null as the speed to edit. The list grows only
            // when the dialog returns OK.
            FrmSpeed frm = new FrmSpeed(_speeds, null);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                _speeds.Add(frm.GetSpeed());
                FillList();
            }
        }

        private void _editButton_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so this check fails only when no row is selected, and the click
            // is then ignored.
            if (_speedList.SelectedIndices.Count != 1)
            {
                return;
            }
            FrmSpeed frm = new FrmSpeed(_speeds, _speeds[_speedList.SelectedIndices[0]]);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                frm.GetSpeed();
                FillList();
            }
        }

        private void _deleteButton_Click(object sender, EventArgs e)
        {
            if (_speedList.SelectedIndices.Count != 1)
            {
                return;
            }
            // The entry is removed by row index, which matches _speeds because FillList keeps the
            // two in step. The options still hold the speed until Save.
            _speeds.RemoveAt(_speedList.SelectedIndices[0]);
            FillList();
        }

        private void InitializeComponent()
        {
            this._speedGroup = new GroupBox();
            this._speedList = new ListView();
            this._newButton = new Button();
            this._editButton = new Button();
            this._deleteButton = new Button();
            this._speedGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _speedGroup
            // 
            this._speedGroup.Controls.Add(this._speedList);
            this._speedGroup.Location = new Point(3, 3);
            this._speedGroup.Name = "_speedGroup";
            this._speedGroup.Size = new Size(314, 250);
            this._speedGroup.TabIndex = 0;
            this._speedGroup.TabStop = false;
            // 
            // _speedList
            // 
            this._speedList.FullRowSelect = true;
            this._speedList.HideSelection = false;
            this._speedList.Location = new Point(6, 19);
            this._speedList.MultiSelect = false;
            this._speedList.Name = "_speedList";
            this._speedList.Size = new Size(302, 225);
            this._speedList.TabIndex = 0;
            this._speedList.View = View.Details;
            // 
            // _newButton
            // 
            this._newButton.Location = new Point(80, 262);
            this._newButton.Name = "_newButton";
            this._newButton.Size = new Size(75, 23);
            this._newButton.TabIndex = 1;
            this._newButton.Click += new EventHandler(this._newButton_Click);
            // 
            // _editButton
            // 
            this._editButton.Location = new Point(161, 262);
            this._editButton.Name = "_editButton";
            this._editButton.Size = new Size(75, 23);
            this._editButton.TabIndex = 2;
            this._editButton.Click += new EventHandler(this._editButton_Click);
            // 
            // _deleteButton
            // 
            this._deleteButton.Location = new Point(242, 262);
            this._deleteButton.Name = "_deleteButton";
            this._deleteButton.Size = new Size(75, 23);
            this._deleteButton.TabIndex = 3;
            this._deleteButton.Click += new EventHandler(this._deleteButton_Click);
            // 
            // UCSpeedInfoSettings
            // 
            this.Controls.Add(this._speedGroup);
            this.Controls.Add(this._newButton);
            this.Controls.Add(this._editButton);
            this.Controls.Add(this._deleteButton);
            this.Name = "UCSpeedInfoSettings";
            this.Size = new Size(320, 300);
            this._speedGroup.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
