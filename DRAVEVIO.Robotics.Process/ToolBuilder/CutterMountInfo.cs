/*
 * Where a cutter's geometry sits in the station: the name of the part that shows the cutter
 * (ToolGcName, one per tool data), and the tool data whose tool centre point it is placed at.
 */
using System;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    [Serializable]
    public class CutterMountInfo
    {
        public const string GEOMETRY_PREFIX = "Cutter_";

        public string ToolDataName;
        public string ToolGcName;

        public CutterMountInfo()
        {
        }

        public CutterMountInfo(string toolDataName)
        {
            ToolDataName = toolDataName;
            ToolGcName = GEOMETRY_PREFIX + toolDataName;
        }
    }
}
