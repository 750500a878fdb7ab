/*
 * Holds the per-node settings objects for the station tree. Each class derives from Investor and
 * sets an initial NodeStatus in its constructor. Robot_Config and Target_Config own a settings
 * object created at construction. ExportConfig exposes the shared RAPID generator and a zone
 * dictionary seeded with one customized zone. The tool and path nodes carry only a status.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Simulation;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.WorkEnvelope;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class Robot_Config : Investor
    {
        private DRAVEVIO.Robotics.Process.Machining.StationSetting _Robotconfig;

        /// <summary>
        /// Read-only, so the StationSetting created in the constructor stays the same instance for
        /// the node's lifetime; callers change it only through its members.
        /// </summary>
        public Process.Machining.StationSetting Robotconfig
        {
            get { return _Robotconfig; }
        }
        

        public Robot_Config()
        {
            _Robotconfig = new DRAVEVIO.Robotics.Process.Machining.StationSetting();
            Status = NodeStatus.Right;
        }        
    }
    [Serializable]
    public class ExportConfig : Investor
    {
        public const string CUSTOMIZED_ZONE_DESC = "customized_zone";
        public const string CUSTOMIZED_ZONE_NAME = "customized_zone";

        public const string CUSTOMIZED_SPEEDDATA_DESC = "Customized Speeddata";
        public const string CUSTOMIZED_SPEEDDAATA_NAME = "customized_speeddata";

        /// <summary>
        /// Stores nothing on this object: get and set go straight to the UIItems singleton, so
        /// every ExportConfig reads and replaces the same generator.
        /// </summary>
        public RapidGenerator Rapid
        {
            get { return UIItems.Instance.Generator; }
            set { UIItems.Instance.Generator = value; }
        }

        /// <summary>
        /// Keyed by zone name; the constructor always leaves the customized zone entry in it.
        /// </summary>
        public Dictionary<string, Zoneinfo> ZoneList = new Dictionary<string, Zoneinfo>();

        public ExportConfig()
        {
            Status = NodeStatus.Right;
            CreateCustomizedZone();
        }

        /// <summary>
        /// The ContainsKey guard makes repeated calls harmless, since Dictionary.Add would throw on
        /// a duplicate key; an existing entry under this name is kept as is, not reset to these
        /// values.
        /// </summary>
        public void CreateCustomizedZone()
        {
            if (!ZoneList.ContainsKey(CUSTOMIZED_ZONE_NAME))
            {
                Zoneinfo customizedzone = new Zoneinfo();
                customizedzone.Name = CUSTOMIZED_ZONE_NAME;
                customizedzone.PathTcpPath = 1;
                customizedzone.PathOrientation = 15;
                customizedzone.PathExiAxis = 15;
                customizedzone.Orientation = 1.5;
                customizedzone.LinearAxis = 15;
                customizedzone.RotatingAxis = 1.5;
                ZoneList.Add(CUSTOMIZED_ZONE_NAME, customizedzone);
            }
        }
    }

    [Serializable]
    public class Target_Config : Investor
    {
        public TargetConfigSetting Settings;

        public Target_Config()
        {
            Settings = new TargetConfigSetting();
            Status = NodeStatus.Inherit;
            Settings.Inherit = true;
        }

        /// <summary>
        /// Builds the setting through the TargetConfigSetting constructor that takes oldSettings,
        /// but forces Inherit to true whatever oldSettings held.
        /// </summary>
        public Target_Config(TargetConfigSetting oldSettings)
        {
            Settings = new TargetConfigSetting(oldSettings);
            Status = NodeStatus.Inherit;
            Settings.Inherit = true;
        }
    }
    
    [Serializable]
    public class ToolNode : Investor
    {
        public string Name = string.Empty;

        public ToolNode()
        {
            Status = NodeStatus.None;
        }
    }

    [Serializable]
    public class ToolPath : Investor
    {
        public ToolPath()
        {
            Status = NodeStatus.Right;
        }
    }

    [Serializable]
    public class RobotPath : Investor
    {        
        public RobotPath()
        {
            Status = NodeStatus.None;
        }
        
    }
}
