/*
 * Bundles the settings that one path conversion needs: the target configuration, the station
 * setting and the tool, with child settings kept in _childs. The tool field is not serialized, so
 * after deserialization ToolData falls back to the active tool of the current station task.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 工艺转化参数类
    /// </summary>
    [Serializable]
    public class PathConvertSettings
    {
        /// <summary>
        /// 工艺转化参数
        /// </summary>
        public TargetConfigSetting _targetConfigSettings;
        /// <summary>
        /// 工程设置参数
        /// </summary>
        public StationSetting _robotConfigSettings;
        /// <summary>
        /// 工具Tool
        /// </summary>
        [NonSerialized]
        private RsToolData _toolData;
        /// <summary>
        /// 递归工艺转化参数对象
        /// </summary>
        public List<PathConvertSettings> _childs = new List<PathConvertSettings>();

        /// <summary>
        /// 工艺转化参数类构造函数
        /// </summary>
        /// <param name="targetConfigSettings">路径目标点配置</param>
        /// <param name="robotConfigSettings">工程配置</param>
        /// <param name="tool">工具RsToolData</param>
        public PathConvertSettings(TargetConfigSetting targetConfigSettings, StationSetting robotConfigSettings, RsToolData tool)
        {
            // Stores the given objects as they are, so later changes to them show through these
            // settings.
            this._targetConfigSettings = targetConfigSettings;
            this._robotConfigSettings = robotConfigSettings;
            this._toolData = tool;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public PathConvertSettings()
        {
            // The tool stays null here, so ToolData returns the active task's tool.
            _targetConfigSettings = new TargetConfigSetting();
            _robotConfigSettings = new StationSetting();
        }

        /// <summary>
        /// Tool对象
        /// </summary>
        public RsToolData ToolData
        {
            get
            {
                // Needs an active station when no tool has been set; see
                // StationEntity.GetCurrentTask.
                return (_toolData != null) ? _toolData : StationEntity.GetCurrentTask().ActiveTool;
            }
            set
            {
                _toolData = value;
            }
        }
    }
}
