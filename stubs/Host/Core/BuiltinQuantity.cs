// Stand-in for the host program: the quantities its value controls can show (in the host's SI units).
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum BuiltinQuantity
    {
        Length
    }
}
