/*
 * A slider for one axis value. The track spans the outer limits (the axis' own range); the inner
 * limits mark the range the value is allowed in, drawn as a lighter band. Dragging or clicking
 * sets the value, kept within the inner limits, or within the outer limits in rubber band mode,
 * where a value outside the inner band is drawn red. The end buttons step by SmallDelta (by
 * FineTuneDelta in fine tune mode), PageUp/PageDown by LargeDelta. The value and the limits can
 * be written as text; an external axis shows mm, a robot joint degrees.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.WorkEnvelope
{
    /// <summary>
    /// Value is stored as given, and only input that goes through SetUserValue is clamped. A value
    /// set in code outside the outer limits therefore maps past the track's ends in ToPixel.
    /// </summary>
    public class SliderEx : Control
    {
        /// <summary>
        /// This is the pixel width of each end button. TrackRect, OnPaint and OnMouseDown all use
        /// it, so the hit areas of the buttons match the boxes that are drawn.
        /// </summary>
        private const int kButtonWidth = 14;

        private double _value;
        /// <summary>
        /// By default both ranges are 0 to 100.
        /// </summary>
        private double _innerMin, _innerMax = 100, _outerMin, _outerMax = 100;
        /// <summary>
        /// A press on the track sets this and any mouse-up clears it. While it is set, each mouse
        /// move sets the value from the pointer's x.
        /// </summary>
        private bool _dragging;

        public event EventHandler ValueChanged;

        public SliderEx()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw
                | ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
            AllowEdit = true;
            ShowButtons = true;
            ShowLimits = true;
            ShowSliderValue = true;
            SmallDelta = 1;
            LargeDelta = 10;
            FineTuneDelta = 0.1;
        }

        #region Properties
        public bool AllowEdit { get; set; }
        public bool FineTune { get; set; }
        public double FineTuneDelta { get; set; }
        public double SmallDelta { get; set; }
        public double LargeDelta { get; set; }
        public bool IsExtAxis { get; set; }
        public bool RubberBandMode { get; set; }
        public bool ShowButtons { get; set; }
        public bool ShowLimits { get; set; }
        public bool ShowSliderValue { get; set; }

        public double InnerMinLimit
        {
            get { return _innerMin; }
            set { _innerMin = value; Invalidate(); }
        }

        public double InnerMaxLimit
        {
            get { return _innerMax; }
            set { _innerMax = value; Invalidate(); }
        }

        public double OuterMinLimit
        {
            get { return _outerMin; }
            set { _outerMin = value; Invalidate(); }
        }

        public double OuterMaxLimit
        {
            get { return _outerMax; }
            set { _outerMax = value; Invalidate(); }
        }

        /// <summary>
        /// Setting it raises ValueChanged when the value changes; the value is stored as given,
        /// the limits apply to what the user does.
        /// </summary>
        public double Value
        {
            get { return _value; }
            set
            {
                // The comparison is exact, so setting the current value again neither repaints nor
                // raises ValueChanged.
                if (_value != value)
                {
                    _value = value;
                    Invalidate();
                    if (ValueChanged != null)
                    {
                        ValueChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The value the user asks for, kept within the inner limits, or the outer ones in rubber
        /// band mode.
        /// </summary>
        private void SetUserValue(double value)
        {
            // With editing off, buttons, clicks, drags and keys do nothing, but code can still set
            // Value.
            if (!AllowEdit)
            {
                return;
            }
            double min = RubberBandMode ? _outerMin : _innerMin;
            double max = RubberBandMode ? _outerMax : _innerMax;
            // For example, with inner limits 0 to 100 and rubber band mode off, a request of 120
            // gives 100. With rubber band mode on and outer limits -50 to 150, 120 is kept and
            // drawn red. If min exceeds max, the result is always min.
            Value = System.Math.Max(min, System.Math.Min(max, value));
        }

        private Rectangle TrackRect
        {
            get
            {
                int b = ShowButtons ? kButtonWidth : 0;
                // The track is 6 px tall, centred vertically and inset 2 px beyond each button.
                // Its width is at least 1, so ToValue never divides by zero. For example, at Width
                // 200 with buttons shown, it starts at x 16 and is 168 px wide.
                return new Rectangle(b + 2, Height / 2 - 3, System.Math.Max(1, Width - 2 * b - 4), 6);
            }
        }

        private int ToPixel(double value)
        {
            Rectangle r = TrackRect;
            // An empty outer range would divide by zero below, so every value maps to the track's
            // left edge instead.
            if (_outerMax == _outerMin)
            {
                return r.Left;
            }
            // For example, with outer limits 0 to 100 and a track starting at 16 that is 168 px
            // wide, the value 50 maps to 16 + 84 = 100. The cast truncates toward zero.
            return r.Left + (int)((value - _outerMin) / (_outerMax - _outerMin) * r.Width);
        }

        private double ToValue(int x)
        {
            Rectangle r = TrackRect;
            // This is the inverse of ToPixel, without clamping. An x left of the track gives a
            // value below the outer minimum, which SetUserValue then clamps.
            return _outerMin + (double)(x - r.Left) / r.Width * (_outerMax - _outerMin);
        }

        private string Format(double v)
        {
            // An external axis shows one decimal with " mm" and a joint shows two decimals with a
            // degree sign. The decimal separator follows the current culture.
            return IsExtAxis ? v.ToString("0.0") + " mm" : v.ToString("0.00") + "°";
        }

        #region Painting and input
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            System.Drawing.Graphics g = e.Graphics;
            Rectangle track = TrackRect;
            g.FillRectangle(Brushes.Gray, track);
            int innerLeft = ToPixel(_innerMin), innerRight = ToPixel(_innerMax);
            // The inner band is at least 1 px wide, so it stays visible when the inner limits are
            // equal or reversed.
            g.FillRectangle(Brushes.LightGreen, innerLeft, track.Top, System.Math.Max(1, innerRight - innerLeft), track.Height);

            // Only the inner limits decide the red colour. A value between the inner and outer
            // limits comes from rubber band mode or from code.
            bool outside = _value < _innerMin || _value > _innerMax;
            int thumb = ToPixel(_value);
            // The thumb is 5 px wide, spans the full height and is centred on the value's pixel.
            g.FillRectangle(outside ? Brushes.Red : Brushes.Black, thumb - 2, 0, 5, Height);

            if (ShowButtons)
            {
                g.DrawRectangle(Pens.Black, 0, 0, kButtonWidth - 1, Height - 1);
                g.DrawString("-", Font, Brushes.Black, 3, 1);
                g.DrawRectangle(Pens.Black, Width - kButtonWidth, 0, kButtonWidth - 1, Height - 1);
                g.DrawString("+", Font, Brushes.Black, Width - kButtonWidth + 2, 1);
            }
            if (ShowLimits)
            {
                g.DrawString(Format(_innerMin), Font, Brushes.DimGray, track.Left, 0);
                string max = Format(_innerMax);
                // The maximum label is measured so that its right end lines up with the track's
                // right edge.
                g.DrawString(max, Font, Brushes.DimGray, track.Right - g.MeasureString(max, Font).Width, 0);
            }
            if (ShowSliderValue)
            {
                string text = Format(_value);
                g.DrawString(text, Font, outside ? Brushes.Red : Brushes.Black, track.Left + (track.Width - g.MeasureString(text, Font).Width) / 2, 0);
            }
        }

        private double StepDelta
        {
            get { return FineTune ? FineTuneDelta : SmallDelta; }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus lets the arrow and page keys that follow reach OnKeyDown.
            Focus();
            // The buttons are tested first, so a click on a button steps once and never starts a
            // drag. Any other x, including the 2 px gaps, jumps the value through ToValue.
            if (ShowButtons && e.X < kButtonWidth)
            {
                SetUserValue(_value - StepDelta);
            }
            else if (ShowButtons && e.X >= Width - kButtonWidth)
            {
                SetUserValue(_value + StepDelta);
            }
            else
            {
                _dragging = true;
                SetUserValue(ToValue(e.X));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_dragging)
            {
                SetUserValue(ToValue(e.X));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // Releasing any mouse button ends the drag.
            _dragging = false;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            // Claiming Left and Right as input keys sends them to OnKeyDown instead of using them
            // for focus navigation.
            return keyData == Keys.Left || keyData == Keys.Right || base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                // The arrows step like the end buttons and honour FineTune. PageDown lowers and
                // PageUp raises the value by LargeDelta, and every other key is ignored.
                case Keys.Left: SetUserValue(_value - StepDelta); break;
                case Keys.Right: SetUserValue(_value + StepDelta); break;
                case Keys.PageDown: SetUserValue(_value - LargeDelta); break;
                case Keys.PageUp: SetUserValue(_value + LargeDelta); break;
            }
        }
        #endregion
    }
}
