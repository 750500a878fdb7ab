/*
 * Static helpers for the export: they make unique names, turn vectors, quaternions and external
 * axis values into bracketed text, copy station tool data into MachToolDataInfo, look up UDE
 * values by behavior, expand %-keys in rule text against an ExportRuleLibrary, build the
 * end-of-export message and create folders. None of the methods keep state between calls; the only
 * shared state is the two public static fields. ExportResult reads a RapidGenerator's
 * ListExportFiles, so it must run after a generate call has filled that list.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using System.Text.RegularExpressions;
using System.IO;
using System.Globalization;

namespace DRAVEVIO.Robotics.Process.Machining
{
	public static class ExportHelper
	{
        /// <summary>
        /// If there are object name existed in the list, return differentname in origin name
        /// </summary>
        /// <param name="originalName"></param>
        /// <param name="listUsedName"></param>
        /// <returns></returns>
        public static string GetUniqueName(string originalName,List<string> listUsedName)
        {
            // Suffixes start at _1 even when originalName itself is unused. Each hit bumps the
            // number and restarts the scan, so the order of the list doesn't matter; e.g. used
            // {"A_1","A_2"} hits on A_1, then on A_2, and returns A_3. Comparison is exact and
            // case-sensitive.
            int suffix = 1;
            string newName = originalName + "_" + suffix;
            bool bContains = false;
            do
            {
                bContains = false;
                foreach(string curName in listUsedName)
                {
                    if(curName.Equals(newName))
                    {
                        bContains = true;
                        suffix += 1;
                        newName = originalName + "_" + suffix;
                        break;
                    }
                }
            }
            while (bContains);
            return newName;
        }

        public static string GetStringFromVector3(Vector3 vec)
        {
            // Components are written in x, y, z order with invariant-culture ToString, e.g. (1,2,3) becomes
            // "[1,2,3]".
            return "[" + vec.x.ToString(CultureInfo.InvariantCulture) + "," + vec.y.ToString(CultureInfo.InvariantCulture) + "," + vec.z.ToString(CultureInfo.InvariantCulture)+ "]";
        }

        public static string GetStringFromQuaternion(Quaternion q)
        {
            // Writes q1 to q4 in that order inside brackets, with the same layout as the vector
            // form.
            return "[" + q.q1.ToString(CultureInfo.InvariantCulture) + "," + q.q2.ToString(CultureInfo.InvariantCulture) + "," + q.q3.ToString(CultureInfo.InvariantCulture) + "," + q.q4.ToString(CultureInfo.InvariantCulture) + "]";
        }

        public static MachToolDataInfo TransRStoTool(RsToolData data)
        {
            MachToolDataInfo toolData = new MachToolDataInfo();
            toolData.Name = data.Name;
            toolData.RobotHold = data.RobotHold;
            // Frame position is scaled by 1000, so X 0.15 becomes 150; the rotation components and
            // the load data are copied unscaled.
            toolData.ToolFramePos = new Vector3(data.Frame.X*1000, data.Frame.Y*1000, data.Frame.Z*1000);
            toolData.ToolFrameRotate = new Quaternion(data.Frame.RX, data.Frame.RY, data.Frame.RZ);                
            toolData.Mass = data.LoadData.Mass;
            toolData.CenterOfGravity = data.LoadData.Cog;
            toolData.AxesOfMoment = data.LoadData.Aom;
            toolData.Inertia = data.LoadData.Inertia;            
            return toolData;
        }

        public static string GetExAxisValuesForRapid(this RobotTarget target)
        {
            string[] strAxis = new string[6];
            for (int iloop = 0; iloop < 6; iloop++)
            {
                // The test is exact equality: only a value of exactly 9E+09 is written in the
                // short form "9E9", and every other value uses ToString. The result always has six
                // entries, so ExAxisValues must hold at least six.
                if (target.ExAxisValues[iloop] == RobotTarget.INVALID_EXAXIS_VALUE)
                {
                    strAxis[iloop] = "9E9";
                }
                else
                {
                    strAxis[iloop] = target.ExAxisValues[iloop].ToString(CultureInfo.InvariantCulture);
                }
            }
            return string.Format("[{0},{1},{2},{3},{4},{5}]", strAxis[0], strAxis[1], strAxis[2], strAxis[3], strAxis[4], strAxis[5]);
        }

        #region ExportRule analysis
        public static string getValue(this UDE ude, string behavior)
        {         
            // The behavior "value" returns the element's own value rather than an attribute.
            // Otherwise the first attribute whose behavior matches exactly (ordinal,
            // case-sensitive) wins, and no match gives an empty string.
            if (string.Equals(behavior, "value"))
            {
                return ude._value;
            }

            foreach (UDEAtt att in ude._UDEAtts)
            {
                if (string.Equals(att._UDEbehavior, behavior))
                {
                    return att._value;
                }
            }
            return string.Empty;
        }

        public static string getValue(this List<UDEAtt> udeatts , string behavior )
        {
            // Same first-match lookup as above for a bare attribute list, without the "value"
            // shortcut.
            foreach (UDEAtt att in udeatts)
            {
                if (string.Equals(att._UDEbehavior, behavior))
                {
                    return att._value;
                }
            }
            return string.Empty;
        }

        public static string GetParse(this ExportRuleLibrary ruleLibrary, string text)
        {
            // A key is one character from a to z, *, ^ or ? after a percent sign. Each key is
            // parsed as an e_CNCBehavior member name, ignoring case, and every occurrence of
            // "%key" is replaced by that rule's _behavior text, so a repeated key is handled by
            // its first match. A key that names no member, such as a symbol, is left as it is.
            MatchCollection matchs = Regex.Matches(text, @"%([a-z*^?])");
            if (matchs != null)
            {
                foreach (Match item in matchs)
                {
                    GroupCollection gc = item.Groups;
                    string strKey = gc[1].Value;
                    e_CNCBehavior behavior;
                    if (Enum.TryParse(strKey, true, out behavior))
                    {
                        text = text.Replace("%" + strKey, ruleLibrary.SearchRules(behavior)._behavior);
                    }
                }
            }
            return text;
        }
        #endregion

        public static bool ActiveExAxis = false;
        public static double Tolerance = 0.000001;

        /// <summary>
        /// output all export file path to notify user
        /// </summary>
        public static string ExportResult(this RapidGenerator exportGenerator )
        {
            // Shows the module folder under the base folder, then each exported module name with
            // ".mod" appended, one per tab-indented line.
            string Export = "Export successfully done!\n\nExport folder: \n\t";
            Export += Path.Combine(exportGenerator._ExportSettings.exportBaseAtts._fileFord, exportGenerator._ExportSettings.exportUserDefinedAtts.ModuleName);
            Export += "\n\n";
            Export += "Export files:\n";
            exportGenerator.ListExportFiles.ForEach(fileName => Export += "\t" + fileName + ".mod\n");
            return Export;
        }

        public static void CreateFolder(string strPath)
        {
            // Does nothing when the folder already exists.
            if(!Directory.Exists(strPath))
            {
                Directory.CreateDirectory(strPath);
            }
        }
    }
}
