/*
 * A character range [StartIndex, LastIndex] inside one CNC line, both ends included, used to
 * highlight a parsed word in the line display.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public class IndexRangeData
    {
        public int StartIndex;
        public int LastIndex;

        public IndexRangeData(int startIndex, int lastIndex)
        {
            StartIndex = startIndex;
            LastIndex = lastIndex;
        }
    }
}
