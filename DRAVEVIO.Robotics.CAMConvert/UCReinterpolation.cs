/*
 * Reinterpolates the imported tool paths before converting them. Three steps work on each
 * operation's tool path: optional thinning drops a linear point that lies on the line between its
 * neighbours (within the same-line tolerance) with the same tool direction and no CNC codes of its
 * own; the travel length inserts points on linear moves so that no step is longer than it; the
 * offset moves every point along its tool axis. Preview draws the result as a point cloud,
 * Confirm writes it into the tool paths and marks converted robot paths out of date, and Undo
 * restores the tool paths of the last Confirm. ResetPath sets the program data the panel works on
 * before it is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class UCReinterpolation : UserControl
    {
        /// <summary>
        /// The program data the next panel works on.
        /// </summary>
        private static List<ProgramGroupData> _paths = new List<ProgramGroupData>();

        /// <summary>
        /// Tool paths as they were before the last Confirm, per operation data.
        /// </summary>
        private Dictionary<OperationData, List<TargetInfo>> _undo = new Dictionary<OperationData, List<TargetInfo>>();

        private Label _travelLabel;
        private NumericUpDown _travelNum;
        private CheckBox _optimizeCheck;
        private Label _sameLineLabel;
        private NumericUpDown _sameLineNum;
        private Label _offsetLabel;
        private NumericUpDown _offsetNum;
        private Button _previewButton;
        private Button _confirmButton;
        private Button _undoButton;

        public static void ResetPath(List<ProgramGroupData> paths)
        {
            _paths = new List<ProgramGroupData>(paths);
        }

        public UCReinterpolation()
        {
            InitializeComponent();
            _travelLabel.Text = ResManager.GetString("REINTERPOLATION_TRAVELLENGTH");
            _optimizeCheck.Text = ResManager.GetString("REINTERPOLATION_OPTIMIZE");
            _sameLineLabel.Text = ResManager.GetString("REINTERPOLATION_SAME_LINE");
            _offsetLabel.Text = ResManager.GetString("REINTERPOLATION_OFFSET");
            _previewButton.Text = ResManager.GetString("REINTERPOLATION_PREVIEW");
            _confirmButton.Text = ResManager.GetString("REINTERPOLATION_CONFIRM");
            _undoButton.Text = ResManager.GetString("REINTERPOLATION_UNDO");
            _undoButton.Enabled = false;
        }

        #region Reinterpolation
        private static Vector3 ToolAxis(TargetInfo t)
        {
            return new Vector3(t.Mat.z.x, t.Mat.z.y, t.Mat.z.z);
        }

        private static bool IsLinear(TargetInfo t)
        {
            return t.Type == e_MotionType.Linear;
        }

        /// <summary>
        /// Distance of p from the line through a and b; the distance to a when they coincide.
        /// </summary>
        private static double DistanceToLine(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            double len = ab.Length();
            if (len < 1e-9)
            {
                return (p - a).Length();
            }
            return ab.Cross(p - a).Length() / len;
        }

        /// <summary>
        /// The new tool path of one operation; the input list and its targets stay unchanged.
        /// </summary>
        private List<TargetInfo> Reinterpolate(List<TargetInfo> path)
        {
            double travel = (double)_travelNum.Value;
            double tolerance = (double)_sameLineNum.Value;
            double offset = (double)_offsetNum.Value;

            List<TargetInfo> result = new List<TargetInfo>();
            foreach (TargetInfo t in path)
            {
                result.Add(t.Clone());
            }

            if (_optimizeCheck.Checked)
            {
                int i = 1;
                while (i < result.Count - 1)
                {
                    TargetInfo a = result[i - 1], b = result[i], c = result[i + 1];
                    bool removable = IsLinear(a) && IsLinear(b) && IsLinear(c)
                        && b.UDElist.Count == 0 && b.UDEAttList.Count == 0
                        && DistanceToLine(b.Mat.Translation, a.Mat.Translation, c.Mat.Translation) <= tolerance
                        && ToolAxis(a).Angle(ToolAxis(b)) < 1e-6;
                    if (removable)
                    {
                        result.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            if (travel > 0)
            {
                List<TargetInfo> dense = new List<TargetInfo>();
                for (int i = 0; i < result.Count; i++)
                {
                    TargetInfo b = result[i];
                    if (i > 0 && IsLinear(b) && result[i - 1].Type != e_MotionType.CircularVia)
                    {
                        Vector3 start = result[i - 1].Mat.Translation;
                        Vector3 step = b.Mat.Translation - start;
                        int parts = (int)System.Math.Ceiling(step.Length() / travel);
                        for (int k = 1; k < parts; k++)
                        {
                            TargetInfo inserted = b.Clone();
                            inserted.UDElist.Clear();
                            inserted.UDEAttList.Clear();
                            inserted.Mat.Translation = start + step * ((double)k / parts);
                            dense.Add(inserted);
                        }
                    }
                    dense.Add(b);
                }
                result = dense;
            }

            if (offset != 0)
            {
                foreach (TargetInfo t in result)
                {
                    t.Mat.Translation = t.Mat.Translation + ToolAxis(t) * offset;
                }
            }
            return result;
        }
        #endregion

        #region Events
        private void _previewButton_Click(object sender, EventArgs e)
        {
            List<TargetInfo> all = new List<TargetInfo>();
            foreach (ProgramGroupData program in _paths)
            {
                foreach (OperationData operation in program.OperationDataList)
                {
                    all.AddRange(Reinterpolate(operation.ToolPath));
                }
            }
            GraphicDraw.Instance.DrawPointCloud(all);
        }

        /// <summary>
        /// The tool path lists are changed in place, so every holder of them sees the new points.
        /// </summary>
        private void _confirmButton_Click(object sender, EventArgs e)
        {
            _undo.Clear();
            foreach (ProgramGroupData program in _paths)
            {
                foreach (OperationData operation in program.OperationDataList)
                {
                    List<TargetInfo> newPath = Reinterpolate(operation.ToolPath);
                    _undo[operation] = new List<TargetInfo>(operation.ToolPath);
                    operation.ToolPath.Clear();
                    operation.ToolPath.AddRange(newPath);
                    MarkRobotPathOut(operation);
                }
            }
            GraphicDraw.Instance.DeletePointCloud();
            _undoButton.Enabled = true;
        }

        private void _undoButton_Click(object sender, EventArgs e)
        {
            foreach (KeyValuePair<OperationData, List<TargetInfo>> entry in _undo)
            {
                entry.Key.ToolPath.Clear();
                entry.Key.ToolPath.AddRange(entry.Value);
                MarkRobotPathOut(entry.Key);
            }
            _undo.Clear();
            GraphicDraw.Instance.DeletePointCloud();
            _undoButton.Enabled = false;
        }

        /// <summary>
        /// A converted robot path no longer follows the changed tool path, unless the user locked
        /// it by editing.
        /// </summary>
        private static void MarkRobotPathOut(OperationData data)
        {
            foreach (ProgramGroup program in CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist)
            {
                foreach (Operation operation in program.Operationlist)
                {
                    if (operation.theOperationData == data
                        && operation.Robotpath.Status != NodeStatus.None
                        && operation.Robotpath.Status != NodeStatus.UserEdited)
                    {
                        operation.Robotpath.Status = NodeStatus.OutOfTime;
                    }
                }
            }
        }
        #endregion

        private void InitializeComponent()
        {
            this._travelLabel = new Label();
            this._travelNum = new NumericUpDown();
            this._optimizeCheck = new CheckBox();
            this._sameLineLabel = new Label();
            this._sameLineNum = new NumericUpDown();
            this._offsetLabel = new Label();
            this._offsetNum = new NumericUpDown();
            this._previewButton = new Button();
            this._confirmButton = new Button();
            this._undoButton = new Button();
            ((System.ComponentModel.ISupportInitialize)(this._travelNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._sameLineNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._offsetNum)).BeginInit();
            this.SuspendLayout();
            // 
            // _travelLabel, _travelNum: longest step in mm, 0 for no insertion
            // 
            this._travelLabel.Location = new Point(10, 14);
            this._travelLabel.Size = new Size(150, 20);
            this._travelNum.DecimalPlaces = 2;
            this._travelNum.Location = new Point(166, 12);
            this._travelNum.Maximum = new decimal(new int[] { 10000, 0, 0, 0 });
            this._travelNum.Size = new Size(80, 20);
            this._travelNum.Value = new decimal(new int[] { 5, 0, 0, 0 });
            // 
            // _optimizeCheck
            // 
            this._optimizeCheck.Location = new Point(10, 40);
            this._optimizeCheck.Size = new Size(236, 20);
            // 
            // _sameLineLabel, _sameLineNum: tolerance in mm
            // 
            this._sameLineLabel.Location = new Point(10, 68);
            this._sameLineLabel.Size = new Size(150, 20);
            this._sameLineNum.DecimalPlaces = 3;
            this._sameLineNum.Increment = new decimal(new int[] { 1, 0, 0, 131072 });
            this._sameLineNum.Location = new Point(166, 66);
            this._sameLineNum.Size = new Size(80, 20);
            this._sameLineNum.Value = new decimal(new int[] { 1, 0, 0, 131072 });
            // 
            // _offsetLabel, _offsetNum: offset in mm along the tool axis
            // 
            this._offsetLabel.Location = new Point(10, 96);
            this._offsetLabel.Size = new Size(150, 20);
            this._offsetNum.DecimalPlaces = 2;
            this._offsetNum.Location = new Point(166, 94);
            this._offsetNum.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this._offsetNum.Minimum = new decimal(new int[] { 1000, 0, 0, int.MinValue });
            this._offsetNum.Size = new Size(80, 20);
            // 
            // buttons
            // 
            this._previewButton.Location = new Point(10, 128);
            this._previewButton.Size = new Size(75, 23);
            this._previewButton.Click += new EventHandler(this._previewButton_Click);
            this._confirmButton.Location = new Point(91, 128);
            this._confirmButton.Size = new Size(75, 23);
            this._confirmButton.Click += new EventHandler(this._confirmButton_Click);
            this._undoButton.Location = new Point(172, 128);
            this._undoButton.Size = new Size(75, 23);
            this._undoButton.Click += new EventHandler(this._undoButton_Click);
            // 
            // UCReinterpolation
            // 
            this.Controls.Add(this._travelLabel);
            this.Controls.Add(this._travelNum);
            this.Controls.Add(this._optimizeCheck);
            this.Controls.Add(this._sameLineLabel);
            this.Controls.Add(this._sameLineNum);
            this.Controls.Add(this._offsetLabel);
            this.Controls.Add(this._offsetNum);
            this.Controls.Add(this._previewButton);
            this.Controls.Add(this._confirmButton);
            this.Controls.Add(this._undoButton);
            this.Name = "UCReinterpolation";
            this.Size = new Size(260, 165);
            ((System.ComponentModel.ISupportInitialize)(this._travelNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._sameLineNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._offsetNum)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
