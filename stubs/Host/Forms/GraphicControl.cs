// Stand-in for the host program: the 3D view. A plain panel: it draws no station.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicControl : Panel
    {
        private static readonly List<GraphicControl> _controls = new List<GraphicControl>();

        public GraphicControl()
        {
            BackColor = System.Drawing.Color.FromArgb(200, 210, 225);
            DoubleBuffered = true;
            _controls.Add(this);
            if (ActiveGraphicControl == null)
            {
                ActiveGraphicControl = this;
            }
        }

        /// <summary>The view last given focus (the first one made, until then).</summary>
        public static GraphicControl ActiveGraphicControl { get; private set; }

        /// <summary>Draws every view anew.</summary>
        public static void UpdateAll()
        {
            foreach (GraphicControl control in _controls.ToArray())
            {
                control.Invalidate();
                control.Update();
            }
        }

        public bool PickingEnabled { get; set; }

        protected override void OnGotFocus(System.EventArgs e)
        {
            ActiveGraphicControl = this;
            base.OnGotFocus(e);
        }

        protected override void Dispose(bool disposing)
        {
            _controls.Remove(this);
            if (ActiveGraphicControl == this)
            {
                ActiveGraphicControl = _controls.Count > 0 ? _controls[0] : null;
            }
            base.Dispose(disposing);
        }
    }
}
