// Stand-in for the host program: the state of the station's link to a controller.
namespace RobotStudio.API.Internal
{
    public enum ApiControllerConnectionState
    {
        Disconnected,
        Connecting,
        Connected
    }
}
