/*
 * A user-defined attribute: a word of a CNC line that the G-code rule maps to a behavior name,
 * with its text value. Move instructions fill their UDE parameters from these by behavior name.
 */
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [ProtoContract]
    public class UDEAtt
    {
        [ProtoMember(1)]
        public string _UDEbehavior = string.Empty;
        [ProtoMember(2)]
        public string _value = string.Empty;

        public UDEAtt()
        {
        }

        public UDEAtt(string behavior, string value)
        {
            _UDEbehavior = behavior;
            _value = value;
        }

        public UDEAtt Clone()
        {
            return new UDEAtt(_UDEbehavior, _value);
        }
    }
}
