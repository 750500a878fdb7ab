/*
 * Writes robot program text to a StreamWriter: template-driven header and footer blocks,
 * declarations for tools, work object, zone, speeds and the sub-file list, and the field values
 * for move instructions. BuildKeyWords turns ExportSettings and ExportUserLocalAtts into a
 * placeholder-to-text map. Write_NonMoveInst uses that map to fill each instruction of the rule
 * that ExportRuleLibrary holds for a behavior. FormateMovecode resolves one placeholder of a move
 * instruction from a RobotInstructionNode's targets and a MoveInstAtts. Each Write method returns
 * how many lines it wrote, or 1 for the zone and sub-file declarations.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using System.IO;
using System.Windows.Forms;
using System.Security;
namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// Carries the speed, zone, tool and work-object names that FormateMovecode puts into a move
    /// instruction.
    /// </summary>
    public struct MoveInstAtts : IDisposable
    {
        public string _strCurSpeed;
        public string Zone;
        public string strTool;
        public string Wobj;

        public MoveInstAtts(string speed, string zone, string tool, string wobj)
        {
            this._strCurSpeed = speed;
            this.Zone = zone;
            this.strTool = tool;
            this.Wobj = wobj;
        }

        /// <summary>
        /// Does nothing, since the struct holds only strings. It lets callers put the struct in a
        /// using block.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public static class WriteRapidFiles
    {
        #region methods related to code generation of kinds of instructions
        #region General

        /// <summary>
        /// Maps one placeholder token to its text. Position and quaternion come from the target's
        /// matrix in the active work object, and speed, zone, tool and work object come from
        /// settings. A token that matches no case gives an empty string, and matching is exact and
        /// case-sensitive.
        /// </summary>
        public static string FormateMovecode(this RobotInstructionNode node, string para, OperationData operationData, MoveInstAtts settings)
        { 
            string t_str = string.Empty;
            switch (para)
            {
                case "%Target1_x":
                    t_str = node.Target1.MatInActiveWobj.Translation.x.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_y":
                    t_str = node.Target1.MatInActiveWobj.Translation.y.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_z":
                    t_str = node.Target1.MatInActiveWobj.Translation.z.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q1":                    
                    t_str = node.Target1.MatInActiveWobj.Quaternion.q1.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q2":                    
                    t_str = node.Target1.MatInActiveWobj.Quaternion.q2.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q3":                    
                    t_str = node.Target1.MatInActiveWobj.Quaternion.q3.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target1_q4":                    
                    t_str = node.Target1.MatInActiveWobj.Quaternion.q4.ToString(CultureInfo.InvariantCulture);
                    break;
                // Config is indexed 0 to 3, so a target with fewer entries throws here.
                case "%Target1_Config0":
                    t_str = node.Target1.Config[0].ToString();
                    break;
                case "%Target1_Config1":
                    t_str = node.Target1.Config[1].ToString();
                    break;
                case "%Target1_Config2":
                    t_str = node.Target1.Config[2].ToString();
                    break;
                case "%Target1_Config3":
                    t_str = node.Target1.Config[3].ToString();
                    break;
                // Takes its text from ExportHelper.GetExAxisValuesForRapid for Target1 or Target2
                // rather than from a single number.
                case "%AxisIndex1":
                    t_str = ExportHelper.GetExAxisValuesForRapid(node.Target1);
                    break;
                case "%AxisIndex2":
                    t_str = ExportHelper.GetExAxisValuesForRapid(node.Target2);
                    break;
                case "%Target2_x":
                    t_str = node.Target2.MatInActiveWobj.Translation.x.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_y":
                    t_str = node.Target2.MatInActiveWobj.Translation.y.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_z":
                    t_str = node.Target2.MatInActiveWobj.Translation.z.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q1":
                    t_str = node.Target2.MatInActiveWobj.Quaternion.q1.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q2":
                    t_str = node.Target2.MatInActiveWobj.Quaternion.q2.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q3":
                    t_str = node.Target2.MatInActiveWobj.Quaternion.q3.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_q4":
                    t_str = node.Target2.MatInActiveWobj.Quaternion.q4.ToString(CultureInfo.InvariantCulture);
                    break;
                case "%Target2_Config0":
                    t_str = node.Target2.Config[0].ToString();
                    break;
                case "%Target2_Config1":
                    t_str = node.Target2.Config[1].ToString();
                    break;
                case "%Target2_Config2":
                    t_str = node.Target2.Config[2].ToString();
                    break;
                case "%Target2_Config3":
                    t_str = node.Target2.Config[3].ToString();
                    break;
                case "%Speed":
                    t_str = settings._strCurSpeed;
                    break;
                case "%Zone":
                    t_str = settings.Zone;
                    break;
                case "%ActiveTool":
                    t_str = settings.strTool;
                    break;
                case "%ActiveWobj":
                    t_str = settings.Wobj;
                    break;
            }
            return t_str;
        }

        /// <summary>
        /// Builds the placeholder map for the non-move templates. ModuleName, RoutineName,
        /// RobotName and the current sub names must be non-null, because ToString is called on each
        /// of them. Add throws on duplicate keys, so each key is added once.
        /// </summary>
        public static Dictionary<string, string> BuildKeyWords(ExportSettings settings, ExportUserLocalAtts localSettings)
        {
            Dictionary<string, string> dic_keyWords = new Dictionary<string, string>();
            dic_keyWords.Add("%ModuleName", settings.exportUserDefinedAtts.ModuleName.ToString());
            dic_keyWords.Add("%RoutineName", settings.exportUserDefinedAtts.RoutineName.ToString());
            // FileFord falls back to "HOME/" + ModuleName, so with ModuleName "M1" and no
            // directory set, %filePath becomes "HOME/M1".
            string fordStr = string.Empty;
            if (!string.IsNullOrEmpty(settings.exportUserDefinedAtts.FileFord))
            {
                fordStr += settings.exportUserDefinedAtts.FileFord;
            }
            dic_keyWords.Add("%filePath", fordStr);
            dic_keyWords.Add("%SubModuleName", localSettings.CurrentSubModuleName.ToString());
            dic_keyWords.Add("%SubRoutineName", localSettings.CurrentSubRoutineName.ToString());
            // %SplitNum is the current split counter as text, for example "3" while the third
            // sub-file is being written.
            dic_keyWords.Add("%SplitNum", localSettings._SplitNum.ToString());
            dic_keyWords.Add("%RobotName", settings.exportBaseAtts.RobotName.ToString());
            return dic_keyWords;
        }

        /// <summary>
        /// Looks up the single rule for the behavior and writes each of its instructions as one
        /// line, after replacing every declared parameter token with its map value. When no rule
        /// exists it writes nothing and returns 0.
        /// </summary>
        public static int Write_NonMoveInst(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords, 
            e_CNCBehavior eBehavior)
        {
            int linesWritten = 0;
            ExportRule rule = _ruleLibrary.SearchRules(eBehavior);
            if (rule != null)
            {
                string line = string.Empty;
                foreach (ExportInstruction eachIns in rule._instructions)
                {
                    line = eachIns._Instruction;
                    foreach (InstructionPara insPara in eachIns._paras)
                    {
                        // Each token listed in _paras must be a key of dicKeyWords, otherwise the
                        // indexer throws KeyNotFoundException. For example, "PROC %RoutineName()"
                        // with RoutineName "main" becomes "PROC main()".
                        line = line.Replace(insPara._paraStr, dicKeyWords[insPara._paraStr]);
                    }
                    // The count goes up once per written line, whatever the number of parameters,
                    // so the return value is the number of lines written.
                    linesWritten++;
                    sw.WriteLine(line);
                }
            }
            return linesWritten;
        }

        /// <summary>
        /// This and the wrappers below only choose the e_CNCBehavior whose rule is written.
        /// </summary>
        public static int Write_MainFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FILEHEAD);
        }

        public static int Write_SubFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SUBFILEHEAD);
        }

        public static int Write_MainProHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROHEAD);
        }

        public static int Write_SubProHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SUBPROHEAD);
        }

        public static int Write_ProCodeHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROCODEHEAD);
        }

        /// <summary>
        /// The map holds only %MechanicalUnit, so the AXISACT rule may declare no other parameter.
        /// </summary>
        public static int Write_AxisAct(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, string exAxisName)
        {
            Dictionary<string, string> dic_keyWords = new Dictionary<string, string>();
            dic_keyWords.Add("%MechanicalUnit", exAxisName);
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dic_keyWords, e_CNCBehavior.AXISACT);
        }

        public static int Write_ProCodeEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROCODEEND);
        }

        /// <summary>
        /// Same single-key map as Write_AxisAct, here for the AXISDEACT rule.
        /// </summary>
        public static int Write_AxisDeact(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, string exAxisName)
        {
            Dictionary<string, string> dic_keyWords = new Dictionary<string, string>();
            dic_keyWords.Add("%MechanicalUnit", exAxisName);
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dic_keyWords, e_CNCBehavior.AXISDEACT);            
        }

        public static int Write_ProEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.PROEND);
        }

        public static int Write_FileEnd(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.FILEEND);
        }

        #endregion

        #region Separate Mode based deduction

        /// <summary>
        /// Used when the program is split into sub-files, for the main file's head.
        /// </summary>
        public static int Write_SplitMainFileHead(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SPLITMAINFILEHEAD);
        }

        public static int Write_SplitMainProBody(this StreamWriter sw, ExportRuleLibrary _ruleLibrary, Dictionary<string, string> dicKeyWords)
        {
            return WriteRapidFiles.Write_NonMoveInst(sw, _ruleLibrary, dicKeyWords, e_CNCBehavior.SPLITMAINPROBODY);
        }

        #endregion

        #region  Wobj and tool' declaration
        /// <summary>
        /// Writes nothing and returns 0 when tool and work-object declarations are turned off or no
        /// work object is set. Otherwise it writes one indented line ending in ";" and returns 1.
        /// </summary>
        public static int Write_Wobj(this StreamWriter sw, ExportSettings settings)
        {
            if (!settings.exportUserDefinedAtts.ShowToolAndWork)
            {
                return 0;
            }
            string t_str = string.Empty;
            if (settings.exportBaseAtts._wobj != null)
            {
                t_str = settings.exportBaseAtts.strLineSpace + settings.exportBaseAtts._wobj.ToString() + ";";
                sw.WriteLine(t_str);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Writes one indented line per tool, in the dictionary's enumeration order, each ending in
        /// ";". The return value is the number of entries.
        /// </summary>
        public static int Write_Tool(this StreamWriter sw, Dictionary<string, MachToolDataInfo> _dicTooldata, ExportSettings settings)
        {
            if (!settings.exportUserDefinedAtts.ShowToolAndWork)
            {
                return 0;
            }
            string strLineSpace = settings.exportBaseAtts.strLineSpace;
            // The tool texts go into a list before any of them are written.
            _dicTooldata.Select(kvp => kvp.Value.ToString()).ToList().ForEach(
                strTool =>
                    {
                        sw.WriteLine(strLineSpace + strTool + ";");
                    }
                );

            return _dicTooldata.Count;
        }
        #endregion

        #region Zone declaration

        /// <summary>
        /// Returns 1 even when ZONE is null and nothing was written. No ";" is added here, so the
        /// line ends exactly as Zoneinfo's text does.
        /// </summary>
        public static int Write_Zone(this StreamWriter sw, ExportSettings settings)
        {
            string t_str = string.Empty;
            if (settings.exportUserDefinedAtts.ZONE != null)
            {
                t_str = settings.exportBaseAtts.strLineSpace + settings.exportUserDefinedAtts.ZONE.ToString();
                sw.WriteLine(t_str);
            }
            return 1;
        }

        /// <summary>
        /// Writes one array declaration that lists the sub-file names. It is written only when the
        /// Zone name is non-null, and the method returns 1 either way.
        /// </summary>
        public static int Write_SubFileNameArray(this StreamWriter sw, List<string> listSubFiles, ExportSettings settings)
        {
            string strLine = string.Empty;
            if (settings.exportUserDefinedAtts.Zone != null)
            {
                strLine = settings.exportBaseAtts.strLineSpace;
                strLine += "PERS string SubFiles{" + listSubFiles.Count.ToString() + "} := [";
                listSubFiles.ForEach(                    
                    item => 
                        {
                            // Replace removes every "Group" in the name, so "Group12" is written
                            // as "12".
                            strLine += "\"" + item.Replace("Group", "").ToString() + "\",";
                        }
                    
                );

                // Removes the last character, the comma after the final item. For example,
                // ["Group1","Group2"] gives `PERS string SubFiles{2} := ["1","2"];`.
                strLine = strLine.Remove(strLine.Count() - 1);
                strLine += "];";
                sw.WriteLine(strLine);
            }
            return 1;
        }

        #endregion

        #region Speed declaration

        /// <summary>
        /// Writes one indented line per speed, in list order, and returns the list's length. An
        /// empty list writes nothing and returns 0.
        /// </summary>
        public static int Write_SpeedValue(this StreamWriter sw, List<Speedinfo> speedList, ExportSettings settings)
        {
            string line = string.Empty;
            foreach (Speedinfo eachsp in speedList)
            {
                line = settings.exportBaseAtts.strLineSpace + eachsp.ToString();
                sw.WriteLine(line);
            }
            return speedList.Count;
        }

        #endregion
        #endregion
    }
}
