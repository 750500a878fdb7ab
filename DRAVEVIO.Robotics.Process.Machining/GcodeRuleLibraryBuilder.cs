/*
 * Reads a G-code rule library from XML. The form:
 *   <GcodeRuleLibrary name="...">
 *     <Rule name="G01" behavior="LINEAR" />
 *     <Rule name="X" behavior="X" />
 *     <Rule name="M03" behavior="SPINDLE_CW">
 *       <Att keyWord="S" UDEbehavior="SpindleSpeed" />
 *       <UDEAtt keyWord="E" UDEbehavior="Extrude" />
 *     </Rule>
 *   </GcodeRuleLibrary>
 * behavior is an e_CNCBehavior name. A rule name is a letter with an optional number (a code) or
 * a letter alone (an address word). CheckCNCCodeLibrary accepts a file that reads, whose names
 * have that form, and that gives each address letter at most one rule.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class GcodeRuleLibraryBuilder
    {
        private static readonly Regex NamePattern = new Regex(@"^[A-Za-z]([+-]?\d+(\.\d+)?)?$");

        /// <summary>
        /// The library in file (a name in folder, or a full path); null when it cannot be read.
        /// </summary>
        public static GcodeRuleLibrary BuildInitLibrary(string folder, string file)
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

        public static bool CheckCNCCodeLibrary(string path)
        {
            GcodeRuleLibrary library;
            try
            {
                library = Read(path);
            }
            catch (Exception)
            {
                return false;
            }
            HashSet<string> addresses = new HashSet<string>();
            foreach (GcodeRule rule in library._rules)
            {
                if (!NamePattern.IsMatch(rule._name))
                {
                    return false;
                }
                if (rule._name.Length == 1 && !addresses.Add(rule._name.ToUpperInvariant()))
                {
                    return false;
                }
            }
            return library._rules.Count > 0;
        }

        private static GcodeRuleLibrary Read(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "GcodeRuleLibrary")
            {
                throw new InvalidDataException("not a G-code rule library: " + path);
            }
            GcodeRuleLibrary library = new GcodeRuleLibrary();
            library._name = root.GetAttribute("name");
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement ruleElement = node as XmlElement;
                if (ruleElement == null || ruleElement.Name != "Rule")
                {
                    continue;
                }
                // An unknown behavior name makes Enum.Parse throw, and the file is refused.
                e_CNCBehavior behavior = (e_CNCBehavior)Enum.Parse(typeof(e_CNCBehavior), ruleElement.GetAttribute("behavior"));
                GcodeRule rule = new GcodeRule(ruleElement.GetAttribute("name").Trim(), behavior);
                foreach (XmlNode child in ruleElement.ChildNodes)
                {
                    XmlElement attElement = child as XmlElement;
                    if (attElement == null)
                    {
                        continue;
                    }
                    GcodeAtt att = new GcodeAtt(attElement.GetAttribute("keyWord").Trim(), attElement.GetAttribute("UDEbehavior"));
                    if (attElement.Name == "Att")
                    {
                        rule._atts.Add(att);
                    }
                    else if (attElement.Name == "UDEAtt")
                    {
                        rule._UDEatts.Add(att);
                    }
                }
                library._rules.Add(rule);
            }
            return library;
        }
    }
}
