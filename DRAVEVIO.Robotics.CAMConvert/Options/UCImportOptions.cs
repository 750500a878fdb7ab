/*
 * Import options page showing the merge switch, the minimum target count and the G43 tool height
 * compensation table from a CCOptions object. Save writes the merge settings back only when they
 * pass validation. Table edits are validated row by row and written straight into the options'
 * ToolHeightCompList, so they take effect without Save. Grid row i and list item i refer to the
 * same entry, which the duplicate check and the update path rely on.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    public partial class UCImportOptions : UserControl, IUCContentOption
    {
        #region private fields
        private CCOptions _options;
        #endregion

        #region contructor
        public UCImportOptions(CCOptions options)
        {
            InitializeComponent();

            _mergeGroup.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.MergeGroupTitle;
            _mergeCheck.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.MergeCheckLabel;
            _minTargetCountLabel.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.MergeTargetNumberLimit;
            _thcGroup.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.ToolHeightCompGroupTitle;

            _options = options;
            _mergeCheck.Checked = _options.MergeOperationEnabled;
            _minTargetCountText.Text = _options.MinPoints.ToString();
            InitToolHeightCompensation();
        }
        #endregion

        #region public functions
        /// <summary>
        /// Checks the count only while merging is on; on a rejected value it shows a message and
        /// returns before changing either option.
        /// </summary>
        public void Save(CCOptions options)
        {
            int minTargetCount = 0;
            if (_mergeCheck.Checked)
            {
                if (!int.TryParse(_minTargetCountText.Text, out minTargetCount))
                {
                    MessageBox.Show(ResManager.GetString("TXT_WARNING_MIN_POINT_ERROR"));
                    return;
                }
                // Counts below 100 are refused: 50 is rejected, 150 is stored.
                if (minTargetCount < 100)
                {
                    MessageBox.Show(ResManager.GetString("TXT_WARNING_MIN_POINT_INVALID"));
                    return;
                }
                options.MinPoints = minTargetCount;
            }
            // With merging off, MinPoints keeps its previous value and only the flag is written.
            options.MergeOperationEnabled = _mergeCheck.Checked;
        }
        #endregion


        #region private functions
        private void InitToolHeightCompensation()
        {
            foreach (ToolHeightCompItem item in _options.ToolHeightCompList)
            {
                object[] itemData = new object[3];
                // Tool numbers are shown as plain numbers, so number 3 appears as 3.
                itemData[0] = item.Number;
                itemData[1] = item.Value;
                itemData[2] = item.Comment;
                _thcDataGrid.Rows.Add(itemData);
            }
        }

        /// <summary>
        /// True when another list entry, skipping the row being edited, already uses the number;
        /// with numbers [1, 2], setting row 1 to 1 matches index 0.
        /// </summary>
        private bool HasDuplicatedToolNumber(int rowIndex, int number)
        {
            for (int i = 0; i < _options.ToolHeightCompList.Count; i++)
            {
                if ((i != rowIndex) && (_options.ToolHeightCompList[i].Number == number))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// False for an empty cell, non-numeric text or a negative number; 0 and 2.5 pass.
        /// </summary>
        private bool IsCellValueGEZero(DataGridViewCell cell)
        {
            double value = 0;
            return ((cell.Value != null)
                && double.TryParse(cell.Value.ToString(), out value)
                && value >= 0);
        }
        #endregion


        #region private events

        private void _thcDataGrid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            DataGridViewRow dataRow = _thcDataGrid.Rows[e.RowIndex];
            string errorMessage = null;
            int number;
            // Rows the user has not changed are left alone.
            if (!_thcDataGrid.IsCurrentRowDirty)
                return;

            if (!IsCellValueGEZero(dataRow.Cells[0]) || !int.TryParse(dataRow.Cells[0].Value.ToString(), out number))
            {
                errorMessage = "Invalid tool number";
            }
            else if (HasDuplicatedToolNumber(e.RowIndex, number))
            {
                errorMessage = "Duplicated tool number";
            }
            else if (!IsCellValueGEZero(dataRow.Cells[1]))
            {
                errorMessage = "Invalid value format";
            }
            if (errorMessage != null)
            {
                MessageBox.Show(errorMessage);
                // Cancelling keeps the user in the row until the entry is corrected.
                e.Cancel = true;
                return;
            }

            //save
            ToolHeightCompItem item = null;
            // A row index inside the list updates that entry; a new row's index equals Count (3
            // with three items) and appends.
            if (e.RowIndex < _options.ToolHeightCompList.Count)
            {
                //update
                item = _options.ToolHeightCompList[e.RowIndex];
                item.SetData(dataRow);
            }
            else
            {
                //new add
                item = new ToolHeightCompItem();
                item.SetData(dataRow);
                _options.ToolHeightCompList.Add(item);
            }
        }
        #endregion
    }
}
