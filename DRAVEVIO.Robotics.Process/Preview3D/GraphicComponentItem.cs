/*
 * A list entry for one graphic component: it shows the component's name and can put the
 * component into a preview's graphics control.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Preview3D
{
    /// <summary>
    /// List item holding a graphic component
    /// </summary>
    public class GraphicComponentItem
    {
        private readonly GraphicComponent _component;

        public GraphicComponentItem(GraphicComponent component)
        {
            _component = component;
        }

        public GraphicComponent Component
        {
            get { return _component; }
        }

        /// <summary>
        /// Makes the component the only object the graphics control shows.
        /// </summary>
        public void ShowInGraphicCtrl(GraphicControl graphicCtrl)
        {
            graphicCtrl.RootObject = _component;
            graphicCtrl.Invalidate();
        }

        public override string ToString()
        {
            return _component.Name;
        }
    }
}
