// Stand-in for the host program: what a mouse drag in a 3D view does.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class GraphicPicker
    {
        internal GraphicPicker()
        {
            EnableSelection = true;
        }

        /// <summary>Raised after a freehand drag in any view moved the selected objects.</summary>
        public static event EventHandler<AfterFreehandEventArgs> AfterFreehand;

        private FreehandMode _freehandMode;

        public FreehandMode FreehandMode
        {
            get { return _freehandMode; }
            set
            {
                _freehandMode = value;
                EventHandler handler = FreehandModeChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>For the host's freehand buttons, which show the mode.</summary>
        internal event EventHandler FreehandModeChanged;

        /// <summary>Whether a drag outside freehand mode reports a selection rectangle.</summary>
        public bool EnableSelection { get; set; }

        public SelectionModes SelectionMode { get; set; }

        internal void OnAfterFreehand(GraphicControl control, object[] movedObjects)
        {
            EventHandler<AfterFreehandEventArgs> handler = AfterFreehand;
            if (handler != null)
            {
                handler(control, new AfterFreehandEventArgs(FreehandMode, movedObjects));
            }
        }
    }
}
