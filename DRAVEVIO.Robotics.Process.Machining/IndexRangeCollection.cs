/*
 * The ranges of one CNC line that the parser recognised as words, in line order, handed to the
 * line display so that it can colour them.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class IndexRangeCollection : List<IndexRangeData>
    {
    }
}
