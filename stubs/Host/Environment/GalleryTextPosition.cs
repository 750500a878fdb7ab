// Stand-in for the host program: where a gallery shows its items' captions.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public enum GalleryTextPosition
    {
        Bottom,
        Right
    }
}
