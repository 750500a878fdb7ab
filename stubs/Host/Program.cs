// Stand-in for the host program: its start.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    internal static class Program
    {
        [STAThread]
        private static int Main(string[] args)
        {
            return 0;
        }
    }
}
