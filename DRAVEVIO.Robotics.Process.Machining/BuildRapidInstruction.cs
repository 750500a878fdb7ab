/*
 * Extension methods that turn a RobotInstructionNode into program text lines through an
 * ExportRuleLibrary. Each rule holds instruction templates whose placeholder strings are replaced
 * with values taken from the node.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class BuildRapidInstruction
    {
        /// <summary>
        /// For each UDE on the node, the rule matching its behavior adds one line per template,
        /// with every placeholder replaced by ExportHelper.getValue for that UDE. UDEs with no rule
        /// are skipped, and a null or empty UDE list gives an empty list.
        /// </summary>
        public static List<string> CreateNonMoveInstructionLines(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary)
        {
            List<string> lines = new List<string>();
            if (inst.UDElist != null && inst.UDElist.Count != 0)
            {
                foreach (UDE ude in inst.UDElist)
                {
                    ExportRule exportRule = _ruleLibrary.SearchUDERules(ude._UDEbehavior);
                    if (exportRule != null)
                    {
                        foreach (ExportInstruction udeinstruction in exportRule._UDEinstructions)
                        {
                            string line = udeinstruction._Instruction;
                            foreach (InstructionPara udeparas in udeinstruction._udeparas)
                            {
                                line = line.Replace(udeparas._paraStr, ExportHelper.getValue(ude, udeparas._behavior));
                            }
                            lines.Add(line);
                        }
                    }
                }
                return lines;
            }
            return lines;
        }

        /// <summary>
        /// The motion type picks the rule: Joint uses RAPID, Linear uses LINEAR and Circular uses
        /// ARC. Any other type, or a missing rule, gives an empty list. Otherwise each template in
        /// the rule yields one line, in rule order.
        /// </summary>
        public static List<string> CreateMoveInstuctionLines(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary, OperationData operationData, MoveInstAtts moveInstAtts)
        {
            List<string> instructionTextList = new List<string>();
            ExportRule exportRule = null;
            switch (inst.MotionType)
            {
                case MoveType.Joint:
                    exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.RAPID);
                    break;
                case MoveType.Linear:
                    exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.LINEAR);
                    break;
                case MoveType.Circular:
                    exportRule = _ruleLibrary.SearchRules(e_CNCBehavior.ARC);
                    break;
            }
            if (exportRule != null)
            {
                exportRule._instructions.ForEach(delegate (ExportInstruction Instruction)
                {
                    instructionTextList.Add(inst.CreateMoveInstrucionLine(_ruleLibrary, operationData, moveInstAtts, Instruction));
                });
            }
            return instructionTextList;
        }

        /// <summary>
        /// Move placeholders are replaced first through WriteRapidFiles.FormateMovecode, then UDE
        /// placeholders from the node's UDEAttList. string.Replace swaps every occurrence, so text
        /// inserted in the first pass that contains a UDE placeholder string is replaced again in
        /// the second.
        /// </summary>
        private static string CreateMoveInstrucionLine(this RobotInstructionNode inst, ExportRuleLibrary _ruleLibrary, OperationData operationData, MoveInstAtts settings, ExportInstruction Instruction)
        {
            string line = Instruction._Instruction;
            foreach (InstructionPara para in Instruction._paras)
            {
                line = line.Replace(para._paraStr, WriteRapidFiles.FormateMovecode(inst, para._paraStr, operationData, settings));
            }
            foreach (InstructionPara udepara in Instruction._udeparas)
            {
                line = line.Replace(udepara._paraStr, ExportHelper.getValue(inst.UDEAttList, udepara._behavior));
            }
            return line;
        }
    }
}
