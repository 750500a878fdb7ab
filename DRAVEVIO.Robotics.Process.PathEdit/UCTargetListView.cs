/*
 * Shows the robot path of one operation in a program group as a grid with one row per instruction
 * node. Each row has a colored status icon, the name, the motion type and the speed, and the name
 * cell's tooltip lists each target's joint values. Update takes the program group and picks the
 * operation; the combo box handler then reads settings and lock state from Listener and calls
 * UpdateInstructionList, which fills the grid on a BackgroundWorker in batches and restarts the
 * load if a new one is requested part way. Grid rows and the selected operation's RobotPath are
 * kept index-for-index in step, so copy, delete, convert and rename change both together.
 * Selection changes flow out to Listener, the path player and the speed panel, and player steps
 * flow back into the grid selection.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary>
    /// Cell values format of data grid view:
    ///  2-Col
    ///  0-Image
    ///  1-Name
    ///  2-Action
    ///  3-Speed
    /// </summary>
    public class UCTargetListView : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Size of each generated status bitmap; CreateImageWithColor centers the smaller color
        /// block inside it.
        /// </summary>
        private const int ICON_WIDTH = 20, ICON_HEIGHT = 20;
        /// <summary>
        /// Size of the filled square drawn in the middle of each status bitmap, so a 20x20 icon
        /// leaves a 5-pixel margin on every side.
        /// </summary>
        private const int COLOR_BLOCK_WIDTH = 10, COLOR_BLOCK_HEIGHT = 10;

        /// <summary>
        /// Public identifier for this view; it is not read anywhere in this class.
        /// </summary>
        public const string ID = "OperationInstructions";
        /// <summary>
        /// Texts that getActionName puts in the Motion column, one per MoveType, with
        /// ACTION_UNKNOWN for any other value.
        /// </summary>
        public const string ACTION_JOINT_MOVE = "Joint Move";
        public const string ACTION_LINEAR_MOVE = "Linear Move";
        public const string ACTION_CIRCULAR_MOVE = "Circular Move";
        public const string ACTION_UNKNOWN = "Unknown";

        /// <summary>
        /// Tells whether the view was opened for a whole program group or for a single operation;
        /// Update sets it only when its changeComboBox argument is true.
        /// </summary>
        public enum ActionObjectType
        {
            None,
            ProgramGroup,
            Operation
        }

        /// <summary>
        /// Order must match the colors array built in the constructor, because GetImage indexes
        /// _imageList with the cast value of this enum.
        /// </summary>
        private enum StatusColorIndex
        {
            Green,
            Yellow,
            Red,
            Blue,
            Black,
        }

        /// <summary>
        /// Index of the operation shown; the combo box handler copies SelectedIndex into it, and
        /// UpdateListViewItem and the right-click handler read RobotPath through it.
        /// </summary>
        public int OperationIndex { get; set; }

        /// <summary>
        /// Operation chosen by the last Update call, falling back to the first operation when the
        /// requested one is not in the group.
        /// </summary>
        public DRAVEVIO.Robotics.Process.Machining.OperationData oprData { get; set; }

        /// <summary>
        /// Receives selection, position, jump and point add/delete requests from this view and
        /// supplies each operation's name, convert settings and lock state.
        /// </summary>
        public ITargetsView Listener { get; set; }

        public ProgramGroupData PGData { get; set; } //operations in program group index 

        /// <summary>
        /// Settings of the shown operation, refreshed on every combo change;
        /// GetToolTipOfInstruction reads the tool and work object names from it.
        /// </summary>
        public PathConvertSettings ConvertSettings { get; set; }

        public ActionObjectType ActionObject { get; set; }

        private string _caption;
        /// <summary>
        /// Setting the caption also renames the hosting tool window once BeforeShowToolWindow has
        /// stored it; before that only the field changes.
        /// </summary>
        public string Caption
        {
            get
            { 
                return _caption; 
            }
            set
            {
                _caption = value;
                if (_toolWindow != null)
                    _toolWindow.Caption = _caption;
            }
        }

        public DataGridView DataGrid
        {
            get { return _dataGrid; }
        }

        /// <summary>
        /// Status icons in StatusColorIndex order, built once in the constructor and shared by
        /// every row.
        /// </summary>
        private List<Image> _imageList = new List<Image>();

        /// <summary>
        /// Returns the live RobotPath list of the operation picked in the combo box, not a copy, or
        /// null while nothing is selected.
        /// </summary>
        public List<RobotInstructionNode> CurrentInstructions
        {
            get
            {
                if (_operationComboBox.SelectedIndex >= 0)
                {
                    return PGData[_operationComboBox.SelectedIndex].RobotPath;
                }
                return null;
            }
        }

        /// <summary>
        /// Host window handed over in BeforeShowToolWindow; null until the view is first shown.
        /// </summary>
        private ToolWindow _toolWindow = null;

        /// <summary>
        /// Speed panel created by _setSpeedtoolStripMenuItem_Click; once set, every selection
        /// change pushes the selected nodes into it.
        /// </summary>
        private UCSetSpeed _ucSetSpeed = null;

        /// <summary>
        /// True while menuDelete_Click removes rows, so _dataGrid_SelectionChanged ignores the
        /// selection events that removing rows raises.
        /// </summary>
        private bool _rowsDeleting = false;

        /// <summary>
        /// Worker filling the grid; it is non-null while a load runs and is set back to null when
        /// a load finishes, or is cancelled without a restart.
        /// </summary>
        private BackgroundWorker _bgWorker = null;

        /// <summary>
        /// Set when a reload is requested while a load is running; the cancelled worker's
        /// completion handler then clears the grid and starts a fresh load.
        /// </summary>
        private bool _needsRestartBgWorker = false;

        /// <summary>
        /// Row to select once the background load finishes; the completion handler selects it if it
        /// is in range and then resets it to 0.
        /// </summary>
        private int _expectedSelectedNodeIndex = 0;

        private IContainer components;
        private ComboBox _operationComboBox;
        private ContextMenuStrip contextMenuCircular;
        private ToolStripMenuItem menuCopyAndInsert1;
        private ToolStripMenuItem _menuDelete;
        private ToolStripMenuItem setPostionToolStripMenuItem1;
        private ToolStripMenuItem target1ToolStripMenuItem;
        private ToolStripMenuItem target2ToolStripMenuItem;
        private ContextMenuStrip contextMenuLinear;
        private ToolStripMenuItem menuCopyAndInsert;
        private ToolStripMenuItem menuDelete;
        private ToolStripMenuItem setPositionToolStripMenuItem;
        private ToolStripMenuItem bothTargetsToolStripMenuItem;
        private ToolStripMenuItem insertAboveToolStripMenuItem;
        private ToolStripMenuItem insertBelowToolStripMenuItem;
        private ToolStripMenuItem insertAboveToolStripMenuItem1;
        private ToolStripMenuItem insertBelowToolStripMenuItem1;
        private UCPathPlayer _player;
        private ToolStripMenuItem _convertToolStripMenuItem;
        private ToolStripMenuItem _jumpHomeToolStripMenuItem;
        private ToolStripMenuItem _jumpHomeToolStripMenuItem1;
        private DataGridView _dataGrid;
        private DataGridViewImageColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;

        /// <summary>
        /// Constructor
        /// </summary>
        public UCTargetListView()
        {
            // Must run first, because the header texts and menu texts set below replace the texts
            // InitializeComponent assigns.
            InitializeComponent();

            //load languages
            _dataGrid.Columns[0].HeaderText = Resources.ColumnState;
            _dataGrid.Columns[1].HeaderText = Resources.ColumnInstruction;
            _dataGrid.Columns[2].HeaderText = Resources.ColumnMotion;
            _dataGrid.Columns[3].HeaderText = Resources.ColumnSpeed;

            menuCopyAndInsert.Text = Resources.MenuCopy;
            menuCopyAndInsert1.Text = Resources.MenuCopy;
            insertAboveToolStripMenuItem.Text = Resources.MenuInsertAbove;
            insertAboveToolStripMenuItem1.Text = Resources.MenuInsertAbove;
            insertBelowToolStripMenuItem.Text = Resources.MenuInsertBelow;
            insertBelowToolStripMenuItem1.Text = Resources.MenuInsertBelow;
            menuDelete.Text = Resources.MenuDelete;
            _menuDelete.Text = Resources.MenuDelete;
            setPositionToolStripMenuItem.Text = Resources.MenuSetPosition;
            setPostionToolStripMenuItem1.Text = Resources.MenuSetPosition;
            target1ToolStripMenuItem.Text = Resources.MenuCirPoint;
            target2ToolStripMenuItem.Text = Resources.MenuToPoint;
            bothTargetsToolStripMenuItem.Text = Resources.MenuBothPoint;
            _convertToolStripMenuItem.Text = Resources.MenuConvert;
            _jumpHomeToolStripMenuItem.Text = Resources.MenuJumpHome;
            _jumpHomeToolStripMenuItem1.Text = Resources.MenuJumpHome;

            // craete images
            Color[] colors = new Color[] { Color.Green, Color.Yellow, Color.Red, Color.Blue, Color.Black };
            // The colors array order must stay Green, Yellow, Red, Blue, Black so each image lands
            // at the index of the matching StatusColorIndex member.
            for (int i = 0; i < colors.Length; i++)
            {
                _imageList.Add(CreateImageWithColor(colors[i]));
            }

            // Defaults to the program-group mode until Update is called with an operation and
            // changeComboBox set.
            ActionObject = ActionObjectType.ProgramGroup;
            // Player steps drive the grid selection, and the player's jump requests go through
            // JumpToTarget to Listener.
            _player.ValueChanged += new Action(PlayerValueChanged);
            _player.JumpToTarget = new Action<RobotTarget>(JumpToTarget);
        }

        /// <summary>
        /// KeyDown event test
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void KeyDownHook(object sender, KeyEventArgs e)
        {
            // Only logs the key press; it does not delete anything.
            if (e.KeyCode == Keys.Delete && _dataGrid.SelectedRows.Count > 0)
            {
                Logger.AddMessage("Delete keyDown");
            }
        }

        /// <summary>
        /// Iterate over all keyDown EventHandlers attached
        /// to a Control and its descendants.
        /// </summary>
        /// <param name="control">Control to examine.</param>
        private void PrintKeyDownEvents(Control control)
        {
            // Takes the KeyDown delegate from RSHelper for this control; when one is found it is
            // swapped for KeyDownHook through reflection on Control's private EventKeyDown key and
            // the protected Component.Events list.
            Delegate eventHandler = RSHelper.GetKeyDown(control);

            if (eventHandler != null)
            {
                Logger.AddMessage("    control: " + control.GetType().FullName);
                Logger.AddMessage("    keyDown: " + eventHandler.ToString());

                // get the field that controls who handles the event
                FieldInfo keyDown = typeof(Control).GetField("EventKeyDown",
                  BindingFlags.Static | BindingFlags.NonPublic);
                Object keyDownValue = keyDown.GetValue(null);

                // get the collection that acually contains the event handlers
                PropertyInfo property = typeof(Component).GetProperty("Events",
                  BindingFlags.Instance | BindingFlags.NonPublic);
                EventHandlerList eventHandlerList = (EventHandlerList)property.GetValue(control, null);

                // remove the eventHandler from this control
                eventHandlerList.RemoveHandler(keyDownValue, eventHandler);

                // add the new handler
                eventHandlerList.AddHandler(keyDownValue, new KeyEventHandler(KeyDownHook));
            }

            // repeat the process for all children
            foreach (Control childControl in control.Controls)
            {
                // Recurses so that every nested child control gets the same handler swap, depth
                // first.
                PrintKeyDownEvents(childControl);
            }
        }

        public void EnablePlayer(bool enabled)
        {
            // Stops playback before the enabled state changes, so a disabled player is never left
            // running.
            _player.Stop();
            _player.Enabled = enabled;
        }

        private void PlayerValueChanged()
        {
            // Skipped while the view is hidden or the grid does not yet hold the row at the
            // player's value; otherwise that row is selected and scrolled to the top of the grid.
            if (this.Visible && _player.Value >= 0 && _player.Value < _dataGrid.Rows.Count)
            {
                int rowIndex = _player.Value;
                _dataGrid.ClearSelection();
                _dataGrid.Rows[rowIndex].Selected = true;
                _dataGrid.FirstDisplayedScrollingRowIndex = rowIndex;
            }
        }

        private Image CreateImageWithColor(Color color)
        {
            // Example: with a 20x20 bitmap and a 10x10 block the rectangle starts at (20-10)/2 = 5
            // on both axes, so the block is centered.
            Bitmap bmp = new Bitmap(ICON_WIDTH, ICON_HEIGHT);

            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.FillRectangle(
                    new SolidBrush(color),
                    (bmp.Width - COLOR_BLOCK_WIDTH) / 2,
                    (bmp.Height - COLOR_BLOCK_HEIGHT) / 2,
                    COLOR_BLOCK_WIDTH,
                    COLOR_BLOCK_HEIGHT);
            }

            return bmp;
        }

        /// <summary>
        /// Relies on grid row index i matching RobotPath[i] of the selected operation; result order
        /// follows the SelectedRows collection, not the row order.
        /// </summary>
        public List<RobotInstructionNode> GetSelectedInstructions()
        {
            List<RobotInstructionNode> nodes = new List<RobotInstructionNode>();
            List<RobotInstructionNode> robotPath = PGData[_operationComboBox.SelectedIndex].RobotPath;
            foreach (DataGridViewRow row in _dataGrid.SelectedRows)
            {
                nodes.Add(robotPath[row.Index]);
            }

            return nodes;
        }

        /// <summary>
        /// Get targets of selected instruction
        /// </summary>
        /// <returns></returns>
        private List<RobotTarget> GetSelectedTargets()
        {
            // A circular node contributes both targets, other nodes only Target1, because Target2
            // is added only when it is non-null.
            List<RobotTarget> targets = new List<RobotTarget>();
            List<RobotInstructionNode> nodes = GetSelectedInstructions();
            foreach (RobotInstructionNode node in nodes)
            {
                if (node.Target1 != null)
                    targets.Add(node.Target1);
                if (node.Target2 != null)
                    targets.Add(node.Target2);
            }
            return targets;
        }

        private void UpdateOperationCombo(int index)
        {
            // Rebuilds the list from scratch with each operation's name from Listener; the
            // settings and lock flag returned here are discarded.
            _operationComboBox.Items.Clear();

            for (int i = 0; i < PGData.OperationDataList.Count; i++)
            {
                string oprName;
                bool locked = false;
                PathConvertSettings convertSettings;
                Listener.GetOperationInfo(i, out oprName, out convertSettings, ref locked);
                _operationComboBox.Items.Add(oprName);
            }
            
            if (_operationComboBox.Items.Count > 0)
            {
                // Setting SelectedIndex after the clear raises SelectedIndexChanged, whose handler
                // loads the instruction list of that operation.
                _operationComboBox.SelectedIndex = index;
            }
        }

        /// <summary>
        /// Maps the worse of the node's targets to a color: Target2's error is consulted only when
        /// Target1 has none, and likewise for the collision flag.
        /// </summary>
        private StatusColorIndex GetStatusColorIndex(RobotInstructionNode node)
        {
            StatusColorIndex colorIndex;
            MotionErrorType type = node.Target1.ErrorType;
            if (type == MotionErrorType.NoError && node.Target2 != null)
            {
                type = node.Target2.ErrorType;
            }

            bool collision = node.Target1.Collision;
            if (!collision && node.Target2 != null)
            {
                collision = node.Target2.Collision;
            }

            // Reachability errors give Yellow or Red, NoError gives Green, a Collision error gives
            // Blue, and unknown types or exceptions fall to Black.
            switch (type)
            {
                case MotionErrorType.Other:
                case MotionErrorType.Singularity:
                case MotionErrorType.NoApproachingSolution:
                case MotionErrorType.NoCalibration:
                    colorIndex = StatusColorIndex.Yellow;
                    break;
                case MotionErrorType.NoError:
                    colorIndex = StatusColorIndex.Green;
                    break;
                case MotionErrorType.NoInversedSolution:
                case MotionErrorType.NoSolution:
                case MotionErrorType.TooManyPrimarySolutions:
                    colorIndex = StatusColorIndex.Red;
                    break;
                case MotionErrorType.Collision:
                    colorIndex = StatusColorIndex.Blue;
                    break;
                case MotionErrorType.UnknownMotionType:
                case MotionErrorType.NullDuctInformation:
                case MotionErrorType.ExceptionOccurred:
                default:
                    colorIndex = StatusColorIndex.Black;
                    break;
            }

            // A reachable node that collides is shown Blue; example: Target1 NoError without
            // collision and Target2 NoError with collision ends Blue, while Target1 NoError and
            // Target2 Singularity ends Yellow whatever the collision flags.
            if (type == MotionErrorType.NoError && collision)
                colorIndex = StatusColorIndex.Blue;

            return colorIndex;
        }

        private Image GetImage(RobotInstructionNode node)
        {
            return _imageList[(int)GetStatusColorIndex(node)];
        }

        /// <summary>
        /// Builds one target's tooltip block: status line, joints in degrees and external axis
        /// values.
        /// </summary>
        private string TargetDescription(string name, RobotTarget target)
        {
            string info = String.Empty;
            // Collision is reported only for a target without a configuration error; otherwise the
            // error type name is shown instead.
            if (target.ErrorType == MotionErrorType.NoError)
            {
                if (target.Collision)
                {
                    info = "Collision";
                }
                else
                {
                    info = "OK";
                }
            }
            else
            {
                info = "Configuration error: " + target.ErrorType.ToString();
            }

            string[] jointsDeg = new string[target.Joints.Length];
            for (int j = 0; j < target.Joints.Length; j++)
            {
                // Joint values are converted from radians to degrees with two decimals, so 1.5708
                // prints as "90.00".
                jointsDeg[j] = string.Format("{0:0.00}", target.Joints[j] * 180.0 / System.Math.PI);
            }

            // {0,-9} left-aligns the label in nine characters, so "ToPoint" becomes "ToPoint  "
            // before the status; example result: "ToPoint   OK", then the Joints and Ex-axis
            // lines. External axis values equal to 9e9 print as "9E9" and all others use their
            // default ToString.
            return string.Format("{0,-9} {1}", name, info) +
                    "\n    Joints: { " + string.Join(", ", jointsDeg) + " }" +
                    "\n    Ex-axis: { " + string.Join(", ", target.ExAxisValues.Select(item => { return item == RobotTarget.INVALID_EXAXIS_VALUE ? "9E9" : item.ToString(); })) + " }"; // use .net4.0
        }

        private string GetToolTipOfInstruction(RobotInstructionNode node)
        {
            StringBuilder sb = new StringBuilder();

            // First tooltip line names the tool and work object of the operation's convert
            // settings; a missing one prints as an empty name.
            RsToolData tool = ConvertSettings.ToolData;
            RsWorkObject workObject = ConvertSettings._robotConfigSettings.WorkObject;
            sb.AppendFormat("ToolData={0}, WorkObject={1}\n", tool != null ? tool.Name : "", workObject != null ? workObject.Name : "");

            // A circular move shows Target1 as CirPoint and, if present, Target2 as ToPoint; any
            // other move shows Target1 as ToPoint.
            if (node.MotionType == MoveType.Circular)
            {
                sb.Append(TargetDescription("CirPoint", node.Target1));
                if (node.Target2 != null)
                {
                    sb.Append("\n");
                    sb.Append(TargetDescription("ToPoint", node.Target2));
                }
            }
            else
            {
                sb.Append(TargetDescription("ToPoint", node.Target1));
            }
            return sb.ToString();
        }

        /// <summary>
        /// A system speed shows its name; a custom one shows its four components as
        /// "[TCP,Ori,Leax,Reax]", e.g. "[100,500,5000,1000]"; with no SpeedInfo the node's plain
        /// Speed value is used.
        /// </summary>
        private string DisplaySpeedInfo(RobotInstructionNode node)
        {
            string speed = String.Empty;
            if (node.SpeedInfo != null)
            {
                Speedinfo si = node.SpeedInfo;
                if (si.isSystem)
                {
                    speed = si.Name;
                }
                else
                {
                    speed = String.Format("[{0},{1},{2},{3}]", si.TCP, si.Ori, si.Leax, si.Reax);
                }
            }
            else
            {
                speed = node.Speed.ToString();
            }
            return speed;
        }

        /// <summary>
        /// Value order must match the grid columns: icon, name, motion, speed. The tooltip is added
        /// separately by the callers that need it.
        /// </summary>
        private object[] CreateDataGridRow(RobotInstructionNode node)
        {
            return new object[] {
                    _imageList[(int)GetStatusColorIndex(node)],
                    node.Name,
                    getActionName(node),
                    DisplaySpeedInfo(node)
                };
        }

        /// <summary>
        /// Refreshes one existing row in place, including the name tooltip; index must be valid in
        /// both the grid and RobotPath of OperationIndex.
        /// </summary>
        private void UpdateListViewItem(int index)
        {
            RobotInstructionNode node = PGData[OperationIndex].RobotPath[index];
            DataGridViewRow row = _dataGrid.Rows[index];
            row.Cells[0].Value = GetImage(node);
            row.Cells[1].Value = node.Name;
            row.Cells[2].Value = getActionName(node);
            row.Cells[3].Value = DisplaySpeedInfo(node);
            row.Cells[1].ToolTipText = GetToolTipOfInstruction(node);
        }


        /// <summary>
        /// A null list refreshes every grid row; otherwise only the given indexes are refreshed.
        /// </summary>
        public void UpdateListViewItems(List<int> indexes)
        {
            try
            {
                if (indexes != null)
                {
                    foreach (int index in indexes)
                    {
                        UpdateListViewItem(index);
                    }
                }
                else
                {
                    for (int i = 0; i < _dataGrid.Rows.Count; i++)
                    {
                        UpdateListViewItem(i);
                    }
                }
            }
            catch (Exception eX)
            {
                Logger.AddMessage(new LogMessage(eX.Message, LogMessageSeverity.Error));
            }
        }

        /// <summary>
        /// Reloads the whole list after a speed change and selects the first row when loading
        /// completes.
        /// </summary>
        public void UpdateSpeed()
        {
            _expectedSelectedNodeIndex = 0;
            UpdateInstructionList();
        }

        public void UpdateForLockStatus()
        {
            String oprName;
            bool locked = false;
            PathConvertSettings convertSettings;

            // Only the lock flag is used: a locked operation disables the grid so its rows cannot
            // be edited or selected.
            Listener.GetOperationInfo(OperationIndex, out oprName, out convertSettings, ref locked);

            _dataGrid.Enabled = !locked;
        }

        /// <summary>
        /// Runs on the worker thread with the RobotPath list as its argument and builds one
        /// DataGridViewRow per node: an image cell, then text cells for name, motion and speed,
        /// with the tooltip on the name cell.
        /// </summary>
        public void _bgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            List<RobotInstructionNode> nodes = e.Argument as List<RobotInstructionNode>;
            List<DataGridViewRow> rows = new List<DataGridViewRow>();
            int count = 0;

            for (int i = 0; i < nodes.Count; i++)
            {
                // Checked once per node, so a cancel request stops the loop before the next row is
                // built.
                if (worker.CancellationPending)
                {
                    break;
                }

                RobotInstructionNode node = nodes[i];

                object[] rowObj = CreateDataGridRow(node);
                DataGridViewRow row = new DataGridViewRow();

                DataGridViewImageCell imageCell = new DataGridViewImageCell();
                imageCell.Value = rowObj[0];
                row.Cells.Add(imageCell);

                for (int j = 1; j < rowObj.Length; ++j)
                {
                    DataGridViewTextBoxCell textCell = new DataGridViewTextBoxCell();
                    textCell.Value = rowObj[j];
                    row.Cells.Add(textCell);
                }

                row.Cells[1].ToolTipText = GetToolTipOfInstruction(node);
                rows.Add(row);

                count++;
                // Rows are handed to the grid in batches of 200 through ReportProgress, with a 100
                // ms pause after each batch; example: 450 nodes give batches of 200, 200 and a
                // final 50.
                if (count >= 200)
                {
                    // A new list is started after reporting because the reported list now belongs
                    // to the progress handler.
                    worker.ReportProgress(i, rows);
                    rows = new List<DataGridViewRow>();
                    count = 0;
                    System.Threading.Thread.Sleep(100);
                }
            }

            // Marking the result cancelled makes the completion handler restart or skip selection
            // instead of selecting a row in a partial grid.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }

            // Sends the last partial batch; the percent argument is not read by the progress
            // handler.
            if (rows.Count > 0)
            {
                worker.ReportProgress(100, rows);
            }
        }

        /// <summary>
        /// Appends one batch of worker-built rows to the grid, with layout suspended while the
        /// batch is added.
        /// </summary>
        public void _bgWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            List<DataGridViewRow> rows = e.UserState as List<DataGridViewRow>;
            if (rows != null)
            {
                _dataGrid.SuspendLayout();
                foreach (DataGridViewRow row in rows)
                {
                    _dataGrid.Rows.Add(row);
                }
                _dataGrid.ResumeLayout();
            }
        }

        public void _bgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                // Only a cancel caused by a new reload request restarts loading; rows from the
                // cancelled load are cleared first so the new rows start at index 0.
                if (_needsRestartBgWorker)
                {
                    _needsRestartBgWorker = false;
                    //use clear rows instead of reset datasource, 
                    //otherwise it will cause long time hang when loading new data.
                    _dataGrid.Rows.Clear();
                    LoadDataGridAsync();
                }
                else
                {
                    _dataGrid.Rows.Clear();
                    _bgWorker = null;
                }
            }
            else
            {
                // Normal completion: select and scroll to _expectedSelectedNodeIndex when it fits
                // the row count, then reset it to 0 for the next load.
                if (_dataGrid.Rows.Count > 0)
                {
                    _dataGrid.ClearSelection();
                    if (_expectedSelectedNodeIndex >= 0 && _expectedSelectedNodeIndex < _dataGrid.Rows.Count)
                    {
                        _dataGrid.Rows[_expectedSelectedNodeIndex].Selected = true;
                        _dataGrid.FirstDisplayedScrollingRowIndex = _expectedSelectedNodeIndex;
                    }
                    _expectedSelectedNodeIndex = 0;
                }

                // Marks the loader idle so the next UpdateInstructionList starts a new worker
                // instead of cancelling.
                _bgWorker = null;
            }
        }

        private void LoadDataGridAsync()
        {
            // A fresh worker is made for every load; it reads the RobotPath of the operation
            // selected at the moment the load starts.
            _bgWorker = new BackgroundWorker();
            _bgWorker.WorkerSupportsCancellation = true;
            _bgWorker.WorkerReportsProgress = true;
            _bgWorker.DoWork += new DoWorkEventHandler(_bgWorker_DoWork);
            _bgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_bgWorker_RunWorkerCompleted);
            _bgWorker.ProgressChanged += new ProgressChangedEventHandler(_bgWorker_ProgressChanged);
            _bgWorker.RunWorkerAsync(new List<RobotInstructionNode>(PGData[_operationComboBox.SelectedIndex].RobotPath));
        }

        private void UpdateInstructionList()
        {
            // Rows are cleared right away, even when a running load is about to be cancelled and
            // restarted.
            _dataGrid.Rows.Clear();
       
            if (_operationComboBox.SelectedIndex < 0)     
                return;

            List<RobotInstructionNode> nodes = PGData[_operationComboBox.SelectedIndex].RobotPath;
          
            if (nodes.Count > 0)
            {
                // Number names are assigned 1, 2, 3 and so on only when the first node has none;
                // the check looks at the first node alone.
                if (nodes[0].NumberName == null)
                {
                    int count = 1;
                    foreach (RobotInstructionNode node in nodes)
                    {
                        node.NumberName = count.ToString();
                        count++;
                    }
                }

                // Starts a load when idle; otherwise asks the running worker to stop and leaves
                // the restart to _bgWorker_RunWorkerCompleted.
                _needsRestartBgWorker = false;
                if (_bgWorker == null)
                {
                    LoadDataGridAsync();
                }
                else
                {
                    _needsRestartBgWorker = true;
                    _bgWorker.CancelAsync();
                }
            }
            else if (_bgWorker != null)
            {
                _needsRestartBgWorker = false;
                _bgWorker.CancelAsync();
            }

            // The player and the active selection are pointed at the new operation even when it
            // has no nodes, and playback returns to the first node.
            _player.RobotPath = nodes;
            _player.Value = 0;
            CCSelection.ActiveSelection.Targets = PGData[_operationComboBox.SelectedIndex].RobotTargets;
        }

        /// <summary>
        /// Selects a node from outside the view. Indexes outside the combo range are ignored.
        /// </summary>
        public void UpdateSelectedNode(int oprIndex, int nodeIndex)
        {
            if (oprIndex < 0 || oprIndex >= _operationComboBox.Items.Count)
                return;

            // For another operation the wanted node is stored first, then the combo change reloads
            // the grid, and the load's completion selects it.
            if (oprIndex != _operationComboBox.SelectedIndex)
            {
                _expectedSelectedNodeIndex = nodeIndex;
                UpdateOperationCombo(oprIndex);
            }
            else if (_dataGrid.Rows.Count == PGData[_operationComboBox.SelectedIndex].RobotPath.Count)
            {
                if (nodeIndex < 0 || nodeIndex >= _dataGrid.Rows.Count)
                    return;

                // Selection is left alone when exactly this row is already the only one selected,
                // which avoids raising SelectionChanged again.
                if (_dataGrid.SelectedRows.Count != 1 || _dataGrid.SelectedRows[0].Index != nodeIndex)
                {
                    _dataGrid.ClearSelection();
                    _dataGrid.Rows[nodeIndex].Selected = true;
                    _dataGrid.FirstDisplayedScrollingRowIndex = nodeIndex;
                }
            }
        }

        /// <summary>
        /// Entry point for showing a program group. With changeComboBox set, a null opData means
        /// program-group mode with a free combo box, and a given opData locks the combo box to that
        /// operation.
        /// </summary>
        public void Update(ProgramGroupData pgData, OperationData opData, bool changeComboBox)
        {
            if (changeComboBox)
            {
                if (opData == null)
                    ActionObject = ActionObjectType.ProgramGroup;
                else
                    ActionObject = ActionObjectType.Operation;
            }

            this.PGData = pgData;
            this.Caption = string.Format("{0}: {1}", Resources.TitlePathEditor, PGData.ProgName); 

            // IndexOf gives -1 for a null or foreign opData, which falls back to operation 0.
            int i = pgData.OperationDataList.IndexOf(opData);
            if (i < 0) // data not found
                i = 0; // default value
            oprData = pgData.OperationDataList[i];

            // Refilling the combo box can already start a load through the change handler; the
            // UpdateInstructionList call below then cancels that load and the completion handler
            // restarts it.
            UpdateOperationCombo(i);

            if (changeComboBox)
            {
                if (opData == null)
                    _operationComboBox.Enabled = true;
                else
                    _operationComboBox.Enabled = false;
            }

            _expectedSelectedNodeIndex = 0;
            UpdateInstructionList();
        }

        #region events deal

        /// <summary>
        /// Order matters: OperationIndex and ConvertSettings are set before the list loads, because
        /// row tooltips and UpdateListViewItem read them.
        /// </summary>
        private void _operationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            String oprName;
            bool locked = false;
            PathConvertSettings convertSettings;
            this.OperationIndex = _operationComboBox.SelectedIndex;

            Listener.GetOperationInfo(OperationIndex, out oprName, out convertSettings, ref locked);
            this.ConvertSettings = convertSettings;

            UpdateInstructionList();
            _dataGrid.Enabled = !locked;
        }

        #region IToolWindowCtrl Members

        /// <summary>
        /// Stores the host window so later Caption changes reach it, then tells Listener that the
        /// view is open.
        /// </summary>
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
            Listener.ViewDidOpen();
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            // Hiding stops playback, notifies Listener, removes the window from the environment's
            // window list and closes any open SetSpeed window.
            _player.Stop();
            Listener.ViewDidClose();
            //for enable shortcut
            UIEnvironment.Windows.Remove(tw);

            ToolWindow setSpeedTw = ToolWindowManager.SearchToolWindow(UCSetSpeed.ID);
            if (setSpeedTw != null)
                setSpeedTw.Close();
        }

        #endregion

        #endregion

        #region operation

        /// <summary>
        /// Keeps RobotPath and the grid in step by inserting into both at the same index; the new
        /// row gets no tooltip here.
        /// </summary>
        private void InsertNode(int index, RobotInstructionNode node)
        {
            PGData[_operationComboBox.SelectedIndex].RobotPath.Insert(index, node);
            _dataGrid.Rows.Insert(index, CreateDataGridRow(node));
        }

        private void AddNode(RobotInstructionNode node)
        {
            PGData[_operationComboBox.SelectedIndex].RobotPath.Add(node);
            _dataGrid.Rows.Add(CreateDataGridRow(node));
        }

        /// <summary>
        /// Removes the same index from RobotPath and from the grid so later row indexes still map
        /// to path indexes.
        /// </summary>
        private void RemoveNode(int index)
        {
            PGData[_operationComboBox.SelectedIndex].RobotPath.RemoveAt(index);
            _dataGrid.Rows.RemoveAt(index);
        }

        /// <summary>
        /// Create a name for the new node which is a copy of the specified node.
        /// If original name length is 24 or more, create a new name base on 
        /// the original name, for example, CirPoint_1_4 -> CirPoint_1_5, 
        /// otherwise create new number name for the new node.
        /// </summary>
        /// <param name="sourceNode"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private string _constructNewNodeName(RobotInstructionNode sourceNode, int index)
        {
            // Names shorter than 24 characters get NumberName plus "_" plus one more than the
            // highest child number among grid names that start with the displayed name plus "_";
            // example: for displayed name "P10" with rows "P10_1" and "P10_2", the suffix is 3.
            string newName = sourceNode.Name;
            string resultName = string.Empty;
            // Names of 24 characters or more are not lengthened further: the sibling prefix is the
            // text up to and including the last underscore. Example: customized
            // "LongCustomizedNameABCD_1_4" gives prefix "LongCustomizedNameABCD_1_", and with
            // siblings up to _5 the result is "LongCustomizedNameABCD_1_6".
            if (newName.Length >= 24)
            {
                int underscoreIndex = newName.LastIndexOf("_");
                int prefixIndex = newName.IndexOf("_");
                string childrenNamePrefix = string.Empty;
                string nodeNamePrefix = string.Empty;
                
                // Without any underscore the whole name becomes the prefix, and a name that is not
                // customized starts from its NumberName instead.
                if (underscoreIndex == -1)
                {
                    childrenNamePrefix = newName + "_";
                    if (sourceNode.CustomizedName)
                        nodeNamePrefix = newName;
                    else
                        nodeNamePrefix = sourceNode.NumberName;
                }
                else
                {
                    childrenNamePrefix = newName.Substring(0, underscoreIndex + 1);
                    if (sourceNode.CustomizedName)
                        nodeNamePrefix = newName.Substring(0, underscoreIndex);
                    else
                        nodeNamePrefix = newName.Substring(prefixIndex + 1, underscoreIndex - prefixIndex - 1);

                }
                resultName = string.Format("{0}_{1}", nodeNamePrefix, GetMaxChildNumber(index, childrenNamePrefix) + 1);
            }
            else
            {
                resultName = string.Format("{0}_{1}", sourceNode.NumberName, GetMaxChildNumber(index, _dataGrid.Rows[index].Cells[1].Value + "_") + 1);
            }
            return resultName;
        }

        /// <summary>
        /// Copy, insert above: the clone goes in at the base row's index, so the original moves
        /// down one row and the new row at i is selected. The base is the last entry of
        /// SelectedRows; the right-click handler disables Copy when several rows are selected.
        /// </summary>
        private void menuCopyAndInsert_Click(object sender, EventArgs e)
        {
            int i = _dataGrid.SelectedRows[_dataGrid.SelectedRows.Count - 1].Index;
            RobotInstructionNode baseNode = PGData[_operationComboBox.SelectedIndex].RobotPath[i];
            RobotInstructionNode newNode = baseNode.Clone();
            newNode.NumberName = _constructNewNodeName(baseNode, i);
            
            InsertNode(i, newNode);
            _player.RobotPath = PGData[_operationComboBox.SelectedIndex].RobotPath;
            _dataGrid.ClearSelection();
            _dataGrid.Rows[i].Selected = true;

            // The selected targets are read after the new row is selected, so Listener receives
            // the points of the copied node.
            Listener.AddPoints(GetSelectedTargets());
        }

        /// <summary>
        /// Copy, insert below: the clone goes one row after the base row, and AddNode is used when
        /// the base row is the last one, so the index stays in range.
        /// </summary>
        private void menuCopyAndAppend_Click(object sender, EventArgs e)
        {
            int i = _dataGrid.SelectedRows[_dataGrid.SelectedRows.Count - 1].Index;
            RobotInstructionNode baseNode = PGData[_operationComboBox.SelectedIndex].RobotPath[i];
            RobotInstructionNode newNode = baseNode.Clone();
            newNode.NumberName = _constructNewNodeName(baseNode, i);

            i++;
            if (i < _dataGrid.Rows.Count)
                InsertNode(i, newNode);
            else
                AddNode(newNode);

            _player.RobotPath = PGData[_operationComboBox.SelectedIndex].RobotPath;
            _dataGrid.ClearSelection();
            _dataGrid.Rows[i].Selected = true;

            Listener.AddPoints(GetSelectedTargets());
        }

        /// <summary>
        /// Batch deleting instruction nodes are high-intensity operations
        /// and may cause alot of image flickering.
        /// When more than 5 rows are deleted, DataGridView.Clear() and Add() are used to rebuild the DataGridView rows, instead of deleting them one by one. 
        /// (Here use a trick to mark the rows to delete for error message schemes, but have no proof that this is a prefect way to implement.)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user confirms; the targets are collected before any
            // removal because the rows that hold them are about to go.
            if (System.Windows.Forms.MessageBox.Show("Are you sure you want to delete the selected items?", "Path Edit", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                List<RobotTarget> targets = GetSelectedTargets();
                DataGridViewSelectedRowCollection selectedRows = _dataGrid.SelectedRows; 
                if (selectedRows.Count > 0)
                {
                    List<int> indices = new List<int>();
                    foreach (DataGridViewRow sRow in selectedRows)
                        indices.Add(sRow.Index);

                    // sorting is required.
                    indices.Sort();

                    // select next node to what is deleting.
                    int nextSelectedRowIndex = indices[0] - 1;
                    // fix index overflow
                    // when the first row is deleted, do not decrease the index.
                    if (nextSelectedRowIndex < 0)
                        nextSelectedRowIndex = 0;

                    // Suppresses SelectionChanged handling while rows disappear, so Listener and
                    // the player are not fed with half-deleted state.
                    _rowsDeleting = true;

                    // More than five rows: all rows are snapshotted, the deleted ones are tagged
                    // through ErrorText, the grid is cleared and only untagged rows are added back
                    // in their order.
                    if (selectedRows.Count > 5)
                    {
                        List<DataGridViewRow> listDataGrid = new List<DataGridViewRow>();

                        foreach (DataGridViewRow dRow in _dataGrid.Rows)
                        {
                            listDataGrid.Add(dRow);
                        }

                        // Mark rows to delete later when it will clear all rows.
                        for (int i = indices.Count - 1; i >= 0; --i)
                        {
                            int index = indices[i];
                            PGData[_operationComboBox.SelectedIndex].RobotPath.RemoveAt(index);
                            listDataGrid[index].ErrorText = "Delete";
                        }
                        // Clear all rows.
                        _dataGrid.Rows.Clear();
                        // Rebuild rows which have no be marked as deleting rows
                        foreach (DataGridViewRow row in listDataGrid)
                        {
                            if (row.ErrorText != "Delete")
                                _dataGrid.Rows.Add(row);
                        }
                    }
                    else
                    {
                        // Five rows or fewer are removed one by one from both RobotPath and the
                        // grid, highest index first.
                        for (int i = indices.Count - 1; i >= 0; --i)
                        {
                            int index = indices[i];
                            PGData[_operationComboBox.SelectedIndex].RobotPath.RemoveAt(index);    
                            _dataGrid.Rows.RemoveAt(index);
                        }                
                    }
                    
                    _rowsDeleting = false;
                    // The player gets the shortened path, and the selection is set after the flag
                    // is cleared so the final selection change reaches Listener.
                    _player.RobotPath = PGData[_operationComboBox.SelectedIndex].RobotPath;

                    _dataGrid.ClearSelection();
                    if (_dataGrid.Rows.Count > 0)
                    {
                        _dataGrid.Rows[nextSelectedRowIndex].Selected = true;
                        _dataGrid.CurrentCell = _dataGrid.Rows[nextSelectedRowIndex].Cells[0];
                    }

                    Listener.DeletePoints(targets);
                }
            }
        }

        /// <summary>
        /// Sends a null list to Listener.SetPosition without reading the selection; it needs an
        /// operation and at least one row.
        /// </summary>
        private void menuSetPosition_Click(object sender, EventArgs e)
        {
            if (_operationComboBox.SelectedIndex < 0)
                return;

            if (_dataGrid.Rows.Count <= 0)
                return;

            Listener.SetPosition(null);
        }

        /// <summary>
        /// These three handlers act only on a single selected row and pass Listener its CirPoint
        /// (Target1), its ToPoint (Target2) or both.
        /// </summary>
        private void menuSetPositionTarget1_Click(object sender, EventArgs e)
        {
            if (_dataGrid.SelectedRows.Count == 1)
            {
                RobotInstructionNode node = PGData[_operationComboBox.SelectedIndex].RobotPath[_dataGrid.SelectedRows[0].Index];
                Listener.SetPosition(new List<RobotTarget>() { node.Target1 });
            }

        }

        private void menuSetPositionTarget2_Click(object sender, EventArgs e)
        {
            if (_dataGrid.SelectedRows.Count == 1)
            {
                RobotInstructionNode node = PGData[_operationComboBox.SelectedIndex].RobotPath[_dataGrid.SelectedRows[0].Index];
                Listener.SetPosition(new List<RobotTarget>() { node.Target2 });
            }
        }

        private void menuSetPositionBothTargets_Click(object sender, EventArgs e)
        {
            if (_dataGrid.SelectedRows.Count == 1)
            {
                RobotInstructionNode node = PGData[_operationComboBox.SelectedIndex].RobotPath[_dataGrid.SelectedRows[0].Index];
                Listener.SetPosition(new List<RobotTarget>() { node.Target1, node.Target2 });
            }
        }

        private string getActionName(RobotInstructionNode node)
        {
            string actionName = null;
            switch (node.MotionType)
            {
                case MoveType.Circular:
                    actionName = ACTION_CIRCULAR_MOVE;
                    break;
                case MoveType.Joint:
                    actionName = ACTION_JOINT_MOVE;
                    break;
                case MoveType.Linear:
                    actionName = ACTION_LINEAR_MOVE;
                    break;
                default:
                    actionName = ACTION_UNKNOWN;
                    break;
            }
            return actionName;
        }

        /// <summary>
        /// Reads the integer that follows prefix up to the next underscore or the end of the name;
        /// example: prefix "P10_" gives 2 for "P10_2" and 3 for "P10_3_1". Text that is not a
        /// number gives 0.
        /// </summary>
        private int GetNumberFromName(string name, string prefix)
        {
            string numberStr = null;
            int pos = name.IndexOf("_", prefix.Length);
            if (pos == -1)
            {
                numberStr = name.Substring(prefix.Length);
            }
            else
            {
                numberStr = name.Substring(prefix.Length, pos - prefix.Length);
            }
            int number;
            return int.TryParse(numberStr, out number) ? number : 0;
        }

        /// <summary>
        /// Scans every grid name, both before and after index, and returns the largest number found
        /// after prefix, or 0 when none match, so the first copy gets suffix 1.
        /// </summary>
        private int GetMaxChildNumber(int index, string prefix)
        {
            List<int> numbers = new List<int>();

            for (int i = index; i >= 0; i--)
            {
                string name = _dataGrid.Rows[i].Cells[1].Value.ToString();
                if (name.StartsWith(prefix))
                {
                    numbers.Add(GetNumberFromName(name, prefix));
                }
            }

            for (int i = index + 1; i < _dataGrid.Rows.Count; i++)
            {
                string name = _dataGrid.Rows[i].Cells[1].Value.ToString();
                if (name.StartsWith(prefix))
                {
                    numbers.Add(GetNumberFromName(name, prefix));
                }
            }

            if (numbers.Count == 0)
            {
                return 0;
            }

            return numbers.Max();
        }

        /// <summary>
        /// Compares against the Name of every node in the selected operation, including the node
        /// being edited.
        /// </summary>
        private bool _isNameAlreadyUsed(string name)
        {
            List<RobotInstructionNode> nodes = PGData[_operationComboBox.SelectedIndex].RobotPath;
            foreach (RobotInstructionNode node in nodes)
            {
                if (node.Name == name)
                    return true;
            }
            return false;
        }

        private void _convertToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only Linear and Joint swap with each other; any other motion type leaves the -1
            // marker in place, so nothing changes.
            int i = _dataGrid.SelectedRows[0].Index;
            RobotInstructionNode node = PGData[_operationComboBox.SelectedIndex].RobotPath[i];
            MoveType newType = (MoveType)(-1);
            if (node.MotionType == MoveType.Linear)
            {
                newType = MoveType.Joint;
            }
            else if (node.MotionType == MoveType.Joint)
            {
                newType = MoveType.Linear;
            }

            if ((int)newType != -1)
            {
                node.MotionType = newType;
                // Only the row's cells are redrawn; the node itself was changed in place.
                UpdateListViewItem(i);
            }   
        }

        /// <summary>
        /// Forwarded to Listener when one is set; the player calls this through the delegate wired
        /// in the constructor.
        /// </summary>
        private void JumpToTarget(RobotTarget t)
        {
            if (Listener != null)
                Listener.JumpToTarget(t);
        }

        private void _jumpHomeToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (Listener != null)
                Listener.JumpHome();
        }

        private void _setSpeedtoolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The speed panel is created only when no SetSpeed window exists; its update callback
            // refreshes the selected rows, and SelectionChanged keeps its node list current.
            ToolWindow tw = ToolWindowManager.SearchToolWindow(UCSetSpeed.ID);
            if (tw == null)
            {
                _ucSetSpeed = new UCSetSpeed();
                _ucSetSpeed.SpeedDidUpdate = new Action(UpdateSelectedItems);
                ToolWindowManager.Add(UCSetSpeed.ID, UCSetSpeed.CAPTION, _ucSetSpeed, DockStyle.Left, PathEdit.kPostTreeId);
                _ucSetSpeed.Nodes = GetSelectedInstructions();
            }
        }

        /// <summary>
        /// Refreshes only the rows selected at the moment of the call.
        /// </summary>
        public void UpdateSelectedItems()
        {
                List<int> indexes = new List<int>();
                foreach (DataGridViewRow row in _dataGrid.SelectedRows)
                {
                    indexes.Add(row.Index);
                }
                UpdateListViewItems(indexes);
        }


        #endregion

        #region grid process

        private void _dataGrid_SelectionChanged(object sender, EventArgs e)
        {
            if (_rowsDeleting)
                return;

            // Any open name edit is dropped when the selection moves.
            _dataGrid.CancelEdit();

            List<RobotInstructionNode> nodes = GetSelectedInstructions();

            if (Listener != null)
                Listener.SelectedTargetChanged(nodes);

            // The player follows the grid only for a single selection, so selecting several rows
            // leaves its position unchanged.
            if (_dataGrid.SelectedRows.Count == 1)
                _player.Value = _dataGrid.SelectedRows[0].Index;

            if (_ucSetSpeed != null)
                _ucSetSpeed.Nodes = nodes;
        }

        private void _dataGrid_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                // Right-clicks are ignored during playback, so no menu is attached to a row.
                if (_player.State == PathPlayerState.Running)
                    return;

                // A right-click outside the current selection selects only that row, unless
                // several rows are already selected, in which case that selection is kept.
                if (_dataGrid.SelectedRows.Count <= 1 && e.RowIndex >= 0 && !_dataGrid.Rows[e.RowIndex].Selected)
                {
                    // select the row on which mouse down is occurs
                    _dataGrid.CancelEdit();
                    _dataGrid.EndEdit();
                    _dataGrid.ClearSelection();
                    _dataGrid.Rows[e.RowIndex].Selected = true;
                }

                if (e.RowIndex >= 0)
                {
                    // While the name cell is in edit mode, its TextBox gets a cut/copy/paste menu
                    // instead of the row menu.
                    if (e.ColumnIndex == 1 && _dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].IsInEditMode)
                    {
                        TextBox textBox = _dataGrid.EditingControl as TextBox;
                        if (textBox != null)
                        {

                            System.Windows.Forms.ContextMenu myContextMenu = new System.Windows.Forms.ContextMenu();

                            myContextMenu.MenuItems.Add(
                                new MenuItem(
                                    Resources.MenuCut,
                                    (object s, EventArgs ea) =>
                                    {
                                        textBox.Cut();
                                    }));

                            myContextMenu.MenuItems.Add(
                                new MenuItem(
                                    Resources.MenuCopy,
                                    (object s, EventArgs ea) =>
                                    {
                                        textBox.Copy();
                                    }));

                            myContextMenu.MenuItems.Add(
                                new MenuItem(
                                    Resources.MenuPaste, 
                                    (object s, EventArgs ea) =>
                                    {
                                        textBox.Paste();
                                    }));

                            textBox.ContextMenu = myContextMenu;
                        }
                    }
                    else
                    {

                        // The menu is chosen from the first selected row, which is the clicked row
                        // after the single-row selection above.
                        RobotInstructionNode node = PGData[OperationIndex].RobotPath[_dataGrid.SelectedRows[0].Index];
                        ContextMenuStrip myContextMenu = null;

                        // The circular menu, with its CirPoint/ToPoint choices, is used only for a
                        // single circular node; any multi-selection gets the linear menu.
                        if (_dataGrid.SelectedRows.Count == 1 && node.MotionType == MoveType.Circular)
                        {
                            myContextMenu = contextMenuCircular;
                        }
                        else
                        {
                            myContextMenu = contextMenuLinear;

                            if (_dataGrid.SelectedRows.Count > 1)
                            {
                                // Convert is hidden for several rows, and for one row its label
                                // names the target type, Linear for a Joint node and Joint
                                // otherwise.
                                _convertToolStripMenuItem.Visible = false;
                            }
                            else
                            {
                                _convertToolStripMenuItem.Visible = true;
                                if (node.MotionType == MoveType.Joint)
                                {
                                    _convertToolStripMenuItem.Text = Resources.MenuConvertToLinear;
                                }
                                else
                                {
                                    _convertToolStripMenuItem.Text = Resources.MenuConvertToJoint;
                                }
                            }
                        }

                        // Items[0] is the Copy entry in both menus; it is disabled for
                        // multi-selection because the copy handlers use one base row.
                        if (_dataGrid.SelectedRows.Count > 1)
                        {
                            myContextMenu.Items[0].Enabled = false;
                        }
                        else
                        {
                            myContextMenu.Items[0].Enabled = true;
                        }
                        _dataGrid.CancelEdit();
                        _dataGrid.EndEdit();
                        // The chosen menu is attached to the clicked row, and the grid shows the
                        // row's ContextMenuStrip for the right-click.
                        _dataGrid.Rows[e.RowIndex].ContextMenuStrip = myContextMenu;
                    }
                }
            }
        }

        private void _dataGrid_KeyDown(object sender, KeyEventArgs e)
        {
            // The Delete key goes through the same confirmation as the menu item.
            if (e.KeyCode == Keys.Delete && _dataGrid.SelectedRows.Count > 0)
            {
                menuDelete_Click(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Validates renames in the name column only, and only when the cell was actually edited.
        /// </summary>
        private void _dataGrid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (_dataGrid.Rows[e.RowIndex].IsNewRow) return;
            if (!_dataGrid.IsCurrentCellDirty) return;

            // cell edit: name
            if (e.ColumnIndex == 1)
            {
                DataGridViewCell cell = _dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                RobotInstructionNode node = PGData[_operationComboBox.SelectedIndex].RobotPath[e.RowIndex];

                if (e == null || cell.Value == null)
                {
                    e.Cancel = true;
                    _dataGrid.CancelEdit();
                    return;
                }

                string value = e.FormattedValue.ToString();

                // Checks run in order: empty, unchanged, invalid symbol for the active task,
                // already used by another node, then 24 characters or more; each failure cancels
                // and discards the edit.
                if (value == string.Empty)
                {
                    MessageBox.Show("Empty name is not allowed.");
                    e.Cancel = true;
                    _dataGrid.CancelEdit();
                    return;
                }

                if (value == node.Name)
                { //not actually edited
                    return;
                }
                else if (!Station.ActiveStation.ActiveTask.IsValidRapidNameInTaskScope(value))
                {
                    MessageBox.Show(string.Format("Invalid RAPID symbol: '{0}'", value));
                    e.Cancel = true;
                    _dataGrid.CancelEdit();
                    return;
                }
                else if (_isNameAlreadyUsed(value))
                {
                    MessageBox.Show("This name has been used for another instruction node, please input a different name.");
                    e.Cancel = true;
                    _dataGrid.CancelEdit();
                    return;
                }
                else if (value.Length >= 24)
                {
                    MessageBox.Show("The name length of instruction node should be less than or equal to 24.");
                    e.Cancel = true;
                    _dataGrid.CancelEdit();
                    return;
                }
                // Do not need to update the view, cell value has been updated automatically(NameCellDirty->NameRowDirty)
                node.CustomizedName = true;
                node.NumberName = value;
            }
        }

        private void _dataGrid_Leave(object sender, EventArgs e)
        {
            // Leaving the grid drops an uncommitted name edit instead of committing it.
            _dataGrid.CancelEdit();
            _dataGrid.EndEdit();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls: the operation combo box docked at the top, the grid filling the
        /// middle and the player docked at the bottom. The circular menu holds Copy, Delete, Set
        /// Position (CirPoint, ToPoint, Both Points) and Jump Home; the linear menu holds Copy,
        /// Delete, Set Position, Convert and Jump Home. In both, Copy is item 0 and its Insert
        /// Above and Insert Below entries call menuCopyAndInsert_Click and menuCopyAndAppend_Click.
        /// Only the name column is editable, and users cannot add or delete rows directly.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._operationComboBox = new System.Windows.Forms.ComboBox();
            this.contextMenuCircular = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopyAndInsert1 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertAboveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertBelowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.setPostionToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.target1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.target2ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bothTargetsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._jumpHomeToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuLinear = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopyAndInsert = new System.Windows.Forms.ToolStripMenuItem();
            this.insertAboveToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.insertBelowToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.menuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.setPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._convertToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._jumpHomeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._dataGrid = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewImageColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._player = new UCPathPlayer();
            this.contextMenuCircular.SuspendLayout();
            this.contextMenuLinear.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // _operationComboBox
            // 
            this._operationComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            this._operationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._operationComboBox.FormattingEnabled = true;
            this._operationComboBox.Location = new System.Drawing.Point(0, 0);
            this._operationComboBox.Margin = new System.Windows.Forms.Padding(2);
            this._operationComboBox.Name = "_operationComboBox";
            this._operationComboBox.Size = new System.Drawing.Size(284, 21);
            this._operationComboBox.TabIndex = 1;
            this._operationComboBox.SelectedIndexChanged += new System.EventHandler(this._operationComboBox_SelectedIndexChanged);
            // 
            // contextMenuCircular
            // 
            this.contextMenuCircular.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCopyAndInsert1,
            this._menuDelete,
            this.setPostionToolStripMenuItem1,
            this._jumpHomeToolStripMenuItem1});
            this.contextMenuCircular.Name = "contextMenuTarget";
            this.contextMenuCircular.Size = new System.Drawing.Size(153, 114);
            // 
            // menuCopyAndInsert1
            // 
            this.menuCopyAndInsert1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertAboveToolStripMenuItem,
            this.insertBelowToolStripMenuItem});
            this.menuCopyAndInsert1.Name = "menuCopyAndInsert1";
            this.menuCopyAndInsert1.Size = new System.Drawing.Size(152, 22);
            this.menuCopyAndInsert1.Text = "&Copy";
            // 
            // insertAboveToolStripMenuItem
            // 
            this.insertAboveToolStripMenuItem.Name = "insertAboveToolStripMenuItem";
            this.insertAboveToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.insertAboveToolStripMenuItem.Text = "Insert &Above";
            this.insertAboveToolStripMenuItem.Click += new System.EventHandler(this.menuCopyAndInsert_Click);
            // 
            // insertBelowToolStripMenuItem
            // 
            this.insertBelowToolStripMenuItem.Name = "insertBelowToolStripMenuItem";
            this.insertBelowToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.insertBelowToolStripMenuItem.Text = "Insert &Below";
            this.insertBelowToolStripMenuItem.Click += new System.EventHandler(this.menuCopyAndAppend_Click);
            // 
            // _menuDelete
            // 
            this._menuDelete.Name = "_menuDelete";
            this._menuDelete.Size = new System.Drawing.Size(152, 22);
            this._menuDelete.Text = "&Delete";
            this._menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // setPostionToolStripMenuItem1
            // 
            this.setPostionToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.target1ToolStripMenuItem,
            this.target2ToolStripMenuItem,
            this.bothTargetsToolStripMenuItem});
            this.setPostionToolStripMenuItem1.Name = "setPostionToolStripMenuItem1";
            this.setPostionToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.setPostionToolStripMenuItem1.Text = "&Set Position";
            // 
            // target1ToolStripMenuItem
            // 
            this.target1ToolStripMenuItem.Name = "target1ToolStripMenuItem";
            this.target1ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.target1ToolStripMenuItem.Text = "&CirPoint";
            this.target1ToolStripMenuItem.Click += new System.EventHandler(this.menuSetPositionTarget1_Click);
            // 
            // target2ToolStripMenuItem
            // 
            this.target2ToolStripMenuItem.Name = "target2ToolStripMenuItem";
            this.target2ToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.target2ToolStripMenuItem.Text = "&ToPoint";
            this.target2ToolStripMenuItem.Click += new System.EventHandler(this.menuSetPositionTarget2_Click);
            // 
            // bothTargetsToolStripMenuItem
            // 
            this.bothTargetsToolStripMenuItem.Name = "bothTargetsToolStripMenuItem";
            this.bothTargetsToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.bothTargetsToolStripMenuItem.Text = "&Both Points";
            this.bothTargetsToolStripMenuItem.Click += new System.EventHandler(this.menuSetPositionBothTargets_Click);
            // 
            // _jumpHomeToolStripMenuItem1
            // 
            this._jumpHomeToolStripMenuItem1.Name = "_jumpHomeToolStripMenuItem1";
            this._jumpHomeToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this._jumpHomeToolStripMenuItem1.Text = "&Jump Home";
            this._jumpHomeToolStripMenuItem1.Click += new System.EventHandler(this._jumpHomeToolStripMenuItem1_Click);
            // 
            // contextMenuLinear
            // 
            this.contextMenuLinear.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuCopyAndInsert,
            this.menuDelete,
            this.setPositionToolStripMenuItem,
            this._convertToolStripMenuItem,
            this._jumpHomeToolStripMenuItem});
            this.contextMenuLinear.Name = "contextMenuTarget";
            this.contextMenuLinear.Size = new System.Drawing.Size(147, 114);
            // 
            // menuCopyAndInsert
            // 
            this.menuCopyAndInsert.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertAboveToolStripMenuItem1,
            this.insertBelowToolStripMenuItem1});
            this.menuCopyAndInsert.Name = "menuCopyAndInsert";
            this.menuCopyAndInsert.Size = new System.Drawing.Size(146, 22);
            this.menuCopyAndInsert.Text = "&Copy";
            // 
            // insertAboveToolStripMenuItem1
            // 
            this.insertAboveToolStripMenuItem1.Name = "insertAboveToolStripMenuItem1";
            this.insertAboveToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.insertAboveToolStripMenuItem1.Text = "Insert &Above";
            this.insertAboveToolStripMenuItem1.Click += new System.EventHandler(this.menuCopyAndInsert_Click);
            // 
            // insertBelowToolStripMenuItem1
            // 
            this.insertBelowToolStripMenuItem1.Name = "insertBelowToolStripMenuItem1";
            this.insertBelowToolStripMenuItem1.Size = new System.Drawing.Size(152, 22);
            this.insertBelowToolStripMenuItem1.Text = "Insert &Below";
            this.insertBelowToolStripMenuItem1.Click += new System.EventHandler(this.menuCopyAndAppend_Click);
            // 
            // menuDelete
            // 
            this.menuDelete.Name = "menuDelete";
            this.menuDelete.Size = new System.Drawing.Size(146, 22);
            this.menuDelete.Text = "&Delete";
            this.menuDelete.Click += new System.EventHandler(this.menuDelete_Click);
            // 
            // setPositionToolStripMenuItem
            // 
            this.setPositionToolStripMenuItem.Name = "setPositionToolStripMenuItem";
            this.setPositionToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this.setPositionToolStripMenuItem.Text = "&Set Position";
            this.setPositionToolStripMenuItem.Click += new System.EventHandler(this.menuSetPosition_Click);
            // 
            // _convertToolStripMenuItem
            // 
            this._convertToolStripMenuItem.Name = "_convertToolStripMenuItem";
            this._convertToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this._convertToolStripMenuItem.Text = "Convert";
            this._convertToolStripMenuItem.Click += new System.EventHandler(this._convertToolStripMenuItem_Click);
            // 
            // _jumpHomeToolStripMenuItem
            // 
            this._jumpHomeToolStripMenuItem.Name = "_jumpHomeToolStripMenuItem";
            this._jumpHomeToolStripMenuItem.Size = new System.Drawing.Size(146, 22);
            this._jumpHomeToolStripMenuItem.Text = "&Jump Home";
            this._jumpHomeToolStripMenuItem.Click += new System.EventHandler(this._jumpHomeToolStripMenuItem1_Click);
            // 
            // _dataGrid
            // 
            this._dataGrid.AllowUserToAddRows = false;
            this._dataGrid.AllowUserToDeleteRows = false;
            this._dataGrid.AllowUserToResizeRows = false;
            this._dataGrid.BackgroundColor = System.Drawing.Color.White;
            this._dataGrid.CausesValidation = false;
            this._dataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
            this._dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._dataGrid.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this._dataGrid.Location = new System.Drawing.Point(0, 21);
            this._dataGrid.Name = "_dataGrid";
            this._dataGrid.RowHeadersVisible = false;
            this._dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._dataGrid.Size = new System.Drawing.Size(284, 468);
            this._dataGrid.TabIndex = 2;
            this._dataGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._dataGrid_CellMouseDown);
            this._dataGrid.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this._dataGrid_CellValidating);
            this._dataGrid.SelectionChanged += new System.EventHandler(this._dataGrid_SelectionChanged);
            this._dataGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this._dataGrid_KeyDown);
            this._dataGrid.Leave += new System.EventHandler(this._dataGrid_Leave);
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Column1.HeaderText = "状态";
            this.Column1.Name = "Column1";
            this.Column1.Width = 40;
            // 
            // Column2
            // 
            this.Column2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column2.HeaderText = "Instruction";
            this.Column2.Name = "Column2";
            this.Column2.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Column3
            // 
            this.Column3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Column3.HeaderText = "Motion";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            this.Column3.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Column3.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column3.Width = 45;
            // 
            // Column4
            // 
            this.Column4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Column4.HeaderText = "Speed";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            this.Column4.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Column4.Width = 44;
            // 
            // _player
            // 
            this._player.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._player.Location = new System.Drawing.Point(0, 489);
            this._player.Maximum = 0;
            this._player.Minimum = 0;
            this._player.Name = "_player";
            this._player.RobotPath = null;
            this._player.Size = new System.Drawing.Size(284, 41);
            this._player.State = PathPlayerState.Idle;
            this._player.TabIndex = 6;
            this._player.Value = 0;
            // 
            // UCTargetListView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._dataGrid);
            this.Controls.Add(this._player);
            this.Controls.Add(this._operationComboBox);
            this.Name = "UCTargetListView";
            this.Size = new System.Drawing.Size(284, 530);
            this.contextMenuCircular.ResumeLayout(false);
            this.contextMenuLinear.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._dataGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
