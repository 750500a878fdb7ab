/*
 * A user-defined element: a CNC code that has no motion meaning of its own (a coolant or
 * spindle code, a comment), kept with its value and attributes so that the export can turn it
 * into robot instructions through the UDE rules of the export library. It travels from the parsed
 * CNC line to the TargetInfo and the RobotInstructionNode, and is stored with protobuf there.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [ProtoContract]
    public class UDE
    {
        /// <summary>
        /// Behavior name; the export looks up its rule with SearchUDERules.
        /// </summary>
        [ProtoMember(1)]
        public string _UDEbehavior = string.Empty;
        [ProtoMember(2)]
        public string _value = string.Empty;
        [ProtoMember(3)]
        public List<UDEAtt> _UDEAtts = new List<UDEAtt>();

        public UDE()
        {
        }

        public UDE(string behavior, string value)
        {
            _UDEbehavior = behavior;
            _value = value;
        }

        public UDE Clone()
        {
            UDE u = new UDE(_UDEbehavior, _value);
            foreach (UDEAtt att in _UDEAtts)
            {
                u._UDEAtts.Add(att.Clone());
            }
            return u;
        }
    }
}
