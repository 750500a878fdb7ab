/*
 * Hosts the simulation tool window: a command bar with mode, start/pause, stop, preview, trace,
 * collision-stop, speed, recalculate and close controls, above a slider and target bar for quick
 * simulation or a parameter panel for VC simulation. Every command bar button routes through one
 * handler keyed by its id string, which drives the Simulation object attached by SetSimulate. The
 * Simulation calls back OnSimulationUpdate and OnSimulationStop to move the slider, draw
 * target-bar lines and reset the run state. The _passive flag marks slider moves made by code, so
 * the slider's ValueChanged handler does not send the simulator jumping back to a point it just
 * reached. SetSimulate must run before any handler touches Simulate, and SetControl sets the point
 * count that bounds the slider.
 */
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class UCProcessBar : UserControl, IToolWindowCtrl
    {
        #region Events

        public event CloseHandle Close;
        public event EventHandler Recalculate;
        public event TrackIndexUpdatedHandle TrackBarUpdated;
        /// <summary>
        /// Raised from the RunState setter with the new state, before the slider and start icon are
        /// updated.
        /// </summary>
        public event SimRunAndPauseHandler SimRunAndPause;
        /// <summary>
        /// Carries the preview button's check state after each toggle and again whenever the window
        /// is about to be shown.
        /// </summary>
        public event Action<bool> PreviewCheckChanged;

        #endregion

        #region Fields

        /// <summary>
        /// Also used on close to look the window up in ToolWindowManager before removing it.
        /// </summary>
        public const string kToolWindowId = "Simulate";
        /// <summary>
        /// These ids double as the case labels in cmd_ExecuteCommand, so each must be unique; a
        /// button whose id matches no case does nothing.
        /// </summary>
        private const string kSimStartId = "Start";
        private const string kSimStopId = "Stop";
        private const string kSimRecalId = "Recalculate";
        private const string kSimHelpId = "Simulation Parameters";
        private const string kSimCloseId = "Close Simulation";

        private const string kSimTcpTraceId = "Enable TCP trace";
        private const string kSimPreviewId = "Show preview";
        private const string kSimCollisionStopId = "Stop when collision";

        private const int kActionBarHeight = 24;

        private IContainer components;
        private TrackBar m_trackbarProcess;
        private Label m_labPointindex;

        /// <summary>
        /// Public delegate invoked by OnSimulationStop after RunState has been set to false.
        /// </summary>
        public Action SimulationStopped;

        private ToolBarControl _toolStrip;
        private CommandBarComboBox _speedCombo;
        private CommandBarButton _startButton;
        private CommandBarComboBox _simModeCombo;
        private CommandBarButton _tcpTraceButton;
        private CommandBarButton _previewButton;
        private CommandBarButton _collisionStopButton;

        /// <summary>
        /// Number of points the slider spans; the slider maximum is always set to one less, and
        /// UpdateSimulateUI compares new counts against it.
        /// </summary>
        private int _pointcount;
        private int _pathcount;
        private string _addinid;

        private UCTargetBar _targetBar;
        private Simulation _simulate;
        private bool _runstate;
        private bool _passive = false; // is indicating point moving is triggered by user or not
        #endregion

        #region Properties

        public string AddinID
        {
            get { return _addinid; }
            set { _addinid = value; }
        }

        public Simulation Simulate
        {
            get { return _simulate; }
        }

        /// <summary>
        /// Setting true disables the slider so it cannot be dragged during a run and swaps the
        /// start icon to pause; setting false reverses both.
        /// </summary>
        public bool RunState
        {
            get { return _runstate; }
            set
            {
                _runstate = value;
                if (SimRunAndPause != null)
                {
                    SimRunAndPause(_runstate);
                }
                if (_runstate == true)
                {
                    m_trackbarProcess.Enabled = false;
                    _startButton.Image = Resources.Rbn16_Pause;
                }
                else
                {
                    m_trackbarProcess.Enabled = true;
                    _startButton.Image = Resources.Rbn16_Start;
                }
            }
        }

        private Panel _quickSimPanel;
        /// <summary>
        /// Holds only the mode-specific tail of the command bar, so a mode switch can remove
        /// exactly these controls while the mode combo, start, stop and first separator stay in
        /// place.
        /// </summary>
        private List<CommandBarControl> _commandBarControls = new List<CommandBarControl>();
        #region VC Simulate related variable

        private Panel _vcSimPanel;
        private Label _zoneTitleLabel;
        private Label _zoneLabel;
        private Label _simParamTip;
        private GroupBox _vcSimGroup;
        private PictureBox pictureBox1;
        #endregion

        #endregion


        /// <summary>
        /// Builds the designer layout, then the command bar; the VC panel starts hidden because the
        /// mode combo starts on quick simulation.
        /// </summary>
        public UCProcessBar(int index)
        {
            InitializeComponent();
            InitToolStrip();
            _vcSimPanel.Visible = false;
            m_trackbarProcess.MouseDown += ProcessBar_MouseDown;
            _vcSimGroup.Text = Resources.SimulationParameters;
            _zoneTitleLabel.Text = Resources.Zone;
            _simParamTip.Text = Resources.SimulationParametersTip;
        }

        #region ToolStrip creation

        /// <summary>
        /// The preview and collision-stop buttons and the speed combo are the shared fields, so
        /// their state survives mode switches, while recalculate and close buttons are new objects
        /// on every call.
        /// </summary>
        private List<CommandBarControl> CreateCommandBarControlsForQuickSimulation()
        {
            return new List<CommandBarControl>
            {
                _previewButton, new CommandBarHeader(Resources.ShowPreview),
                new CommandBarSeparator(), _collisionStopButton, new CommandBarHeader(Resources.StopWhenCollision), new CommandBarSeparator(), _speedCombo,
                new CommandBarSeparator(), CreateCommandBarButton(kSimRecalId, Resources.Recalculate, Resources.RecalculateHelp, Resources.Rbn16_Recal),
                new CommandBarHeader(Resources.Recalculate), CreateCommandBarButton(kSimCloseId, Resources.Close, Resources.CloseHelp, Resources.Rbn16_Close), new CommandBarHeader(Resources.Close)
            };
        }

        /// <summary>
        /// Same shape as the quick list, but swaps collision-stop and speed for the TCP trace
        /// button.
        /// </summary>
        private List<CommandBarControl> CreateCommandBarControlsForVCSimulation()
        {
            return new List<CommandBarControl>()
            {
                _previewButton, new CommandBarHeader(Resources.ShowPreview),
                new CommandBarSeparator(),_tcpTraceButton, new CommandBarHeader(Resources.EnableTCPTrace),
                new CommandBarSeparator(), CreateCommandBarButton(kSimRecalId, Resources.Recalculate, Resources.RecalculateHelp, Resources.Rbn16_Recal),
                new CommandBarHeader(Resources.Recalculate), CreateCommandBarButton(kSimCloseId, Resources.Close, Resources.CloseHelp, Resources.Rbn16_Close), new CommandBarHeader(Resources.Close)
            };
        }

        private void InitToolStrip()
        {
            _toolStrip = new ToolBarControl();
            var strip = _toolStrip.CommandBar;
            _previewButton = CreateCommandBarButton(kSimPreviewId, Resources.ShowPreview, Resources.ShowPreview, Resources.Rbn16_Preview);
            _tcpTraceButton = CreateCommandBarButton(kSimTcpTraceId, Resources.EnableTCPTrace, Resources.EnableTCPTrace, Resources.Rbn16_TCPTrace);
            _collisionStopButton = CreateCommandBarButton(kSimCollisionStopId, Resources.StopWhenCollision, Resources.StopWhenCollision, Resources.Rbn16_Collision);

            _speedCombo = new CommandBarComboBox(Resources.Speed);
            _speedCombo.Width = 75;
            _speedCombo.Items.Add(new CommandBarComboBoxItem(Resources.SpeedSlowest));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(Resources.SpeedSlow));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(Resources.SpeedNormal));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(Resources.SpeedFast));
            _speedCombo.Items.Add(new CommandBarComboBoxItem(Resources.SpeedFastest));
            // Index 2 is the middle entry of the five speeds; the handler is attached only
            // afterwards, so this initial choice cannot reach Simulate, which is still null during
            // construction.
            _speedCombo.SelectedIndex = 2;
            _speedCombo.Caption = Resources.Speed;
            _speedCombo.HelpText = Resources.SpeedHelp;
            _speedCombo.SelectionChanged += _speedCombo_SelectionChanged;

            _simModeCombo = new CommandBarComboBox(Resources.SimulationMode);
            _simModeCombo.Width = 100;
            _simModeCombo.Items.Add(new CommandBarComboBoxItem(Resources.QuickSimulation));
            _simModeCombo.Items.Add(new CommandBarComboBoxItem(Resources.VCSimulation));
            // Index 0 is quick simulation; as with speed, the handler is attached after this
            // assignment.
            _simModeCombo.SelectedIndex = 0;
            _simModeCombo.HelpText = Resources.SimulationModeHelp;
            _simModeCombo.SelectionChanged += _simModeCombo_SelectionChanged;
            strip.Controls.Add(_simModeCombo);

            _startButton = CreateCommandBarButton(kSimStartId, Resources.Start, Resources.StartSimulation, Resources.Rbn16_Start);
            strip.Controls.Add(_startButton);

            strip.Controls.Add(CreateCommandBarButton(kSimStopId, Resources.Stop, Resources.StopSimulation, Resources.Rbn16_Stop));
            strip.Controls.Add(new CommandBarSeparator());

            // The quick-simulation tail is added last, after the fixed controls, so mode switches
            // only need to replace the end of the bar.
            _commandBarControls = CreateCommandBarControlsForQuickSimulation();
            strip.Controls.AddRange(_commandBarControls.ToArray());
            Controls.Add(_toolStrip);
            _toolStrip.Location = new Point(0, 0);
            // Width here is the control's width at construction time; Dock Top then keeps the bar
            // stretched across the top.
            _toolStrip.Size = new Size(Width, kActionBarHeight);
            _toolStrip.Dock = DockStyle.Top;
        }

        /// <summary>
        /// Index 0 means quick simulation, any other index means VC simulation; the old tail is
        /// removed before the new list is built and appended, so the fixed controls keep their
        /// order in front.
        /// </summary>
        private void _simModeCombo_SelectionChanged(object sender, EventArgs e)
        {
            Simulate.IsQuickSimulatorOn = _simModeCombo.SelectedIndex == 0 ? true : false;
            foreach (var commandBar in _commandBarControls)
            {
                _toolStrip.CommandBar.Controls.Remove(commandBar);
            }
            if (Simulate.IsQuickSimulatorOn)
            {
                _quickSimPanel.Visible = true;
                _vcSimPanel.Visible = false;
                _commandBarControls = CreateCommandBarControlsForQuickSimulation();
            }
            else
            {
                _quickSimPanel.Visible = false;
                _vcSimPanel.Visible = true;
                _commandBarControls = CreateCommandBarControlsForVCSimulation();
            }
            _toolStrip.CommandBar.Controls.AddRange(_commandBarControls.ToArray());
        }

        private void _speedCombo_SelectionChanged(object sender, EventArgs e)
        {
            // The combo index is passed straight through as the speed value, 0 for slowest up to 4
            // for fastest.
            Simulate.QuickSimulator.RunSpeed = _speedCombo.SelectedIndex;
        }
        #endregion

        #region ToolBar logic

        private CommandBarButton CreateCommandBarButton(string id, string caption, string helpText, Image image)
        {
            CommandBarButton button = new CommandBarButton(id);
            button.Caption = caption;
            button.HelpText = helpText;
            button.Image = image;
            button.DefaultEnabled = true;
            button.ExecuteCommand += cmd_ExecuteCommand;
            return button;
        }

        /// <summary>
        /// Any exception thrown while running a command is caught and dropped, so the window stays
        /// open and nothing is reported.
        /// </summary>
        private void cmd_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            try
            {
                switch (e.Id)
                {
                    case kSimStartId://Run
                        m_btnRun_Click(null, null);
                        break;
                    case kSimStopId://Stop
                        m_btnStop_Click(null, null);
                        break;
                    case kSimRecalId:
                        recalButton_Click(null, null);
                        break;
                    case kSimTcpTraceId:
                        // Flips the check state by setting DefaultChecked to the opposite of
                        // IsChecked, then pushes the resulting IsChecked into the simulator's
                        // trace setting.
                        _tcpTraceButton.DefaultChecked = !_tcpTraceButton.IsChecked;
                        Simulate.QuickSimulator.Trace = _tcpTraceButton.IsChecked;
                        break;
                    case kSimPreviewId:
                        _previewButton.DefaultChecked = !_previewButton.IsChecked;
                        if (PreviewCheckChanged != null)
                        {
                            PreviewCheckChanged(_previewButton.IsChecked);
                        }
                        break;
                    case kSimCollisionStopId:
                        // Only the button state changes here; the collision-stop setting reaches
                        // the simulator when a run starts.
                        _collisionStopButton.DefaultChecked = !_collisionStopButton.IsChecked;
                        break;
                    case kSimHelpId:
                        break;
                    case kSimCloseId:
                        if (Close != null)
                        {
                            // Subscribers hear about the close before the tool window is removed
                            // from the environment.
                            Close();
                        }
                        UIEnvironment.Windows.Remove(ToolWindowManager.SearchToolWindow(kToolWindowId));
                        break;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region TrackBar Handle

        /// <summary>
        /// it can move to specifid position after directly click left mouse
        /// </summary>
        private void ProcessBar_MouseDown(object sender, MouseEventArgs e)
        {
            // Maps the click's x position to a slider value: with a width of 790 and a maximum of
            // 15, a click at x 395 gives 7.5, truncated to 7. Because _passive is false here, the
            // resulting ValueChanged moves the simulator to that point.
            var value = (double)e.X / m_trackbarProcess.Size.Width * m_trackbarProcess.Maximum;
            m_trackbarProcess.Value = (int)value;
        }
        #endregion

        #region VC Simulation UI API

        /// <summary>
        /// Wires the simulator's update and stop callbacks to this control, then copies trace,
        /// collision-stop, mode and speed into the controls; the combos are set after _simulate is
        /// assigned because their handlers dereference Simulate.
        /// </summary>
        public void SetSimulate(Simulation sim)
        {
            _simulate = sim;
            Simulate.OnUpdate = OnSimulationUpdate;
            Simulate.OnStop = OnSimulationStop;
            _tcpTraceButton.DefaultChecked = Simulate.QuickSimulator.Trace;
            _collisionStopButton.DefaultChecked = Simulate.QuickSimulator.CollisionStop;
            _previewButton.DefaultChecked = true;
            _simModeCombo.SelectedIndex = Simulate.IsQuickSimulatorOn ? 0 : 1;
            _speedCombo.SelectedIndex = Simulate.QuickSimulator.RunSpeed;
        }

        public void RefreshUI()
        {
            // The current input point is mapped to its totalIndex to place the slider; _passive
            // stops this move from making the simulator jump.
            _passive = true;
            m_trackbarProcess.Value = Simulate.Data.InPoints[Simulate.Data.CurrentIndex].EditPoint.totalIndex;
            _passive = false;
            RunState = false;
        }

        /// <summary>
        /// Stores the new count and resets the maximum and label, then shifts the slider by the
        /// number of points added since the last call, for example value 10 with the count going
        /// from 20 to 23 gives 13.
        /// </summary>
        public void UpdateSimulateUI()
        {

            var curIndex = m_trackbarProcess.Value;
            var count = Simulate.Data.InPoints.Count - _pointcount;
            _pointcount = Simulate.Data.InPoints.Count;
            InitProcessBar();
            m_trackbarProcess.Value = curIndex + count;
        }

        public void SetControl(int pointcount, int pathcount)
        {
            _pointcount = pointcount;
            _pathcount = pathcount;
            InitProcessBar();
            // Hands the display points to the target bar so its lines line up with slider
            // positions.
            _targetBar.Init(Simulate.Data.ShowPoints);
        }

        public void UpdatePoint(EditPoint point)
        {
            _targetBar.DrawLine(point.totalIndex);
            _targetBar.NotifyRedraw();
        }
        #endregion

        #region Simulation Delegate
        /// <summary>
        /// Moves the slider without jumping the simulator, then draws a target-bar line for every
        /// index from from to to inclusive, for example 4, 5, 6 and 7, and asks for a single redraw
        /// at the end.
        /// </summary>
        public void OnSimulationUpdate(EditPoint from, EditPoint to)
        {
            _passive = true;
            m_trackbarProcess.Value = to.totalIndex;
            _passive = false;
            for (var i = from.totalIndex; i <= to.totalIndex; i++)
            {
                _targetBar.DrawLine(i);

            }
            _targetBar.NotifyRedraw();
        }

        public void ForceUpdate(EditPoint point)
        {
            _targetBar.DrawLine(point.totalIndex);
            _targetBar.NotifyRedraw();
        }

        public void OnSimulationStop()
        {
            RunState = false;
            if (SimulationStopped != null)
            {
                SimulationStopped();
            }
        }
        #endregion

        #region UI Logic Agenda
        private void InitProcessBar()
        {
            // The label is one-based: slider value 0 with 16 points reads 1/16.
            m_trackbarProcess.Maximum = _pointcount - 1;
            m_labPointindex.Text = (m_trackbarProcess.Value + 1).ToString() + "/" + (m_trackbarProcess.Maximum + 1).ToString();
        }

        public void setProcessBar(EditPoint point)
        {
            m_trackbarProcess.Value = point.totalIndex;
        }

        /// <summary>
        /// Toggles between pause and start based on _runstate. On pause, the current slider point
        /// is reported through TrackBarUpdated if it lies within the display points. On start, the
        /// collision-stop and mode choices are copied into the simulator first.
        /// </summary>
        private void m_btnRun_Click(object sender, EventArgs e)
        {
            if (_runstate)
            {
                Simulate.Pause();
                var index = m_trackbarProcess.Value;
                if (index < Simulate.Data.ShowPoints.Count)
                {
                    var p = Simulate.Data.ShowPoints[index];
                    TrackBarUpdated(p.pathindex, p.instructionindex);
                }
            }
            else
            {
                Simulate.QuickSimulator.CollisionStop = _collisionStopButton.IsChecked;
                Simulate.IsQuickSimulatorOn = _simModeCombo.SelectedIndex == 0 ? true : false;
                if (Simulate.NeedRecalculation)
                {
                    // Answering Yes raises Recalculate with this control as sender; the simulation
                    // starts either way once the dialog and any recalculation return.
                    var ret = MessageBox.Show("The robot path is out of date and needs to be recalculated, do you want to recalculate robot path first?", "Simulation", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                    if (ret == DialogResult.Yes)
                    {
                        if (Recalculate != null)
                            Recalculate(this, EventArgs.Empty);
                    }
                }
                // RunState is set before Start so the slider is already disabled when the first
                // update callback arrives.
                RunState = true;
                Simulate.Start();
            }
        }

        private void m_btnStop_Click(object sender, EventArgs e)
        {
            Simulate.Stop();
        }

        private void m_trackbarProcess_ValueChanged(object sender, EventArgs e)
        {
            int curPoint = m_trackbarProcess.Value;
            // Values past the end of the display points are ignored, which can happen when the
            // slider maximum and the display list differ in length.
            if (curPoint > Simulate.Data.ShowPoints.Count - 1)
                return;
            var point = Simulate.Data.ShowPoints[curPoint];
            // Only moves made by the user re-seat CurrentIndex and jump the simulator; moves made
            // by code leave the simulator where it is.
            if (!_passive)
            {
                Simulate.Data.CurrentIndex = Simulate.Data.InPoints.IndexOf(point.OpPoint);
                Simulate.QuickSimulator.JumpTo(point.OpPoint);
            }
            m_labPointindex.Text = (curPoint + 1).ToString() + "/" + (m_trackbarProcess.Maximum + 1).ToString();
            // TrackBarUpdated is raised only while stopped, so a running simulation does not
            // report each step back through it.
            if (!RunState)
            {
                TrackBarUpdated(point.pathindex, point.instructionindex);
            }
        }
        #endregion


        #region IToolWindowCtrl Members

        /// <summary>
        /// Hiding the tool window is treated as closing it: subscribers are told, and the window is
        /// removed from the environment.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            if (Close != null)
            {
                Close();
            }
            UIEnvironment.Windows.Remove(tw);
        }

        /// <summary>
        /// Re-sends the current preview state each time the window is shown, so subscribers match
        /// the button.
        /// </summary>
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            if (PreviewCheckChanged != null)
            {
                PreviewCheckChanged(_previewButton.IsChecked);
            }
        }
        #endregion

        /// <summary>
        /// Does nothing while running or with no subscriber. After recalculation the maximum and
        /// label are refreshed, then RefreshUI puts the slider back on the current point and ends
        /// with RunState false.
        /// </summary>
        private void recalButton_Click(object sender, EventArgs e)
        {
            if (this.RunState || Recalculate == null)
            {
                return;
            }
            Recalculate(sender, EventArgs.Empty);
            this.InitProcessBar();
            this.RefreshUI();
        }

        public void PathEditSelectHandler(int targetIndex)
        {
            // The target index selects a display point whose totalIndex becomes the slider value;
            // _passive is false here, so the simulator also jumps there.
            m_trackbarProcess.Value = Simulate.Data.ShowPoints[targetIndex].totalIndex;
        }

        public void UpdateVCSimParam(string speedName, string speedData, string zoneName, string zoneData)
        {
            // Only the zone name is shown; the other arguments do not affect the display.
            _zoneLabel.Text = zoneName;
        }

        protected override void Dispose(bool disposing)
        {
            // components may be null because InitializeComponent never assigns it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both panels share the same size at almost the same position, so which one shows depends
        /// only on the Visible flags set on mode changes.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_labPointindex = new Label();
            this.m_trackbarProcess = new TrackBar();
            this._quickSimPanel = new Panel();
            this._targetBar = new UCTargetBar();
            this._vcSimPanel = new Panel();
            this.pictureBox1 = new PictureBox();
            this._simParamTip = new Label();
            this._vcSimGroup = new GroupBox();
            this._zoneTitleLabel = new Label();
            this._zoneLabel = new Label();
            ((ISupportInitialize)(this.m_trackbarProcess)).BeginInit();
            this._quickSimPanel.SuspendLayout();
            this._vcSimPanel.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this._vcSimGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_labPointindex
            // 
            this.m_labPointindex.AutoSize = true;
            this.m_labPointindex.Location = new Point(12, 11);
            this.m_labPointindex.Margin = new Padding(2, 0, 2, 0);
            this.m_labPointindex.Name = "m_labPointindex";
            this.m_labPointindex.Size = new Size(35, 13);
            this.m_labPointindex.TabIndex = 8;
            this.m_labPointindex.Text = "label1";
            // 
            // m_trackbarProcess
            // 
            this.m_trackbarProcess.Location = new Point(86, 4);
            this.m_trackbarProcess.Margin = new Padding(2);
            this.m_trackbarProcess.Maximum = 15;
            this.m_trackbarProcess.Name = "m_trackbarProcess";
            this.m_trackbarProcess.Size = new Size(790, 45);
            this.m_trackbarProcess.TabIndex = 1;
            this.m_trackbarProcess.ValueChanged += new EventHandler(this.m_trackbarProcess_ValueChanged);
            // 
            // _quickSimPanel
            // 
            this._quickSimPanel.Controls.Add(this.m_trackbarProcess);
            this._quickSimPanel.Controls.Add(this.m_labPointindex);
            this._quickSimPanel.Controls.Add(this._targetBar);
            this._quickSimPanel.Location = new Point(5, 38);
            this._quickSimPanel.Name = "_quickSimPanel";
            this._quickSimPanel.Size = new Size(884, 130);
            this._quickSimPanel.TabIndex = 9;
            // 
            // _targetBar
            // 
            this._targetBar.Location = new Point(4, 39);
            this._targetBar.Margin = new Padding(4);
            this._targetBar.Name = "_targetBar";
            this._targetBar.Points = null;
            this._targetBar.Size = new Size(860, 80);
            this._targetBar.TabIndex = 8;
            // 
            // _vcSimPanel
            // 
            this._vcSimPanel.Controls.Add(this.pictureBox1);
            this._vcSimPanel.Controls.Add(this._simParamTip);
            this._vcSimPanel.Controls.Add(this._vcSimGroup);
            this._vcSimPanel.Location = new Point(7, 35);
            this._vcSimPanel.Name = "_vcSimPanel";
            this._vcSimPanel.Size = new Size(884, 130);
            this._vcSimPanel.TabIndex = 9;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = Resources.Rbn16_Info;
            this.pictureBox1.Location = new Point(16, 83);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(16, 16);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // _simParamTip
            // 
            this._simParamTip.AutoSize = true;
            this._simParamTip.BackColor = Color.White;
            this._simParamTip.Location = new Point(37, 84);
            this._simParamTip.Name = "_simParamTip";
            this._simParamTip.Size = new Size(225, 13);
            this._simParamTip.TabIndex = 4;
            this._simParamTip.Text = "These parameters can be set in Export Setting";
            // 
            // _vcSimGroup
            // 
            this._vcSimGroup.Controls.Add(this._zoneTitleLabel);
            this._vcSimGroup.Controls.Add(this._zoneLabel);
            this._vcSimGroup.Location = new Point(15, 11);
            this._vcSimGroup.Name = "_vcSimGroup";
            this._vcSimGroup.Size = new Size(325, 63);
            this._vcSimGroup.TabIndex = 5;
            this._vcSimGroup.TabStop = false;
            this._vcSimGroup.Text = "Simulation parameters";
            // 
            // _zoneTitleLabel
            // 
            this._zoneTitleLabel.AutoSize = true;
            this._zoneTitleLabel.Location = new Point(10, 26);
            this._zoneTitleLabel.Name = "_zoneTitleLabel";
            this._zoneTitleLabel.Size = new Size(35, 13);
            this._zoneTitleLabel.TabIndex = 0;
            this._zoneTitleLabel.Text = "Zone:";
            // 
            // _zoneLabel
            // 
            this._zoneLabel.AutoSize = true;
            this._zoneLabel.Location = new Point(61, 26);
            this._zoneLabel.Name = "_zoneLabel";
            this._zoneLabel.Size = new Size(32, 13);
            this._zoneLabel.TabIndex = 2;
            this._zoneLabel.Text = "Zone";
            // 
            // UCProcessBar
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = Color.White;
            this.Controls.Add(this._vcSimPanel);
            this.Controls.Add(this._quickSimPanel);
            this.Margin = new Padding(2);
            this.Name = "UCProcessBar";
            this.Size = new Size(975, 175);
            ((ISupportInitialize)(this.m_trackbarProcess)).EndInit();
            this._quickSimPanel.ResumeLayout(false);
            this._quickSimPanel.PerformLayout();
            this._vcSimPanel.ResumeLayout(false);
            this._vcSimPanel.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this._vcSimGroup.ResumeLayout(false);
            this._vcSimGroup.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
