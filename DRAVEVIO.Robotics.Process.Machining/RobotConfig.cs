/*
 * Holds the three robot configuration numbers that ConvertCalculator passes to
 * TargetConfiguration.PrepareCalculation; a new object starts as 0, 0, 1.
 */
using System;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 机器人配置
    /// </summary>
    [Serializable]
    public class RobotConfig
    {
        /// <summary>
        /// 机器人配置数组
        /// </summary>
        public int[] config = new int[3];

        /// <summary>
        /// 构造函数
        /// </summary>
        public RobotConfig()
        {
            config[0] = 0;
            config[1] = 0;
            config[2] = 1;
        }

        /// <summary>
        /// 拷贝构造函数
        /// </summary>
        /// <param name="oldConfig"></param>
        public RobotConfig(RobotConfig oldConfig)
        {
            // Copies element by element into this object's own array, so the copy is independent;
            // the source needs at least three entries.
            config[0] = oldConfig.config[0];
            config[1] = oldConfig.config[1];
            config[2] = oldConfig.config[2];
        }

        /// <summary>
        /// 拷贝当前对象
        /// </summary>
        /// <returns>克隆对象</returns>
        public RobotConfig Clone()
        {
            return new RobotConfig(this);
        }
    }
}
