/*
 * One rule of an export rule library. _behavior names what it writes: an e_CNCBehavior name for
 * a program section (FILEHEAD ... FILEEND) or a move (RAPID, LINEAR, ARC), or the behavior name of
 * a user-defined CNC code. _instructions are its line templates for a section or move;
 * _UDEinstructions the lines written for a user-defined code.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class ExportRule
    {
        public string _name = string.Empty;
        public string _behavior = string.Empty;
        public List<ExportInstruction> _instructions = new List<ExportInstruction>();
        public List<ExportInstruction> _UDEinstructions = new List<ExportInstruction>();

        public ExportRule(string name, string behavior)
        {
            _name = name;
            _behavior = behavior;
        }
    }
}
