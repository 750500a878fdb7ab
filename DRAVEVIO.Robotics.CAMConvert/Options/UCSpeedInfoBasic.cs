/*
 * Global speed data page: a table of the speed data the export offers (name, TCP, orientation,
 * linear and rotating external axis speeds). System speeds are shown read-only; the values of the
 * others may be edited, and Save writes them back into the options' SpeedList when every value is
 * a positive number.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    public class UCSpeedInfoBasic : UserControl, IUCContentOption
    {
        private GroupBox _speedGroup;
        private DataGridView _speedGrid;

        public UCSpeedInfoBasic(CCOptions options)
        {
            InitializeComponent();
            _speedGroup.Text = ResManager.GetString("GlobalSpeedData");
            _speedGrid.Columns.Add("Name", ResManager.GetString("EXPORT_SPEED_NAME"));
            _speedGrid.Columns.Add("TCP", "TCP");
            _speedGrid.Columns.Add("Ori", "Ori");
            _speedGrid.Columns.Add("Leax", "Leax");
            _speedGrid.Columns.Add("Reax", "Reax");
            _speedGrid.Columns[0].ReadOnly = true;

            foreach (Speedinfo speed in options.SpeedList)
            {
                int row = _speedGrid.Rows.Add(speed.Name, speed.TCP, speed.Ori, speed.Leax, speed.Reax);
                _speedGrid.Rows[row].ReadOnly = speed.isSystem;
            }
        }

        /// <summary>
        /// Row i belongs to SpeedList[i]. Nothing is written when a value is not a positive
        /// number: a message names the speed and the options keep their old values.
        /// </summary>
        public void Save(CCOptions options)
        {
            List<double[]> values = new List<double[]>();
            for (int i = 0; i < options.SpeedList.Count; i++)
            {
                double[] v = new double[4];
                for (int c = 0; c < 4; c++)
                {
                    object cell = _speedGrid.Rows[i].Cells[c + 1].Value;
                    if (cell == null || !double.TryParse(cell.ToString(), out v[c]) || v[c] <= 0)
                    {
                        MessageBox.Show(ResManager.GetString("SpeedValue") + ": " + options.SpeedList[i].Name);
                        return;
                    }
                }
                values.Add(v);
            }
            for (int i = 0; i < options.SpeedList.Count; i++)
            {
                Speedinfo speed = options.SpeedList[i];
                if (speed.isSystem)
                {
                    continue;
                }
                speed.TCP = values[i][0];
                speed.Ori = values[i][1];
                speed.Leax = values[i][2];
                speed.Reax = values[i][3];
            }
        }

        private void InitializeComponent()
        {
            this._speedGroup = new GroupBox();
            this._speedGrid = new DataGridView();
            this._speedGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._speedGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _speedGroup
            // 
            this._speedGroup.Controls.Add(this._speedGrid);
            this._speedGroup.Dock = DockStyle.Fill;
            this._speedGroup.Name = "_speedGroup";
            this._speedGroup.TabIndex = 0;
            this._speedGroup.TabStop = false;
            // 
            // _speedGrid
            // 
            this._speedGrid.AllowUserToAddRows = false;
            this._speedGrid.AllowUserToDeleteRows = false;
            this._speedGrid.BackgroundColor = Color.White;
            this._speedGrid.Dock = DockStyle.Fill;
            this._speedGrid.Name = "_speedGrid";
            this._speedGrid.RowHeadersVisible = false;
            this._speedGrid.TabIndex = 0;
            // 
            // UCSpeedInfoBasic
            // 
            this.Controls.Add(this._speedGroup);
            this.Name = "UCSpeedInfoBasic";
            this.Size = new Size(320, 300);
            this._speedGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._speedGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
