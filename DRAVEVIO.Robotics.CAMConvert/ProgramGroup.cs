/*
 * One program of the robot group: an imported CNC file, its operations and its settings. The
 * program's path data (ProgramGroupData) lives in the robot group's RgData and is linked here by
 * index after loading or importing. The program builds its convert settings from its target
 * configuration, the shared robot configuration and its tool data, with one child settings object
 * per operation, and caches them until EnsureEmptyConvertSettings. It converts, simulates through
 * its own SimulationClient, opens its target configuration and refreshes its previews. The parent,
 * the path data, the cache and the simulation client are not serialized, so Restore and the
 * RgData setter link them again after loading.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class ProgramGroup : Investor
    {
        #region Fields
        [NonSerialized]
        public RobotGroup Parent;
        /// <summary>
        /// "Program N (file)", as AddList names it; the number after the first space is read back
        /// by LastProgramIndex and the convert form.
        /// </summary>
        public string Name;
        public ProgramProperty Property;
        /// <summary>
        /// Operations in the order of programdata.OperationDataList, so operation j works on
        /// entry j.
        /// </summary>
        public List<Operation> Operationlist;
        /// <summary>
        /// This program's entry of the robot group's PathCollectionList.
        /// </summary>
        [NonSerialized]
        public ProgramGroupData programdata;

        [NonSerialized]
        private PathConvertSettings _Settings;
        [NonSerialized]
        private SimulationClient _sim;
        #endregion

        #region Properties
        /// <summary>
        /// The quick simulation of this program; created on first use, and dropped by
        /// SimulationClear so that the next use builds it again from the current robot path.
        /// </summary>
        public SimulationClient Sim
        {
            get
            {
                if (_sim == null)
                {
                    _sim = new SimulationClient(this);
                }
                return _sim;
            }
        }
        #endregion

        #region constructor
        /// <summary>
        /// index is the program's zero-based number in its robot group; the default name counts
        /// from one, as AddList does.
        /// </summary>
        public ProgramGroup(RobotGroup parent, int index)
        {
            Parent = parent;
            Name = "Program " + (index + 1).ToString();
            Property = new ProgramProperty();
            Operationlist = new List<Operation>();
        }
        #endregion

        #region Operations
        public void AddOperation(Operation operation)
        {
            operation.Parent = this;
            Operationlist.Add(operation);
            EnsureEmptyConvertSettings();
        }

        /// <summary>
        /// Removes the operation from the list only; its data is removed from programdata by the
        /// caller.
        /// </summary>
        public void DeleteCurrent_Operation(Operation operation)
        {
            if (Operationlist.Remove(operation))
            {
                EnsureEmptyConvertSettings();
            }
        }
        #endregion

        #region Settings
        public void EnsureEmptyConvertSettings()
        {
            _Settings = null;
        }

        /// <summary>
        /// Rebuilt when empty or whenever the property status isn't Right, like the robot group's
        /// and the operations' settings; the children are the operations' settings in list order.
        /// </summary>
        public PathConvertSettings GetConvertSettings()
        {
            if (_Settings == null || this.Property.Status != NodeStatus.Right)
            {
                _Settings = new PathConvertSettings(this.Property.TargetconfigSettings.Settings,
                    this.Property.RobotConfig.Robotconfig, this.GetRsToolData());
                foreach (Operation operation in Operationlist)
                {
                    _Settings._childs.Add(operation.GetConvertSettings());
                }
            }
            return _Settings;
        }

        /// <summary>
        /// Names of the nodes whose target configuration is out of date: this program, then its
        /// operations. An empty list means the settings are ready for converting.
        /// </summary>
        public List<string> CheckSettings()
        {
            List<string> names = new List<string>();
            if (this.Property.TargetconfigSettings.Status == NodeStatus.OutOfTime)
            {
                names.Add(this.Name);
            }
            foreach (Operation operation in Operationlist)
            {
                string name = operation.CheckSettings();
                if (name != String.Empty)
                {
                    names.Add(name);
                }
            }
            return names;
        }

        /// <summary>
        /// The program can be converted only with a tool data mapped to its cutter.
        /// </summary>
        public bool CheckTool()
        {
            return GetRsToolData() != null;
        }

        public void ShowTargetConfigSettings()
        {
            ConvertOptimize.ShowTargetConfig(this.Name, this.Property.TargetconfigSettings.Settings,
                this.Parent.GetConvertSettings()._targetConfigSettings, true,
                new SaveSettings(this.savehandle), PathGroupType.ProgramGroup, this);
        }

        /// <summary>
        /// Runs when the target configuration panel saves this program's settings. An inheriting
        /// program takes a clone of the group's settings and the group's first-target reference;
        /// otherwise its first target is its first operation's. Operations that inherit get a
        /// clone of the new settings, and their converted paths go out of date, except paths the
        /// user edited or that were never converted.
        /// </summary>
        void savehandle(ref TargetConfigSetting config)
        {
            this.EnsureEmptyConvertSettings();
            if (config.Inherit)
            {
                this.Property.TargetconfigSettings.Settings = this.Parent.Property.TargetconfigSettings.Settings.Clone();
                this.Property.TargetconfigSettings.Settings.Inherit = true;
                this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo =
                    this.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
                this.Property.TargetconfigSettings.Status = NodeStatus.Inherit;
            }
            else
            {
                if (Operationlist.Count > 0)
                {
                    this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo =
                        this.Name + '/' + Operationlist[0].Name + '/' + ResManager.GetString("FIRST_TARGET_NAME");
                }
                this.Property.TargetconfigSettings.Status = NodeStatus.Right;
            }

            foreach (Operation operation in Operationlist)
            {
                if (operation.Property.TargetconfigSettings.Status == NodeStatus.Inherit)
                {
                    operation.EnsureEmptyConvertSettings();
                    operation.Property.TargetconfigSettings.Settings = this.Property.TargetconfigSettings.Settings.Clone();
                    operation.Property.TargetconfigSettings.Settings.Inherit = true;
                    operation.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo =
                        this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
                    if (operation.Robotpath.Status != NodeStatus.UserEdited
                        && operation.Robotpath.Status != NodeStatus.None)
                    {
                        operation.Robotpath.Status = NodeStatus.OutOfTime;
                    }
                }
            }
        }
        #endregion

        #region Path data
        public ProgramGroupData GetProgramGroupData()
        {
            return programdata;
        }

        public List<TargetInfo> GetToolPath()
        {
            return programdata.ToolPath;
        }

        public List<RobotInstructionNode> GetRobotPath()
        {
            return programdata.RobotPath;
        }

        /// <summary>
        /// The robot targets of all operations in operation order, which is the order the
        /// simulation shows its points in.
        /// </summary>
        public List<RobotTarget> GetRobotTargets()
        {
            List<RobotTarget> targets = new List<RobotTarget>();
            foreach (Operation operation in Operationlist)
            {
                targets.AddRange(operation.GetRobotTargets());
            }
            return targets;
        }

        public RsToolData GetRsToolData()
        {
            if (programdata == null)
            {
                return null;
            }
            return programdata.ToolData;
        }

        public string GetToolingName()
        {
            return this.Property.Tooling.Name;
        }
        #endregion

        #region Status
        /// <summary>
        /// True when the program has operations and every one of them holds a converted robot
        /// path, even an out-of-date one.
        /// </summary>
        public bool HasConvert()
        {
            if (Operationlist.Count == 0)
            {
                return false;
            }
            foreach (Operation operation in Operationlist)
            {
                if (!operation.HasConvert())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// True when every operation holds an up-to-date robot path, so there is nothing to
        /// convert.
        /// </summary>
        public bool CheckRobotPath()
        {
            foreach (Operation operation in Operationlist)
            {
                if (!operation.CheckRobotPath())
                {
                    return false;
                }
            }
            return true;
        }

        public bool IsExpiredOperationIncluded()
        {
            foreach (Operation operation in Operationlist)
            {
                if (operation.Robotpath.Status == NodeStatus.OutOfTime)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Commands
        /// <summary>
        /// Converts this program as the robot group's Convert does for all of them: nothing when
        /// every path is ready, and only after the settings check passes.
        /// </summary>
        public void Convert()
        {
            if (this.CheckRobotPath())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_ALL_PATH_READY"));
                return;
            }
            List<ProgramGroup> programlist = new List<ProgramGroup>();
            programlist.Add(this);
            if (!UIItems.checksettings(programlist))
            {
                return;
            }
            this.SimulationClear();
            ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, programlist);
        }

        public void Simulation()
        {
            this.Sim.ShowSimulation();
        }

        /// <summary>
        /// Drops the simulation built from the old robot path.
        /// </summary>
        public void SimulationClear()
        {
            _sim = null;
        }

        /// <summary>
        /// Marks every operation's robot path preview stale and lets the browser redraw the ones
        /// that are shown.
        /// </summary>
        public void UpdatePreview()
        {
            foreach (Operation operation in Operationlist)
            {
                operation.theOperationData.RobotPathPreviewOutofData = true;
                if (MainClass.Browser != null)
                {
                    MainClass.Browser.UpdateOperationNode(operation, true);
                }
            }
        }
        #endregion
    }
}
