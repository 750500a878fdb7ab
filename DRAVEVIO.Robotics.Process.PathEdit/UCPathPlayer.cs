/*
 * Plays a robot path back by moving a track bar one point at a time, and each step raises
 * ValueChanged so the host can follow the playback. Play starts a one-shot timer whose tick runs
 * the whole stepping loop on the UI thread. The loop pumps messages between steps so the play and
 * stop buttons can raise a cancellation flag while it runs. When the loop exits, it either rewinds
 * to the start or keeps its place after a pause.
 */
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;


namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public partial class UCPathPlayer : UserControl
    {
        List<RobotInstructionNode> _robotPath;
        /// <summary>
        /// True while Value is set from outside, so that change does not echo back through
        /// ValueChanged; steps made by Run set the bar directly and do raise it.
        /// </summary>
        bool _forbidRecursive;
        /// <summary>
        /// Set by Pause or Stop and read by Run after each pumped message to leave the loop.
        /// </summary>
        bool _cancellationPending;
        /// <summary>
        /// Created on first play and reused; Run stops it at once, so each Start gives exactly one
        /// pass of the loop.
        /// </summary>
        Timer _asyncTimer;

        public Action<RobotTarget> JumpToTarget;

        public UCPathPlayer()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            State = PathPlayerState.Idle;
            Minimum = 0;
            Maximum = 100;

            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(_infoPictureBox, Resources.PathEditorTips);
        }

        public List<RobotInstructionNode> RobotPath
        {
            get { return _robotPath; }
            set
            {
                _robotPath = value;
                // One slider position per node, e.g. 5 nodes give positions 0 to 4; a null or
                // empty path leaves the single position 0.
                if (_robotPath != null && _robotPath.Count > 0)
                {
                    Maximum = _robotPath.Count - 1;
                }
                else
                {
                    Maximum = 0;
                }
                // Keeps the current position inside the new range when the path shrinks.
                if (_processBar.Value > Maximum)
                {
                    _processBar.Value = Maximum;
                }
            }
        }

        public int Minimum
        {
            get { return _processBar.Minimum; }
            set { _processBar.Minimum = value; }
        }

        public int Maximum
        {
            get { return _processBar.Maximum; }
            set { _processBar.Maximum = value; }
        }

        public int Value
        {
            get { return _processBar.Value; }
            set { _forbidRecursive = true; _processBar.Value = value; _forbidRecursive = false; }
        }

        public PathPlayerState State { get; set; }

        public event Action ValueChanged;

        #region event handlers
        private void _playButton_Click(object sender, EventArgs e)
        {
            if (State == PathPlayerState.Idle || State == PathPlayerState.Paused || State == PathPlayerState.Stopped)
            {
                _playButton.Image = Resources.player_pause;
                if (_asyncTimer == null)
                {
                    _asyncTimer = new Timer();
                    _asyncTimer.Interval = 10;
                    _asyncTimer.Tick += Run;
                }
                // Run begins on the next tick, and only there does State become Running.
                _asyncTimer.Start();
             }
            else if(State == PathPlayerState.Running)
            {
                _playButton.Image = Resources.player_start;
                Pause();
            }
        }

        private void _stopButton_Click(object sender, EventArgs e)
        {
            Stop();
        }

        private void _processBar_ValueChanged(object sender, EventArgs e)
        {
            if (!_forbidRecursive && ValueChanged != null)
            {
                ValueChanged();
            }
        }
        #endregion

        /* operations */

        #region private
        private void Run(object sender, EventArgs args)
        {
            (sender as Timer).Stop();

            _cancellationPending = false;
            State = PathPlayerState.Running;

            // Starts from the current position, so a play after a pause continues where it
            // stopped.
            for (int i = _processBar.Value; i <= Maximum; i++)
            {
                // Multi-threading is preferred but it is too hard to make the robot target jump
                System.Windows.Forms.Application.DoEvents();
                
                if (_cancellationPending) break;

                _processBar.Value = i;

                // update graphics
                GraphicControl.UpdateAll();
            }

            // A finished run or a stop rewinds to the start and returns to Idle; a pause leaves
            // the position and the Paused state for the next play.
            if (_processBar.Value == Maximum || State == PathPlayerState.Stopped)
            {
                _processBar.Value = _processBar.Minimum;
                State = PathPlayerState.Idle;
                _playButton.Image = Resources.player_start;
            }
        }

        private void Pause()
        {
            _cancellationPending = true;
            State = PathPlayerState.Paused;
        }

        public void  Stop()
        {
            // While the loop runs, rewinding is left to Run so it does not fight the loop;
            // otherwise the bar is reset here at once.
            if (State == PathPlayerState.Running)
            {
                _cancellationPending = true;
            }
            else
            {
                _processBar.Value = _processBar.Minimum;
                _playButton.Image = Resources.player_start;
            }
            State = PathPlayerState.Stopped;
        }
        #endregion
    }
}
