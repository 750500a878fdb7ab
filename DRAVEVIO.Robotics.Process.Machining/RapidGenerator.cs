/*
 * Generates robot program modules from machining paths. Every generate call first runs Initialize,
 * which loads the rule library, collects named speeds and tools, sets the sub-module line limit
 * and resets the file list. pvPrepareRapidProgram then turns each operation's path nodes into
 * instruction lines, carrying the current speed in exportUserLocalAtts. Without splitting, all
 * lines go into one main module. With splitting, each operation becomes one or more sub-modules,
 * cut by line count or size, and a main module listing them is written last but placed first in
 * the returned list.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Linq;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Math;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// To write Rapid file for MM3D
    /// </summary>
    [Serializable]
    public class RapidGenerator
    {
        /// <summary>
        /// Names of the active tool and work object; the Tool and WorkObject setters keep them in
        /// step, falling back to tool0 and wobj0 for null.
        /// </summary>
        public string _strActiveTool = "tool0";
        public string _strActiveWObj = "wobj0";

        public ExportSettings _ExportSettings = new ExportSettings();

        /// <summary>
        /// Not serialized, so it is null after deserialization; both Initialize overloads recreate
        /// it. It carries the per-run state read when keywords are built: current speed, tool name,
        /// speed counter, first and last operation flags, split count and current sub-module names.
        /// </summary>
        [NonSerialized]
        private ExportUserLocalAtts exportUserLocalAtts = new ExportUserLocalAtts();

        public string  _TemplateFileName = string.Empty;

        /// <summary>
        /// Generated speed names are this prefix followed by the current SpeedSuffixNumber, e.g.
        /// vNC with 3 gives vNC3.
        /// </summary>
        public string SpeedPrefix = "vNC";

		[NonSerialized]
        private List<string> _listExportFiles;
        public List<string> ListExportFiles
        {
            get
            {
                return this._listExportFiles;
            }
        }

        /// <summary>
        /// Collect all export rules, and use these rules for generating Rapid code.
        /// </summary>
        [NonSerialized]
        private ExportRuleLibrary _ruleLibrary;

        [NonSerialized]
        private MachToolDataInfo _tool;

        /// <summary>
        /// Setting the tool also sets _strActiveTool to its name, or to tool0 when the value is
        /// null.
        /// </summary>
        public MachToolDataInfo Tool
        {
            get { return _tool; }
            set
            {
                _tool = value;
                if (_tool != null)
                {
                    _strActiveTool = _tool.Name;
                }
                else
                {
                    _strActiveTool = "tool0";
                }
            }
        }


        /// <summary>
        /// Workobj.
        /// </summary>
        public WorkObjectInfo WorkObject
        {
            get { return _ExportSettings.exportBaseAtts._wobj; }
            set
            {
                // The work object is stored inside the export settings, so it travels with
                // _ExportSettings; the setter also refreshes _strActiveWObj.
                _ExportSettings.exportBaseAtts._wobj = value;
                if (_ExportSettings.exportBaseAtts._wobj != null)
                {
                    _strActiveWObj = _ExportSettings.exportBaseAtts._wobj.Name;
                }
                else
                {
                    _strActiveWObj = "wobj0";
                }
            }
        }

        [NonSerialized]
        private List<Speedinfo> _speedList;

        private string _curTool;

        public List<string> TooldataList
        {
            get
            {
                // One string per registered tool, taken from each MachToolDataInfo's ToString, in
                // dictionary order.
                return this._dicTooldata.Select(kvp => kvp.Value.ToString()).ToList();
            }
        }

        [NonSerialized]
        private Dictionary<string, MachToolDataInfo> _dicTooldata;

        /// <summary>
        /// Export Robot Path to a list of strings. 
        /// </summary>
        public List<string> GenerateRapid(RobotGroupData group, List<Speedinfo> speedList)
        {

            // Initialize must run first: it fills the speed list, tool table and line limit used
            // by every later step, and it clears the file list from any earlier run.
            Initialize(group, speedList);
            
            if (!_ExportSettings.exportUserDefinedAtts.Split)
            {
                List<string> _listInstructionText = new List<string>();

                // Single-module mode: strTool is set per program so that program's moves carry its
                // tool name. All operations' lines are then joined into one main module in the
                // module subfolder.
                group.PathCollectionList.ForEach(program =>
                {
                    this.exportUserLocalAtts.strTool = program.ToolData.Name;
                    program.OperationDataList.ForEach(op => _listInstructionText.AddRange(this.pvPrepareRapidProgram(op, _ExportSettings)));
                });
                this._listExportFiles.AddRange(this.SaveMainRapidFileWithPaths(_listInstructionText, this._ExportSettings, true));
            }
            else//按生成路径分割
            {
                // Split mode names each operation from the number after the first space in the
                // program and operation names, e.g. "Prog 2" and "Path 7" give Group_002_007_ and
                // files Group_002_007_000 onward. A second token that is not an integer makes the
                // method return null; a name with no space makes the indexer throw.
                for (int i = 0; i < group.PathCollectionList.Count; i++)
                {
                    ProgramGroupData proNode = group.PathCollectionList[i];
                    this.exportUserLocalAtts.strTool = proNode.ToolData.Name;

                    string strGrpNum = proNode.ProgName;
                    strGrpNum = strGrpNum.Split(' ')[1];

                    int igrpNum = 0;
                    if (!int.TryParse(strGrpNum, out igrpNum)) return null;

                    for (int j = 0; j < proNode.OperationDataList.Count; j++)
                    {
                        // Only the first operation of the first program and the last operation of
                        // the last program get these flags. They are read from exportUserLocalAtts
                        // when the sub-module keywords are built.
                        exportUserLocalAtts.FirstOperation = (i == 0 && 0 == j);
                        exportUserLocalAtts.EndOperation = (group.PathCollectionList.Count - 1 == i && proNode.OperationDataList.Count - 1 == j);

                        OperationData op = proNode.OperationDataList[j];

                        string strPathNum = op.OperationName;
                        strPathNum = strPathNum.Split(' ')[1];
                        int ipathNum = 0;
                        if (!int.TryParse(strPathNum, out ipathNum)) return null;
                        string strModuleName = "Group_" + igrpNum.ToString("000") + "_" + ipathNum.ToString("000") + "_";

                        this._listExportFiles.AddRange(this.pvSaveSubProgramToFile(strModuleName, this.pvPrepareRapidProgram(op, this._ExportSettings), this._ExportSettings, true));
                    }
                }

                // Number of sub-module files reported so far.
                this.exportUserLocalAtts._SplitNum = this._listExportFiles.Count;

                // The main module is written after the sub-modules because it lists them from
                // ListExportFiles; inserting it at index 0 puts it first in the result.
                this._listExportFiles.InsertRange(0, SaveMainRapidFileWithoutPaths(this._ExportSettings, true));
            }
            return this._listExportFiles;
        }

        public List<string> GenerateVCRapid(ProgramGroupData program, List<Speedinfo> speedList, string filePath, string mname, string rname)
        {
            // Works on a clone of the settings pointed at filePath, so _ExportSettings keeps its
            // own folder and values. Files go straight into filePath with no module subfolder,
            // though Initialize still creates a folder named after the module there.
            if (!Directory.Exists(filePath))
            {
                Directory.CreateDirectory(filePath);
            }
            ExportSettings expSettings = ExportSettingsHelper.Clone(_ExportSettings);
            expSettings.exportBaseAtts._fileFord = filePath;

            Initialize(program, speedList, expSettings);

            ExportSettingsHelper.updateValuesforVCSimulation(expSettings.exportUserDefinedAtts, mname, rname);

            expSettings.exportBaseAtts._fileFord = filePath;
            // Backslashes are doubled in this text copy of the folder, e.g. C:\out becomes
            // C:\\out; _fileFord keeps the plain path.
            expSettings.exportUserDefinedAtts.FileFord = filePath.Replace("\\", "\\\\");
            // The line limit is computed here, with no robot group, because this Initialize
            // overload does not compute it.
            expSettings.exportUserDefinedAtts.MaxLineCountInSubFile = CalcMaxLineNumInSubFile(expSettings, null);

            exportUserLocalAtts.strTool = program.ToolData.Name;
            for (int j = 0; j < program.OperationDataList.Count; j++)
            {      
                    OperationData op = program.OperationDataList[j];
                    exportUserLocalAtts.FirstOperation = (0 == j);
                    exportUserLocalAtts.EndOperation = (program.OperationDataList.Count - 1 == j);

                    // Modules are numbered by operation index, e.g. the fourth operation gives
                    // Group_003_ and files Group_003_000 onward.
                    string strModuleName = "Group_" + j.ToString("000") + "_";

                    this._listExportFiles.AddRange(this.pvSaveSubProgramToFile(strModuleName, this.pvPrepareRapidProgram(op, expSettings), expSettings, false));
            }

            this._listExportFiles.InsertRange(0, SaveMainRapidFileWithoutPaths(expSettings, false));

            return this._listExportFiles;
        }
        private void setTool(RsToolData tool)
        {
            // tool0 is never recorded, and a name already recorded keeps its first data, so a
            // repeated tool across programs adds nothing.
            if (tool.Name.Equals("tool0"))
            {
                return;
            }
            if (!this._dicTooldata.ContainsKey(tool.Name))
            {
                MachToolDataInfo toolData = ExportHelper.TransRStoTool(tool);
                this._dicTooldata.Add(toolData.Name, toolData);
            }
        }

        private void pvPrepareRapidSpeed(List<RobotInstructionNode> path, ExportSettings settings)
        {
            // A user-defined speed is always appended to _speedList. That list is the caller's
            // list, so the caller sees the addition too.
            if (settings.exportUserDefinedAtts.Speed != null)
            {
                _speedList.Add(settings.exportUserDefinedAtts.Speed);
            }


            // Node speeds are registered only when UseSpeed is off; each distinct value gets its
            // own named speed.
            if (!settings.exportUserDefinedAtts.UseSpeed)
            {
                path.ForEach(iter => this.PrepareSpeedList(iter.Speed));
            }
        }

        private void Initialize(RobotGroupData group, List<Speedinfo> speedList)
        {
            string modulepath = Path.Combine(_ExportSettings.exportBaseAtts._fileFord, _ExportSettings.exportUserDefinedAtts.ModuleName);
            // The split and single-module exports write into this module subfolder, so it must
            // exist before any StreamWriter opens.
            if (!Directory.Exists(modulepath))
            {
                Directory.CreateDirectory(modulepath);
            }

            if (exportUserLocalAtts == null)
            {
                exportUserLocalAtts = new ExportUserLocalAtts();
            }

            string fold = _ExportSettings.exportBaseAtts.TemplateFold;
            string filename = _TemplateFileName;
            // The rule library is rebuilt from the template on every run. When it loads, its
            // section line counts are copied into exportRuleLibraryAtts before
            // CalcMaxLineNumInSubFile reads them below.
            this._ruleLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(fold, filename);
            if (_ruleLibrary != null)
            {
                ExportSettingsHelper.UpdateValues(_ExportSettings.exportRuleLibraryAtts, _ruleLibrary);
            }

            this._speedList = speedList;
            // Cleared so the speed registration below can make the first new speed current; if
            // none is picked, the default speed is used.
            exportUserLocalAtts._strCurSpeed = string.Empty;

            pvPrepareRapidSpeed(group.RobotPath, _ExportSettings);

            this._dicTooldata = new Dictionary<string, MachToolDataInfo>();
            group.PathCollectionList.ForEach(x =>
            {
                // Registers every program's tool so the main module can declare all of them.
                setTool(x.ToolData);
            });

            if (exportUserLocalAtts._strCurSpeed == string.Empty )
            {
                exportUserLocalAtts._strCurSpeed = _ExportSettings.exportBaseAtts._strdefaultSpeed;
            }


            // In size mode this writes and deletes a test file built from the first operation,
            // which also advances the current speed as a side effect.
            _ExportSettings.exportUserDefinedAtts.MaxLineCountInSubFile = CalcMaxLineNumInSubFile(_ExportSettings, group);

            if (this._listExportFiles == null)
            {
                this._listExportFiles = new List<string>();
            }
            else
            {
                // Clearing the reused list drops names from a previous export, so the result lists
                // only this run's modules.
                this._listExportFiles.Clear();
            }
        }
        /// <summary>
        /// Single-program variant of the setup above: it takes the settings as a parameter,
        /// registers only this program's tool and leaves the line limit to the caller.
        /// </summary>
        private void Initialize(ProgramGroupData group, List<Speedinfo> speedList, ExportSettings settings)
        {
            string modulepath = Path.Combine(settings.exportBaseAtts._fileFord, settings.exportUserDefinedAtts.ModuleName);
            ExportHelper.CreateFolder(modulepath);

            if (exportUserLocalAtts == null)
            {
                exportUserLocalAtts = new ExportUserLocalAtts();
            }

            string fold = settings.exportBaseAtts.TemplateFold;
            string filename = _TemplateFileName;
            this._ruleLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(fold, filename);
            if (_ruleLibrary != null)
            {
                ExportSettingsHelper.UpdateValues(settings.exportRuleLibraryAtts, _ruleLibrary);
            }

            this._speedList = speedList;
            exportUserLocalAtts._strCurSpeed = string.Empty;

            pvPrepareRapidSpeed(group.RobotPath, settings);

            this._dicTooldata = new Dictionary<string, MachToolDataInfo>();
            setTool(group.ToolData);

            if (exportUserLocalAtts._strCurSpeed == string.Empty)
            {
                exportUserLocalAtts._strCurSpeed = settings.exportBaseAtts._strdefaultSpeed;
            }

            if (this._listExportFiles == null)
            {
                this._listExportFiles = new List<string>();
            }
            else
            {
                this._listExportFiles.Clear();
            }
        }

        private List<string> pvPrepareRapidProgram(OperationData operationData, ExportSettings settings)
        {
            List<string> _listInstructionText = new List<string>();

            foreach (RobotInstructionNode iter in operationData.RobotPath)
            {
                // A named SpeedInfo on the node wins; otherwise the node's numeric speed is looked
                // up. If neither yields a name, the speed of the previous node, or of the previous
                // operation, carries over because _strCurSpeed is not reset here.
                if (iter.SpeedInfo != null)
                {
                    exportUserLocalAtts._strCurSpeed = iter.SpeedInfo.Name;
                }
                else
                {
                    this.UpdateCurSpeed(iter.Speed);
                }

                // A node's non-move lines come before its move lines.
                _listInstructionText.AddRange(BuildRapidInstruction.CreateNonMoveInstructionLines(iter, _ruleLibrary));

                // The work object name comes from the settings passed in, not from _strActiveWObj,
                // so GenerateVCRapid's clone supplies it there.
                string wObj = null;
                if (settings.exportBaseAtts._wobj != null)
                {
                    wObj = settings.exportBaseAtts._wobj.Name;
                }
                else
                {
                    wObj = "wobj0";
                }

                // Each move gets the current speed name, the user zone, the tool of the program
                // being exported and the work object; MoveInstAtts is disposed once the lines are
                // built.
                using (MoveInstAtts arg = new MoveInstAtts(exportUserLocalAtts._strCurSpeed, settings.exportUserDefinedAtts.Zone, exportUserLocalAtts.strTool, wObj))
                {
                    _listInstructionText.AddRange(BuildRapidInstruction.CreateMoveInstuctionLines(iter, _ruleLibrary, operationData, arg));
                }
            }

            return _listInstructionText;
        }

        private void PrepareSpeedList(double speedVal)
        {
            // Speeds below 0.001 are ignored. A value with no almost-equal TCP entry gets a new
            // entry named prefix plus counter; e.g. 100, 100 and 250 on an empty list add two
            // entries, because the second 100 matches the first. The first entry created becomes
            // the current speed while none is set.
            if (speedVal < 1E-3)
            {
                return;
            }

            IEnumerable<Speedinfo> _speedGroup = _speedList.Where(item => item.TCP.AlmostEquals(speedVal));
            if (_speedGroup.Count() == 0)
            {
                // The list outlives this generator and holds the speeds of earlier exports and the
                // user's own, so a number whose name is taken there is skipped.
                string _speedTitle;
                do
                {
                    _speedTitle = SpeedPrefix + exportUserLocalAtts.SpeedSuffixNumber.ToString();
                    exportUserLocalAtts.SpeedSuffixNumber++;
                }
                while (_speedList.Any(item => string.Equals(item.Name, _speedTitle, StringComparison.OrdinalIgnoreCase)));
                Speedinfo speed = new Speedinfo(_speedTitle, speedVal, 500);
                _speedList.Add(speed);
                if (exportUserLocalAtts._strCurSpeed == string.Empty)
                {
                    exportUserLocalAtts._strCurSpeed = speed.Name;
                }
            }
        }

        /// <summary>
        /// Unlike PrepareSpeedList, this never adds entries: First throws when nothing matches, the
        /// exception is caught and the current speed stays as it was.
        /// </summary>
        private void UpdateCurSpeed(double speedVal)
        {
            if (speedVal < 1E-3)
            {
                return;
            }
            try
            {
                Speedinfo _speedGroup = _speedList.First(item => item.TCP.AlmostEquals(speedVal));
                exportUserLocalAtts._strCurSpeed = _speedGroup.Name;
            }
            catch (Exception)
            {
                return;
            }
        }

        private int CalcMaxLineNumInSubFile(ExportSettings settings, RobotGroupData robotGroup)
        {
            // reserve line number
            int _reservedLine = settings.exportRuleLibraryAtts._FileHead_Num + settings.exportRuleLibraryAtts._ProHead_Num + settings.exportRuleLibraryAtts._ProCodeHead_Num + settings.exportRuleLibraryAtts._ProCodeEnd_Num + settings.exportRuleLibraryAtts._ProEnd_Num + settings.exportRuleLibraryAtts._FileEnd_Num;

            // Line mode: the limit is Max minus the reserved head and end lines, e.g. Max 500 with
            // 20 reserved gives 480.
            if (settings.exportUserDefinedAtts.MaxType == 0)
            {
                return settings.exportUserDefinedAtts.Max - _reservedLine;
            }

            // 文件大小模式
            const int testLineSize = 1000;
            // Size mode samples the first operation of the first program, capped at 1000 lines. It
            // writes the sample to test.mod in the base folder, measures the bytes and deletes the
            // file.
            List<string> _instList = pvPrepareRapidProgram(robotGroup.PathCollectionList[0].OperationDataList[0], settings);
            if (_instList.Count > testLineSize)
            {
                _instList = _instList.Take(testLineSize).ToList();
            }
            string _tempPath = Path.GetFullPath(settings.exportBaseAtts._fileFord + "\\test.mod");
            StreamWriter sw = new StreamWriter(_tempPath);
            _instList.ForEach(item =>
            {
                sw.WriteLine(item);
            });
            sw.Close();

            FileInfo fi = new FileInfo(_tempPath);
            double iOriginSize = (int)(fi.Length);
            fi.Delete();

            // Lines per KB of the sample; e.g. 1000 lines taking 51200 bytes give 20, so Max 100
            // with 20 reserved yields 1980. The integer product of 1024 and the count is divided
            // as a double.
            double percent = 1024 * _instList.Count / iOriginSize;

            return (int)(settings.exportUserDefinedAtts.Max * percent - _reservedLine);
        }

        private List<string> SaveMainRapidFileWithPaths(List<string> _listInstructionText, ExportSettings settings, bool bActiveSubPath)
        {
            List<string> _exportFilePaths = new List<string>();

            // With bActiveSubPath the file goes into the module subfolder, e.g. base\Mod\Mod.mod;
            // otherwise it is base\Mod.mod.
            string strpath = bActiveSubPath ? (settings.exportUserDefinedAtts.ModuleName + "\\") : "";
            string _path = Path.GetFullPath(settings.exportBaseAtts._fileFord + "\\" + strpath + settings.exportUserDefinedAtts.ModuleName + ".mod");
            // The module name is reported unless writing fails; errors are logged and the partial
            // file is removed.
            _exportFilePaths.Insert(0, settings.exportUserDefinedAtts.ModuleName);
            StreamWriter swMainFile = new StreamWriter(_path);
            try
            {

                Dictionary<string, string> keywordsRoutine = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
                // With no keywords, the file is closed empty and still reported.
                if (keywordsRoutine.Count <= 0)
                {
                    swMainFile.Close();
                    return _exportFilePaths;
                }

                // Sections follow a fixed order: file head, declarations for the work object,
                // tools, speeds and zone, then the routine head.
                WriteRapidFiles.Write_MainFileHead(swMainFile, this._ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_Wobj(swMainFile, settings);
                WriteRapidFiles.Write_Tool(swMainFile, this._dicTooldata, settings);
                WriteRapidFiles.Write_SpeedValue(swMainFile, this._speedList, settings);
                WriteRapidFiles.Write_Zone(swMainFile, settings);
                WriteRapidFiles.Write_MainProHead(swMainFile, this._ruleLibrary, keywordsRoutine);

                // Axes are activated in list order before the body and deactivated in reverse
                // order after it.
                for (int index = 0; index < settings.exportBaseAtts.AxisNameList.Count; index++)
                {
                    WriteRapidFiles.Write_AxisAct(swMainFile, _ruleLibrary, settings.exportBaseAtts.AxisNameList[index]);
                }
                WriteRapidFiles.Write_ProCodeHead(swMainFile, this._ruleLibrary, keywordsRoutine);

                // body
                _listInstructionText.ForEach(item =>
                {
                    // Each body line is prefixed with the configured indent.
                    swMainFile.WriteLine(settings.exportBaseAtts.strLineSpace + item);
                });

                for (int index = settings.exportBaseAtts.AxisNameList.Count - 1; index >= 0; index--)
                {
                    WriteRapidFiles.Write_AxisDeact(swMainFile, _ruleLibrary, settings.exportBaseAtts.AxisNameList[index]);
                }

                WriteRapidFiles.Write_ProCodeEnd(swMainFile, this._ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_ProEnd(swMainFile, this._ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_FileEnd(swMainFile, this._ruleLibrary, keywordsRoutine);
            }
            catch (Exception e)
            {
                _exportFilePaths.Clear();
                pvDiscardModule(swMainFile, _path, e);
            }
            finally
            {
                swMainFile.Close();
            }

            return _exportFilePaths;
        }

        private List<string> SaveMainRapidFileWithoutPaths( ExportSettings settings, bool bActiveSubPath)
        {
            // Same location rule as for the single-module file.
            string _path = bActiveSubPath ? (settings.exportUserDefinedAtts.ModuleName + "\\") : "";
            _path = Path.GetFullPath(settings.exportBaseAtts._fileFord + "\\" + _path + settings.exportUserDefinedAtts.ModuleName + ".mod");

            

            // Counts the sub-modules already in ListExportFiles, so this must run before the main
            // module name is inserted.
            exportUserLocalAtts._SplitNum = this.ListExportFiles.Count();  //生成的子程序个数，避免变量冲突
            StreamWriter swMainFile = new StreamWriter(_path);

            try
            {
                Dictionary<string, string> keywordsRoutine = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
                if (keywordsRoutine.Count <= 0)
                {
                    // The file was already created before this check, so an empty file remains;
                    // the name is still returned.
                    return new List<string>() { settings.exportUserDefinedAtts.ModuleName };
                }

                WriteRapidFiles.Write_MainFileHead(swMainFile, _ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_Wobj(swMainFile, settings);
                WriteRapidFiles.Write_Tool(swMainFile, this._dicTooldata, settings);
                WriteRapidFiles.Write_SpeedValue(swMainFile, this._speedList, settings);
                WriteRapidFiles.Write_Zone(swMainFile, settings);
                // Unlike the single-module file, this one declares the sub-module names from
                // ListExportFiles and writes a split head and split body in place of instruction
                // lines.
                WriteRapidFiles.Write_SubFileNameArray(swMainFile, this.ListExportFiles, settings);
                WriteRapidFiles.Write_SplitMainFileHead(swMainFile, _ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_MainProHead(swMainFile, _ruleLibrary, keywordsRoutine);
                for (int index = 0; index < settings.exportBaseAtts.AxisNameList.Count; index++)
                {
                    WriteRapidFiles.Write_AxisAct(swMainFile, _ruleLibrary, settings.exportBaseAtts.AxisNameList[index]);
                }
                WriteRapidFiles.Write_ProCodeHead(swMainFile, _ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_SplitMainProBody(swMainFile, _ruleLibrary, keywordsRoutine);
                for (int index = settings.exportBaseAtts.AxisNameList.Count - 1; index >= 0; index--)
                {
                    WriteRapidFiles.Write_AxisDeact(swMainFile, _ruleLibrary, settings.exportBaseAtts.AxisNameList[index]);
                }
                WriteRapidFiles.Write_ProCodeEnd(swMainFile, _ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_ProEnd(swMainFile, _ruleLibrary, keywordsRoutine);
                WriteRapidFiles.Write_FileEnd(swMainFile, _ruleLibrary, keywordsRoutine);

            }
            catch (Exception e)
            {
                // Errors are logged and the partial file removed; no module name is returned.
                pvDiscardModule(swMainFile, _path, e);
                return new List<string>();
            }
            finally
            {
                swMainFile.Close();
            }

            return new List<string>() { settings.exportUserDefinedAtts.ModuleName };
        }


        /// <summary>
        /// split list of instructions by line number.
        /// </summary>
        /// <param name="listInstructionText"></param>
        /// <param name="MaxLineCount"></param>
        /// <returns></returns>
        private Dictionary<int, List<string>> SplitInstructionList(List<string> listInstructionText, int MaxLineCount)
        {
            Dictionary<int, List<string>> _dicInstructionList = new Dictionary<int, List<string>>();
            // A limit of -1 means no limit: one chunk holds every line.
            if (MaxLineCount == -1)
            {
                MaxLineCount = listInstructionText.Count;
            }
            int i = 0;
            int index = 0;
            // handle case with multiple modules
            int iRealLength = MaxLineCount;
            // Chunks of MaxLineCount lines are keyed 0, 1, 2 and so on, with the last one shorter;
            // e.g. 10 lines with limit 4 give chunks of 4, 4 and 2. An empty list still yields one
            // empty chunk because the body runs before the test.
            do
            {
                iRealLength = (index + MaxLineCount < listInstructionText.Count ? MaxLineCount : (listInstructionText.Count - index));
                _dicInstructionList.Add(i, listInstructionText.GetRange(index, iRealLength));
                i++;
                index += iRealLength;
            }
            while (index < listInstructionText.Count);

            return _dicInstructionList;
        }

        /// <summary>
        /// split list of instrution by file size
        /// </summary>
        /// <param name="listInstructionText"></param>
        /// <param name="settings"></param>
        /// <returns></returns>
        private Dictionary<int, List<string>> SplitInstructionListByFileSize(List<string> listInstructionText, ExportSettings settings)
        {
            int iMaxFileSize = settings.exportUserDefinedAtts.Max; //KB
            Dictionary<int, List<string>> _dicInstructionList = new Dictionary<int, List<string>>();
            // Max is in KB; values under 10 become 20.
            if (iMaxFileSize < 10)
            {
                iMaxFileSize = 20;
            }

            int index = 0;          // total index
            int indexFile = 0;      // file number of split
            int iAccumulateLineSize = 0;    // size line count of each file 

            // The budget per chunk is Max KB less 1 KB, e.g. 20 gives 19456. It is compared with
            // summed string lengths in characters, not counting line breaks or indent.
            int iMaxByteSize = iMaxFileSize * 1024 - 1024;
            int iCurrentLineSize = 0;

            for (int i = 0; i < listInstructionText.Count; i++)
            {
                iAccumulateLineSize += listInstructionText[i].Length;

                // A chunk closes at the line that reaches the budget, that line included, or at
                // the last line; e.g. 7 lines of 5000 characters with budget 19456 give chunks of
                // 4 and 3. An empty list gives no chunks, so no files.
                if (iAccumulateLineSize >= iMaxByteSize || i == listInstructionText.Count - 1)
                {
                    iCurrentLineSize = i - indexFile + 1;
                    _dicInstructionList.Add(index, listInstructionText.GetRange(indexFile, iCurrentLineSize));
                    indexFile += iCurrentLineSize;
                    ++index;
                    iAccumulateLineSize = 0;
                }
            }

            return _dicInstructionList;
        }


        /// <summary>
        /// generate sub file.
        /// </summary>
        /// <param name="subModuleName"></param>
        /// <param name="listInstructionText"></param>
        /// <param name="settings"></param>
        /// <param name="bActiveSubPath"></param>
        /// <returns></returns>
        private List<string> pvSaveSubProgramToFile(string subModuleName, List<string> listInstructionText, ExportSettings settings, bool bActiveSubPath)
        {
            

            // Splits by line limit when MaxType is 0 and by size otherwise, then writes one module
            // per chunk.
            List<string> exportFilePaths = new List<string>();
            Dictionary<int, List<string>> _dicInstructionList;

            if (settings.exportUserDefinedAtts.MaxType == 0)
            {
                _dicInstructionList = SplitInstructionList(listInstructionText, settings.exportUserDefinedAtts.MaxLineCountInSubFile);
            }
            else
            {
                _dicInstructionList = SplitInstructionListByFileSize(listInstructionText, settings);
            }

            // Set before the loop so every chunk's keywords see how many parts this operation has.
            exportUserLocalAtts._SplitNum = _dicInstructionList.Count;

            for (int index = 0; index < _dicInstructionList.Count; index++)
            {
                // The chunk index is appended as three digits, and the routine name swaps Group
                // for Path, e.g. Group_002_007_001 gives Path_002_007_001. Both are stored before
                // BuildKeyWords so the keywords name this chunk.
                string strSubModuleName = subModuleName + index.ToString("000");
                exportUserLocalAtts.CurrentSubModuleName = strSubModuleName;
                exportUserLocalAtts.CurrentSubRoutineName = strSubModuleName.Replace("Group", "Path");

                string strpath = bActiveSubPath ? (settings.exportUserDefinedAtts.ModuleName + "\\") : "";
                string _path = Path.GetFullPath(settings.exportBaseAtts._fileFord + "\\" + strpath + strSubModuleName + ".mod");

                // The file is created before the keywords are checked. Only chunks written with
                // non-empty keywords are reported; an error is logged and the partial file removed.
                StreamWriter swMainFile = new StreamWriter(_path);

                try
                {
                    Dictionary<string, string> keywordsRoutine = WriteRapidFiles.BuildKeyWords(settings, exportUserLocalAtts);
                    if (keywordsRoutine.Count > 0)
                    {
                        WriteRapidFiles.Write_SubFileHead(swMainFile, _ruleLibrary, keywordsRoutine);
                        WriteRapidFiles.Write_SubProHead(swMainFile, _ruleLibrary, keywordsRoutine);
                        _dicInstructionList[index].ForEach(item =>
                        {
                            swMainFile.WriteLine(settings.exportBaseAtts.strLineSpace + item);
                        });

                        WriteRapidFiles.Write_ProEnd(swMainFile, _ruleLibrary, keywordsRoutine);
                        WriteRapidFiles.Write_FileEnd(swMainFile, _ruleLibrary, keywordsRoutine);

                        exportFilePaths.Add(strSubModuleName);
                        
                    }
                }
                catch (Exception e)
                {
                    pvDiscardModule(swMainFile, _path, e);
                }
                finally
                {
                    swMainFile.Close();
                }
            }

            return exportFilePaths;
        }

        /// <summary>
        /// Logs why writing a module failed, closes it and removes the partial file.
        /// </summary>
        private static void pvDiscardModule(StreamWriter writer, string path, Exception e)
        {
            Logger.AddMessage(e.Message);
            writer.Close();
            File.Delete(path);
        }
    }
}
