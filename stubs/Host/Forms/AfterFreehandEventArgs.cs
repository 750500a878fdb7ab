// Stand-in for the host program: the arguments of GraphicPicker.AfterFreehand.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class AfterFreehandEventArgs : EventArgs
    {
        public AfterFreehandEventArgs(FreehandMode mode, object[] movedObjects)
        {
            Mode = mode;
            MovedObjects = movedObjects;
        }

        public FreehandMode Mode { get; private set; }

        /// <summary>The objects the drag moved.</summary>
        public object[] MovedObjects { get; private set; }
    }
}
