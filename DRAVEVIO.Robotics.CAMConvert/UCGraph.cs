/*
 * A plain line chart: two axes given as tick lists (AxisScale), whose first and last ticks set the
 * shown range, and any number of named coloured lines of (x, y) points. Points outside the range
 * are drawn clipped at the plot border. A legend lists the line names in their colours.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class UCGraph : UserControl
    {
        private const int kMarginLeft = 40;
        private const int kMarginRight = 90;
        private const int kMarginTop = 10;
        private const int kMarginBottom = 25;

        private class GraphLine
        {
            public string Name;
            public Color Color;
            public double[] X;
            public double[] Y;
        }

        private List<GraphLine> _lines = new List<GraphLine>();

        public AxisScale[] XAxis { get; set; }
        public AxisScale[] YAxis { get; set; }

        public UCGraph()
        {
            this.DoubleBuffered = true;
            this.BackColor = Color.White;
            this.Name = "UCGraph";
            this.Size = new Size(600, 250);
        }

        /// <summary>
        /// x and y pair point by point; the shorter array sets the point count.
        /// </summary>
        public void AddLine(string name, Color color, double[] x, double[] y)
        {
            GraphLine line = new GraphLine();
            line.Name = name;
            line.Color = color;
            line.X = x;
            line.Y = y;
            _lines.Add(line);
        }

        private static double Min(AxisScale[] axis)
        {
            return axis[0].Value;
        }

        private static double Max(AxisScale[] axis)
        {
            return axis[axis.Length - 1].Value;
        }

        /// <summary>
        /// Maps a value to a pixel along one axis; the value is clamped to the axis range.
        /// </summary>
        private static float Map(double value, double min, double max, int from, int to)
        {
            if (max == min)
            {
                return from;
            }
            if (value < min) value = min;
            if (value > max) value = max;
            return (float)(from + (value - min) / (max - min) * (to - from));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (XAxis == null || YAxis == null || XAxis.Length == 0 || YAxis.Length == 0)
            {
                return;
            }
            System.Drawing.Graphics g = e.Graphics;
            int left = kMarginLeft;
            int right = this.ClientSize.Width - kMarginRight;
            int top = kMarginTop;
            int bottom = this.ClientSize.Height - kMarginBottom;
            double xMin = Min(XAxis), xMax = Max(XAxis);
            double yMin = Min(YAxis), yMax = Max(YAxis);

            g.DrawRectangle(Pens.Black, left, top, right - left, bottom - top);
            foreach (AxisScale tick in XAxis)
            {
                float x = Map(tick.Value, xMin, xMax, left, right);
                g.DrawLine(Pens.LightGray, x, top, x, bottom);
                g.DrawString(tick.Label, this.Font, Brushes.Black, x - 6, bottom + 4);
            }
            foreach (AxisScale tick in YAxis)
            {
                float y = Map(tick.Value, yMin, yMax, bottom, top);
                g.DrawLine(Pens.LightGray, left, y, right, y);
                g.DrawString(tick.Label, this.Font, Brushes.Black, 4, y - 7);
            }

            int legendY = top;
            foreach (GraphLine line in _lines)
            {
                int count = System.Math.Min(line.X.Length, line.Y.Length);
                using (Pen pen = new Pen(line.Color, 1.5f))
                {
                    for (int i = 1; i < count; i++)
                    {
                        g.DrawLine(pen,
                            Map(line.X[i - 1], xMin, xMax, left, right), Map(line.Y[i - 1], yMin, yMax, bottom, top),
                            Map(line.X[i], xMin, xMax, left, right), Map(line.Y[i], yMin, yMax, bottom, top));
                    }
                    g.DrawLine(pen, right + 8, legendY + 7, right + 24, legendY + 7);
                }
                g.DrawString(line.Name, this.Font, Brushes.Black, right + 28, legendY);
                legendY += 16;
            }
        }
    }
}
