/*
 * What a first pass over a G-code file found that the import has to ask about before parsing: the
 * rotary axes the file moves (so the machine kinematics are needed) and the work offsets
 * (G54..G59, as indexes 0..5) it selects (so their values are needed).
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeDigest
    {
        /// <summary>
        /// Rotary axis letters in order of first use, e.g. "A", "C".
        /// </summary>
        public List<string> AxisList = new List<string>();
        /// <summary>
        /// Work offset indexes in order of first use; 0 stands for G54.
        /// </summary>
        public List<int> SubCoords = new List<int>();
    }
}
