/*
 * Draws a polar chart onto a bitmap shown in a picture box: light-gray rings at quarter radii, two
 * axis lines, an optional blue polygon built from Datas and Step, and a red arrow at Angle. init
 * sizes the bitmap and fixes the centre and radius, and UpdatePic redraws everything onto it.
 * Resizing runs init and then UpdatePic. Pressing or dragging the mouse on the picture turns the
 * cursor position into an angle, redraws, and raises Changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class UCPolygon : System.Windows.Forms.UserControl
    {

        /// <summary>
        /// Bound to the picture box's current bitmap; init replaces it on every resize, so drawing
        /// must come after init.
        /// </summary>
        private System.Drawing.Graphics _g;

        //角度改变事件
        private AngleChanged ai;
        /// <summary>
        /// Raised only from mouse input with the new angle in degrees; setting Angle in code
        /// redraws but does not raise it.
        /// </summary>
        public event AngleChanged Changed
        {
            add { ai += value; }
            remove { ai -= value; }
        }

        //构造函数
        public UCPolygon()
        {
            //初始化组件
            InitializeComponent();
            //添加事件
            this.SizeChanged += new EventHandler(UCPolygon_SizeChanged);
            init();
        }

        private void UCPolygon_SizeChanged(object sender, EventArgs e)
        {
            Resetsize(this.Width, this.Height);
            base.OnResize(e);
        }

        public void Resetsize(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            // The picture box is moved to the origin and sized to fill the control; until the
            // first resize it keeps its designer bounds of 126 by 126 at (2,2).
            m_picbox.Bounds = new System.Drawing.Rectangle(0, 0, width, height);
            init();
            UpdatePic();
        }

        //半径
        double _radius;
        //中心点x坐标
        double _mid_x;
        //中心点y坐标
        double _mid_y;

        /// <summary>
        /// Integer division happens before the assignments: for 126 by 126, the radius is 126/2-1 =
        /// 62 and the centre is (63,63).
        /// </summary>
        private void init()
        {
            //半径
            _radius = System.Math.Min(m_picbox.Width, m_picbox.Height)/2 - 1;
            //中心点坐标
            _mid_x = m_picbox.Width / 2;
            _mid_y = m_picbox.Height / 2;
            //绑定画板
            m_picbox.Image = new Bitmap(m_picbox.Width, m_picbox.Height);
            _g = System.Drawing.Graphics.FromImage(m_picbox.Image);
        }

        //绘制中心点处的小圆
        private void drawcircle(Pen pencircle, int x, int y, int r)
        {
            // DrawEllipse takes a bounding box, so the box's corner is the centre minus r and its
            // side is 2r.
            _g.DrawEllipse(pencircle, x - r, y - r, r * 2, r * 2);
        }

        //多边形点集
        private double[] _datas =null;
        //点集属性读写
        public double[] Datas
        {
            get
            {
                return _datas;
            }
            set
            {
                // Each value is a fraction of the radius, so 1.0 reaches the outer ring.
                _datas = value;
                //更新图片
                UpdatePic();
            }
        }

        //步距属性读写
        private double _step;
        public double Step
        {
            get
            {
                return _step;
            }
            set
            {
                // No redraw happens here, so set Step before Datas or Angle for it to show.
                _step = value;
            }
        }
        //角度属性读写
        private double _angle;
        public double Angle
        {
            get
            {
                return _angle;
            }
            set
            {
                _angle = value;
                //更新图片
                UpdatePic();
            }
        }

        //安定可拖动
        private bool _mousedown = false;

        private void UpdatePic()
        {
            try
            {
                //清空窗口
                _g.Clear(Color.White);
                //线条画笔	
                Pen p_line = new Pen(Color.LightGray, 1);
                //绘制背景网格	
                //1/4半径处圆形
                drawcircle(p_line, (int)_mid_x, (int)_mid_y, (int)(_radius / 4));
                //1/2半径处圆形
                drawcircle(p_line, (int)_mid_x, (int)_mid_y, (int)(_radius / 2));
                //3/4半径处圆形
                drawcircle(p_line, (int)_mid_x, (int)_mid_y, (int)(_radius * 3 / 4));
                //绘制外围圆形
                drawcircle(p_line, (int)_mid_x, (int)_mid_y, (int)_radius);
                //绘制x轴方向线	
                _g.DrawLine(p_line, new Point((int)(_mid_x - _radius), (int)_mid_y), new Point((int)(_mid_x + _radius), (int)_mid_y));
                //绘制y轴方向线	
                _g.DrawLine(p_line, new Point((int)_mid_x, (int)(_mid_y - _radius)), new Point((int)_mid_x, (int)(_mid_y + _radius)));
                
                //绘制数据
                if ((_datas != null)&&(_datas.Length > 5))
                {
                    // Point i lies at Step*i degrees, counterclockwise from +x; y is subtracted
                    // because screen y grows downward. With Step 60, value 1, radius 62 and centre
                    // 63, i=1 gives x=63+31=94 and y=63-53.7≈9.
                    int pc = _datas.Length;
                    Point[] points = new Point[pc];
                    for (int i = 0; i < pc; i++)
                    {
                        double a = _step * i;
                        double d = _radius * _datas[i];
                        double x = _mid_x + d * System.Math.Cos(a * System.Math.PI / 180);
                        double y = _mid_y - d * System.Math.Sin(a * System.Math.PI / 180);
                        points[i].X = Convert.ToInt32(x);
                        points[i].Y = Convert.ToInt32(y);
                    }
                    // The polygon is drawn only when there are at least six values.
                    Pen p_run = new Pen(Color.Blue, 1);
                    _g.DrawPolygon(p_run, points);
                    p_run.Dispose();
                }
                //用固定大小绘制指针点
                Point p1 = new Point((int)_mid_x, (int)_mid_y);
                
                double angle = _angle;
                // The arrow always spans the full radius from the centre, whatever the data.
                double x2 = _mid_x + _radius * System.Math.Cos(angle * System.Math.PI / 180);
                double y2 = _mid_y - _radius * System.Math.Sin(angle * System.Math.PI / 180);
                Point p2 = new Point(Convert.ToInt32(x2), Convert.ToInt32(y2));
                //设置指针画笔
                Pen p_run_p = new Pen(Color.Red, 2);
                //设置指针的样式
                p_run_p.EndCap = LineCap.ArrowAnchor;
                _g.DrawLine(p_run_p, p1, p2);
                m_picbox.Invalidate();
            }
            catch
            {
            }
        }

        //鼠标动作处理程序
        private void mousehandle(int X, int Y)
        {
            //根据当前x,y计算控制点角度
            double x0 = (double)(X - _mid_x);
            // Screen y is flipped so angles run counterclockwise. Atan2 returns -180 to 180:
            // clicking at (73,53) with centre (63,63) gives 45, and any point below the centre
            // gives a negative angle.
            double y0 = (double)(_mid_y - Y);
            //角度
            _angle =  System.Math.Atan2(y0, x0) * 180 / System.Math.PI;
            //更新图片
            UpdatePic();
            //FireEvent
            if (ai != null)
            {
                ai(_angle);
            }            
        }
        private void m_picboxMouseDown(object sender, MouseEventArgs e)
        {
            _mousedown = true;
            // A single click also sets the angle, not only a drag.
            mousehandle(e.X, e.Y);
        }

        private void m_picboxMouseMove(object sender, MouseEventArgs e)
        {
            if (_mousedown)
            {
                mousehandle(e.X, e.Y);
            }
        }

        private void m_picboxMouseUp(object sender, MouseEventArgs e)
        {
            _mousedown = false;
        }

        /// <summary>
        /// Leaving the picture ends the drag, so moving back in without pressing the button does
        /// nothing.
        /// </summary>
        private void m_picboxMouseLeave(object sender, EventArgs e)
        {
            _mousedown = false;
        }

        private System.ComponentModel.IContainer components = null;
        private PictureBox m_picbox;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_picbox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_picbox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_picbox
            // 
            this.m_picbox.Location = new System.Drawing.Point(2, 2);
            this.m_picbox.Name = "m_picbox";
            this.m_picbox.Size = new System.Drawing.Size(126, 126);
            this.m_picbox.TabIndex = 0;
            this.m_picbox.TabStop = false;
            this.m_picbox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.m_picboxMouseDown);
            this.m_picbox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_picboxMouseMove);
            this.m_picbox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_picboxMouseUp);
            this.m_picbox.MouseLeave += new System.EventHandler(this.m_picboxMouseLeave);
            // 
            // UCPolygon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_picbox);
            this.Name = "UCPolygon";
            ((System.ComponentModel.ISupportInitialize)(this.m_picbox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
