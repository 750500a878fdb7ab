// Stand-in for the host program: how long an acquired licence is held.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum LicenseHoldType
    {
        Session
    }
}
