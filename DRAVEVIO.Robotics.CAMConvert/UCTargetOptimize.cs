/*
 * Lets the user search for better tool orientations for the erroneous targets of the current
 * program group's robot path, then apply them. Pressing Optimize reads the targets and, if
 * enabled, collision-checks each one. It then takes the span from the first to the last erroneous
 * target, with its valid neighbours, and hands it to a TargetOptimizer configured with the z- and
 * x-axis rotation steps and ranges from the spin boxes. Error counts per kind fill the grid's
 * Before and After columns, and both paths are drawn in the preview. Confirm writes the optimized
 * targets into the simulation points, and the Optimize button doubles as Cancel while a run is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// UserControl for target optimize
    /// </summary>
    public class UCTargetOptimize : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Vertical gap in pixels between the bottom of the advanced group and the two buttons,
        /// reapplied whenever the group's height changes.
        /// </summary>
        private const int kButtonMarginTop = 3;
        /// <summary>
        /// The optimizer's own progress fills the remaining 85 percent of the bar.
        /// </summary>
        private const int kCollisionCheckPercent = 15;   // consume 15% progress for collision check

        private RobotPathPreview _preview;
        /// <summary>
        /// Targets read from the program group at the start of each Optimize run; the grid counts
        /// and the preview selection are taken from this list.
        /// </summary>
        List<RobotTarget> _selectedTargets;
        /// <summary>
        /// Contiguous slice of _selectedTargets from the first to the last erroneous target, so
        /// valid targets lying between two errors are included too.
        /// </summary>
        List<RobotTarget> _invalidTargets;
        /// <summary>
        /// Target just before the invalid slice, or null when the slice starts at index 0; passed
        /// to the optimizer as a neighbour.
        /// </summary>
        RobotTarget _previousValidTarget;
        RobotTarget _nextValidTarget;
        /// <summary>
        /// Index in _selectedTargets of the first invalid target; Confirm adds it to find the
        /// simulation point of each invalid target.
        /// </summary>
        int _invalidTargetOffset;
        /// <summary>
        /// Recreated every time the tool window is shown, so an unconfirmed result from an earlier
        /// showing is discarded.
        /// </summary>
        TargetOptimizer _pathOptimizer;
        Vector3 _viewCenter;

        /// <summary>
        /// Static and filled by the first instance; the grid row at index i always describes
        /// kErrorTypes[i], labelled with kErrorTypeNames[i].
        /// </summary>
        static MotionErrorType[] kErrorTypes;
        static string[] kErrorTypeNames;

        /// <summary>
        /// True while a run is in progress; it switches the Optimize button into a Cancel button.
        /// </summary>
        bool _isOptimizing;
        /// <summary>
        /// Set by CancelOptimization and polled between steps; it can change during a run because
        /// RefreshData pumps messages with Application.DoEvents.
        /// </summary>
        bool _optimizationCancelled;

        private IContainer components;
        private Button _previewButton;
        private Button _confirmButton;
        private Label _xAngleRangeLabel;
        private NumericUpDown _xMinNum;
        private NumericUpDown _xMaxNum;
        private Label label1;
        private NumericUpDown _xStepNum;
        private GroupBox _xGroup;
        private GroupBox _zGroup;
        private Label label2;
        private NumericUpDown _zStepNum;
        private Label label3;
        private NumericUpDown _zMaxNum;
        private NumericUpDown _zMinNum;
        private CollapsibleGroupBox _advancedGroup;
        private DataGridView _dataGrid;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private ProgressBar _progressBar;

        /// <summary>
        /// Constructor
        /// </summary>
        public UCTargetOptimize()
        {
            InitializeComponent();

            _preview = new RobotPathPreview();

            // The arrays are shared by all instances, so only the first constructor fills them;
            // both arrays must keep the same order and length.
            if (kErrorTypes == null)
            {
                kErrorTypes = new MotionErrorType[]{ 
                    MotionErrorType.OutsideReach, 
                    MotionErrorType.AxisInRange, 
                    MotionErrorType.Singularity, 
                    MotionErrorType.WristFlip, 
                    MotionErrorType.SupervisionError, 
                    MotionErrorType.Circle_Unknown, 
                    MotionErrorType.Collision
                };

                kErrorTypeNames = new string[]{ 
                    "Outside Reach", 
                    "Out of Range", 
                    "Singularity", 
                    "Wrist Flip", 
                    "Large Joint Change",
                    "Circle Uncertain",
                    "Collision"
                };
            }

            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                MotionErrorType type = kErrorTypes[i];
                _dataGrid.Rows.Add(this.CreateDataGridViewRow(type, kErrorTypeNames[i]));
                // Only the Collision row keeps an editable check box; the other kinds are always
                // checked, so their boxes are locked and greyed.
                if (type != MotionErrorType.Collision)
                {
                    _dataGrid.Rows[i].Cells[0].ReadOnly = true;
                    DataGridViewCellStyle style = new DataGridViewCellStyle();
                    style.BackColor = Color.LightGray;
                    _dataGrid.Rows[i].Cells[0].Style = style;
                }
            }

            // Collapsing changes the group's height, so the buttons are moved to sit three pixels
            // below its new bottom edge.
            _advancedGroup.Collapsed = true;
            int lastTop = _advancedGroup.Location.Y + _advancedGroup.Height + kButtonMarginTop;
            _previewButton.Location = new Point(_previewButton.Location.X, lastTop);
            _confirmButton.Location = new Point(_confirmButton.Location.X, lastTop);

            _isOptimizing = false;
        }

        /// <summary>
        /// Every row starts checked with empty Before and After cells, so collision checking is on
        /// by default.
        /// </summary>
        private object[] CreateDataGridViewRow(MotionErrorType type, string name)
        {
            return new object[] { true, name, string.Empty, string.Empty };
        }

        /// <summary>
        /// Gets the program group
        /// </summary>
        public static ProgramGroup ProgramGroup
        {
            // Static, so all instances share one program group; it must be set before the window
            // is shown, since showing the window and every run read it.
            get;
            set;
        }
        /// <summary>
        /// Gets whether the collision check if necessary
        /// </summary>
        public bool IsCollisionChecked
        {
            get 
            {
                // The cell value casts to bool because every row is created with true and only the
                // check box changes it.
                int rowIndex = RowIndexOf(MotionErrorType.Collision);
                return (bool)_dataGrid.Rows[rowIndex].Cells[0].Value;
            }
        }

        /// <summary>
        /// Gets whether the Large Joint Change check if necessary
        /// </summary>
        public bool IsLargeJointChangeChecked { get; set; }

        /// <summary>
        /// Extract RobotTarget objects from RobotInstructionNode objects
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        List<RobotTarget> GetTargets(List<RobotInstructionNode> nodes)
        {
            // Each node contributes up to two targets, Target1 then Target2, keeping path order;
            // null targets are skipped and an empty node list gives an empty list.
            List<RobotTarget> targets = new List<RobotTarget>();
            foreach (RobotInstructionNode node in nodes)
            {
                if (node.Target1 != null)
                {
                    targets.Add(node.Target1);
                }

                if (node.Target2 != null)
                {
                    targets.Add(node.Target2);
                }
            }
            return targets;
        }

        /// <summary>
        /// Compute the center based on the average of the position of the targets
        /// </summary>
        /// <param name="targets"></param>
        /// <returns></returns>
        Vector3 CalculateViewCenter(List<RobotTarget> targets)
        {
            // Sums positions in the active work object and divides by 1000 times the count, then
            // adds the work object's user-frame translation. For example, x values 100 and 300
            // give 400 / (1000 × 2) = 0.2 before the offset. Null or empty input returns the zero
            // vector without the offset.
            Vector3 center = Vector3.ZeroVector;
            double x = 0.0, y = 0.0, z = 0.0;

            if (targets != null && targets.Count > 0)
            {
                for (int i = 0; i < targets.Count; i++)
                {
                    Vector3 translation = targets[i].MatInActiveWobj.Translation;
                    x += translation.x;
                    y += translation.y;
                    z += translation.z;
                }

                center = new Vector3(x, y, z) / (1000.0 * targets.Count) 
                    + CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.WorkObject.UserFrame.Translation;
            }

            return center;
        }

        /// <summary>
        /// Check if the specified target has error
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        bool HasErrorInTarget(RobotTarget t)
        {
            // The collision flag counts as an error only while the Collision row is checked;
            // otherwise only the motion error type decides.
            if (IsCollisionChecked)
            {
                return t.Collision || t.ErrorType != MotionErrorType.NoError;
            }
            return t.ErrorType != MotionErrorType.NoError;
        }

        /// <summary>
        /// Group a collection of targets by their error types and store the counts in a dictionary
        /// </summary>
        /// <param name="targets"></param>
        /// <returns></returns>
        Dictionary<MotionErrorType, int> GroupByErrorType(List<RobotTarget> targets)
        {
            // All seven kinds are seeded with zero so the grid can read every key even when
            // nothing fails.
            Dictionary<MotionErrorType, int> kindCountDict = new Dictionary<MotionErrorType, int>();
            kindCountDict.Add(MotionErrorType.OutsideReach, 0);
            kindCountDict.Add(MotionErrorType.AxisInRange, 0);
            kindCountDict.Add(MotionErrorType.Singularity, 0);
            kindCountDict.Add(MotionErrorType.WristFlip, 0);
            kindCountDict.Add(MotionErrorType.SupervisionError, 0);
            kindCountDict.Add(MotionErrorType.Circle_Unknown, 0);
            kindCountDict.Add(MotionErrorType.Collision, 0);

            if (targets != null)
            {
                foreach (RobotTarget target in targets)
                {
                    // Collision is tested first, so a target that collides and also has a motion
                    // error is counted once, under Collision. The flag is counted whether or not
                    // checking is enabled, so it reflects the last check made on that target. Any
                    // other error type must be one of the seeded keys, since incrementing an
                    // absent key throws KeyNotFoundException.
                    if (target.Collision)
                    {
                        kindCountDict[MotionErrorType.Collision]++;
                    }
                    else if (target.ErrorType != MotionErrorType.NoError)
                    {
                        kindCountDict[target.ErrorType]++;
                    }
                }
            }

            return kindCountDict;
        }

        /// <summary>
        /// Refresh valid/invalid targets list, and update the statistics
        /// </summary>
        private void RefreshData()
        {
            // Reset so that results from a previous run do not carry over when no target is
            // invalid.
            _previousValidTarget = null;
            _nextValidTarget = null;
            _invalidTargets = new List<RobotTarget>();

            // Check the collision at first if necessary
            if (IsCollisionChecked)
            {
                for (int i = 0; i < _selectedTargets.Count; i++)
                {
                    if (_optimizationCancelled)
                    {
                        break;
                    }
                    // Processes pending window messages between targets so that a Cancel click and
                    // progress updates get through during this loop on the UI thread.
                    Application.DoEvents();
                    RobotTarget t = _selectedTargets[i];
                    t.Collision = _pathOptimizer.CheckCollision(t);

                    // Integer arithmetic: with 4 targets the bar reads 3, 7, 11 and 15 after each
                    // check.
                    ReportProgress(kCollisionCheckPercent * (i + 1) / _selectedTargets.Count);
                }
            }

            // A cancelled collision pass leaves the invalid list empty and both neighbours null.
            if (_optimizationCancelled)
            {
                return;
            }

            // Find the invalid targets
            int firstErrorIndex = _selectedTargets.FindIndex(
              delegate(RobotTarget t)
              {
                  return HasErrorInTarget(t);
              });

            int lastErrorIndex = _selectedTargets.FindLastIndex(
                delegate(RobotTarget t)
                {
                    return HasErrorInTarget(t);
                });

            // Both indexes are -1 when nothing fails, leaving _invalidTargets empty. For example,
            // errors at indexes 2 and 5 of 8 targets give a slice of indexes 2 to 5, offset 2,
            // previous target 1 and next target 6.
            if (firstErrorIndex >= 0 && lastErrorIndex >= 0)
            {
                _invalidTargetOffset = firstErrorIndex;
                for (int i = firstErrorIndex; i <= lastErrorIndex; i++)
                {
                    _invalidTargets.Add(_selectedTargets[i]);
                }

                GetTargets(ProgramGroup.GetRobotPath());

                if (firstErrorIndex > 0)
                {
                    _previousValidTarget = _selectedTargets[firstErrorIndex - 1];
                }
                else
                {
                    _previousValidTarget = null;
                }

                // The next neighbour is null when the slice reaches the last target.
                if (lastErrorIndex < _selectedTargets.Count - 1)
                {
                    _nextValidTarget = _selectedTargets[lastErrorIndex + 1];
                }
                else
                {
                    _nextValidTarget = null;
                }

                // The view is centred on all selected targets, not only on the invalid slice.
                _viewCenter = CalculateViewCenter(_selectedTargets);
            }
        }

        /// <summary>
        /// report progress on the progress bar
        /// </summary>
        /// <param name="progressPercentage"></param>
        private void ReportProgress(int progressPercentage)
        {
            _progressBar.Value = progressPercentage;
        }

        /// <summary>
        /// Event handler for optimize progress
        /// </summary>
        /// <param name="progress"></param>
        private void _optimizer_ReportProgress(int progress)
        {
            // Maps the optimizer's progress count onto 15..100. With 20 invalid targets and
            // progress 10, this gives 15 + 850 / 20 = 57 in integer arithmetic. It is registered
            // only for Optimize, which runs only when the invalid list is non-empty.
            ReportProgress(kCollisionCheckPercent + 85 * progress / _invalidTargets.Count);
        }

        private void HideProgressBar(object sender, EventArgs args)
        {
            // Stops the timer started at the end of a run before hiding the bar, so it fires only
            // once.
            Timer timer = sender as Timer;
            timer.Stop();
            _progressBar.Visible = false;
        }

        private void CancelOptimization()
        {
            // The button stays disabled until the running pass notices the flags and re-enables
            // it; the optimizer has its own flag, which it reads separately from
            // _optimizationCancelled.
            _previewButton.Enabled = false;
            _pathOptimizer.Cancelled = true;
            _optimizationCancelled = true;
        }

        /// <summary>
        /// The click event handler of _previewButton button
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event paramter</param>
        private void _previewButton_Click(object sender, EventArgs e)
        {
            // A second click reaches this handler during the DoEvents calls of a running pass and
            // takes the cancel branch.
            if (!_isOptimizing)
            {
                _previewButton.Text = "Cancel";
                _isOptimizing = true;
                _optimizationCancelled = false;

                // Clear statistics
                for (int i = 0; i < kErrorTypes.Length; i++)
                {
                    DataGridViewRow row = _dataGrid.Rows[i];
                    row.Cells[2].Value = string.Empty;
                    row.Cells[3].Value = string.Empty;
                }

                // Settings are copied at the start of each run, so changing the spin boxes mid-run
                // does not affect it.
                _pathOptimizer.CollisionCheck = this.IsCollisionChecked;
                _pathOptimizer.ZStep = (double)_zStepNum.Value;
                _pathOptimizer.ZAxisMinAngle = (double)_zMinNum.Value;
                _pathOptimizer.ZAxisMaxAngle = (double)_zMaxNum.Value;
                _pathOptimizer.XStep = (double)_xStepNum.Value;
                _pathOptimizer.XAxisMinAngle = (double)_xMinNum.Value;
                _pathOptimizer.XAxisMaxAngle = (double)_xMaxNum.Value;

                _pathOptimizer.ReportProgress = new Action<int>(_optimizer_ReportProgress);

                // Start progress
                _progressBar.Visible = true;

                // Refresh target data
                _selectedTargets = ProgramGroup.GetRobotTargets();
                if (_selectedTargets.Count > 0)
                {
                    this.RefreshData();
                }
                else
                {
                    _invalidTargets = new List<RobotTarget>();
                }

                // A cancel during the collision pass resets the button and stops here, leaving the
                // grid cleared.
                if (_optimizationCancelled)
                {
                    _progressBar.Visible = false;
                    _previewButton.Enabled = true;
                    _previewButton.Text = "Optimize";
                    _isOptimizing = false;
                    return;
                }

                // Before counts come from the full selected list after the collision pass has set
                // each target's flag.
                Dictionary<MotionErrorType, int> counter = this.GroupByErrorType(_selectedTargets);

                // Update statistics for original path
                for (int i = 0; i < kErrorTypes.Length; i++)
                {
                    _dataGrid.Rows[i].Cells[2].Value = counter[kErrorTypes[i]].ToString();
                }

                if (_invalidTargets.Count > 0)
                {
                    // Cleared first because an earlier cancel leaves the optimizer's flag set.
                    _pathOptimizer.Cancelled = false;
                    _pathOptimizer.Optimize(_invalidTargets, _previousValidTarget, _nextValidTarget);
                }

                // Update statistics for optimized path
                counter = this.GroupByErrorType(_pathOptimizer.clonedTargets);
                for (int i = 0; i < kErrorTypes.Length; i++)
                {
                    _dataGrid.Rows[i].Cells[3].Value = counter[kErrorTypes[i]].ToString();

                    // With collision checking off, the Collision row's After cell copies its
                    // Before value instead of the optimized count.
                    if (!_pathOptimizer.CollisionCheck
                        && kErrorTypes[i] == MotionErrorType.Collision)
                    {
                        _dataGrid.Rows[i].Cells[3].Value = _dataGrid.Rows[i].Cells[2].Value;
                    }
                }

                // Clear the original path, draw the optimized path
                _preview.Clear();
                // The whole path is redrawn, then the original and optimized targets are overlaid
                // with the arguments 1.0 and 2.0.
                _preview.Draw(ProgramGroup.GetRobotPath());
                _preview.DrawSelection(_selectedTargets, 1.0);
                _preview.DrawSelection(_pathOptimizer.clonedTargets, 2.0);

                _preview.Attach();
                _preview.TranslateViewCenter(_viewCenter, 10.0f);

                if (_optimizationCancelled)
                {
                    _progressBar.Visible = false;
                    _previewButton.Enabled = true;
                }
                else
                {
                    // Stop progress
                    ReportProgress(100);
                    // After a complete run the bar stays full for one second before
                    // HideProgressBar hides it; a cancelled run hides it at once.
                    Timer timer = new Timer();
                    timer.Interval = 1000; //second
                    timer.Tick += new EventHandler(HideProgressBar);
                    timer.Start();
                }

                _previewButton.Text = "Optimize";
                _isOptimizing = false;
                // Confirm is enabled only when there was something to optimize.
                if (_invalidTargets.Count > 0)
                {
                    _confirmButton.Enabled = true;
                }
            }
            else
            {
                CancelOptimization();
            }
        }

        /// <summary>
        /// The click event handler of _confirmButton button
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event paramter</param>
        private void _confirmButton_Click(object sender, EventArgs e)
        {
            // clonedTargets is cleared after each confirm below, so applying again needs a fresh
            // Optimize run.
            if (_pathOptimizer.clonedTargets == null)
            {
                MessageBox.Show("Please optimize first!");
                return;
            }

            DialogResult result = MessageBox.Show("The robot path will be different from the tool path after optimization, Press Yes to continue?",
                                 "Optimization", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.No)
            {
                return;
            }

            // Applies the optimizer's result to the invalid targets; the loop then copies their
            // joints and error types into the matching simulation points.
            _pathOptimizer.UpdateTargets(_invalidTargets);

            List<EditPoint> showingPoints = ProgramGroup.Sim.Simulate.QuickSimulator.Data.ShowPoints;
            for (int i = 0; i < _invalidTargets.Count; i++)
            {
                RobotTarget rtarget = _invalidTargets[i];
                // Relies on ShowPoints being in the same order as _selectedTargets, so offset plus
                // i picks the point of the i-th invalid target.
                EditPoint point = showingPoints[_invalidTargetOffset + i];

                SimulationClient.UpdataEditpoint(ProgramGroup.Operationlist[rtarget.OperationIndex].theOperationData, point, rtarget);
                // The point's error is recomputed from its instruction type, and NotSupport is
                // reported as no error.
                point.mError = SimOperationData.initErrorType(point.Intype);

                if (point.mError == ErrorType.NotSupport) {
                    point.mError = ErrorType.NoError;
                }

                point.OpPoint.CurrMatrix = point.MatInWobj0;
                point.OpPoint.Joints = rtarget.DoubleJoints();
                point.OpPoint.ErrorType = rtarget.ErrorType;
                ProgramGroup.Sim.ProcessBar.UpdatePoint(point);
                
            }

            // Clearing the result and disabling the button prevents a second Confirm of the same
            // run.
            _pathOptimizer.clonedTargets = null;
            _confirmButton.Enabled = false;

            // The path editor is refreshed only when active; the program group's preview is always
            // refreshed.
            if (ProgramGroup.Parent.PathEdit.Active)
            {
                ProgramGroup.Parent.PathEdit.Update();
            }
            ProgramGroup.UpdatePreview();

            // The selected targets now hold the applied values, so the recount goes into Before
            // and After is cleared.
            Dictionary<MotionErrorType, int> counter = this.GroupByErrorType(_selectedTargets);
            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                _dataGrid.Rows[i].Cells[2].Value = counter[kErrorTypes[i]].ToString();
                _dataGrid.Rows[i].Cells[3].Value = string.Empty;
            }
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // Hiding the window cancels any run in progress and removes the preview graphics.
            if (_isOptimizing)
            {
                CancelOptimization();
            }
            _preview.Clear();
        }

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            // A new optimizer for each showing drops any unconfirmed result, so Confirm starts
            // disabled to match.
            _pathOptimizer = new TargetOptimizer(ProgramGroup);
            _pathOptimizer.CollisionCheck = this.IsCollisionChecked;

            // The view is centred on every target of the path, taken from both targets of each
            // instruction node.
            List<RobotInstructionNode> nodes = ProgramGroup.GetRobotPath();
            List<RobotTarget> targets = GetTargets(nodes);

            _viewCenter = CalculateViewCenter(targets);

            _preview.Clear();
            _preview.Draw(nodes);
            _preview.DrawSelection(_selectedTargets, 1.0);
            _preview.Attach();
            _preview.TranslateViewCenter(_viewCenter, 10.0f);
            _confirmButton.Enabled = false;
        }

        /// <summary>
        /// Get the index on kErrorTypes array
        /// </summary>
        /// <param name="errType"></param>
        /// <returns></returns>
        int RowIndexOf(MotionErrorType errType)
        {
            // Scans kErrorTypes for the Collision entry and returns its index, or 0 when none
            // matches; with the array built in the constructor this is 6.
            int rowIndex = 0;
            for (int i = 0; i < kErrorTypes.Length; i++)
            {
                if (kErrorTypes[i] == MotionErrorType.Collision)
                {
                    rowIndex = i;
                    break;
                }
            }
            return rowIndex;
        }

        private void _dataGrid_Leave(object sender, EventArgs e)
        {
            // Removes the row highlight once focus leaves the grid.
            _dataGrid.ClearSelection();
        }


        /// <summary>
        /// Runs after each collapse or expand and repeats the constructor's button placement.
        /// </summary>
        private void _advancedGroup_CollapseChanged(CollapsibleGroupBox sender, bool bCollapsed)
        {
            int lastTop = _advancedGroup.Location.Y + _advancedGroup.Height + kButtonMarginTop;
            _previewButton.Location = new Point(_previewButton.Location.X, lastTop);
            _confirmButton.Location = new Point(_confirmButton.Location.X, lastTop);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container when present, then lets the base class dispose the
            // child controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a grid with check box, name, Before and After columns, plus the spin boxes. Both
        /// steps default to 5 degrees, z defaults to -180..180 and x to -20..20, and every bound is
        /// limited to ±180. Confirm starts disabled and the progress bar hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this._previewButton = new Button();
            this._confirmButton = new Button();
            this._zGroup = new GroupBox();
            this.label2 = new Label();
            this._zStepNum = new NumericUpDown();
            this.label3 = new Label();
            this._zMaxNum = new NumericUpDown();
            this._zMinNum = new NumericUpDown();
            this._xGroup = new GroupBox();
            this.label1 = new Label();
            this._xStepNum = new NumericUpDown();
            this._xAngleRangeLabel = new Label();
            this._xMaxNum = new NumericUpDown();
            this._xMinNum = new NumericUpDown();
            this._advancedGroup = new CollapsibleGroupBox();
            this._dataGrid = new DataGridView();
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.Column2 = new DataGridViewTextBoxColumn();
            this.Column3 = new DataGridViewTextBoxColumn();
            this.Column4 = new DataGridViewTextBoxColumn();
            this._progressBar = new ProgressBar();
            this._zGroup.SuspendLayout();
            ((ISupportInitialize)(this._zStepNum)).BeginInit();
            ((ISupportInitialize)(this._zMaxNum)).BeginInit();
            ((ISupportInitialize)(this._zMinNum)).BeginInit();
            this._xGroup.SuspendLayout();
            ((ISupportInitialize)(this._xStepNum)).BeginInit();
            ((ISupportInitialize)(this._xMaxNum)).BeginInit();
            ((ISupportInitialize)(this._xMinNum)).BeginInit();
            this._advancedGroup.SuspendLayout();
            ((ISupportInitialize)(this._dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _previewButton
            // 
            this._previewButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._previewButton.Location = new Point(128, 338);
            this._previewButton.Name = "_previewButton";
            this._previewButton.Size = new Size(75, 23);
            this._previewButton.TabIndex = 0;
            this._previewButton.Text = "Optimize";
            this._previewButton.UseVisualStyleBackColor = true;
            this._previewButton.Click += new EventHandler(this._previewButton_Click);
            // 
            // _confirmButton
            // 
            this._confirmButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._confirmButton.Enabled = false;
            this._confirmButton.Location = new Point(209, 338);
            this._confirmButton.Name = "_confirmButton";
            this._confirmButton.Size = new Size(75, 23);
            this._confirmButton.TabIndex = 1;
            this._confirmButton.Text = "Confirm";
            this._confirmButton.UseVisualStyleBackColor = true;
            this._confirmButton.Click += new EventHandler(this._confirmButton_Click);
            // 
            // _zGroup
            // 
            this._zGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._zGroup.Controls.Add(this.label2);
            this._zGroup.Controls.Add(this._zStepNum);
            this._zGroup.Controls.Add(this.label3);
            this._zGroup.Controls.Add(this._zMaxNum);
            this._zGroup.Controls.Add(this._zMinNum);
            this._zGroup.Location = new Point(7, 13);
            this._zGroup.Name = "_zGroup";
            this._zGroup.Size = new Size(267, 65);
            this._zGroup.TabIndex = 10;
            this._zGroup.TabStop = false;
            this._zGroup.Text = "z-axis rotation param";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(6, 20);
            this.label2.Name = "label2";
            this.label2.Size = new Size(54, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "step (deg)";
            // 
            // _zStepNum
            // 
            this._zStepNum.Location = new Point(116, 16);
            this._zStepNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._zStepNum.Name = "_zStepNum";
            this._zStepNum.Size = new Size(56, 20);
            this._zStepNum.TabIndex = 7;
            this._zStepNum.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(6, 41);
            this.label3.Name = "label3";
            this.label3.Size = new Size(90, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "angle range (deg)";
            // 
            // _zMaxNum
            // 
            this._zMaxNum.Location = new Point(182, 39);
            this._zMaxNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._zMaxNum.Minimum = new decimal(new int[] { 180, 0, 0, int.MinValue });
            this._zMaxNum.Name = "_zMaxNum";
            this._zMaxNum.Size = new Size(56, 20);
            this._zMaxNum.TabIndex = 4;
            this._zMaxNum.Value = new decimal(new int[] { 180, 0, 0, 0 });
            // 
            // _zMinNum
            // 
            this._zMinNum.Location = new Point(116, 39);
            this._zMinNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._zMinNum.Minimum = new decimal(new int[] { 180, 0, 0, int.MinValue });
            this._zMinNum.Name = "_zMinNum";
            this._zMinNum.Size = new Size(56, 20);
            this._zMinNum.TabIndex = 4;
            this._zMinNum.Value = new decimal(new int[] { 180, 0, 0, int.MinValue });
            // 
            // _xGroup
            // 
            this._xGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._xGroup.Controls.Add(this.label1);
            this._xGroup.Controls.Add(this._xStepNum);
            this._xGroup.Controls.Add(this._xAngleRangeLabel);
            this._xGroup.Controls.Add(this._xMaxNum);
            this._xGroup.Controls.Add(this._xMinNum);
            this._xGroup.Location = new Point(7, 77);
            this._xGroup.Name = "_xGroup";
            this._xGroup.Size = new Size(267, 65);
            this._xGroup.TabIndex = 9;
            this._xGroup.TabStop = false;
            this._xGroup.Text = "x-axis rotation param";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(6, 19);
            this.label1.Name = "label1";
            this.label1.Size = new Size(54, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "step (deg)";
            // 
            // _xStepNum
            // 
            this._xStepNum.Location = new Point(116, 15);
            this._xStepNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._xStepNum.Name = "_xStepNum";
            this._xStepNum.Size = new Size(56, 20);
            this._xStepNum.TabIndex = 7;
            this._xStepNum.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // _xAngleRangeLabel
            // 
            this._xAngleRangeLabel.AutoSize = true;
            this._xAngleRangeLabel.Location = new Point(6, 40);
            this._xAngleRangeLabel.Name = "_xAngleRangeLabel";
            this._xAngleRangeLabel.Size = new Size(90, 13);
            this._xAngleRangeLabel.TabIndex = 5;
            this._xAngleRangeLabel.Text = "angle range (deg)";
            // 
            // _xMaxNum
            // 
            this._xMaxNum.Location = new Point(182, 38);
            this._xMaxNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._xMaxNum.Minimum = new decimal(new int[] { 180, 0, 0, int.MinValue });
            this._xMaxNum.Name = "_xMaxNum";
            this._xMaxNum.Size = new Size(56, 20);
            this._xMaxNum.TabIndex = 4;
            this._xMaxNum.Value = new decimal(new int[] { 20, 0, 0, 0 });
            // 
            // _xMinNum
            // 
            this._xMinNum.Location = new Point(116, 38);
            this._xMinNum.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this._xMinNum.Minimum = new decimal(new int[] { 180, 0, 0, int.MinValue });
            this._xMinNum.Name = "_xMinNum";
            this._xMinNum.Size = new Size(56, 20);
            this._xMinNum.TabIndex = 4;
            this._xMinNum.Value = new decimal(new int[] { 20, 0, 0, int.MinValue });
            // 
            // _advancedGroup
            // 
            this._advancedGroup.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._advancedGroup.Collapsed = false;
            this._advancedGroup.CollapseHeight = 22;
            this._advancedGroup.Controls.Add(this._xGroup);
            this._advancedGroup.Controls.Add(this._zGroup);
            this._advancedGroup.Location = new Point(4, 187);
            this._advancedGroup.Name = "_advancedGroup";
            this._advancedGroup.Size = new Size(280, 148);
            this._advancedGroup.TabIndex = 7;
            this._advancedGroup.TabStop = false;
            this._advancedGroup.Text = "Advanced Setting";
            this._advancedGroup.CollapseChanged += new CollapsibleGroupBox.OnCollapseChanged(this._advancedGroup_CollapseChanged);
            // 
            // _dataGrid
            // 
            this._dataGrid.AllowUserToAddRows = false;
            this._dataGrid.AllowUserToDeleteRows = false;
            this._dataGrid.AllowUserToResizeRows = false;
            this._dataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this._dataGrid.BackgroundColor = Color.White;
            this._dataGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGrid.Columns.AddRange(new DataGridViewColumn[] {
                this.Column1,
                this.Column2,
                this.Column3,
                this.Column4});
            this._dataGrid.Location = new Point(3, 3);
            this._dataGrid.Name = "_dataGrid";
            this._dataGrid.RowHeadersVisible = false;
            this._dataGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._dataGrid.ShowCellErrors = false;
            this._dataGrid.ShowCellToolTips = false;
            this._dataGrid.ShowEditingIcon = false;
            this._dataGrid.ShowRowErrors = false;
            this._dataGrid.Size = new Size(281, 180);
            this._dataGrid.TabIndex = 9;
            this._dataGrid.Leave += new EventHandler(this._dataGrid_Leave);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "";
            this.Column1.Name = "Column1";
            this.Column1.Width = 30;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "ErrorType";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.HeaderText = "Before";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Width = 60;
            // 
            // Column4
            // 
            this.Column4.HeaderText = "After";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.Width = 60;
            // 
            // _progressBar
            // 
            this._progressBar.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._progressBar.Location = new Point(3, 412);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new Size(281, 23);
            this._progressBar.TabIndex = 10;
            this._progressBar.Visible = false;
            // 
            // UCTargetOptimize
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._advancedGroup);
            this.Controls.Add(this._previewButton);
            this.Controls.Add(this._confirmButton);
            this.Controls.Add(this._dataGrid);
            this.Name = "UCTargetOptimize";
            this.Size = new Size(287, 438);
            this._zGroup.ResumeLayout(false);
            this._zGroup.PerformLayout();
            ((ISupportInitialize)(this._zStepNum)).EndInit();
            ((ISupportInitialize)(this._zMaxNum)).EndInit();
            ((ISupportInitialize)(this._zMinNum)).EndInit();
            this._xGroup.ResumeLayout(false);
            this._xGroup.PerformLayout();
            ((ISupportInitialize)(this._xStepNum)).EndInit();
            ((ISupportInitialize)(this._xMaxNum)).EndInit();
            ((ISupportInitialize)(this._xMinNum)).EndInit();
            this._advancedGroup.ResumeLayout(false);
            ((ISupportInitialize)(this._dataGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
