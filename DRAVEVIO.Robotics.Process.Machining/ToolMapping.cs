/*
 * Maps the tool word of a CNC file (the cutter tag of a program group) to the robot tool data the
 * group is converted and exported with. The tool data is a station object and is not serialized;
 * ToolDataName keeps its name, and setting ToolData keeps the name in step.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class ToolMapping
    {
        public string CutterTag = string.Empty;
        public string ToolDataName = string.Empty;

        [NonSerialized]
        private RsToolData _toolData;

        public RsToolData ToolData
        {
            get { return _toolData; }
            set
            {
                _toolData = value;
                ToolDataName = value != null ? value.Name : string.Empty;
            }
        }
    }
}
