/*
 * The G-code dialect a GCodeParser reads: its rules, read from one XML file by
 * GcodeRuleLibraryBuilder.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GcodeRuleLibrary
    {
        public string _name = string.Empty;
        public List<GcodeRule> _rules = new List<GcodeRule>();
    }
}
