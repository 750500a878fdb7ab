/*
 * Draws simulation results for a list of EditPoint objects as three horizontal bars (target,
 * interpolation, collision) by painting into bitmaps held by three picture boxes. Init stores the
 * points, builds pixel buckets when there are more points than pixel columns, creates the pens and
 * paints every point. After that, DrawLine repaints a single index and NotifyRedraw shows the
 * change. For each bar, a point's ErrorType flags are filtered, reduced to one priority flag and
 * mapped to a colour that matches the tooltip legend. The Graphics objects, pens, points and
 * bucket list are shared state, so Init must run before DrawLine or GetPenForLine, whose pens are
 * null until then.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// The panel with different colors to display the simulation results.
    /// </summary>
    public class UCTargetBar : UserControl
    {
        #region Class Members

        /// <summary>
        /// Bar number passed to getcurlineerror for the target bar; the interpolation and collision
        /// bars use the literals 2 and 3.
        /// </summary>
        private const int _barindex = 1;  //indicator the target bar

        /// <summary>
        /// Each Graphics draws into the bitmap of its picture box, created in the constructor, so
        /// drawing does not repaint the screen until NotifyRedraw invalidates the boxes.
        /// </summary>
        private Graphics _targetGraphics;
        private Graphics _interpolationGraphics;
        private Graphics _collisionGraphics;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label _collisionLabel;
        private System.Windows.Forms.Label _interpolationLabel;
        private System.Windows.Forms.Label _targetStatusLabel;
        private System.Windows.Forms.PictureBox _interpolationLine;
        private System.Windows.Forms.PictureBox _collisionLine;
        private System.Windows.Forms.PictureBox _targetLine;
        private System.Windows.Forms.ToolTip m_toolTip;

        /// <summary>
        /// The Pen used to draw green line.
        /// </summary>
        private Pen pGreen = null;

        /// <summary>
        /// The Pen used to draw red line.
        /// </summary>
        private Pen pRed = null;

        /// <summary>
        /// The Pen used to draw gray line.
        /// </summary>
        private Pen pGray = null;

        /// <summary>
        /// The Pen used to draw yellow line.
        /// </summary>
        private Pen pYellow = null;

        /// <summary>
        /// The Pen used to draw blue line.
        /// </summary>
        private Pen pBlue = null;

        /// <summary>
        /// The Pen used to draw LightPink line.
        /// </summary>
        private Pen pLightPink = null;

        /// <summary>
        /// The Pen used to draw LightYellow line.
        /// </summary>
        private Pen pLightYellow = null;

        /// <summary>
        /// The Pen used to draw LightBlue line.
        /// </summary>
        private Pen pLightBlue = null;

        /// <summary>
        /// Points supplied by Init; their order in the list is their left-to-right order on the
        /// bars.
        /// </summary>
        private List<EditPoint> _points = null;
        /// <summary>
        /// Count cached by Init; DrawLine and InitLinePoints use it to choose the scale, and
        /// setting Points directly does not update it.
        /// </summary>
        private int _pointcount;
        /// <summary>
        /// One bucket per pixel column, built only when the point count exceeds the bar width plus
        /// one.
        /// </summary>
        private List<LinePoint> _line = null;

        #endregion

		#region Constructor

        /// <summary>
        /// UCTargeBar constructor.
        /// </summary>
		public UCTargetBar()
		{
			InitializeComponent();

            BuildControls();

            // The bitmaps take the picture boxes' size at this point (766 by 18 in the designer
            // layout) and keep that size afterwards.
            _targetLine.Image = new Bitmap(_targetLine.Width, _targetLine.Height);
            _interpolationLine.Image = new Bitmap(_interpolationLine.Width, _interpolationLine.Height);
            _collisionLine.Image = new Bitmap(_collisionLine.Width, _collisionLine.Height);
            _targetGraphics = Graphics.FromImage(_targetLine.Image);
            _interpolationGraphics = Graphics.FromImage(_interpolationLine.Image);
            _collisionGraphics = Graphics.FromImage(_collisionLine.Image);

            m_toolTip.SetToolTip(this._interpolationLine, GetToolTipText(ToolTipType.INTERPOLATION_LINE_TOOLTIP));
            m_toolTip.SetToolTip(this._targetLine, GetToolTipText(ToolTipType.TARGET_LINE_TOOLTIP));
            m_toolTip.SetToolTip(this._collisionLine, GetToolTipText(ToolTipType.COLLISION_LINE_TOOLTIP));
		}

        #endregion

        #region UI Operations

        private enum ToolTipType 
        { 
            TARGET_LINE_TOOLTIP, 
            INTERPOLATION_LINE_TOOLTIP, 
            COLLISION_LINE_TOOLTIP 
        }

        /// <summary>
        /// Builds the multi-line legend for one bar. Any unmatched value falls through to the
        /// collision legend, and the target legend lists grey as OK because the target bar never
        /// shows green.
        /// </summary>
        private string GetToolTipText(ToolTipType type)
        {
            string strTooltip = string.Empty;
            switch (type)
            {
                case ToolTipType.INTERPOLATION_LINE_TOOLTIP:
                    strTooltip += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    strTooltip += "Light Pink: Sigularity/Out of Reach/Out of Range interpolation target.\n";
                    strTooltip += "Light Yellow: Tentative interpolation target.\n";
                    strTooltip += "Grey: Not ready.\n";
                    strTooltip += "Green: OK.\n";
                    break;
                case ToolTipType.TARGET_LINE_TOOLTIP:
                    strTooltip += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    strTooltip += "Yellow: Tentative robot target.\n";
                    strTooltip += "Grey: OK.\n";
                    break;
                case ToolTipType.COLLISION_LINE_TOOLTIP:
                default:
                    strTooltip += "Red: Sigularity/Out of Reach/Out of Range robot target.\n";
                    strTooltip += "Blue: Collision robot target.\n";
                    strTooltip += "Light Blue: Collision interpolation target.\n";
                    strTooltip += "Grey: Not ready.\n";
                    strTooltip += "Green: OK.\n";
                    break;
            }
            return strTooltip;
        }
        
        #endregion

        private void BuildControls()
        {
            // Replaces the designer's placeholder label texts with resource strings.
            _targetStatusLabel.Text = Resources.TargetStatus;
            _interpolationLabel.Text = Resources.Interpolation;
            _collisionLabel.Text = Resources.Collision;
        }

        /// <summary>
        /// Points property used in this user control.
        /// </summary>
        public List<EditPoint> Points
        {
            get { return _points; }
            set { _points = value; }
        }

        /// <summary>
        /// Initialize Points
        /// </summary>
        /// <param name="points"></param>
        public void Init(List<EditPoint> points)
        {
            _points = points;
            _pointcount = points.Count;
            // This is the same test as the else branch of DrawLine (width < count - 1), so the
            // bucket list exists whenever DrawLine needs it; for width 766, buckets are built from
            // 768 points upward.
            if (_targetLine.Width + 1 < _pointcount)
            {
                InitLinePoints();
            }
            InitGraphicsLine();
        }

        private void InitGraphicsLine()
        {
            // Pen width is twice the bar height, and the lines run along y = 0. A pen centred on
            // that line covers -height to +height, so the visible 0..height strip is filled; the
            // 18-pixel bars get a 36-pixel pen.
            int penSize = _targetLine.Height * 2;
            // The previous pens are released and new pens are created on every Init call.
            DisposePens();
            pGreen = new Pen(Color.Green, penSize);
            pGray = new Pen(Color.LightGray, penSize);
            pRed = new Pen(Color.Red, penSize);
            pYellow = new Pen(Color.Yellow, penSize);
            pBlue = new Pen(Color.Blue, penSize);
            pLightPink = new Pen(Color.LightPink, penSize);
            pLightYellow = new Pen(Color.LightYellow, penSize);
            pLightBlue = new Pen(Color.LightSkyBlue, penSize);

            // Every bar starts grey, so a pixel that no point reaches stays grey.
            _targetGraphics.DrawLine(pGray, Point.Empty, new Point(_targetLine.Image.Width, 0));
            _interpolationGraphics.DrawLine(pGray, Point.Empty, new Point(_interpolationLine.Image.Width, 0));
            _collisionGraphics.DrawLine(pGray, Point.Empty, new Point(_collisionLine.Image.Width, 0));

            for (int index = 0; index < _points.Count; index++)
            {
                DrawLine(index);
            }
            NotifyRedraw();
        }

        private void DisposePens()
        {
            foreach (Pen pen in new Pen[] { pGreen, pGray, pRed, pYellow, pBlue, pLightPink, pLightYellow, pLightBlue })
            {
                if (pen != null)
                    pen.Dispose();
            }
        }

        /// <summary>
        /// Removes the flags a bar does not show, keeping only the ones it colours. Example:
        /// WristFlip | InterCollision on bar 3 loses WristFlip and keeps InterCollision, which maps
        /// to light blue; on bar 1 it loses InterCollision, keeps WristFlip and shows yellow. Any
        /// other lineIndex returns the flags unchanged.
        /// </summary>
        private ErrorType getcurlineerror(bool isready, ErrorType type, int lineIndex)
        {
            ErrorType curtype = type;
            switch (lineIndex)
            {
                // The target bar keeps only target-level flags. When none remain the result is
                // NotReady whatever isready is, so this bar is grey when the target is fine.
                case _barindex:
                    curtype &= ~ErrorType.Collision;
                    curtype &= ~ErrorType.InterCollision;
                    curtype &= ~ErrorType.InterLargeJointChange;
                    curtype &= ~ErrorType.InterOther;
                    curtype &= ~ErrorType.InterOutOfRange;
                    curtype &= ~ErrorType.InterOutsideReach;
                    curtype &= ~ErrorType.InterSingularity;
                    curtype &= ~ErrorType.InterWristFlip;
                    if (curtype == ErrorType.None)
                    {
                        curtype = ErrorType.NotReady;
                    }
                    break;
                // The interpolation bar keeps the Inter flags except InterCollision, plus the red
                // target flags Singularity, OutOfRange and OutsideReach. With none left it is grey
                // if not ready and green otherwise.
                case 2:
                    curtype &= ~ErrorType.Collision;
                    curtype &= ~ErrorType.InterCollision;
                    curtype &= ~ErrorType.LargeJointChange;
                    curtype &= ~ErrorType.Other;
                    curtype &= ~ErrorType.WristFlip;
                    if (curtype == ErrorType.None && !isready)
                    {
                        curtype = ErrorType.NotReady;
                    }
                    break;
                // The collision bar keeps Collision, InterCollision and the red target flags. A
                // NotReady flag passed in is never stripped on any bar.
                case 3:
                    curtype &= ~ErrorType.InterLargeJointChange;
                    curtype &= ~ErrorType.InterOther;
                    curtype &= ~ErrorType.InterOutOfRange;
                    curtype &= ~ErrorType.InterOutsideReach;
                    curtype &= ~ErrorType.InterSingularity;
                    curtype &= ~ErrorType.InterWristFlip;
                    curtype &= ~ErrorType.LargeJointChange;
                    curtype &= ~ErrorType.Other;
                    curtype &= ~ErrorType.WristFlip;
                    if (curtype == ErrorType.None && !isready)
                    {
                        curtype = ErrorType.NotReady;
                    }
                    break;
            }
            return curtype;
        }
        /// <summary>
        /// Get Colored Pen
        /// </summary>
        /// <param name="isready"></param>
        /// <param name="type"></param>
        /// <param name="lineIndex"></param>
        /// <returns></returns>
        public Pen GetPenForLine(bool isready, ErrorType type, int lineIndex)
        {
            // SimulationGlobal.GetPriorityType reduces the filtered flags to one value, which the
            // switch maps to a colour; values not listed keep the grey default.
            Pen drawPen = pGray;            
            ErrorType curType = getcurlineerror(isready, type, lineIndex);
            switch (SimulationGlobal.GetPriorityType(curType))
            {
                case ErrorType.NotReady:
                    drawPen = pGray;
                    break;
                case ErrorType.None:
                    drawPen = pGreen;
                    break;
                case ErrorType.Other:
                case ErrorType.LargeJointChange:
                case ErrorType.WristFlip:
                    drawPen = pYellow;
                    break;
                case ErrorType.Singularity:
                case ErrorType.OutOfRange:
                case ErrorType.OutsideReach:
                    drawPen = pRed;
                    break;
                case ErrorType.Collision:
                    drawPen = pBlue;
                    break;
                case ErrorType.InterOther:
                case ErrorType.InterLargeJointChange:
                case ErrorType.InterWristFlip:
                    drawPen = pLightYellow;
                    break;
                case ErrorType.InterSingularity:
                case ErrorType.InterOutOfRange:
                case ErrorType.InterOutsideReach:
                    drawPen = pLightPink;
                    break;
                case ErrorType.InterCollision:
                    drawPen = pLightBlue;
                    break;
                default:
                    break;
            }
            return drawPen;
        }

        /// <summary>
        /// The same pixel span is drawn on all three bars, each with the colour from its own
        /// filtered flags.
        /// </summary>
        private void DrawError(bool isready, ErrorType errorType, Point p1, Point p2)
        {
            _targetGraphics.DrawLine(GetPenForLine(isready, errorType, _barindex), p1, p2);
            _interpolationGraphics.DrawLine(GetPenForLine(isready, errorType, 2), p1, p2);
            _collisionGraphics.DrawLine(GetPenForLine(isready, errorType, 3), p1, p2);
        }

        /// <summary>
        /// Drawing into the bitmaps does not repaint the picture boxes, so callers invoke this
        /// after one or more DrawLine calls.
        /// </summary>
        public void NotifyRedraw()
        {
            _targetLine.Invalidate();
            _interpolationLine.Invalidate();
            _collisionLine.Invalidate();
        }

        /// <summary>
        /// Repaints one point. When the point count is at most the width plus one, each point gets
        /// a segment centred on curindex * step. Otherwise the point's whole pixel bucket is merged
        /// and redrawn one pixel wide.
        /// </summary>
        public void DrawLine(int curindex)
        {
            if (_targetLine.Width >= (_pointcount - 1))
            {
                // A single point covers the whole bar; without this case the step below would
                // divide by zero.
                if (_pointcount == 1)
                {
                    DrawError(_points[curindex].IsReady,_points[curindex].mError, new Point(0, 0), new Point(_targetLine.Width, 0));
                    return;
                }
                // Example: width 766 and 384 points give step 2.0, so point 10 spans x 19 to 21;
                // point 0 starts at -1 and is clipped at the left edge.
                float step = ((float)_targetLine.Width / (_pointcount - 1));
                DrawError(_points[curindex].IsReady,_points[curindex].mError, new Point((int)(curindex * step - step / 2f), 0), new Point((int)(curindex * step + step / 2f), 0));
            }
            else
            {
                // Any exception from the bucket lookup or point access is swallowed, and that
                // pixel keeps what was drawn before.
                try
                {
                    // Points per pixel column. Example: 1534 points on width 766 give step 2.0, so
                    // point 5 maps to column 2, whose bucket covers points 4 and 5.
                    float step = (float)_pointcount / (_targetLine.Width + 1);
                    ErrorType errors = ErrorType.None;
                    int lineindex = ((int)(curindex / step));

                    // OR-ing every point in the bucket lets one bad point colour the whole pixel.
                    for (int index = _line[lineindex].from; index <= _line[lineindex].to; index++)
                    {
                        errors |= (_points[index].mError);
                    }
                    // NotReady is kept only when it is the sole flag, so any real result in the
                    // bucket takes precedence over a point that is not ready.
                    if (errors != ErrorType.NotReady)
                    {
                        errors &= ~ErrorType.NotReady;
                    }
                    _line[lineindex].error = (int)errors;
                    // The ready state comes from curindex alone, not from the whole bucket.
                    DrawError(_points[curindex].IsReady,errors, new Point(lineindex, 0), new Point(lineindex + 1, 0));
                }
                catch
                {
                    
                }
            }
        }

        /// <summary>
        /// Assigns each point to pixel column int(index / step) and records the first and last
        /// index per column in from and to. Example with step 2.0: index 4 is first because 3 / 2
        /// truncates to 1, which is below 2; index 5 is last because 6 / 2 gives 3, which is above
        /// 2.
        /// </summary>
        public void InitLinePoints()
        {
            float step = (float)_pointcount / (_targetLine.Width + 1);

            // Reuses the list across calls, clearing stale buckets.
            if (_line == null)
                _line = new List<LinePoint>();
            else
                _line.Clear();

            for (int index = 0; index < _pointcount; index++)
            {

                int lineindex = ((int)(index / step));

                // Grows the list so the column exists. Step exceeds 1 in this mode, so consecutive
                // points never skip a column and at most one bucket is added per point.
                while (lineindex >= _line.Count)
                    _line.Add(new LinePoint());

                if (index == 0 || (int)((index - 1) / step) < lineindex)
                    _line[lineindex].from = index;
                if (index + 1 == _points.Count || (int)((index + 1) / step) > lineindex)
                    _line[lineindex].to = index;
            }
        }


        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip, so it is released here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                DisposePens();
                _targetGraphics.Dispose();
                _interpolationGraphics.Dispose();
                _collisionGraphics.Dispose();
                _targetLine.Image.Dispose();
                _interpolationLine.Image.Dispose();
                _collisionLine.Image.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer layout: three labels at y 13, 34 and 55 beside three 766 by 18 bars at x 93;
        /// BuildControls later replaces the label texts.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._collisionLabel = new System.Windows.Forms.Label();
            this._interpolationLabel = new System.Windows.Forms.Label();
            this._targetStatusLabel = new System.Windows.Forms.Label();
            this._interpolationLine = new System.Windows.Forms.PictureBox();
            this._collisionLine = new System.Windows.Forms.PictureBox();
            this._targetLine = new System.Windows.Forms.PictureBox();
            this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._interpolationLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._collisionLine)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetLine)).BeginInit();
            this.SuspendLayout();
            // 
            // _collisionLabel
            // 
            this._collisionLabel.AutoSize = true;
            this._collisionLabel.Location = new System.Drawing.Point(3, 55);
            this._collisionLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._collisionLabel.Name = "_collisionLabel";
            this._collisionLabel.Size = new System.Drawing.Size(45, 13);
            this._collisionLabel.TabIndex = 11;
            this._collisionLabel.Text = "Collision";
            // 
            // _interpolationLabel
            // 
            this._interpolationLabel.AutoSize = true;
            this._interpolationLabel.Location = new System.Drawing.Point(3, 34);
            this._interpolationLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._interpolationLabel.Name = "_interpolationLabel";
            this._interpolationLabel.Size = new System.Drawing.Size(57, 13);
            this._interpolationLabel.TabIndex = 12;
            this._interpolationLabel.Text = "Interpolate";
            // 
            // _targetStatusLabel
            // 
            this._targetStatusLabel.AutoSize = true;
            this._targetStatusLabel.Location = new System.Drawing.Point(3, 13);
            this._targetStatusLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._targetStatusLabel.Name = "_targetStatusLabel";
            this._targetStatusLabel.Size = new System.Drawing.Size(38, 13);
            this._targetStatusLabel.TabIndex = 13;
            this._targetStatusLabel.Text = "Target";
            // 
            // _interpolationLine
            // 
            this._interpolationLine.Location = new System.Drawing.Point(93, 32);
            this._interpolationLine.Margin = new System.Windows.Forms.Padding(2);
            this._interpolationLine.Name = "_interpolationLine";
            this._interpolationLine.Size = new System.Drawing.Size(766, 18);
            this._interpolationLine.TabIndex = 16;
            this._interpolationLine.TabStop = false;
            // 
            // _collisionLine
            // 
            this._collisionLine.Location = new System.Drawing.Point(93, 53);
            this._collisionLine.Margin = new System.Windows.Forms.Padding(2);
            this._collisionLine.Name = "_collisionLine";
            this._collisionLine.Size = new System.Drawing.Size(766, 18);
            this._collisionLine.TabIndex = 15;
            this._collisionLine.TabStop = false;
            // 
            // _targetLine
            // 
            this._targetLine.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this._targetLine.Location = new System.Drawing.Point(93, 10);
            this._targetLine.Margin = new System.Windows.Forms.Padding(2);
            this._targetLine.Name = "_targetLine";
            this._targetLine.Size = new System.Drawing.Size(766, 18);
            this._targetLine.TabIndex = 14;
            this._targetLine.TabStop = false;
            // 
            // m_toolTip
            // 
            this.m_toolTip.AutoPopDelay = 10000;
            this.m_toolTip.InitialDelay = 500;
            this.m_toolTip.IsBalloon = true;
            this.m_toolTip.ReshowDelay = 100;
            // 
            // UCTargetBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._collisionLabel);
            this.Controls.Add(this._interpolationLabel);
            this.Controls.Add(this._targetStatusLabel);
            this.Controls.Add(this._interpolationLine);
            this.Controls.Add(this._collisionLine);
            this.Controls.Add(this._targetLine);
            this.Name = "UCTargetBar";
            this.Size = new System.Drawing.Size(860, 80);
            ((System.ComponentModel.ISupportInitialize)(this._interpolationLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._collisionLine)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._targetLine)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
