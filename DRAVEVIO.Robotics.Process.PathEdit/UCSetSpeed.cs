/*
 * Edits the Speed of a list of instruction nodes from a tool window. It either sets one value on
 * all of them or ramps from a minimum up to a maximum at the middle node and back down. The window
 * must be handed in through BeforeShowToolWindow before Nodes is set, since only then does the
 * setter fill the caption and seed the inputs from the first node. Apply writes the speeds and
 * then calls SpeedDidUpdate, and the method combo switches between two input tables placed at the
 * same spot.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public partial class UCSetSpeed : UserControl, IToolWindowCtrl
    {
        /// <summary>
        /// Key the Close button uses to find this tool window.
        /// </summary>
        public const string ID = "SetSpeed";
        public const string CAPTION = "Set Speed";

        /// <summary>
        /// These values match the combo's item order, Fixed then Gradient.
        /// </summary>
        public const int kMethodFixed = 0; // all instruction nodes have the same robot speed
        public const int kMethodGradient = 1; // instruction nodes has two faces, and delta speed is linear
        
        ToolWindow _toolWindow;
        List<RobotInstructionNode> _nodes;

        public UCSetSpeed()
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            _methodCombo.SelectedIndex = kMethodFixed;
        }

        public List<RobotInstructionNode> Nodes
        {
            get { return _nodes; } 
            set
            {
                _nodes = value;

                // Expects a non-null list; without a tool window the inputs keep their previous
                // values.
                if (_toolWindow != null)
                {
                    int count = _nodes.Count;
                    if (count > 0)
                    {
                        if (count == 1)
                        {
                            _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, _nodes[0].Name);
                        }
                        else
                        {
                            _toolWindow.Caption = string.Format("{0}: {1}", CAPTION, "Multiple");
                        }

                        // All three inputs start at the first node's speed, whatever the other
                        // nodes hold.
                        _fixedSpeedText.Value = (decimal)_nodes[0].Speed;
                        _minSpeedText.Value = (decimal)_nodes[0].Speed;
                        _maxSpeedText.Value = (decimal)_nodes[0].Speed;
                    }
                    else
                    {
                        _fixedSpeedText.Value = 0;
                        _minSpeedText.Value = 0;
                        _maxSpeedText.Value = 0;
                    }
                }
            }
        }

        public bool Fixed
        {
            get { return _methodCombo.SelectedIndex == kMethodFixed; }
        }

        public Action SpeedDidUpdate { get; set; }

        #region event handler
        private void _applyButton_Click(object sender, EventArgs e)
        {
            List<RobotInstructionNode> targetNodes = Nodes;

            if (Fixed)
            {               
                foreach (RobotInstructionNode node in targetNodes)
                {
                    node.Speed = (double)_fixedSpeedText.Value;
                }
            }
            else
            {
                double minSpeed = (double)_minSpeedText.Value;
                double maxSpeed = (double)_maxSpeedText.Value;
                double deltaSpeed = maxSpeed - minSpeed;

                // A single node takes minSpeed; an empty list reaches the else branch, where both
                // loops are skipped and nothing changes.
                if (targetNodes.Count == 1)
                {
                    targetNodes[0].Speed = minSpeed;
                }
                else
                {
                    // The first half rises from min toward max and the second half falls from max
                    // back to min at the last node. With 5 nodes, min 10 and max 30, halfCount is
                    // 2, so nodes 0 and 1 get 10 and 20. tailCount is then 2, so nodes 2, 3 and 4
                    // get 30, 20 and 10.
                    int halfCount = targetNodes.Count / 2;

                    for (int i = 0; i < halfCount; i++)
                    {
                        targetNodes[i].Speed = minSpeed + deltaSpeed * i / halfCount;
                    }

                    // With 2 nodes tailCount is 0, so the second node takes maxSpeed without
                    // dividing. If min exceeds max, delta is negative and the ramp dips instead of
                    // peaking.
                    int tailCount = targetNodes.Count - 1 - halfCount;
                    for (int i = halfCount; i < targetNodes.Count; i++)
                    {
                        targetNodes[i].Speed = tailCount > 0 ? maxSpeed - deltaSpeed * (i - halfCount) / tailCount : maxSpeed;
                    }
                }
            }

            if (SpeedDidUpdate != null)
            {
                SpeedDidUpdate();
            }
        }

        private void _closeButton_Click(object sender, EventArgs e)
        {
            // Looks the window up by ID rather than using the stored one.
            ToolWindow tw = ToolWindowManager.SearchToolWindow(ID);
            if (tw != null)
            {
                tw.Close();
            }
        }

        private void _methodCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Fixed)
            {
                _fixedTable.Visible = true;
                _gradientTable.Visible = false;
                _pictureBox.Image = Resources.speed_fixed;
            }
            else
            {
                _fixedTable.Visible = false;
                _gradientTable.Visible = true;
                _pictureBox.Image = Resources.speed_gradient;
            }
        }
        #endregion

        #region IToolWindowCtrl
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            _toolWindow = tw;
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
        }

        // show as many decimal places as the speed value has, at most ten
        private void _speedNum_ValueChanged(object sender, EventArgs e)
        {
            NumericUpDown speedInput = sender as NumericUpDown;
            // Invariant culture guarantees '.' as the separator, and decimal keeps its scale, e.g.
            // 12.340 shows three places and 5 shows none.
            string[] valueParts = speedInput.Value.ToString(System.Globalization.CultureInfo.InvariantCulture).Split('.');
            speedInput.DecimalPlaces = valueParts.Length == 2 ? System.Math.Min(valueParts[1].Length, 10) : 0;
        }
        #endregion
    }
}
