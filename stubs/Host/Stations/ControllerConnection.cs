// Stand-in for the host program: the station's link to the virtual controller that runs a
// controller's system.
using global::RobotStudio.API.Internal;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class ControllerConnection
    {
        internal ControllerConnection(ApiControllerConnectionState state)
        {
            State = state;
        }

        public ApiControllerConnectionState State { get; internal set; }
    }
}
