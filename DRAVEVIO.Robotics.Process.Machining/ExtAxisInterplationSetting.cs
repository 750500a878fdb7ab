/*
 * Base class for per-axis interpolation settings, holding the kind of setting, the value currently
 * in use and the axis name.
 */
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 额外轴插补设置的基类
    /// </summary>
    [Serializable]
    public class ExtAxisInterplationSetting
    {
        /// <summary>
        /// 额外轴插补设置的类型
        /// </summary>
        public SettingType SettingType;
        /// <summary>
        /// 额外轴当前角度
        /// </summary>
        public double CurrentValue;

        /// <summary>
        /// 克隆（深复制）额外轴插补设置
        /// </summary>
        /// <returns>额外轴插补设置</returns>
        public virtual ExtAxisInterplationSetting Clone()
        {
            // The base class returns null, so TargetConfigSetting copies would turn a plain base
            // instance into an empty slot.
            return null;
        }

        /// <summary>
        /// 额外轴名称，这个名称必须保证和工程配置文件中的额外轴名称相同
        /// 这个名称与工程配置类StationSetting中的ExAxis.Name是对应的，StationSetting类用来记录工程配置文件相关信息
        /// </summary>
        public string Name = string.Empty;
    }

}
