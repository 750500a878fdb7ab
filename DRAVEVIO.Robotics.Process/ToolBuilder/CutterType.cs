/*
 * The shape of a milling cutter's tip. A flat end mill has square corners, a ball end mill a
 * half sphere of the cutter's radius, and a bull nose cutter rounded corners of its own corner
 * radius, less than the cutter's radius.
 */
namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public enum CutterType
    {
        FlatEnd,
        BallEnd,
        BullNose
    }
}
