/*
 * A group box that folds down to its caption strip. A click on the caption strip (the top
 * CollapseHeight pixels) toggles Collapsed. Collapsing hides the child controls and leaves the box
 * CollapseHeight high; expanding shows them again and makes the box tall enough for the lowest
 * child. CollapseChanged tells after each change.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Group box that collapses to its caption
    /// </summary>
    public class CollapsibleGroupBox : GroupBox
    {
        public delegate void OnCollapseChanged(CollapsibleGroupBox sender, bool bCollapsed);

        /// <summary>
        /// Raised after the box collapsed or expanded.
        /// </summary>
        public event OnCollapseChanged CollapseChanged;

        private bool _collapsed;
        private int _collapseHeight = 22;
        /// <summary>
        /// Space left under the lowest child when the box expands.
        /// </summary>
        private const int kBottomMargin = 8;

        /// <summary>
        /// Height of the box when collapsed.
        /// </summary>
        public int CollapseHeight
        {
            get { return _collapseHeight; }
            set
            {
                _collapseHeight = value;
                if (_collapsed)
                {
                    Height = _collapseHeight;
                }
            }
        }

        public bool Collapsed
        {
            get { return _collapsed; }
            set
            {
                if (_collapsed == value)
                {
                    return;
                }
                _collapsed = value;
                foreach (Control child in Controls)
                {
                    child.Visible = !_collapsed;
                }
                Height = _collapsed ? _collapseHeight : ExpandedHeight();
                Invalidate();
                if (CollapseChanged != null)
                {
                    CollapseChanged(this, _collapsed);
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            // A child added while collapsed (as the designer does) stays hidden until expanding.
            if (_collapsed)
            {
                e.Control.Visible = false;
            }
            base.OnControlAdded(e);
        }

        private int ExpandedHeight()
        {
            int bottom = _collapseHeight;
            foreach (Control child in Controls)
            {
                bottom = System.Math.Max(bottom, child.Bottom + kBottomMargin);
            }
            return bottom;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (e.Button == MouseButtons.Left && e.Y < _collapseHeight)
            {
                Collapsed = !Collapsed;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A small sign at the caption's right end: + to expand, - to collapse.
            string sign = _collapsed ? "+" : "-";
            using (Brush brush = new SolidBrush(ForeColor))
            {
                SizeF size = e.Graphics.MeasureString(sign, Font);
                e.Graphics.DrawString(sign, Font, brush, Width - size.Width - 6, 0);
            }
        }
    }
}
