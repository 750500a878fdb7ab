// Stand-in for the host program: the severity of an output message.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public enum LogMessageSeverity
    {
        Information,
        Warning,
        Error
    }
}
