/*
 * Prepares the shared generator in UIItems for export, checks everything before writing files, and
 * runs the export. initGenerator chooses the export template, sets the default line limit and
 * builds module and routine names from the file name; InitGeneratorDir points the output folder at
 * the controller's HOME folder. ShowResultFrm is the export path. It checks the station, the
 * imported paths, the template, the settings, the conversion state, the target folder and name
 * conflicts, in that order. Then ResetRobot loads the robot, tool, work object and axes into the
 * generator, the RAPID modules and calibration file are written, and the result dialog is shown.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    using DRAVEVIO.Robotics.Math;
    using DRAVEVIO.Robotics.Process.Machining;
    using DRAVEVIO.Robotics.Process.UIControls;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Windows.Forms;

    internal class ExportEntity
    {
        /// <summary>
        /// Sets the generator's template folder, creating it if missing, and its default limits and
        /// names. It then calls InitGeneratorDir, so it should run before any check or export reads
        /// these settings.
        /// </summary>
        public static void initGenerator()
        {
            string newModelName = UICAMConverterSettings.Instance.FileNameWithoutExt;
            UIItems.Instance.Generator._ExportSettings.exportBaseAtts.TemplateFold = UICAMConverterSettings.Instance.ExportTemplatePath;
            string templateDir = UICAMConverterSettings.Instance.ExportTemplatePath;
            if (!Directory.Exists(templateDir))
            {
                Directory.CreateDirectory(templateDir);
            }
            // The template is the first XML file returned that passes CheckExportLibrary, and only
            // its file name is stored. If no file passes,
            // _TemplateFileName keeps its value, and CheckTemplete reports it when blank.
            string[] files = Directory.GetFiles(templateDir, "*.xml");
            foreach (string file in files)
            {
                if (ExportRuleLibraryBuilder.CheckExportLibrary(file))
                {
                    UIItems.Instance.Generator._TemplateFileName = Path.GetFileName(file);
                    break;
                }
            }
            
            // Max type 0 means a line-count limit, checked in CheckSettings. The default of 2000
            // is above the minimum of 200, so a fresh generator passes that check.
            UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.Max = 2000;
            UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.MaxType = 0;

            string formatName = newModelName;
            char ch;
            // Every character that is not an ASCII digit, letter or underscore becomes '_'.
            // Replace changes all copies of that character at once, and the length stays the same,
            // so the index stays valid. For example, "part-1.v2" becomes "part_1_v2", giving
            // module "Main_part_1_v2".
            for (int i = 0; i < formatName.Length; i++)
            {
                ch = formatName[i];
                if ((ch > '9') || (ch < '0'))
                {
                    if ((ch > 'z') || (ch < 'a'))
                    {
                        if ((ch > 'Z') || (ch < 'A'))
                        {
                            if (ch != '_')
                            {
                                formatName = formatName.Replace(formatName[i], '_');
                            }
                        }
                    }
                }
            }

            // The main and sub module and routine names share the cleaned file name, so the names
            // of one export are linked to each other.
            UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName = "Main_" + formatName;
            UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.RoutineName = "Main";
            UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.SubModuleName = "Sub_" + formatName;
            UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.SubRoutineName = "SubPath_" + formatName;

            InitGeneratorDir();

        }

        /// <summary>
        /// Sets the output folder to the HOME folder under the system path of the controller that
        /// owns the root robot's task. Any failure, such as a missing robot or a task whose parent
        /// is not an IRC5 controller, is swallowed, and the previous folder is kept.
        /// </summary>
        public static void InitGeneratorDir()
        {
            try
            {
                RsIrc5Controller parentController = ((RsIrc5Task)CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.Robot.Task).Parent as RsIrc5Controller;
                UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord = Path.GetFullPath(parentController.SystemPath + "\\HOME");
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The default tool "tool0" is not written out, so Tool is cleared. Any other tool is
        /// copied into a MachToolDataInfo with its frame, hold mode and load data.
        /// </summary>
        private static void SetTooldata(PathConvertSettings settings)
        {
            if (!string.Equals(settings.ToolData.Name, "tool0"))
            {
                MachToolDataInfo atts = new MachToolDataInfo();
                atts.Name = settings.ToolData.Name;
                atts.RobotHold = settings.ToolData.RobotHold;
                // Frame positions are multiplied by 1000, so 0.15 becomes 150. The rotation
                // components are passed to Quaternion unchanged.
                atts.ToolFramePos = new Vector3((settings.ToolData.Frame.X) * 1000, (settings.ToolData.Frame.Y) * 1000, (settings.ToolData.Frame.Z) * 1000);
                atts.ToolFrameRotate = new Quaternion((settings.ToolData.Frame.RX),(settings.ToolData.Frame.RY),(settings.ToolData.Frame.RZ));
                atts.Mass = settings.ToolData.LoadData.Mass;
                atts.CenterOfGravity = settings.ToolData.LoadData.Cog;
                atts.AxesOfMoment = settings.ToolData.LoadData.Aom;
                atts.Inertia = settings.ToolData.LoadData.Inertia;
                UIItems.Instance.Generator.Tool = atts;
            }
            else
            {
                UIItems.Instance.Generator.Tool = null;
            }
        }

        /// <summary>
        /// Works like SetTooldata for the work object: "wobj0" clears WorkObject. Otherwise both
        /// frames are copied, with positions scaled by 1000, and the rotary table's name becomes
        /// the mechanical unit, or empty when there is no table.
        /// </summary>
        private static void SetWorkobject(PathConvertSettings settings)
        {
            if (!string.Equals(settings._robotConfigSettings.WorkObject.Name, "wobj0"))
            {
                WorkObjectInfo atts = new WorkObjectInfo();
                atts.Name = settings._robotConfigSettings.WorkObject.Name;
                atts.RobotHold = settings._robotConfigSettings.WorkObject.RobotHold;
                atts.UserFrameProgrammed = settings._robotConfigSettings.WorkObject.UserFrameProgrammed;
                if (settings._robotConfigSettings.RotaryTable != null)
                {
                    atts.MechanicalUnit = settings._robotConfigSettings.RotaryTable.Name;
                }
                else
                {
                    atts.MechanicalUnit = string.Empty;
                }
                atts.UserFramePos = new Vector3(settings._robotConfigSettings.WorkObject.UserFrame.X * 1000, settings._robotConfigSettings.WorkObject.UserFrame.Y * 1000, settings._robotConfigSettings.WorkObject.UserFrame.Z * 1000);
                atts.UserFrameRotate = new Quaternion(settings._robotConfigSettings.WorkObject.UserFrame.RX, settings._robotConfigSettings.WorkObject.UserFrame.RY, settings._robotConfigSettings.WorkObject.UserFrame.RZ);
                atts.ObjectFramePos = new Vector3(settings._robotConfigSettings.WorkObject.ObjectFrame.X * 1000, settings._robotConfigSettings.WorkObject.ObjectFrame.Y * 1000, settings._robotConfigSettings.WorkObject.ObjectFrame.Z * 1000);
                atts.ObjectFrameRotate = new Quaternion(settings._robotConfigSettings.WorkObject.ObjectFrame.RX, settings._robotConfigSettings.WorkObject.ObjectFrame.RY, settings._robotConfigSettings.WorkObject.ObjectFrame.RZ);
                UIItems.Instance.Generator.WorkObject = atts;
            }
            else
            {
                UIItems.Instance.Generator.WorkObject = null;
            }
        }

        /// <summary>
        /// Loads the generator with the robot name, tool, work object and external axes of the
        /// given settings. It must run before GenerateRapid, because the generator reads these
        /// values when it writes modules.
        /// </summary>
        public static void ResetRobot(PathConvertSettings settings)
        {
            UIItems.Instance.Generator._ExportSettings.exportBaseAtts.RobotName = settings._robotConfigSettings.Robot.Name;

            SetTooldata(settings);
            SetWorkobject(settings);

            UIItems.Instance.Generator._ExportSettings.exportBaseAtts.AxisNameList = new List<string>();
            UIItems.Instance.Generator._ExportSettings.exportBaseAtts.AxisIndexList = new List<int>();
            // ExAxisList and ExAxisIndexList are read as parallel arrays, and null axis slots are
            // skipped in both lists together, so names and indices stay aligned. For example, axes
            // [A, null, B] with indices [1, 2, 3] give names [A, B] and indices [1, 3].
            for (int i = 0; i < settings._robotConfigSettings.ExAxisList.Length; i++)
            {
                RsMechanicalUnit ex = settings._robotConfigSettings.ExAxisList[i];
                if (ex != null)
                {
                    UIItems.Instance.Generator._ExportSettings.exportBaseAtts.AxisNameList.Add(ex.Name);
                    UIItems.Instance.Generator._ExportSettings.exportBaseAtts.AxisIndexList.Add(settings._robotConfigSettings.ExAxisIndexList[i]);
                }
            }
        }

        /// <summary>
        /// Returns "empty" when no template file name is set, and null otherwise. Callers only test
        /// for non-null.
        /// </summary>
        public static string CheckTemplete()
        {
            string result = null;
            if (string.IsNullOrWhiteSpace(UIItems.Instance.Generator._TemplateFileName))
            {
                result = "empty";
            }
            return result;
        }

        public static void AddToNameTypeList(List<NameType> nameList, string name, string type)
        {
            NameType nType;
            nType.Name = name;
            nType.Type = type;
            nameList.Add(nType);
        }

        /// <summary>
        /// Collects every name that will be declared in the exported program, each tagged with its
        /// kind, and returns SyntaxChecker's verdict on duplicates. Callers treat an empty string
        /// as meaning no conflict.
        /// </summary>
        public static string CheckDuplicateName(bool vcMode)
        {
            List<NameType> totalName = new List<NameType>();

            List<ToolMapping> toolList = CAMConvertMainDatas.Instance.ToolSetup.ToolMappingList;
            PathConvertSettings settings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings();

            AddToNameTypeList(totalName, "Group_", "Group");
            AddToNameTypeList(totalName, "Path_", "Path");
            AddToNameTypeList(totalName, settings._robotConfigSettings.WorkObject.Name, "Work Object");

            // A tool data that several CNC tools map to is declared once, so its name counts once.
            NameType nType;
            foreach (ToolMapping toolItem in toolList)
            {
                nType.Name = toolItem.ToolDataName;
                nType.Type = "Tool Data";
                if (!totalName.Contains(nType))
                {
                    totalName.Add(nType);
                }
            }

            NameType moduleName;
            moduleName.Name = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName;
            moduleName.Type = "Main Module Name";
            totalName.Add(moduleName);

            NameType routineName;
            routineName.Name = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.RoutineName;
            routineName.Type = "Main Routine Name";
            totalName.Add(routineName);

            // The fixed speed names vCN1 to vCN10 are always reserved, so a user speed, zone, tool
            // or other name that matches one is reported as a conflict.
            AddToNameTypeList(totalName, "vCN1", "Speed Data");
            AddToNameTypeList(totalName, "vCN2", "Speed Data");
            AddToNameTypeList(totalName, "vCN3", "Speed Data");
            AddToNameTypeList(totalName, "vCN4", "Speed Data");
            AddToNameTypeList(totalName, "vCN5", "Speed Data");
            AddToNameTypeList(totalName, "vCN6", "Speed Data");
            AddToNameTypeList(totalName, "vCN7", "Speed Data");
            AddToNameTypeList(totalName, "vCN8", "Speed Data");
            AddToNameTypeList(totalName, "vCN9", "Speed Data");
            AddToNameTypeList(totalName, "vCN10", "Speed Data");

            foreach (Speedinfo speed in UICAMConverterSettings.Instance.Options.SpeedList)
            {
                AddToNameTypeList(totalName, speed.Name, "Speed Data");
            }

            foreach (KeyValuePair<string, Zoneinfo> zone in CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList)
            {
                AddToNameTypeList(totalName, zone.Value.Name, "Zone Data");
            }

            return SyntaxChecker.CheckDuplicateName(totalName);
        }

        /// <summary>
        /// Returns true only if the text parses as an int greater than 200. Text that does not
        /// parse, or a value of 200 or less, fails, for example "200" gives false and "201" gives
        /// true.
        /// </summary>
        public static bool m_boxMaxLine_Check(string maxline)
        {
            int maxLines;

            if (int.TryParse(maxline, out maxLines))
            {
                if (maxLines > 200)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Same rule as the line check but with a limit of 10: the size limit must parse as an int
        /// above 10.
        /// </summary>
        public static bool m_boxMaxSize_Check(string maxSizeText)
        {
            int maxSize;

            if (int.TryParse(maxSizeText, out maxSize))
            {
                if (maxSize > 10)
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Uses int.Parse, so text that is not a number throws instead of returning a default.
        /// </summary>
        public static int m_boxline_Parse(string max)
        {
            return int.Parse(max);
        }

        /// <summary>
        /// Returns the first problem found as a localized message, or null when all checks pass.
        /// The order is: tool path present, limit in range, folder, module name, routine name, and
        /// finally module and routine names differing.
        /// </summary>
        public static string CheckSettings()
        {
            string message = string.Empty;
            if ((CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath() == null) || (CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath().Count == 0))
            {
                message = ResManager.GetString("TXT_WARNING_INPUT_ERROR");
                return message;
            }

            // The limit is stored as an int but checked through its string form, and MaxType
            // decides whether the line-count or the size bound applies.
            if (UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.MaxType == 0)
            {
                if (!m_boxMaxLine_Check(UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.Max.ToString()))
                {
                    message = ResManager.GetString("TXT_WARNING_MAX_LINE_ERROR");
                    return message;
                }
            }
            else
            {
                if (!m_boxMaxSize_Check(UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.Max.ToString()))
                {
                    message = ResManager.GetString("TXT_WARNING_MAX_SIZE_ERROR");
                    return message;
                }
            }

            UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord.Replace("\\\\", "\\");
            string result = SyntaxChecker.Check(InputType.ProgramDescription, UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord);
            if (result != string.Empty)
            {
                message = ResManager.GetString("TXT_WARNING_FOLDER_ERROR") + ", " + result;
                return message;
            }

            // Module and routine names are checked with the same InputType.MouldName rule. A
            // non-empty result is that checker's reason, appended to the message.
            result = SyntaxChecker.Check(InputType.MouldName, UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName);
            if (result != string.Empty)
            {
                message = ResManager.GetString("TXT_WARNING_MODULE_ERROR") + ", " + result;
                return message;
            }

            result = SyntaxChecker.Check(InputType.MouldName, UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.RoutineName);
            if (result != string.Empty)
            {
                message = ResManager.GetString("TXT_WARNING_ROUTINE_ERROR") + ", " + result;
                return message;
            }

            // The main module and main routine must not share a name. For example, module "Main"
            // with routine "Main" fails here.
            List<string> names = new List<string>();
            names.Add(UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName);
            names.Add(UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.RoutineName);
            if (!CheckName(names))
            {
                message = ResManager.GetString("TXT_WARNING_NAME_SAME_ERROR");
                return message;
            }
            return null;
        }

        /// <summary>
        /// Compares every pair once and returns false at the first exact, case-sensitive match. An
        /// empty or single-item list returns true.
        /// </summary>
        public static bool CheckName(List<string> list)
        {
            for (int i = 0; i < (list.Count - 1); i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    if (string.Equals(list[i], list[j]))
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        public static void ShowTemplateFrm()
        {
            if (!DRAVEVIO.Robotics.Process.Machining.StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
            }
            else
            {
                FrmExporTemplate templt = new FrmExporTemplate();
                templt.ShowDialog();
            }
        }

        /// <summary>
        /// The settings dialog opens only when a station is open and at least one path collection
        /// has been imported; otherwise the matching warning is shown.
        /// </summary>
        public static void ShowSettingFrm()
        {
            string message;
            if (!DRAVEVIO.Robotics.Process.Machining.StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
            }
            else if ((CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList == null) || (CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList.Count == 0))
            {
                message = ResManager.GetString("TXT_WARNING_NO_IMPORT");
                MessageBox.Show(message);
            }
            else
            {
                FrmExportSettings setting = new FrmExportSettings();
                setting.ShowDialog();
            }
        }

        /// <summary>
        /// Creates the folder if it is missing, as a side effect, then returns true only when it
        /// holds no .mod files, that is, when nothing would be overwritten.
        /// </summary>
        public static bool CheckFolder(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            string[] modFiles = Directory.GetFiles(path, "*.mod");
            if (modFiles.Length > 0)
            {
                return false;
            }
            return true;
        }

        private static void ShowDialog(string exportInfo, string exportDir)
        {
            FrmExportResult result = new FrmExportResult(exportInfo, exportDir);
            result.ShowDialog();
        }

        /// <summary>
        /// Runs the full export. Each early failure shows a message box and returns that message.
        /// Every other outcome returns null: stopping on the unconverted-groups prompt, a name
        /// conflict, declining the overwrite prompt, or completing the export.
        /// </summary>
        public static string ShowResultFrm(PathConvertSettings settings)
        {
            string message = string.Empty;
            string info;
            if (!DRAVEVIO.Robotics.Process.Machining.StationEntity.CheckStation())
            {
                info = ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST");
                MessageBox.Show(info);
                message = info;
                return message;
            }
            if ((CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList == null) || (CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList.Count == 0))
            {
                info = ResManager.GetString("TXT_WARNING_NO_IMPORT");
                MessageBox.Show(info);
                message = info;
                return message;
            }


            string error;
            if (CheckTemplete() != null)
            {
                error = ResManager.GetString("TXT_WARNING_EXPORT_TEMPLATE_ERROR");
                MessageBox.Show(error);
                message = error;
                return message;
            }

            string parametersError = CheckSettings();
            if (parametersError != null)
            {
                MessageBox.Show(parametersError);
                message = parametersError;
                return message;
            }

            if (CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.RobotPath.Count == 0)
            {
                error = ResManager.GetString("TXT_WARNING_EXPORT_CONVERT_ERROR");
                MessageBox.Show(error);
                message = error;
                return message;
            }

            // A program group is listed in the warning if any of its operations has not been
            // converted or it contains an expired operation. allGroupsReady turns false when any group
            // is listed.
            bool allGroupsReady = true;
            string operationWarning = ResManager.GetString("TXT_WARNING_EXPORT_SOME_OPERATION_NOT_READY") + "\n";


            foreach (ProgramGroup pgG in CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist)
            {
                bool isConverted = true;
                foreach (Operation opera in pgG.Operationlist)
                {
                    if (!opera.HasConvert())
                    {
                        isConverted = false;
                        break;
                    }
                }
                if ((!isConverted) || pgG.IsExpiredOperationIncluded()) 
                {
                    operationWarning += "\n" + pgG.Name;
                    allGroupsReady = false;
                }
            }

            if (!allGroupsReady)
            {
                // Answering Yes returns null without exporting; No continues the export with the
                // listed groups as they are.
                DialogResult gotResult = MessageBox.Show(operationWarning, ResManager.GetString("BTN_EXPORT_CAP"), MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
                if (gotResult == DialogResult.Yes)
                {
                    return null;
                }
            }

            // Output goes to a subfolder named after the main module. CheckFolder runs before the
            // name check, so this folder is created even when the name check then stops the
            // export.
            string moduleFolder = Path.Combine(UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord, UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName);
            bool noModFiles = CheckFolder(moduleFolder);

            string AdditionMessage = CheckDuplicateName(false);
            if (AdditionMessage != string.Empty)
            {
                MessageBox.Show(AdditionMessage);
                return null;
            }

            // When .mod files already exist, the export continues only if FrmCheckFolder returns
            // Yes; otherwise nothing is written.
            if (!noModFiles)
            {
                FrmCheckFolder dialog = new FrmCheckFolder();
                if (dialog.ShowDialog() == DialogResult.Yes)
                {
                    ResetRobot(settings);
                    UIItems.Instance.Generator.GenerateRapid(CAMConvertMainDatas.Instance.RobotGroupRoot.RgData, UICAMConverterSettings.Instance.Options.CustomSpeedList);
                    CCCalibrationFormatter formatter = new CCCalibrationFormatter(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection);
                    formatter.ToFile(UIItems.Instance.Generator._ExportSettings);
                    string exportResult = ExportHelper.ExportResult(UIItems.Instance.Generator);
                    ShowDialog(exportResult, moduleFolder);
                }
                return null;
            }
            // When the folder holds no .mod files, the export runs without a prompt. The steps
            // match the confirmed branch: ResetRobot, then RAPID generation, the calibration file
            // and the result dialog.
            ResetRobot(settings);
            UIItems.Instance.Generator.GenerateRapid(CAMConvertMainDatas.Instance.RobotGroupRoot.RgData, UICAMConverterSettings.Instance.Options.CustomSpeedList);
            CCCalibrationFormatter formatterCalibration = new CCCalibrationFormatter(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection);
            formatterCalibration.ToFile(UIItems.Instance.Generator._ExportSettings);
            string exportSummary = ExportHelper.ExportResult(UIItems.Instance.Generator);
            ShowDialog(exportSummary, moduleFolder);
            return null;
        }
    }
}
