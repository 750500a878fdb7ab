// Stand-in for the host program: the arguments of a selection change.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class SelectionEventArgs : EventArgs
    {
    }
}
