/*
 * One cutter-location move as the parsers produce it: the motion type, the tool tip position and
 * the tool direction (both in the CNC file's frame, mm), the feed (mm/s), the path attributes that
 * switch program group or operation before the move, and the user-defined codes of its line.
 * CNCCodeParser.ConvertTarget turns a list of these into robot targets.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class CLBaseInfo
    {
        public CL_MoveType Type;
        public Vector3 Position;
        /// <summary>
        /// Unit tool direction, from the spindle toward the tool tip: the reverse of the tool axis
        /// vector of a CNC file. It becomes the Z axis of the target frame, as the robot tool's Z
        /// axis points out of the tool.
        /// </summary>
        public Vector3 Direction = -Vector3.ZVector;
        /// <summary>
        /// Feed in mm/s (the file's mm/min divided by 60); 0 when the file gave none yet.
        /// </summary>
        public float Feed;
        /// <summary>
        /// Null when the move carries no attribute.
        /// </summary>
        public List<PathAttribute> pathAttrs;
        public List<UDE> UDElist = new List<UDE>();
        public List<UDEAtt> UDEAttList = new List<UDEAtt>();

        public CLBaseInfo()
        {
        }

        public CLBaseInfo(CL_MoveType type, Vector3 position, Vector3 direction, float feed)
        {
            Type = type;
            Position = position;
            Direction = direction;
            Feed = feed;
        }
    }
}
