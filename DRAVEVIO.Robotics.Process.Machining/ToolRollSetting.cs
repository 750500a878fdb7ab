/*
 * Holds how the tool is rolled about its Z axis along a path: the roll type, the angle in degrees,
 * and whether the final Z rotation is kept. The first matrix is not serialized but its text form
 * FirstMatInfo is, so after deserialization only the text still carries it.
 */
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 工具翻转参数
    /// </summary>
    [Serializable]
    public class ToolRollSetting
    {
        /// <summary>
        /// 工具翻转类型
        /// </summary>
        public ToolRollInterpolationType Type = ToolRollInterpolationType.Z_AXIS_ROTATION;

        /// <summary>
        /// Z轴翻转角度，单位：度
        /// </summary>
        public double AngleZ = 180.0;

        /// <summary>
        /// 保持最终的Z轴不翻转
        /// </summary>
        public bool NoZRotation;

        /// <summary>
        /// 唯一的初始矩阵
        /// </summary>
        [NonSerialized]
        public Matrix4 FirstMatInWobj0;

        /// <summary>
        /// Z轴翻转模式为INITIAL_PATH_LAST_POSITION时的矩阵信息
        /// </summary>
        public string FirstMatInfo;

        /// <summary>
        /// 工具翻转设置构造函数
        /// </summary>
        public ToolRollSetting()
        {
        }

        /// <summary>
        /// 拷贝工具翻转设置构造函数
        /// </summary>
        /// <param name="oldConfig">工具翻转参数</param>
        public ToolRollSetting(ToolRollSetting oldConfig)
        {
            // Copies every field, including the matrix that is not serialized.
            Type = oldConfig.Type;
            this.NoZRotation = oldConfig.NoZRotation;
            this.AngleZ = oldConfig.AngleZ;
            this.FirstMatInWobj0 = oldConfig.FirstMatInWobj0;
            this.FirstMatInfo = oldConfig.FirstMatInfo;
        }

        /// <summary>
        /// 克隆（深复制）工具翻转设置
        /// </summary>
        /// <returns>工具翻转设置</returns>
        public ToolRollSetting Clone()
        {
            return new ToolRollSetting(this);
        }

    }
}
