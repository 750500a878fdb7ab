/*
 * Reads an export rule library from XML. The form:
 *   <ExportRuleLibrary name="...">
 *     <Rule name="Module head" behavior="FILEHEAD">
 *       <Instruction>MODULE %ModuleName</Instruction>
 *     </Rule>
 *     <Rule name="Coolant on" behavior="M08">
 *       <UDEInstruction>! coolant on %{value}</UDEInstruction>
 *     </Rule>
 *   </ExportRuleLibrary>
 * An Instruction is one line template of a section or move rule, its behavior an e_CNCBehavior
 * name; a UDEInstruction one line written for the user-defined code named by the behavior. The
 * text is taken as written, leading spaces included. %Name is filled by the generator, %{name}
 * from the user-defined attribute of that behavior. CheckExportLibrary accepts a file only when it
 * reads and every placeholder is one the generator fills for that rule's behavior.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class ExportRuleLibraryBuilder
    {
        private static readonly string[] SectionKeys = { "%ModuleName", "%RoutineName", "%filePath", "%SubModuleName", "%SubRoutineName", "%SplitNum", "%RobotName" };
        private static readonly string[] AxisKeys = { "%MechanicalUnit" };
        private static readonly string[] MoveKeys =
        {
            "%Target1_x", "%Target1_y", "%Target1_z", "%Target1_q1", "%Target1_q2", "%Target1_q3", "%Target1_q4",
            "%Target1_Config0", "%Target1_Config1", "%Target1_Config2", "%Target1_Config3",
            "%Target2_x", "%Target2_y", "%Target2_z", "%Target2_q1", "%Target2_q2", "%Target2_q3", "%Target2_q4",
            "%Target2_Config0", "%Target2_Config1", "%Target2_Config2", "%Target2_Config3",
            "%AxisIndex1", "%AxisIndex2", "%Speed", "%Zone", "%ActiveTool", "%ActiveWobj"
        };

        /// <summary>
        /// The library in file (a name in folder, or a full path); null when the file is missing or
        /// not a rule library.
        /// </summary>
        public static ExportRuleLibrary BuildInitLibrary(string folder, string file)
        {
            try
            {
                return Read(Path.Combine(folder ?? string.Empty, file));
            }
            catch (Exception)
            {
                return null;
            }
        }

        public static bool CheckExportLibrary(string path)
        {
            ExportRuleLibrary library;
            try
            {
                library = Read(path);
            }
            catch (Exception)
            {
                return false;
            }
            foreach (ExportRule rule in library._rules)
            {
                if (rule._instructions.Count > 0)
                {
                    e_CNCBehavior behavior;
                    if (!Enum.TryParse(rule._behavior, false, out behavior) || !Enum.IsDefined(typeof(e_CNCBehavior), behavior))
                    {
                        return false;
                    }
                    string[] allowed = KeysOf(behavior);
                    foreach (ExportInstruction ins in rule._instructions)
                    {
                        if (ins._paras.Exists(p => Array.IndexOf(allowed, p._paraStr) < 0))
                        {
                            return false;
                        }
                    }
                }
                if (rule._UDEinstructions.Exists(ins => ins._paras.Count > 0))
                {
                    return false;
                }
            }
            return true;
        }

        private static string[] KeysOf(e_CNCBehavior behavior)
        {
            switch (behavior)
            {
                case e_CNCBehavior.RAPID:
                case e_CNCBehavior.LINEAR:
                case e_CNCBehavior.ARC:
                    return MoveKeys;
                case e_CNCBehavior.AXISACT:
                case e_CNCBehavior.AXISDEACT:
                    return AxisKeys;
                default:
                    return SectionKeys;
            }
        }

        private static ExportRuleLibrary Read(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "ExportRuleLibrary")
            {
                throw new InvalidDataException("not an export rule library: " + path);
            }
            ExportRuleLibrary library = new ExportRuleLibrary();
            library._name = root.GetAttribute("name");
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement ruleElement = node as XmlElement;
                if (ruleElement == null || ruleElement.Name != "Rule")
                {
                    continue;
                }
                ExportRule rule = new ExportRule(ruleElement.GetAttribute("name"), ruleElement.GetAttribute("behavior"));
                foreach (XmlNode child in ruleElement.ChildNodes)
                {
                    XmlElement insElement = child as XmlElement;
                    if (insElement == null)
                    {
                        continue;
                    }
                    if (insElement.Name == "Instruction")
                    {
                        rule._instructions.Add(new ExportInstruction(insElement.InnerText));
                    }
                    else if (insElement.Name == "UDEInstruction")
                    {
                        rule._UDEinstructions.Add(new ExportInstruction(insElement.InnerText));
                    }
                }
                library._rules.Add(rule);
            }
            return library;
        }
    }
}
