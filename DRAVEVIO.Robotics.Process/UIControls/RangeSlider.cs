/*
 * A bar between MinLimit and MaxLimit with two handles that choose the range MinValue..MaxValue.
 * Dragging a handle moves its value; the values keep MinGap apart, stay inside the limits and are
 * rounded to Precision decimals. With Symetry set, the other handle moves the same distance the
 * other way, so the range stays centred. The chosen range is painted in the back colour, the
 * rest of the bar in BlockColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Slider choosing a range with two handles
    /// </summary>
    public class RangeSlider : Control
    {
        private const int kHandleWidth = 8;

        private double _minLimit = 0;
        private double _maxLimit = 100;
        private double _minValue = 0;
        private double _maxValue = 100;
        private double _minGap = 0;
        private int _precision = 0;
        private Color _blockColor = Color.GhostWhite;
        /// <summary>
        /// -1 no handle, 0 the min handle, 1 the max handle.
        /// </summary>
        private int _dragged = -1;

        public RangeSlider()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public double MinLimit
        {
            get { return _minLimit; }
            set { _minLimit = value; Invalidate(); }
        }

        public double MaxLimit
        {
            get { return _maxLimit; }
            set { _maxLimit = value; Invalidate(); }
        }

        public double MinValue
        {
            get { return _minValue; }
            set { _minValue = Round(Clamp(value)); Invalidate(); }
        }

        public double MaxValue
        {
            get { return _maxValue; }
            set { _maxValue = Round(Clamp(value)); Invalidate(); }
        }

        /// <summary>
        /// Smallest distance a drag leaves between the two values.
        /// </summary>
        public double MinGap
        {
            get { return _minGap; }
            set { _minGap = System.Math.Max(0, value); }
        }

        /// <summary>
        /// Decimals the values are rounded to.
        /// </summary>
        public int Precision
        {
            get { return _precision; }
            set { _precision = System.Math.Max(0, System.Math.Min(15, value)); }
        }

        /// <summary>
        /// Moving one handle moves the other one the mirror way.
        /// </summary>
        public bool Symetry { get; set; }

        public Color BlockColor
        {
            get { return _blockColor; }
            set { _blockColor = value; Invalidate(); }
        }

        private double Clamp(double value)
        {
            return System.Math.Max(System.Math.Min(_minLimit, _maxLimit), System.Math.Min(System.Math.Max(_minLimit, _maxLimit), value));
        }

        private double Round(double value)
        {
            return System.Math.Round(value, _precision);
        }

        private int Span
        {
            get { return System.Math.Max(1, Width - 2 * kHandleWidth); }
        }

        private int ToX(double value)
        {
            double range = _maxLimit - _minLimit;
            double ratio = range == 0 ? 0 : (value - _minLimit) / range;
            return kHandleWidth + (int)System.Math.Round(ratio * Span);
        }

        private double ToValue(int x)
        {
            return _minLimit + (double)(x - kHandleWidth) / Span * (_maxLimit - _minLimit);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int minX = ToX(_minValue);
            int maxX = ToX(_maxValue);
            using (Brush block = new SolidBrush(_blockColor))
            using (Brush range = new SolidBrush(BackColor))
            {
                g.FillRectangle(block, 0, 0, Width, Height);
                g.FillRectangle(range, minX, 0, System.Math.Max(0, maxX - minX), Height);
            }
            g.FillRectangle(SystemBrushes.ControlDark, minX - kHandleWidth, 0, kHandleWidth, Height);
            g.FillRectangle(SystemBrushes.ControlDark, maxX, 0, kHandleWidth, Height);
            g.DrawRectangle(SystemPens.ControlDarkDark, 0, 0, Width - 1, Height - 1);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }
            // The nearer handle is taken; on a tie the one on the side of the click.
            int minX = ToX(_minValue) - kHandleWidth / 2;
            int maxX = ToX(_maxValue) + kHandleWidth / 2;
            _dragged = System.Math.Abs(e.X - minX) < System.Math.Abs(e.X - maxX) || (e.X < minX) ? 0 : 1;
            Capture = true;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (_dragged >= 0)
            {
                MoveHandle(_dragged, ToValue(_dragged == 0 ? e.X + kHandleWidth / 2 : e.X - kHandleWidth / 2));
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            _dragged = -1;
            Capture = false;
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Moves one handle to value, keeping the gap, the limits and, with Symetry, the centre.
        /// </summary>
        private void MoveHandle(int handle, double value)
        {
            double low = System.Math.Min(_minLimit, _maxLimit);
            double high = System.Math.Max(_minLimit, _maxLimit);
            double centre = (low + high) / 2;
            value = Round(Clamp(value));
            if (Symetry)
            {
                double half = System.Math.Max(_minGap / 2, handle == 0 ? centre - value : value - centre);
                half = System.Math.Min(half, (high - low) / 2);
                _minValue = Round(centre - half);
                _maxValue = Round(centre + half);
            }
            else if (handle == 0)
            {
                _minValue = System.Math.Min(value, Round(_maxValue - _minGap));
                _minValue = System.Math.Max(_minValue, low);
            }
            else
            {
                _maxValue = System.Math.Max(value, Round(_minValue + _minGap));
                _maxValue = System.Math.Min(_maxValue, high);
            }
            Invalidate();
        }
    }
}
