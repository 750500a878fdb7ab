/*
 * An attribute that a CNC line puts on the path at its position, such as a tool change or a new
 * program number. The parser attaches it to the move that follows; PathGroupInterface then starts
 * a new program group where NeedChangeProgramGroup is set and a new operation otherwise.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public class PathAttribute
    {
        /// <summary>
        /// The CNC behavior that raised the attribute (for example TOOL_CHANGE).
        /// </summary>
        public e_CNCBehavior Behavior;
        /// <summary>
        /// The word's text, e.g. the tool number of a T word; it names the new program's cutter.
        /// </summary>
        public string Value = string.Empty;
        public bool NeedChangeProgramGroup;

        public PathAttribute(e_CNCBehavior behavior, string value, bool needChangeProgramGroup)
        {
            Behavior = behavior;
            Value = value;
            NeedChangeProgramGroup = needChangeProgramGroup;
        }
    }
}
