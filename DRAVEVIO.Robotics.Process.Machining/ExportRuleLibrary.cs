/*
 * A set of export rules read from one XML file by ExportRuleLibraryBuilder. The generator asks it
 * for the rule of a behavior; a behavior with no rule writes nothing.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class ExportRuleLibrary
    {
        public string _name = string.Empty;
        public List<ExportRule> _rules = new List<ExportRule>();

        /// <summary>
        /// The first rule with line templates for the behavior, or null.
        /// </summary>
        public ExportRule SearchRules(e_CNCBehavior behavior)
        {
            string name = behavior.ToString();
            return _rules.Find(r => r._behavior == name && r._instructions.Count > 0);
        }

        /// <summary>
        /// The first rule with user-defined line templates for the behavior name, or null.
        /// </summary>
        public ExportRule SearchUDERules(string behavior)
        {
            return _rules.Find(r => r._behavior == behavior && r._UDEinstructions.Count > 0);
        }

        /// <summary>
        /// Number of lines the behavior's rule writes; 0 without a rule.
        /// </summary>
        public int GetInstructionNum(e_CNCBehavior behavior)
        {
            ExportRule rule = SearchRules(behavior);
            return rule == null ? 0 : rule._instructions.Count;
        }
    }
}
