/*
 * Keeps a tree of programs and operations for one robot group and serves as the path editor's
 * delegate for that tree. `Programlist` holds the `ProgramGroup` nodes. The non-serialized
 * `RobotGroupData` holds their path collections, matched to them by index. `AddList` builds
 * programs and operations from imported path data and wires each to its data. Path editor
 * callbacks find the edited `Operation` and flag it. `Recalculate` later rebuilds the flagged
 * paths before simulation or export. Conversion settings are cached in `_Settings` and rebuilt
 * when the cache is cleared or the group's status isn't Right. `Restore` rebuilds the editor and
 * parent links after the group is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.PathEdit;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Serializable root of the tree. Fields marked NonSerialized are not written, so `Restore`
    /// must rebuild what the other members rely on.
    /// </summary>
    [Serializable]
    public class RobotGroup : Investor, IPathEdit
    {
        #region Fields
        /// <summary>
        /// Node settings for the whole group: files, robot config, export config, target config and
        /// tool setup, each carrying its own status.
        /// </summary>
        public RobotProperty Property;
        /// <summary>
        /// Order matters: the RgData setter pairs entry i with `RgData.PathCollectionList[i]`, and
        /// `LastProgramIndex` reads the last entry's name.
        /// </summary>
        public List<ProgramGroup> Programlist;
        /// <summary>
        /// Path data for all programs; the group-level `GetToolPath` and `GetRobotPath` read
        /// straight from it.
        /// </summary>
        [NonSerialized]
        RobotGroupData _rgData = new RobotGroupData();
        /// <summary>
        /// The path editor this group drives; `ShowPathEditor` sets this group as its delegate, and
        /// `Restore` creates a fresh one.
        /// </summary>
        [NonSerialized]
        public PathEdit PathEdit = new PathEdit();
        /// <summary>
        /// Cache filled by `GetConvertSettings` and dropped by `EnsureEmptyConvertSettings`.
        /// </summary>
        [NonSerialized]
        private PathConvertSettings _Settings;
        #endregion Fields

        #region Properties
        /// <summary>
        /// The program currently being simulated, or null; `RecalculateFromSim` and
        /// `TargetSelectionChanged` do nothing while it is null.
        /// </summary>
        [NonSerialized]
        private ProgramGroup _simulationprog;
        /// <summary>
        /// `ShowPathEditor` disables the editor's player while this is set and has a `Sim`.
        /// </summary>
        public ProgramGroup SimulationProgram
        {
            get
            {
                return _simulationprog;
            }
            set
            {
                _simulationprog = value;
            }
        }

        /// <summary>
        /// Get and set the RobotGroupData object and fill in ProgramGroupList and OperationList.
        /// </summary>
        public RobotGroupData RgData
        {
            get
            {
                return _rgData;
            }
            // The setter walks `Programlist` and assumes `PathCollectionList` has an entry for
            // every program, and every collection an entry for every operation. For example, with
            // two programs, program 1 gets `PathCollectionList[1]` and its operation 0 gets
            // `PathCollectionList[1][0]`. `RgData` is read here after `_rgData` is assigned, so
            // the new value is used.
            set
            {
                _rgData = value;
                for (int i = 0; i < Programlist.Count; i++)
                {
                    ProgramGroup program = Programlist[i];
                    program.programdata = RgData.PathCollectionList[i];
                    for (int j = 0; j < program.Operationlist.Count; j++)
                    {
                        program.Operationlist[j].theOperationData = RgData.PathCollectionList[i][j];
                    }
                }
            }
        }

        /// <summary>
        /// Reads the number after the first space of the last program's name, matching how
        /// `AddList` builds names. "Program 3 (part.nc)" splits into "Program", "3" and
        /// "(part.nc)", giving 3. An empty list or a non-numeric token gives 0.
        /// </summary>
        public int LastProgramIndex
        {
            get
            {
                if (Programlist.Count == 0)
                {
                    return 0;
                }
                else
                {
                    ProgramGroup last = Programlist.Last();
                    string[] nameWords = last.Name.Split(' ');
                    string index = nameWords[1];
                    int i = 0;
                    if (int.TryParse(index, out i))
                    {
                        return i;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
        }
        #endregion Properties

        /// <summary>
        /// Pushes the group-level external axis flags and angle into the path data. Both reads go
        /// through `GetConvertSettings`, so they come from the cache when it is valid.
        /// </summary>
        public void UpdateExtAxisSettings()
        {
            RgData.SetExtAxisSettings(this.GetConvertSettings()._targetConfigSettings.ExFlags, this.GetConvertSettings()._targetConfigSettings.ExAngle);
        }

        /// <summary>
        /// Forces the next `GetConvertSettings` call to rebuild from the current properties;
        /// `savehandle` calls this after the group's target settings are saved.
        /// </summary>
        public void EnsureEmptyConvertSettings()
        {
            _Settings = null;
        }


        public PathConvertSettings GetConvertSettings()
        {
            // The cache is rebuilt when empty, and also whenever the group status isn't Right, so
            // in that state every call builds a new object. Child settings are appended in
            // `Programlist` order from each program's own `GetConvertSettings`.
            if (_Settings == null || this.Property.Status != NodeStatus.Right)
            {
                _Settings = new PathConvertSettings(this.Property.TargetconfigSettings.Settings, this.Property.RobotConfig.Robotconfig, this.Property.RobotConfig.Robotconfig.BaseTooling);
                foreach (ProgramGroup program in Programlist)
                {
                    _Settings._childs.Add(program.GetConvertSettings());
                }
            }
            return _Settings;
        }
        /// <summary>
        /// Runs after loading. The robot config is restored first, then the editor is recreated and
        /// the simulation program cleared. Parent links are set again because `UpdateAfterEdit`
        /// reaches `operation.Parent.Sim` and `AddList` reads `Parent` settings. Finally the
        /// customized zone is created.
        /// </summary>
        public void Restore()
        {
            Property.RobotConfig.Robotconfig.Restore();
            PathEdit = new PathEdit();
            SimulationProgram = null;
            foreach (ProgramGroup program in Programlist)
            {
                program.Parent = this;
                foreach (Operation operation in program.Operationlist)
                {
                    operation.Parent = program;
                }
            }
            Property.ExportConfig.CreateCustomizedZone();
        }

        /// <summary>
        /// Forwards the ribbon tab change to the path editor.
        /// </summary>
        public void UIEnvironment_ActiveRibbonTabChanged(object sender, EventArgs e)
        {
            PathEdit.UIEnvironment_ActiveRibbonTabChanged();
        }

        #region IPathEdit
        public void ShowPathEditor(ProgramGroup pg, Operation opr)
        {
            // Each guard shows a message and returns: no open station, no program, or a program
            // that has not been converted.
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
                return;
            }
            if (pg == null)
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM"));
                return;
            }
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.HasConvert(pg))
            {
                CCSelection.ActiveSelection.Targets = pg.GetRobotTargets();
                CCSelection.ActiveSelection.Wobj0 = RSHelper.GetWobj0();
                // Removing each handler before adding it keeps repeated calls from stacking
                // duplicate subscriptions. Removing a handler that isn't attached does nothing.
                CCSelection.ActiveSelection.OnClear -= PathEdit.OnMouseClear;
                CCSelection.ActiveSelection.OnClear += PathEdit.OnMouseClear;
                CCSelection.ActiveSelection.OnSelect -= PathEdit.OnMouseSelect;
                CCSelection.ActiveSelection.OnSelect += PathEdit.OnMouseSelect;
                PathEdit.ExAxisList = pg.GetConvertSettings()._robotConfigSettings.ExAxisList;//set external axis
                // Routes the editor's callbacks (`GetOperationInfo`, `TargetsUpdated` and the
                // rest) back into this group.
                PathEdit.Delegate = (IPathEdit)this;
                // Positions are relative only when the `PositionMethod` option equals 1.
                PathEdit.IsPositionRelative = UICAMConverterSettings.Instance.Options.PositionMethod == 1;
                // A null operation passes null operation data. The last argument is true only
                // while the program's simulation isn't running, and the code reads `pg.Sim`
                // without a null check.
                PathEdit.ShowTargetsView(pg.programdata, opr != null ? opr.theOperationData : null, pg.Sim.Simulate.State != SimulationState.Running);
                if (SimulationProgram != null && SimulationProgram.Sim != null)
                {
                    PathEdit.EnablePlayer(false);
                }
            }
            else
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_NO_ROBOTPATH"));
            }
        }

        public void Recalculate(Operation operation)
        {
            // The calculator always reruns on the path. The `Recalculate` flag only decides
            // whether the status, the editor and the flag itself are updated afterwards.
            ConfigurationResult result = default(ConfigurationResult);
            operation.GetConvertSettings();
            ConvertCalculator.RecalculateRobotPath(operation.GetRobotPath(), operation.GetConvertSettings(), ref result);
            if (!operation.Recalculate)
            {
                return;
            }
            // The path is Right only when every target got a configuration. For example, `Count`
            // 10 with `HasConfig` 9 gives Wrong.
            if (result.HasConfig == result.Count)
            {
                operation.Robotpath.Status = NodeStatus.Right;
            }
            else
            {
                operation.Robotpath.Status = NodeStatus.Wrong;
            }
            if (PathEdit.Active)
            {
                PathEdit.Update();
            }
            // Clearing the flag makes `RecalculateOperation` skip this operation until the next
            // edit sets it again.
            operation.Recalculate = false;
        }

        /// <summary>
        /// Visits every operation of the program whether flagged or not; only flagged ones get
        /// their status updated.
        /// </summary>
        public void Recalculate(ProgramGroup programGroup)
        {
            foreach (Operation operation in programGroup.Operationlist)
            {
                Recalculate(operation);
            }
        }

        /// <summary>
        /// The user may have edited a single operation, otherwize calculate all.
        /// </summary>
        public void RecalculateOperation(ProgramGroup group)
        {
            // A null group means every program. Either way, only operations flagged by an edit are
            // recalculated.
            if (group == null)
            {
                foreach (ProgramGroup program in Programlist)
                {
                    foreach (Operation operation in program.Operationlist)
                    {
                        if (operation.Recalculate)
                        {
                            Recalculate(operation);
                        }
                    }
                }
            }
            else
            {
                foreach (Operation operation in group.Operationlist)
                {
                    if (operation.Recalculate)
                    {
                        Recalculate(operation);
                    }
                }
            }
        }

        /// <summary>
        /// Event-handler form used by the simulation; recalculates every operation of the simulated
        /// program and does nothing when none is set.
        /// </summary>
        public void RecalculateFromSim(object sender, EventArgs e)
        {
            if (_simulationprog != null)
            {
                Recalculate(_simulationprog);
            }
        }

        /// <summary>
        /// Builds speed and zone labels from the export generator's user-defined attributes and
        /// sends them to the simulation progress bars.
        /// </summary>
        public void UpdateVCSimData(ProgramGroup proGrp)
        {
            string speedName, speedValue;
            string zoneName, zoneValue;

            RapidGenerator ExportGenerator = UIItems.Instance.Generator;
            // Without a generator there is nothing to show, so no progress bar is touched.
            if (ExportGenerator == null)
            {
                return;
            }

            // With no explicit speed, the name is either the default speed or the fixed text "Use
            // CNC speed", and the value stays empty.
            if (ExportGenerator._ExportSettings.exportUserDefinedAtts.Speed == null)
            {
                if (ExportGenerator._ExportSettings.exportUserDefinedAtts.UseSpeed)
                {
                    speedName = ExportGenerator._ExportSettings.exportBaseAtts._strdefaultSpeed;
                }
                else
                {
                    speedName = "Use CNC speed";
                }
                speedValue = string.Empty;
            }
            else
            {
                Speedinfo spd = ExportGenerator._ExportSettings.exportUserDefinedAtts.Speed;
                speedName = spd.Name;
                // The four speed fields are joined into a bracket, e.g. TCP 100, Ori 500, Leax
                // 5000, Reax 1000 gives "[ 100 500 5000 1000 ]".
                speedValue = string.Format("[ {0} {1} {2} {3} ]", spd.TCP, spd.Ori, spd.Leax, spd.Reax);
            }

            // With no explicit zone object, the name comes from the `Zone` string and the value
            // stays empty; otherwise all six zone fields are joined into a bracket.
            if (ExportGenerator._ExportSettings.exportUserDefinedAtts.ZONE == null)
            {
                zoneName = ExportGenerator._ExportSettings.exportUserDefinedAtts.Zone;
                zoneValue = string.Empty;
            }
            else
            {
                Zoneinfo zon = ExportGenerator._ExportSettings.exportUserDefinedAtts.ZONE;
                zoneName = zon.Name;
                zoneValue = string.Format("[ {0} {1} {2} {3} {4} {5} ]", zon.PathTcpPath, zon.PathOrientation, zon.PathExiAxis, zon.Orientation, zon.LinearAxis, zon.RotatingAxis);
            }

            // A null group updates every program that has both a `Sim` and a `ProcessBar`. A given
            // group is used without checking either.
            if (proGrp == null)
            {
                foreach (ProgramGroup g in Programlist)
                {
                    if ((g.Sim != null) && (g.Sim.ProcessBar != null))
                    {
                        g.Sim.ProcessBar.UpdateVCSimParam(speedName, speedValue, zoneName, zoneValue);
                    }
                }
            }
            else
            {
                proGrp.Sim.ProcessBar.UpdateVCSimParam(speedName, speedValue, zoneName, zoneValue);
            }
        }

        /// <summary>
        /// When the browser has a current program, `operationId` is an index into that program's
        /// `Operationlist`. Otherwise every operation of every program is compared with `==`
        /// against the data shown in the editor. Null is returned when nothing matches.
        /// </summary>
        public Operation GetCurrentEditOperation(int operationId)
        {
            ProgramGroup prog = MainClass.Browser.GetCurrentProgramGroup();
            if(prog != null)
            {
                return prog.Operationlist[operationId];
            }
            else
            {
                OperationData dataop = PathEdit.GetShownOperationData();
                foreach (ProgramGroup p in this.Programlist)
                {
                    foreach (Operation o in p.Operationlist)
                    {
                        if (o.GetOperationData() == dataop)
                        {
                            return o;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Called by IPathEdit when a path needs to be converted.
        /// </summary>
        /// <param name="operationId">Used to identify each operation.</param>
        /// <param name="name">The name of the program, shown in the path editor.</param>
        /// <param name="convertSettings">Obtained conversion settings.</param>
        /// <param name="locked">Lock the robotpath if the user has editted it.</param>
        public void GetOperationInfo(int operationId, out string name, out PathConvertSettings convertSettings, ref bool locked)
        {
            Operation operation = GetCurrentEditOperation(operationId);//ProgramGroup only active one allowed at one time
            name = operation.Name;
            convertSettings = operation.GetConvertSettings();
            // Only a path with status UserEdited is reported as locked.
            locked = operation.Robotpath.Status == NodeStatus.UserEdited;
        }

        /// <summary>
        /// Called by IPathEdit when a target(s) is selected in the PathEditor
        /// </summary>
        /// <param name="targets">The selected target</param>
        public void TargetSelectionChanged(List<RobotTarget> targets)
        {
            // Only a selection of one or two targets moves the trackbar, always to the first
            // target. The trackbar is left alone when no program is being simulated, or when any
            // of its operations still awaits recalculation.
            if (targets.Count == 1 || targets.Count == 2)
            {
                if (_simulationprog == null)
                {
                    return;
                }
                foreach (Operation operation in _simulationprog.Operationlist)
                {
                    if (operation.Recalculate == true)
                    {
                        return;
                    }
                }
                if (_simulationprog != null && _simulationprog.Sim != null)
                {
                    _simulationprog.Sim.UpdateTrackBar(targets[0]);
                }
            }            
        }

        /// <summary>
        /// Called by IPathEdit when a target(s) is edited in the PathEditor.
        /// </summary>
        /// <param name="operationId">Used to identify each operation.</param>
        /// <param name="targets">A list with edited targets.</param>
        /// <param name="matrices">A list with the associated cartesian matrices.</param>
        public void TargetsUpdated(int operationId, List<RobotTarget> targets, List<Matrix4> matrices)
        {
            Operation operation = GetCurrentEditOperation(operationId);//ProgramGroup only active one
            // Passes the operation's first robot target, the edited targets and their matrices to
            // the calculator. `UpdateAfterEdit` then refreshes the status and flags.
            ConvertCalculator.UpdateRobotPath(operation.GetRobotTargets()[0], targets, matrices, operation.GetConvertSettings());
            UpdateAfterEdit(operation);
        }

        /// <summary>
        /// Called by IPathEdit when a instruction node is edited in the PathEditor.
        /// </summary>
        /// <param name="operationId">Used to identify each operation.</param>
        /// <param name="node">The edited instruction node.</param>
        public void InstructionNodeUpdated(int operationId, RobotInstructionNode node)
        {
        }

        /// <summary>
        /// Called by IPathEdit when one or more targets have been added to the path.
        /// </summary>
        /// <param name="operationId">Used to identify each operation.</param>
        /// <param name="targets">A list with the added targets.</param>
        public void TargetsAdded(int operationId, List<RobotTarget> targets)
        {
            // The added targets are not used here; only the environment is refreshed and the
            // operation flagged.
            Operation operation = GetCurrentEditOperation(operationId);//ProgramGroup only active one
            UpdateAfterEdit(operation);
        }

        /// <summary>
        /// Called by IPathEdit when when one or more targets have been deleted from the path.
        /// </summary>
        /// <param name="operationId">Used to identify each operation.</param>
        /// <param name="targets">A list with the deleted targets.</param>
        public void TargetsDeleted(int operationId, List<RobotTarget> targets)
        {
            // The deleted targets are not used here; only the environment is refreshed and the
            // operation flagged.
            Operation operation = GetCurrentEditOperation(operationId);//ProgramGroup only active one
            UpdateAfterEdit(operation);
        }

        /// <summary>
        /// This is called by all edit methods, to update the environment after an edit
        /// </summary>
        private void UpdateAfterEdit(Operation operation)
        {
            // Marks the preview stale and refreshes the browser node. It also flags the operation
            // and its program's simulation, so the next `RecalculateOperation` or simulation picks
            // the change up.
            operation.theOperationData.RobotPathPreviewOutofData = true;
            MainClass.Browser.UpdateOperationNode(operation, true);
            operation.Recalculate = true;
            operation.Parent.Sim.Simulate.NeedRecalculation = true;
            // An empty path goes to None. Otherwise, if any target isn't solved, a Right path
            // becomes Wrong, and if all are solved, a Wrong path becomes Right. For example, Wrong
            // with five solved targets becomes Right. Other statuses such as UserEdited or
            // OutOfTime are left unchanged.
            if (operation.GetRobotPath().Count <= 0)
            {
                operation.Robotpath.Status = NodeStatus.None;
            }
            else
            {
                bool cantSolved = false;
                foreach (RobotTarget rt in operation.theOperationData.RobotTargets)
                {
                    if (!rt.IsSolved())
                    {
                        cantSolved = true;
                        break;
                    }
                }
                if (operation.Robotpath.Status == NodeStatus.Wrong)
                {
                    if (!cantSolved)
                    {
                        operation.Robotpath.Status = NodeStatus.Right;
                    }
                }
                if (operation.Robotpath.Status == NodeStatus.Right && cantSolved)
                {
                    operation.Robotpath.Status = NodeStatus.Wrong;
                }
            }
        }
        #endregion
        #region user events.
        /// <summary>
        /// Opens the robot files dialog modally.
        /// </summary>
        public void ShowFiles()
        {
            FrmRobotfiles frm = new FrmRobotfiles();
            frm.ShowDialog();
        }
        public void ShowStation()
        {
            // The station editor needs an open station and is filled from the current conversion
            // settings.
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
                return;
            }

            FrmEditStation frm = new FrmEditStation();
            frm.UpdateControls(GetConvertSettings());
            frm.ShowDialog();
        }

        /// <summary>
        /// Marks every converted path as out of date. User-edited paths and paths with status None
        /// keep their status.
        /// </summary>
        public void RobotpathOut()
        {
            foreach (ProgramGroup program in Programlist)
            {
                foreach (Operation operation in program.Operationlist)
                {
                    if ((operation.Robotpath.Status != NodeStatus.UserEdited) &&
                        (operation.Robotpath.Status != NodeStatus.None))
                    {
                        operation.Robotpath.Status = NodeStatus.OutOfTime;
                    }
                }
            }
        }

        /// <summary>
        /// The group's target settings are always marked out of date. Programs whose status is
        /// Inherit are skipped along with all their operations. Inside a non-inheriting program,
        /// only non-inheriting operations are marked.
        /// </summary>
        public void ConvertSettingOut()
        {
            this.Property.TargetconfigSettings.Status = NodeStatus.OutOfTime;
            foreach (ProgramGroup program in Programlist)
            {
                if (program.Property.TargetconfigSettings.Status != NodeStatus.Inherit)
                {
                    program.Property.TargetconfigSettings.Status = NodeStatus.OutOfTime;
                    foreach (Operation operation in program.Operationlist)
                    {
                        if (operation.Property.TargetconfigSettings.Status != NodeStatus.Inherit)
                        {
                            operation.Property.TargetconfigSettings.Status = NodeStatus.OutOfTime;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the new external axis list to the target settings at the group, program and
        /// operation levels. It then calls `UpdateExtAxisSettings`, so the path data gets the
        /// group's flags after the group settings have changed.
        /// </summary>
        public void UpdateExtAxisData(RsMechanicalUnit[] exAxisList)
        {
            this.Property.TargetconfigSettings.Settings.UpdateExAxis(exAxisList);
            for (int i = 0; i < Programlist.Count; i++)
            {
                ProgramGroup program = Programlist[i];
                program.Property.TargetconfigSettings.Settings.UpdateExAxis(exAxisList);
                for (int j = 0; j < program.Operationlist.Count; j++)
                {
                    Operation operation = program.Operationlist[j];
                    operation.Property.TargetconfigSettings.Settings.UpdateExAxis(exAxisList);
                }
            }
            this.UpdateExtAxisSettings();
        }

        /// <summary>
        /// Opens the export settings form.
        /// </summary>
        public void ShowExportSetting()
        {
            ExportEntity.ShowSettingFrm();
        }

        public void ShowExport()
        {
            // Flagged operations are recalculated first, so the export result form works from
            // current paths.
            RecalculateOperation(null);
            ExportEntity.ShowResultFrm(GetConvertSettings());
        }
        #endregion user events.
        #region automation interface
        /// <summary>
        /// Group-level tool path taken directly from the path data.
        /// </summary>
        public List<TargetInfo> GetToolPath()
        {
            return this._rgData.ToolPath;
        }
        public List<TargetInfo> GetToolPath(ProgramGroup progroup)
        {
            return progroup.GetToolPath();
        }
        public List<TargetInfo> GetToolPath(Operation operation)
        {
            if (operation != null)
            {
                return operation.GetToolPath();
            }
            return null;
        }
        /// <summary>
        /// A null program counts as zero operations.
        /// </summary>
        public int GetOperationCount(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                return proggroup.Operationlist.Count;
            }
            return 0;
        }
        public List<RobotInstructionNode> GetRobotPath()
        {
            return this._rgData.RobotPath;
        }
        public List<RobotInstructionNode> GetRobotPath(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                return proggroup.GetRobotPath();
            }
            return null;
        }
        public List<RobotInstructionNode> GetRobotPath(Operation operation)
        {
            if (operation != null)
            {
                return operation.GetRobotPath();
            }
            return null;
        }

        /// <summary>
        /// A null operation gives an empty name.
        /// </summary>
        public string GetOperationName(Operation operation)
        {
            if (operation != null)
            {
                return operation.Name;
            }
            return "";
        }
        /// <summary>
        /// A null program gives an empty tooling name.
        /// </summary>
        public string GetToolingName(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                return proggroup.GetToolingName();
            }
            return string.Empty;
        }
        public RsToolData GetRsToolData(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                return proggroup.GetRsToolData();
            }
            return null;
        }
        /// <summary>
        /// Logs each program's tool data name until the first program whose tool data name equals
        /// the given name (case-sensitive), then returns true. Programs after that match are
        /// neither checked nor logged.
        /// </summary>
        public bool CheckRsTooldataUsing(string tooldataname)
        {
            foreach (ProgramGroup program in Programlist)
            {
                Logger.AddMessage(string.Format("{0}: {1}", program.Name, program.GetRsToolData().Name));
                if (program.GetRsToolData().Name == tooldataname)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Works on the root group's station settings, not necessarily this instance. If the
        /// deleted tool was the base tooling, it is replaced by the first tool data declared in the
        /// active task, which also becomes the active tool. If the task declares none, an exception
        /// is thrown.
        /// </summary>
        public void DidDeleteCutter(string toolDataName)
        {
            ToolSetup ts = CAMConvertMainDatas.Instance.ToolSetup;
            StationSetting rc = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings;
            if (rc.BaseTooling.Name == toolDataName)
            {
                RsTask task = (RsTask)Station.ActiveStation.ActiveTask;
                RsDataDeclaration[] decls = task.FindDataDeclarationsByType(typeof(RsToolData));
                if (decls.Length > 0)
                {
                    rc.BaseTooling = (RsToolData)decls[0];
                    task.ActiveTool = rc.BaseTooling;
                }
                else
                {
                    throw new Exception("no tooldata in station");
                }
            }
            // Every mapping that named the deleted tool now points to the base tooling, whether
            // new or unchanged. `UpdateRobotGroup` then applies the mappings.
            foreach (ToolMapping mapping in ts.ToolMappingList)
            {
                if (mapping.ToolDataName == toolDataName)
                {
                    mapping.ToolData = rc.BaseTooling;
                }
            }
            ts.UpdateRobotGroup();
        }

        public void ShowTargetConfigSettings()
        {
            // Opens the target configuration editor for the group's settings; `savehandle` runs
            // when the user saves.
            ConvertOptimize.ShowTargetConfig(ResManager.GetString("TREENODE_PROP_TARGET"), Property.TargetconfigSettings.Settings, null, false, savehandle, PathGroupType.RobotGroup, this);
        }
        /// <summary>
        /// Clears the cached settings and marks the group Right. It also labels the first target as
        /// "program/operation/first-target" using the first program's first operation, when there
        /// is one.
        /// </summary>
        private void savehandle(ref TargetConfigSetting config)
        {
            this.EnsureEmptyConvertSettings();
            Property.TargetconfigSettings.Status = NodeStatus.Right;
            if (Programlist.Count > 0 && Programlist[0].Operationlist.Count > 0)
            {
                Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = Programlist[0].Name + '/' + Programlist[0].Operationlist[0].Name + '/' + ResManager.GetString("FIRST_TARGET_NAME");
            }
            // Settings are pushed down only to programs whose status is Inherit, and within them
            // only to inheriting operations. Each gets its own clone, so later edits to one node
            // don't change another. `Inherit` is set after cloning because the group's own
            // settings are not marked as inherited.
            foreach (ProgramGroup program in Programlist)
            {
                if (program.Property.TargetconfigSettings.Status == NodeStatus.Inherit)
                {
                    program.EnsureEmptyConvertSettings();
                    program.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                    program.Property.TargetconfigSettings.Settings.Inherit = true;
                    foreach (Operation operation in program.Operationlist)
                    {
                        if (operation.Property.TargetconfigSettings.Status == NodeStatus.Inherit)
                        {
                            operation.EnsureEmptyConvertSettings();
                            operation.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                            operation.Property.TargetconfigSettings.Settings.Inherit = true;
                            // An inheriting operation's converted path is marked out of date,
                            // except when it was edited by the user or has no path.
                            if (operation.Robotpath.Status != NodeStatus.UserEdited
                                && operation.Robotpath.Status != NodeStatus.None
                                )
                            {
                                operation.Robotpath.Status = NodeStatus.OutOfTime;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null program is ignored.
        /// </summary>
        public void ShowTargetConfigSettings(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                proggroup.ShowTargetConfigSettings();
            }
        }

        /// <summary>
        /// A null operation is ignored.
        /// </summary>
        public void ShowTargetConfigSettings(Operation operation)
        {
            if (operation != null)
            {
                operation.ShowTargetConfigSettings();
            }
        }

        public void Simulation(ProgramGroup proggroup)
        {
            // A null program recalculates the flagged operations of all programs, but no
            // simulation starts.
            RecalculateOperation(proggroup);
            if (proggroup != null)
            {
                proggroup.Simulation();
            }
        }

        public void ShowEditCSFrm()
        {
            // The coordinate system editor needs an open station.
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
                return;
            }
            DRAVEVIO.Robotics.Process.Simulation.FrmEditCS frm = new DRAVEVIO.Robotics.Process.Simulation.FrmEditCS();
            frm.ShowDialog();
        }

        public void ReinterpolationPath(ProgramGroup proggroup)
        {
            // The reinterpolation control is given this one program's data before a new control is
            // docked on the right.
            UCReinterpolation.ResetPath(new List<ProgramGroupData>() { proggroup.programdata });
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Add(MainClass.POP_REINTERPOLATION_ID, ResManager.GetString("BTN_REINTERPOLATION_CAP"), new UCReinterpolation(),
                DockStyle.Right, MainClass.THIS_ADDIN_ID);
        }

        public void OptimizeTargets(ProgramGroup proggroup)
        {
            // Emptiness is checked on the root group, not on this instance. The static
            // `ProgramGroup` is set before the control is created.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                MessageBox.Show("The robot group is empty!");
                return;
            }

            UCTargetOptimize.ProgramGroup = proggroup;
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Add(MainClass.POP_TARGETOPTIMIZE_ID, ResManager.GetString("BTN_TARGETOPTIMIZE_CAP"), new UCTargetOptimize(),
                DockStyle.Right, MainClass.THIS_ADDIN_ID);
        }

        /// <summary>
        /// Finds the given program by reference and removes it from `Programlist` only. The path
        /// collections in `RgData` are left as they are.
        /// </summary>
        public void DeleteCurrent_Program(ProgramGroup proggroup)
        {
            ProgramGroup deletedins = null;
            foreach (ProgramGroup program in Programlist)
            {
                if (program == proggroup)
                {
                    deletedins = program;
                }
            }
            if (deletedins == null)
            {
                return;
            }
            Programlist.Remove(deletedins);
        }

        public void Convert()
        {
            if (this.Programlist.Count == 0)
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_NO_PROGRAM"));
                return;
            }
            // Collects the programs for which `CheckRobotPath` is false. If there are none, or the
            // settings check fails, the method stops before anything is cleared.
            List<ProgramGroup> programlist = new List<ProgramGroup>();
            foreach (ProgramGroup program in this.Programlist)
            {
                if (!program.CheckRobotPath())
                {
                    programlist.Add(program);
                }
            }
            if (programlist.Count == 0)
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_ALL_PATH_READY"));
                return;
            }
            if (!UIItems.checksettings(programlist))
            {
                return;
            }
            // Simulations of the selected programs are cleared before the convert dialog opens.
            foreach (ProgramGroup program in programlist)
            {
                program.SimulationClear();
            }
            ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, programlist);
        }

        /// <summary>
        /// A null program counts as not converted.
        /// </summary>
        public bool HasConvert(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                return proggroup.HasConvert();
            }
            return false;
        }

        /// <summary>
        /// A null program is ignored.
        /// </summary>
        public void Convert(ProgramGroup proggroup)
        {
            if (proggroup != null)
            {
                proggroup.Convert();
            }
        }

        /// <summary>
        /// Acts only when the sender is a Button whose parent is a `UCToolSetupOnly`. The handler
        /// is detached and the window with that control's ID is hidden; any other sender does
        /// nothing.
        /// </summary>
        private void ToolSetup_CloseEvent(object sender, EventArgs e)
        {
            string strID = string.Empty;
            if (sender is System.Windows.Forms.Button)
            {
                System.Windows.Forms.Button btn = sender as System.Windows.Forms.Button;
                UCToolSetupOnly tool = btn.Parent as UCToolSetupOnly;
                if (tool != null)
                {
                    strID = tool.strID;
                    tool.CloseEvent -= new EventHandler(ToolSetup_CloseEvent);
                }
            }
            if (strID != string.Empty)
            {
                DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Hide(strID);
            }
        }

        public void ShowToolSetup(CommandBarButton cmd)
        {
            // Any existing window with the command's ID is removed first, so only one tool setup
            // window exists for that command.
            ToolWindow ctrl = DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.SearchToolWindow(cmd.Id);
            if (ctrl != null)
            {
                DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Remove(ctrl);
            }

            UCToolSetupOnly setupcontrol = new UCToolSetupOnly(cmd.Id);
            setupcontrol.CloseEvent += new EventHandler(ToolSetup_CloseEvent);
            DRAVEVIO.Robotics.Process.UIControls.ToolWindowManager.Add(cmd.Id, cmd.Caption, setupcontrol,
                DockStyle.Right, MainClass.THIS_ADDIN_ID);
        }
        #endregion
        #region Other public methods
        public void AddList(RobotGroupData paths)
        {
            // Null or empty input changes nothing. Otherwise the group's first-target label is set
            // to a fixed program/operation path and the collections are appended to the path data.
            if (paths == null || paths.PathCount == 0)
            {
                return;
            }
            this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = "ProgramGroup1" + '/' + "Operation1" + '/' + ResManager.GetString("FIRST_TARGET_NAME");

            this._rgData.AddRange(paths.PathCollectionList);
            // Export status is Wrong when `CheckSettings` returns a value, and Right when it
            // returns null.
            if (ExportEntity.CheckSettings() != null)
            {
                this.Property.ExportConfig.Status = NodeStatus.Wrong;
            }
            else
            {
                this.Property.ExportConfig.Status = NodeStatus.Right;
            }
            // New programs are numbered after the last existing one.
            int index = this.LastProgramIndex;
            string nameSuffix = "";
            if (Programlist.Count == 0)
            {
                nameSuffix = "";
            }
            else
            {
                // Finds existing programs whose names end in the first new file name plus ")" and
                // an optional "_digits". A suffix one above the highest match is added. For
                // example, with "Program 1 (part.nc)" and "Program 2 (part.nc)_1", the matches
                // give 0 and 1, so the suffix is "_2". No match gives no suffix. The same suffix
                // goes on every new program in this call.
                Regex re = new Regex(Regex.Escape(paths.PathCollectionList[0].FileName ?? string.Empty) + @"\)(_(?<value>\d+))?$", RegexOptions.Compiled);
                int highestSuffix = -1;
                foreach (ProgramGroup p in Programlist)
                {
                    MatchCollection mc = re.Matches(p.Name);
                    if (mc.Count == 1)
                    {
                        int digit = 0;
                        Group g = mc[0].Groups["value"];
                        if ((g != null) && (g.Value.Length > 0))
                        {
                            digit = int.Parse(g.Value);
                        }
                        if (highestSuffix < digit)
                        {
                            highestSuffix = digit;
                        }
                    }
                }
                if (highestSuffix == -1)
                {
                    nameSuffix = "";
                }
                else
                {
                    nameSuffix = "_" + (highestSuffix + 1).ToString();
                }
            }

            // With last index 2 and three collections, the new programs are named "Program 3" to
            // "Program 5", and the `ProgramGroup` constructor gets 2, 3 and 4.
            for (int i = 0; i < paths.PathCollectionList.Count; i++)
            {
                ProgramGroup program = new ProgramGroup(this, i + index);
                program.Name = "Program " + (i + index + 1).ToString() + " (" + paths.PathCollectionList[i].FileName + ")" + nameSuffix; ;
                program.Property.Tooling.Name = paths.PathCollectionList[i].CutterTag;
                program.Property.RobotConfig = this.Property.RobotConfig;
                if (program.Property.TargetconfigSettings.Settings.Inherit == true)
                {
                    program.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = program.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
                    // An inheriting program gets its own clone of the group settings, marked as
                    // inherited.
                    program.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                    program.Property.TargetconfigSettings.Settings.Inherit = true;
                }
                else if (program.Operationlist.Count > 0)
                {
                    program.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo
                        = program.Name + '/' + program.Operationlist[0].Name + '/' + ResManager.GetString("FIRST_TARGET_NAME");
                }
                program.programdata = paths.PathCollectionList[i];
                // Loops to the collection's `Count` while indexing `OperationDataList`, so the two
                // must have the same length.
                for (int j = 0; j < paths.PathCollectionList[i].Count; j++)
                {
                    Operation operation = new Operation(program);
                    operation.Property.RobotConfig = this.Property.RobotConfig;
                    operation.Name = "Operation " + (j + 1).ToString();
                    if (operation.Property.TargetconfigSettings.Settings.Inherit == true)
                    {
                        operation.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo = operation.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
                        // An inheriting operation clones its new program's settings, not the
                        // group's.
                        operation.Property.TargetconfigSettings.Settings = program.Property.TargetconfigSettings.Settings.Clone();
                        operation.Property.TargetconfigSettings.Settings.Inherit = true;
                    }
                    else
                    {
                        operation.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo
                            = operation.Parent.Name + '/' + operation.Name + '/' + ResManager.GetString("FIRST_TARGET_NAME");
                    }
                    operation.theOperationData = paths.PathCollectionList[i].OperationDataList[j];
                    // The data's operation name is kept equal to the node name "Operation N".
                    operation.theOperationData.OperationName = operation.Name;
                    program.AddOperation(operation);
                }
                this.Programlist.Add(program);
            }
        }
        /// <summary>
        /// Empties the path data and the program list. Export config gets a fresh zone dictionary
        /// with the customized zone, no rapid and status None. The group's target settings become
        /// whatever `UIItems.Instance.Config` yields after being set to null.
        /// </summary>
        public void Reset()
        {
            _rgData.Reset();
            this.Programlist.Clear();
            this.Property.ExportConfig.ZoneList = new Dictionary<string, Zoneinfo>();
            this.Property.ExportConfig.CreateCustomizedZone();
            this.Property.ExportConfig.Rapid = null;
            this.Property.ExportConfig.Status = NodeStatus.None;
            UIItems.Instance.Config = null;
            this.Property.TargetconfigSettings.Settings = UIItems.Instance.Config;
            this.Property.TargetconfigSettings.Status = NodeStatus.Right;
        }
        #endregion
        #region constructor
        /// <summary>
        /// The root starts with Right statuses and `Inherit` false, since it has no parent to
        /// inherit from. Export stays None until `AddList` checks the export settings.
        /// </summary>
        public RobotGroup()
        {
            Property = new RobotProperty();
            Programlist = new List<ProgramGroup>();
            this.Property.ExportConfig.Status = NodeStatus.None;
            this.Property.Files.Status = NodeStatus.Right;
            this.Property.TargetconfigSettings.Status = NodeStatus.Right;
            this.Property.TargetconfigSettings.Settings.Inherit = false;
            this.Property.RobotConfig.Status = NodeStatus.Right;
        }

        #endregion

    }

    /// <summary>
    /// Bundles the settings nodes held by a group; each node is created in the constructor.
    /// </summary>
    [Serializable]
    public class RobotProperty : Investor
    {
        public FileSettings Files;
        public Robot_Config RobotConfig;
        public ExportConfig ExportConfig;
        public Target_Config TargetconfigSettings;
        public ToolNode ToolSetup;
        public RobotProperty()
        {
            Files = new FileSettings();
            RobotConfig = new Robot_Config();
            ExportConfig = new ExportConfig();
            TargetconfigSettings = new Target_Config();
            ToolSetup = new ToolNode();
            this.CalibrationCollection = new CCCalibrationCollection();
        }

        private CCCalibrationCollection _calibrationCollection;
        /// <summary>
        /// The getter creates a collection whenever the field is null, including after null is
        /// assigned through the setter.
        /// </summary>
        public CCCalibrationCollection CalibrationCollection
        {
            get
            {
                if (_calibrationCollection == null)
                {
                    _calibrationCollection = new CCCalibrationCollection();
                }
                return _calibrationCollection;
            }
            set { _calibrationCollection = value; }
        }
    }
    /// <summary>
    /// Has no fields of its own. Both properties read and write shared singletons, so every
    /// instance sees the same file names.
    /// </summary>
    [Serializable]
    public class FileSettings : Investor
    {
        public string GcoderuleFileName
        {
            get
            {
                return UICAMConverterSettings.Instance.GCodeTemplateFileName;
            }
            set
            {
                UICAMConverterSettings.Instance.GCodeTemplateFileName = value;
            }
        }
        /// <summary>
        /// Needs `UIItems.Instance.Generator` to be set on both read and write.
        /// </summary>
        public string ExportruleFileName
        {
            get
            {
                return UIItems.Instance.Generator._TemplateFileName;
            }
            set
            {
                UIItems.Instance.Generator._TemplateFileName = value;
            }
        }
        public FileSettings()
        {
            this.Status = NodeStatus.Right;
        }
    }
}
