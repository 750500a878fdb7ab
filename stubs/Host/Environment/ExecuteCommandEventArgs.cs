// Stand-in for the host program: the arguments of a command button's ExecuteCommand event.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public delegate void ExecuteCommandEventHandler(object sender, ExecuteCommandEventArgs e);

    public class ExecuteCommandEventArgs : EventArgs
    {
        public ExecuteCommandEventArgs(string id)
        {
            Id = id;
        }

        /// <summary>The id of the button that was run.</summary>
        public string Id { get; private set; }
    }
}
