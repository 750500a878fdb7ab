// Stand-in for the host program: the arguments of GraphicControl.MouseRectangle.
using System;
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public delegate void MouseRectangleEventHandler(object sender, MouseRectangleEventArgs e);

    public class MouseRectangleEventArgs : EventArgs
    {
        public MouseRectangleEventArgs(Rectangle rectangle)
        {
            Rectangle = rectangle;
        }

        /// <summary>The dragged rectangle in the view's client pixels.</summary>
        public Rectangle Rectangle { get; private set; }
    }
}
