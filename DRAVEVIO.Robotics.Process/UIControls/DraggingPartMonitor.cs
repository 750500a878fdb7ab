/*
 * A dragging monitor that reports parts only.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Reports parts dragged in the graphics view
    /// </summary>
    public class DraggingPartMonitor : DraggingMonitor
    {
        protected override bool Accepts(ProjectObject obj)
        {
            return obj is Part && base.Accepts(obj);
        }
    }
}
