/*
 * Holds one path's target settings: the robot configuration, the tool-roll settings, six
 * external-axis angle slots with validity flags, and three slots of external-axis interpolation
 * settings. UpdateExAxis rebuilds the flags and fills slot 0 with a positioner setting and slot 1
 * with a track setting from the station's external axes. The copy constructor, Clone and
 * CopyValueWithoutInherit duplicate these values, and the interpolation settings are cloned slot
 * by slot.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 路径（目标点）配置
    /// </summary>
    [Serializable]
    public class TargetConfigSetting
    {
        /// <summary>
        /// 是否集成路径（目标点）配置。true：继承系统的目标点配置，false：不继承系统的目标点配置
        /// </summary>
        public bool Inherit;

        /// <summary>
        /// 机器人配置
        /// </summary>
        private RobotConfig _RobotConfig;

        /// <summary>
        /// 工具翻转参数
        /// </summary>
        private ToolRollSetting _AxisSettings;

        /// <summary>
        /// 保存额外轴的当前角度，角度值double型
        /// </summary>
        private double[] _ExAngles = new double[6];

        /// <summary>
        /// 保存额外轴的当前角度的有效性。有效性bool类型
        /// </summary>
        private bool[] _ExFlags = new bool[6];

        /// <summary>
        /// 额外轴插补设置
        /// </summary>
        private ExtAxisInterplationSetting[] _exAxisSetting;

        /// <summary>
        /// 额外轴角度数组
        /// </summary>
        public double[] ExAngle
        {
            // Returns the live array, so callers edit the stored angles in place.
            get { return _ExAngles; }
            set
            {
                // Copies only the first six elements: a shorter array throws and a longer one is
                // cut off.
                for (int i = 0; i < 6; i++)
                {
                    _ExAngles[i] = value[i];
                }
            }
        }

        /// <summary>
        /// 额外轴角度有效性数组
        /// </summary>
        public bool[] ExFlags
        {
            get { return _ExFlags; }
            set
            {
                for (int i = 0; i < 6; i++)
                {
                    _ExFlags[i] = value[i];
                }
            }
        }

        /// <summary>
        /// 目标点配置构造函数
        /// </summary>
        public TargetConfigSetting()
        {
            // Three slots: UpdateExAxis fills slot 0 with a positioner setting and slot 1 with a
            // track setting.
            ExAxisSetting = new ExtAxisInterplationSetting[3];
            for (int i = 0; i < ExAxisSetting.Length; i++)
            {
                ExAxisSetting[i] = null;
            }
        }

        /// <summary>
        /// 复制目标点配置对象构造函数
        /// </summary>
        /// <param name="setting">目标点配置TargetConfigSetting</param>
        public TargetConfigSetting(TargetConfigSetting setting)
        {
            Inherit = setting.Inherit;
            // The RobotConfig object and the tool-roll setting are cloned.
            this.Config = setting.Config.Clone();
            // Reading AxisSettings on the source creates a default one if it had none, so this
            // Clone call never meets null.
            this.AxisSettings = setting.AxisSettings.Clone();
            for (int i = 0; i < setting.ExAngle.Length; i++)
            {
                this.ExAngle[i] = setting.ExAngle[i];
            }
            for (int j = 0; j < setting.ExFlags.Length; j++)
            {
                this.ExFlags[j] = setting.ExFlags[j];
            }
            this.ExAxisSetting = new ExtAxisInterplationSetting[3];
            for (int k = 0; k < this.ExAxisSetting.Length; k++)
            {
                // Base-class entries clone to null, because only the positioner and track types
                // override Clone.
                if ((null != setting.ExAxisSetting) && (null != setting.ExAxisSetting[k]))
                {
                    this.ExAxisSetting[k] = setting.ExAxisSetting[k].Clone();
                }
                else
                {
                    this.ExAxisSetting[k] = null;
                }
            }
        }

        /// <summary>
        /// 更新额外轴设置
        /// </summary>
        /// <param name="exAxisList">额外轴列表</param>
        public void UpdateExAxis(RsMechanicalUnit[] exAxisList)
        {
            //Init ，clear all old data
            for (int i = 0; i < 6; i++)
            {
                // Every flag and angle is reset first, so only the axes present in exAxisList end
                // up flagged.
                this.ExFlags[i] = false;
                this.ExAngle[i] = 0.0;
            }
            if (this.ExAxisSetting == null)
            {
                this.ExAxisSetting = new ExtAxisInterplationSetting[3];
                for (int i = 0; i < this.ExAxisSetting.Length; i++)
                {
                    this.ExAxisSetting[i] = null;
                }
            }

            #region Set for index=0
            // exAxisList needs at least two entries: index 0 is read as the positioner and index 1
            // as the track.
            if (exAxisList[StationSetting.kRotaryTable] != null)
            {
                RsMechanicalUnit mechanicalUnit = exAxisList[StationSetting.kRotaryTable];
                // The name joins the unit name and the mechanism name with a double underscore,
                // and that form is what ExtAxisInterplationSetting.Name carries.
                string name = mechanicalUnit.Name + "__" + mechanicalUnit.Mechanism.Name;
                // The first logical axis number minus 7 gives the slot, so logical axis 7 maps to
                // 0.
                int logicAxisValue = mechanicalUnit.GetLogicalAxis()[0] - 7;
                if (logicAxisValue >= 0 && logicAxisValue < ExAngle.Length)
                {
                    if (ExAngle[logicAxisValue] == RobotTarget.INVALID_EXAXIS_VALUE)
                    {
                        ExAngle[logicAxisValue] = 0;
                    }
                }
                this.ExFlags[logicAxisValue] = true;
                // An existing setting in the slot is kept as it is, including its name and chosen
                // type; only an empty slot gets a new one.
                if (this.ExAxisSetting[0] == null)
                {
                    this.ExAxisSetting[0] = new PositionerInterpolationSetting(name);
                }
            }
            else
            {
                // A missing unit clears its slot and drops any earlier interpolation setting.
                this.ExAxisSetting[0] = null;
            }
            #endregion

            #region Set for index=1
            if (exAxisList[StationSetting.kTrack] != null)
            {
                RsMechanicalUnit mechanicalUnit = exAxisList[StationSetting.kTrack];
                string name = mechanicalUnit.Name + "__" + mechanicalUnit.Mechanism.Name;
                if (this.ExAxisSetting[1] == null)
                {
                    this.ExAxisSetting[1] = new TrackInterpolationSetting(name);
                }
            }
            else
            {
                this.ExAxisSetting[1] = null;
            }

            #endregion
        }


        /// <summary>
        /// 克隆（深复制）当前路径（目标点）配置对象
        /// </summary>
        /// <returns></returns>
        public TargetConfigSetting Clone()
        {
            return new TargetConfigSetting(this);
        }

        /// <summary>
        /// 将当前路径（目标点）的非继承性配置复制给tcSetting
        /// </summary>
        /// <param name="tcSetting">路径（目标点）配置</param>
        public void CopyValueWithoutInherit(TargetConfigSetting tcSetting)
        {
            // Copies from tcSetting into this object, element by element into this object's own
            // RobotConfig, and leaves Inherit unchanged.
            this.Config.config[0] = tcSetting.Config.config[0];
            this.Config.config[1] = tcSetting.Config.config[1];
            this.Config.config[2] = tcSetting.Config.config[2];

            // Only the type, the Z angle and the Z-rotation flag of the tool roll are copied; the
            // stored first matrix and its text stay as they were.
            this.AxisSettings.Type = tcSetting.AxisSettings.Type;
            this.AxisSettings.AngleZ = tcSetting.AxisSettings.AngleZ;
            this.AxisSettings.NoZRotation = tcSetting.AxisSettings.NoZRotation;

            for (int i = 0; i < tcSetting.ExAngle.Length; i++)
            {
                this.ExAngle[i] = tcSetting.ExAngle[i];
            }
            for (int j = 0; j < tcSetting.ExFlags.Length; j++)
            {
                this.ExFlags[j] = tcSetting.ExFlags[j];
            }
            // This object's ExAxisSetting must not be null, and tcSetting's must have at least as
            // many slots.
            for (int k = 0; k < this.ExAxisSetting.Length; k++)
            {
                if (null != tcSetting.ExAxisSetting[k])
                {
                    this.ExAxisSetting[k] = tcSetting.ExAxisSetting[k].Clone();
                }
                else
                {
                    this.ExAxisSetting[k] = null;
                }
            }
        }

        /// <summary>
        /// 机器人配置
        /// </summary>
        public RobotConfig Config
        {
            get
            {
                // Created on first read with the defaults 0, 0, 1, so this getter never returns
                // null.
                if (this._RobotConfig == null)
                {
                    this._RobotConfig = new RobotConfig();
                }
                return this._RobotConfig;
            }
            set
            {
                this._RobotConfig = value;
            }
        }

        /// <summary>
        /// 工具翻转参数
        /// </summary>
        public ToolRollSetting AxisSettings
        {
            get
            {
                // Likewise created on first read, with Z_AXIS_ROTATION and 180 degrees.
                if (this._AxisSettings == null)
                {
                    this._AxisSettings = new ToolRollSetting();
                }
                return this._AxisSettings;
            }
            set
            {
                this._AxisSettings = value;
            }
        }

        /// <summary>
        /// 额外轴插补设置
        /// </summary>
        public ExtAxisInterplationSetting[] ExAxisSetting
        {
            // Both constructors create three slots, so the array is null only if null is set here.
            get { return _exAxisSetting; }
            set { _exAxisSetting = value; }
        }
    }
}
