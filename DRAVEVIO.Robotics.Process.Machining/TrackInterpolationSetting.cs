/*
 * Holds the track's interpolation mode and its distance settings, and formateCurrent puts the
 * value for the mode into CurrentValue. InterpolaterHelper.MakeExAxisInterplaters passes
 * CurrentValue on to LinearTrackInterpolater as the track offset. It also passes StartDis and
 * EndDis as the first and last target offsets, together with ReturnValve.
 */
using DRAVEVIO.Robotics.Process.Motion;
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 导轨插补设置
    /// </summary>
    [Serializable]
    public class TrackInterpolationSetting : ExtAxisInterplationSetting
    {
        /// <summary>
        /// 导轨插补的类型
        /// </summary>
        public LinearTrackInterpolationMode mode;
        /// <summary>
        /// 导轨静态设置的距离值
        /// </summary>
        public double FixedValue;

        /// <summary>
        /// 导轨设置的距离值的范围
        /// </summary>
        public double DistanceValue;

        /// <summary>
        /// 插补起点偏移属性，第一个目标点偏移值，但是由于软件实现，插补起点偏移属性其实指的是运动方向上的第一个目标点与最后一个目标点的偏移
        /// </summary>
        public double StartDis;

        /// <summary>
        /// 插补起点偏移属性，最后一个目标点偏移值，但是由于软件实现，插补起点偏移属性其实指的是运动方向上的第一个目标点与最后一个目标点的偏移
        /// </summary>
        public double EndDis;

        /// <summary>
        /// 返回值
        /// </summary>
        public double ReturnValve;

        /// <summary>
        /// 导轨插补设置构造函数
        /// </summary>
        /// <param name="name">导轨名称</param>
        public TrackInterpolationSetting(string name)
        {
            // Marks the setting as a track setting, and TargetConfigSetting.UpdateExAxis puts it
            // in slot 1.
            this.SettingType = Process.Machining.SettingType.TRACK;
            this.Name = name;
        }

        /// <summary>
        /// 拷贝导轨插补设置构造函数
        /// </summary>
        /// <param name="oldConfig">原导轨插补设置</param>
        public TrackInterpolationSetting(TrackInterpolationSetting oldConfig)
        {
            // Copies every field, including the mode and the offsets.
            this.mode = oldConfig.mode;
            this.SettingType = oldConfig.SettingType;
            this.CurrentValue = oldConfig.CurrentValue;
            this.FixedValue = oldConfig.FixedValue;
            this.DistanceValue = oldConfig.DistanceValue;
            this.StartDis = oldConfig.StartDis;
            this.EndDis = oldConfig.EndDis;
            this.ReturnValve = oldConfig.ReturnValve;
            this.Name = oldConfig.Name;
        }

        /// <summary>
        /// 克隆导轨插补设置
        /// </summary>
        /// <returns></returns>
        public override ExtAxisInterplationSetting Clone()
        {
            // Overrides the base Clone, which returns null, so track slots survive
            // TargetConfigSetting copies.
            return new TrackInterpolationSetting(this);
        }

        /// <summary>
        /// 获取导轨位置到CurrentValue
        /// </summary>
        public void formateCurrent()
        {
            // INTERP_TRACK_POSITION_BEST takes FixedValue, INTERP_TRACK_POSITION takes
            // DistanceValue, and every other mode gives 0. The interpolater reads only
            // CurrentValue, so a change to FixedValue or DistanceValue reaches it only after this
            // method runs.
            switch (this.mode)
            {
                case LinearTrackInterpolationMode.INTERP_TRACK_POSITION_BEST:
                    this.CurrentValue = this.FixedValue;
                    return;

                case LinearTrackInterpolationMode.INTERP_TRACK_POSITION:
                    this.CurrentValue = this.DistanceValue;
                    return;
            }
            this.CurrentValue = 0.0;
            return;
        }
    }

}
