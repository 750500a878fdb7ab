/*
 * Watches the graphics view for objects the user drags (freehand moves) and reports each moved
 * object through Dragged. Start sets the picker's selection mode to PickerMode and begins
 * listening; Stop ends it. With MonitoredObject set, only the object of that name is reported.
 * Subclasses narrow which objects count by overriding Accepts.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Reports objects dragged in the graphics view
    /// </summary>
    public class DraggingMonitor
    {
        public delegate void OnDragged(ProjectObject obj);

        /// <summary>
        /// Raised for each accepted object after a drag moved it.
        /// </summary>
        public event OnDragged Dragged;

        private bool _started;

        /// <summary>
        /// Name of the only object to report; null or empty reports every accepted object.
        /// </summary>
        public string MonitoredObject { get; set; }

        /// <summary>
        /// Selection mode the picker takes while monitoring.
        /// </summary>
        public SelectionModes PickerMode { get; set; }

        public DraggingMonitor()
        {
            PickerMode = SelectionModes.Objects;
        }

        public void Start()
        {
            if (_started)
            {
                return;
            }
            _started = true;
            GraphicControl graphicControl = DocumentGraphicControl();
            if (graphicControl != null)
            {
                graphicControl.Picker.SelectionMode = PickerMode;
            }
            GraphicPicker.AfterFreehand += GraphicPicker_AfterFreehand;
        }

        public void Stop()
        {
            if (!_started)
            {
                return;
            }
            _started = false;
            GraphicPicker.AfterFreehand -= GraphicPicker_AfterFreehand;
        }

        /// <summary>
        /// Whether a moved object is reported.
        /// </summary>
        protected virtual bool Accepts(ProjectObject obj)
        {
            return string.IsNullOrEmpty(MonitoredObject) || obj.Name == MonitoredObject;
        }

        private void GraphicPicker_AfterFreehand(object sender, AfterFreehandEventArgs e)
        {
            // A freehand drag moves the selected objects.
            foreach (object selected in Selection.SelectedObjects)
            {
                ProjectObject obj = selected as ProjectObject;
                if (obj != null && Accepts(obj) && Dragged != null)
                {
                    Dragged(obj);
                }
            }
        }

        private static GraphicControl DocumentGraphicControl()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is DocumentWindow && window.Control is GraphicControl)
                {
                    return (GraphicControl)window.Control;
                }
            }
            return null;
        }
    }
}
