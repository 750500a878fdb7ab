/*
 * Investor gives an object a NodeStatus whose changes are pushed to subscribed UpdateHandle
 * callbacks. Operation builds on it to carry one machining operation with its property, tool path,
 * robot path, convert result and cached convert settings. The settings dialog opened by
 * ShowTargetConfigSettings calls savehandle back, which clears that cache, fixes the first-target
 * reference and marks an existing robot path out of date. Subscribers, the parent group, the cache
 * and the operation data are not serialized, so they come back null after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class Investor
    {
        private NodeStatus _status;
        [NonSerialized]
        private UpdateHandle updateEvent;

        /// <summary>
        /// Add and remove retry a compare-and-swap on updateEvent until no other thread changed it
        /// in between, so concurrent Attach and Detach calls do not lose each other's handlers.
        /// </summary>
        private event UpdateHandle Updata
        {
            add
            {
                UpdateHandle original;
                UpdateHandle current = this.updateEvent;
                do
                {
                    original = current;
                    UpdateHandle updated = (UpdateHandle)Delegate.Combine(original, value);
                    current = System.Threading.Interlocked.CompareExchange<UpdateHandle>(ref this.updateEvent, updated, original);
                }
                while (current != original);
            }
            remove
            {
                UpdateHandle original;
                UpdateHandle current = this.updateEvent;
                do
                {
                    original = current;
                    UpdateHandle updated = (UpdateHandle)Delegate.Remove(original, value);
                    current = System.Threading.Interlocked.CompareExchange<UpdateHandle>(ref this.updateEvent, updated, original);
                }
                while (current != original);
            }
        }

        public NodeStatus Status
        {
            get
            {
                return this._status;
            }
            set
            {
                // Handlers run only when the value actually changes, and they receive the new
                // status. After deserialization updateEvent is null, so nothing is notified until
                // handlers attach again.
                if (this._status != value)
                {
                    this._status = value;
                    if (this.updateEvent != null)
                    {
                        this.updateEvent(this._status);
                    }
                }
            }
        }

        public void Attach(UpdateHandle handle)
        {
            this.Updata += handle;
        }

        public void Detach(UpdateHandle handle)
        {
            this.Updata -= handle;
        }
    }

    [Serializable]
    public class Operation : Investor
    {
        [NonSerialized]
        public ProgramGroup Parent;
        public string Name;
        public OperationProperty Property;
        public ToolPath ToolPath;
        public RobotPath Robotpath;

        [NonSerialized]
        private PathConvertSettings _Settings;
        private bool _needRecal;
        private ConfigurationResult _convertResult;
        [NonSerialized]
        private OperationData _operationdata;

        /// <summary>
        /// The setter copies the five fields one by one into the held result instead of storing
        /// value itself.
        /// </summary>
        public ConfigurationResult ConvertResult
        {
            set
            {
                _convertResult.Count = value.Count;
                _convertResult.DynamicError = value.DynamicError;
                _convertResult.HasConfig = value.HasConfig;
                _convertResult.OutOfRange_Singularity = value.OutOfRange_Singularity;
                _convertResult.OutsideReach = value.OutsideReach;
            }
            get
            {
                return _convertResult;
            }
        }

        public bool Recalculate
        {
            set
            {
                _needRecal = value;
            }
            get
            {
                return _needRecal;
            }
        }

        public OperationData theOperationData
        {
            set
            {
                _operationdata = value;
            }
            get
            {
                return _operationdata;
            }
        }

        public void EnsureEmptyConvertSettings()
        {
            _Settings = null;
        }

        public PathConvertSettings GetConvertSettings()
        {
            // The cache is reused only while the property status is Right. For any other status,
            // each call rebuilds it from this operation's settings, its robot config and the
            // parent's tool data.
            if (_Settings == null || this.Property.Status != NodeStatus.Right)//refresh setting
            {
                _Settings = new PathConvertSettings(this.Property.TargetconfigSettings.Settings,
              this.Property.RobotConfig.Robotconfig, Parent.programdata.ToolData);
            }

            return _Settings;
        }

        public PathConvertSettings GetParentConvertSettings()
        {
            // Always builds a new object and never caches it: the parent group's target-config
            // settings, combined with this operation's robot config and the parent's tool data.
            return new PathConvertSettings(Parent.Property.TargetconfigSettings.Settings,
        this.Property.RobotConfig.Robotconfig, this.Parent.GetRsToolData());
        }

        public void ResetSettings()
        {
            // The settings are replaced by the result of Clone before Inherit is set, so the flag
            // lands on that new instance and not on the one held before.
            Property.TargetconfigSettings.Settings = Property.TargetconfigSettings.Settings.Clone();
            Property.TargetconfigSettings.Settings.Inherit = true;
        }

        public List<TargetInfo> GetToolPath()
        {
            return _operationdata.ToolPath;
        }

        public List<RobotInstructionNode> GetRobotPath()
        {
            return _operationdata.RobotPath;
        }

        public OperationData GetOperationData()
        {
            return _operationdata;
        }

        public List<RobotTarget> GetRobotTargets()
        {
            return _operationdata.RobotTargets;
        }

        public bool HasConvert()
        {
            // Any robot path status other than None counts as converted, including OutOfTime;
            // CheckRobotPath also rejects OutOfTime.
            if (this.Robotpath.Status == NodeStatus.None)
                return false;
            else
                return true;
        }

        public bool CheckRobotPath()
        {
            if (this.Robotpath.Status != NodeStatus.None && this.Robotpath.Status != NodeStatus.OutOfTime)//has path
                return true;
            return false;
        }

        public string CheckSettings()
        {
            if (this.Property.TargetconfigSettings.Status == NodeStatus.OutOfTime)
            {
                return this.Name;
            }
            return String.Empty;
        }

        public Operation(ProgramGroup parent)
        {
            Parent = parent;
            this.Property = new OperationProperty();
            this.ToolPath = new ToolPath();
            this.Robotpath = new RobotPath();
        }

        public void ShowTargetConfigSettings()
        {
            // The first two space-separated words of the parent name are joined, so a parent named
            // Group 1 gives the title Group1 plus the operation name. A parent name without a
            // space makes Split(' ')[1] throw.
            string firstWord = this.Parent.Name.Split(' ')[0];
            string name = firstWord + this.Parent.Name.Split(' ')[1];
            ConvertOptimize.ShowTargetConfig(name + " " + this.Name, this.Property.TargetconfigSettings.Settings,
                this.GetParentConvertSettings()._targetConfigSettings, true,
                new SaveSettings(this.savehandle), PathGroupType.Operation, this);
        }

        void savehandle(ref TargetConfigSetting config)
        {
            this.EnsureEmptyConvertSettings();

            // An inheriting operation takes the parent's first-target reference. Otherwise it
            // builds its own from the parent name, the operation name and the FIRST_TARGET_NAME
            // resource text, joined by slashes.
            if (config.Inherit)
            {
                this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo =
                    this.Parent.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo;
            }
            else
            {
                this.Property.TargetconfigSettings.Settings.AxisSettings.FirstMatInfo =
                    this.Parent.Name + '/' + this.Name + '/' + ResManager.GetString("FIRST_TARGET_NAME");
            }

            // The status follows Settings.Inherit: Right when inheriting, UserEdited otherwise. A
            // robot path that was hand-edited or never converted keeps its status; any other
            // becomes OutOfTime.
            this.Property.TargetconfigSettings.Status = this.Property.TargetconfigSettings.Settings.Inherit ? NodeStatus.Right : NodeStatus.UserEdited;
            if (this.Robotpath.Status != NodeStatus.UserEdited && this.Robotpath.Status != NodeStatus.None)
                this.Robotpath.Status = NodeStatus.OutOfTime;
        }

        public int CountSolvedTargetNumber()
        {
            int count = 0;
            List<RobotInstructionNode> path = this.GetRobotPath();
            // Each instruction node adds up to two, one for each non-null solved target. A node
            // with both targets solved plus a node with only Target1 solved give 3.
            foreach (var node in path)
            {
                if (node.Target1 != null && node.Target1.IsSolved())
                    count++;
                if (node.Target2 != null && node.Target2.IsSolved())
                    count++;
            }
            return count;
        }

    }
}
