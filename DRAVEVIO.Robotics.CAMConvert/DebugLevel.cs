/*
 * How important a CAMConvertLogger entry is: an exception, a failed assertion, a general event of
 * the jobs (station edits, conversion results) or a debugging detail. The logger's switch decides
 * which levels are written.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public enum DebugLevel
    {
        Exception,
        Assertion,
        General,
        Debug
    }
}
