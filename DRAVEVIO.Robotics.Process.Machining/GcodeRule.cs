/*
 * One rule of a G-code rule library: the code or address it matches (_name: "G01", "M08", or a
 * single letter such as "X" or "F" for an address word) and the e_CNCBehavior it stands for.
 * _atts are words of the same line that belong to the code; an att with a UDE behavior makes a
 * user-defined element of the word's value. _UDEatts are words whose values are carried to the
 * line's target as user-defined attributes, for the %{name} placeholders of the move templates.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeRule
    {
        public string _name = string.Empty;
        public e_CNCBehavior _behavior;
        public List<GcodeAtt> _atts = new List<GcodeAtt>();
        public List<GcodeAtt> _UDEatts = new List<GcodeAtt>();

        public GcodeRule(string name, e_CNCBehavior behavior)
        {
            _name = name;
            _behavior = behavior;
        }
    }
}
