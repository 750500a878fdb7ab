/*
 * A panel that previews station objects in a graphics view of its own. The designer leaves
 * GraphicCtrl null; ActivateControl creates the graphics control once and fills the panel with
 * it. The remaining properties carry what a form hosting the panel records about it (header
 * text, help topic, last window place and size, undo step name, whether its data changed).
 */
using System.Drawing;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Preview3D
{
    /// <summary>
    /// 3D preview panel
    /// </summary>
    public class UC3DView : UserControl
    {
        private GraphicControl _graphicCtrl;

        public UC3DView()
        {
            ControlVisibleFlag = true;
            UcSizable = true;
        }

        /// <summary>
        /// The graphics control showing the preview; null until ActivateControl.
        /// </summary>
        public GraphicControl GraphicCtrl
        {
            get { return _graphicCtrl; }
            set
            {
                if (_graphicCtrl != null && _graphicCtrl != value)
                {
                    Controls.Remove(_graphicCtrl);
                }
                _graphicCtrl = value;
                if (_graphicCtrl != null && !Controls.Contains(_graphicCtrl))
                {
                    _graphicCtrl.Dock = DockStyle.Fill;
                    Controls.Add(_graphicCtrl);
                }
            }
        }

        public string ControlHeaderText { get; set; }
        public bool ControlVisibleFlag { get; set; }
        public string HelpTopic { get; set; }
        public Point LastWindowPosition { get; set; }
        public Size LastWindowSize { get; set; }
        public object ParentObject { get; set; }
        public bool UcDataChanged { get; set; }
        public bool UcSizable { get; set; }
        public string UndoStepName { get; set; }

        /// <summary>
        /// Creates the graphics control when there is none yet.
        /// </summary>
        public void ActivateControl()
        {
            if (_graphicCtrl == null)
            {
                GraphicCtrl = new GraphicControl();
            }
        }
    }
}
