/*
 * The part of the add-in a CAMConvertLogger entry comes from; the logger writes an entry only
 * when its region is switched on.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public enum DebugRegion
    {
        General
    }
}
