/*
 * Holds the positioner's interpolation choice and one candidate angle for each choice, and
 * formateCurrent copies the candidate that matches type into CurrentValue. InterpolaterHelper
 * casts type to EnumStrategyType when it builds the rotary-table interpolater from slot 0 of
 * TargetConfigSetting.ExAxisSetting.
 */
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 变位机插补设置
    /// </summary>
    [Serializable]
    public class PositionerInterpolationSetting : ExtAxisInterplationSetting
    {
        /// <summary>
        /// 变位机与机器人插补的类型，分为：保持TCP不变，保持坐标系能姿态不变，以及保持工具和坐标系相对姿态不变
        /// </summary>
        public int type ;
        /// <summary>
        /// 角度静态值
        /// </summary>
        public double FixedValue;
        /// <summary>
        /// 与变位机插补的类型无关的角度，位置插补时的角度选择
        /// </summary>
        public double PositionValue;
        /// <summary>
        /// 与变位机插补的类型无关的角度，坐标系姿态不变时的角度选择
        /// </summary>
        public double orientationValue;

        /// <summary>
        /// 变位机插补设置构造函数
        /// </summary>
        /// <param name="name">变位机名称</param>
        public PositionerInterpolationSetting(string name)
        {
            // Marks the setting as a positioner; the name is the unit name and the mechanism name
            // joined as in TargetConfigSetting.UpdateExAxis.
            this.SettingType = Process.Machining.SettingType.POSITIONER;
            this.Name = name;
        }

        /// <summary>
        /// 拷贝变位机插补设置构造函数
        /// </summary>
        /// <param name="oldConfig">原变位机插补设置</param>
        public PositionerInterpolationSetting(PositionerInterpolationSetting oldConfig)
        {
            // Copies every field, so the clone keeps the chosen type and all candidate angles.
            this.type = oldConfig.type;
            this.SettingType = oldConfig.SettingType;
            this.CurrentValue = oldConfig.CurrentValue;
            this.FixedValue = oldConfig.FixedValue;
            this.PositionValue = oldConfig.PositionValue;
            this.orientationValue = oldConfig.orientationValue;
            this.Name = oldConfig.Name;
        }

        /// <summary>
        /// 获取变位机角度到CurrentValue
        /// </summary>
        public void formateCurrent()
        {
            // Type 0 takes FixedValue, 1 takes PositionValue and 2 takes orientationValue; any
            // other type leaves CurrentValue unchanged.
            if (this.type == 0)
            {
                this.CurrentValue = this.FixedValue;
                return;
            }
            if (this.type == 1)
            {
                this.CurrentValue = this.PositionValue;
                return;
            }
            if (this.type == 2)
            {
                this.CurrentValue = this.orientationValue;
                return;
            }
        }


        /// <summary>
        /// 克隆变位机插补设置
        /// </summary>
        /// <returns></returns>
        public override ExtAxisInterplationSetting Clone()
        {
            // Overrides the base Clone, which returns null, so positioner slots survive
            // TargetConfigSetting copies.
            return new PositionerInterpolationSetting(this);
        }
    }
}
