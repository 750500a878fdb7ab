/*
 * One line template of an export rule, with its placeholders: the generator placeholders in
 * _paras and the user-defined ones in _udeparas. The builder finds them in the template text:
 * %Name is a generator placeholder, %{name} a user-defined one.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class ExportInstruction
    {
        private static readonly Regex UdeParaPattern = new Regex(@"%\{([^{}]+)\}");
        private static readonly Regex ParaPattern = new Regex(@"%([A-Za-z_][A-Za-z0-9_]*)");

        public string _Instruction = string.Empty;
        public List<InstructionPara> _paras = new List<InstructionPara>();
        public List<InstructionPara> _udeparas = new List<InstructionPara>();

        /// <summary>
        /// Each distinct placeholder is listed once, in order of first appearance.
        /// </summary>
        public ExportInstruction(string instruction)
        {
            _Instruction = instruction;
            foreach (Match m in UdeParaPattern.Matches(instruction))
            {
                if (!_udeparas.Exists(p => p._paraStr == m.Value))
                {
                    _udeparas.Add(new InstructionPara(m.Value, m.Groups[1].Value));
                }
            }
            foreach (Match m in ParaPattern.Matches(UdeParaPattern.Replace(instruction, string.Empty)))
            {
                if (!_paras.Exists(p => p._paraStr == m.Value))
                {
                    _paras.Add(new InstructionPara(m.Value, m.Groups[1].Value));
                }
            }
        }
    }
}
