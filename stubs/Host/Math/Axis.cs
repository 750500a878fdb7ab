// Stand-in for the host program's math library: the three axes of a frame.
namespace DRAVEVIO.Robotics.Math
{
    public enum Axis
    {
        X,
        Y,
        Z
    }
}
