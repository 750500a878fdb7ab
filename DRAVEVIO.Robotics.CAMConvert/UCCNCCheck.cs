/*
 * Last import page: reads the chosen CNC file with the parser the import page made, into new path
 * data (programs and operations), showing the parser's progress. It then shows an overview (read
 * or failed; programs, operations and points; errors and warnings) and, line by line, the errors
 * and warnings the parser reported, and draws the tool path in the station. GetImportDate returns
 * the path data for the robot group. The station button hides the import dialog so the tool path
 * can be looked at in the graphics, until the message box is closed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Implements ICNCCodeParser so the shared parser can report progress through UpdateProcessBar
    /// while ParseSingleFile runs.
    /// </summary>
    public class UCCNCCheck : UserControl, ICNCCodeParser
    {
        /// <summary>
        /// Replaced by a new instance on every InitPageCheck, so callers of GetImportDate should
        /// fetch it again after each check rather than keep an older reference.
        /// </summary>
        private RobotGroupData _data = new RobotGroupData();
        /// <summary>
        /// Filled only by the parser's callbacks during ParseSingleFile; both lists are emptied at
        /// the start of each check so counts never carry over between runs.
        /// </summary>
        private List<string> _errors = new List<string>();
        private List<string> _warnings = new List<string>();

        /// <summary>
        /// Raised with false to hide the import dialog and with true to show it again.
        /// </summary>
        public event Action<bool> UpdateImportDialogVis;

        private Label _overviewLabel;
        private TextBox _overviewText;
        private Label _detailLabel;
        private TextBox _detailText;
        private ProgressBar _progressBar;
        private Button _viewButton;

        public UCCNCCheck()
        {
            InitializeComponent();
            _overviewLabel.Text = ResManager.GetString("IMPORT_CHECK_OVERVIEW");
            _detailLabel.Text = ResManager.GetString("IMPORT_CHECK_DETAILED");
            _viewButton.Text = ResManager.GetString("BTN_SHOWTOOLPATH_CAP");
        }

        /// <summary>
        /// Clamps the reported position into the bar's range: with the default 0 to 100, a value of
        /// 150 shows 100 and -5 shows 0, instead of the out-of-range exception ProgressBar would
        /// throw.
        /// </summary>
        public void UpdateProcessBar(int curPos)
        {
            _progressBar.Value = System.Math.Max(_progressBar.Minimum, System.Math.Min(_progressBar.Maximum, curPos));
            _progressBar.Refresh();
        }

        /// <summary>
        /// Before any check this is the empty RobotGroupData from the field initializer.
        /// </summary>
        public RobotGroupData GetImportDate()
        {
            return _data;
        }

        private void AddError(int lineNo, List<string> texts)
        {
            foreach (string text in texts)
            {
                _errors.Add(string.Format("{0} {1}: {2}", ResManager.GetString("IMPORT_CHECK_LINE"), lineNo, text));
            }
        }

        private void AddWarning(int lineNo, List<string> texts)
        {
            foreach (string text in texts)
            {
                _warnings.Add(string.Format("{0} {1}: {2}", ResManager.GetString("IMPORT_CHECK_LINE"), lineNo, text));
            }
        }

        /// <summary>
        /// Parses the file now; every arrival at the page reads it again.
        /// </summary>
        public void InitPageCheck()
        {
            _data = new RobotGroupData();
            _errors.Clear();
            _warnings.Clear();
            _progressBar.Value = 0;

            CNCCodeParser parser = CAMConvertHandlers.Instance.Parser;
            // The handlers must be set before ParseSingleFile, because the parser calls them while
            // it reads the file.
            parser.CurrentAddErrorTextHandler = new AddErrorTextHandler(AddError);
            parser.CurrentAddWarningTextHandler = new AddWarningTextHandler(AddWarning);
            bool ok = parser.ParseSingleFile(UICAMConverterSettings.Instance.FilePathName, _data);
            // The bar is forced to its maximum after parsing, whatever position the parser last
            // reported.
            UpdateProcessBar(_progressBar.Maximum);

            int operations = 0;
            int points = 0;
            // Operations are summed from each program's Count and points from its PointCount.
            foreach (ProgramGroupData program in _data.PathCollectionList)
            {
                operations += program.Count;
                points += program.PointCount;
            }
            // A parse that reports success but yields no points is shown as failed; true with zero
            // points becomes false.
            ok = ok && points > 0;

            string nl = Environment.NewLine;
            _overviewText.Text = ResManager.GetString("IMPORT_CHECK_RESULT") + ": "
                + ResManager.GetString(ok ? "IMPORT_CHECK_SUCCESSFULLY" : "IMPORT_CHECK_FAIL") + nl
                + ResManager.GetString("TREENODE_PROGRAMGROUP") + ": " + _data.PathCount + nl
                + ResManager.GetString("TREENODE_OPERATION") + ": " + operations + nl
                + ResManager.GetString("TXT_POINTS") + ": " + points + nl
                + ResManager.GetString("IMPORT_CHECK_ERROR") + ": " + _errors.Count + nl
                + ResManager.GetString("IMPORT_CHECK_WARNING") + ": " + _warnings.Count;

            // Errors are listed before warnings, and each entry gets its kind's label in front of
            // the line prefix added earlier.
            List<string> details = new List<string>();
            foreach (string error in _errors)
            {
                details.Add(ResManager.GetString("IMPORT_CHECK_ERROR") + " " + error);
            }
            foreach (string warning in _warnings)
            {
                details.Add(ResManager.GetString("IMPORT_CHECK_WARNING") + " " + warning);
            }
            _detailText.Lines = details.ToArray();

            List<TargetInfo> toolPath = _data.ToolPath;
            // Nothing is drawn when the parse produced no targets, so a failed file leaves the
            // graphics as they were.
            if (toolPath.Count > 0)
            {
                GraphicDraw.Instance.UpdataList(toolPath);
                GraphicDraw.Instance.DrawPointCloud(toolPath);
                GraphicDraw.Instance.SetProperViewForTargetSettings();
            }
        }

        /// <summary>
        /// MessageBox.Show blocks until closed, so the dialog stays hidden for exactly that time;
        /// with no subscriber only the message box appears.
        /// </summary>
        private void _viewButton_Click(object sender, EventArgs e)
        {
            if (UpdateImportDialogVis != null)
            {
                UpdateImportDialogVis(false);
            }
            MessageBox.Show(ResManager.GetString("IMPORT_TITLE"));
            if (UpdateImportDialogVis != null)
            {
                UpdateImportDialogVis(true);
            }
        }

        private void InitializeComponent()
        {
            this._overviewLabel = new Label();
            this._overviewText = new TextBox();
            this._detailLabel = new Label();
            this._detailText = new TextBox();
            this._progressBar = new ProgressBar();
            this._viewButton = new Button();
            this.SuspendLayout();
            // 
            // _overviewLabel, _overviewText
            // 
            this._overviewLabel.Location = new Point(6, 6);
            this._overviewLabel.Size = new Size(300, 16);
            this._overviewText.Location = new Point(6, 24);
            this._overviewText.Multiline = true;
            this._overviewText.ReadOnly = true;
            this._overviewText.Size = new Size(426, 96);
            // 
            // _detailLabel, _detailText
            // 
            this._detailLabel.Location = new Point(6, 126);
            this._detailLabel.Size = new Size(300, 16);
            this._detailText.Location = new Point(6, 144);
            this._detailText.Multiline = true;
            this._detailText.ReadOnly = true;
            this._detailText.ScrollBars = ScrollBars.Both;
            this._detailText.WordWrap = false;
            this._detailText.Size = new Size(426, 100);
            // 
            // _progressBar
            // 
            this._progressBar.Location = new Point(6, 252);
            this._progressBar.Size = new Size(300, 20);
            // 
            // _viewButton
            // 
            this._viewButton.Location = new Point(312, 250);
            this._viewButton.Size = new Size(120, 23);
            this._viewButton.Click += new EventHandler(this._viewButton_Click);
            // 
            // UCCNCCheck
            // 
            this.Controls.Add(this._overviewLabel);
            this.Controls.Add(this._overviewText);
            this.Controls.Add(this._detailLabel);
            this.Controls.Add(this._detailText);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._viewButton);
            this.Name = "UCCNCCheck";
            this.Size = new Size(438, 283);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
