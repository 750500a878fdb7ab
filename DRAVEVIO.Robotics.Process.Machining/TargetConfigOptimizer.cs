/*
 * Rates, for each tool rotation about z, how many points of a toolpath get a robot configuration.
 * The constructor thins the program groups into a sample list and copies the conversion settings
 * into a tree of the same shape, so group i and operation j of the sample line up with
 * _settingsList[i]._childs[j]. CalculateData sweeps the rotation angle and writes it into the
 * copied settings through UpdateTargetConfigSetttings. It then converts the sample with
 * ConvertSample and records the share of points that received a configuration. ConvertFirstSample
 * converts only the very first sampled point with a given setting.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class TargetConfigOptimizer
    {
        private const int DEFAULT_SAMPLE_SIZE = 1000;//采样1000个点【控制计算时间】
        private const int STEP_ROTATION_DEGREE = 5; //5度增量计算
        /// <summary>
        /// Sampled copies of the input groups; built once in the constructor and reused by every
        /// step of the sweep.
        /// </summary>
        private List<ProgramGroupData> _sampleList;
        private List<PathConvertSettings> _settingsList;
        private PathGroupType _type;
        /// <summary>
        /// Fraction of all points kept in the sample; it is 1.0 when nothing was thinned.
        /// </summary>
        private double _samplePercentage;

        /// <summary>
        /// 优化构造函数
        /// </summary>
        /// <param name="pathGroupDataList"></param>
        /// <param name="settingsList">转换配置</param>
        /// <param name="type">优化对象类型</param>
        /// <param name="sample_size">采样尺寸[个点]，-1表示不采样</param>
        public TargetConfigOptimizer(List<ProgramGroupData> pathGroupDataList, List<PathConvertSettings> settingsList, PathGroupType type, int sample_size)
        {
            // The sample list and the settings copy must match in shape, since ConvertSample picks
            // the settings for each group and operation by position.
            _samplePercentage = _createSampleList(pathGroupDataList, sample_size);
            _clonePathConvertSettings(settingsList);
            _type = type;
        }

        public double SamplePercentage { get { return _samplePercentage; } }

        /// <summary>
        /// Reports the angle increment that CalculateData uses between sweep steps.
        /// </summary>
        public double SampleStep { get { return STEP_ROTATION_DEGREE; } }

        #region 采样数据操作
        /// <summary>
        /// 创建采样序列，确保采样表达力 和 计算速度
        /// </summary>
        /// <param name="pathGroupDataList"></param>
        /// <param name="sample_size">《0，采样  == 0 取默认值；>0采样【尺寸固定】</param>
        /// <returns>采样所占百分比，由于需要保留首个程序组的第一点，比较复杂</returns>
        private double _createSampleList(List<ProgramGroupData> pathGroupDataList, int sample_size)
        {
            int point_count = 0;
            int step = 1;

            foreach (ProgramGroupData data in pathGroupDataList)
            {
                point_count += data.PointCount;
            }

            // A sample size of 0 selects the default of 1000, so the division below never divides
            // by zero.
            if (sample_size == 0)
                sample_size = DEFAULT_SAMPLE_SIZE;

            // Integer division: 5000 points with the default size of 1000 give step 5, while 1500
            // points give step 1 and fall through to the full copy.
            step = point_count / sample_size;

            //clone and sample
            _sampleList = new List<ProgramGroupData>();
            // A negative sample size, or a step of 1 or less, copies every target with its own
            // motion type and reports 1.0.
            if (sample_size < 0 || step <= 1)
            {
                //-1时完整采样
                foreach (ProgramGroupData data in pathGroupDataList)
                {
                    ProgramGroupData append_data = new ProgramGroupData();
                    foreach (OperationData odata in data.OperationDataList)
                    {
                        OperationData append_odata = new OperationData();
                        foreach (TargetInfo target in odata.ToolPath)
                        {
                            append_odata.ToolPath.Add(target.Clone());
                        }
                        append_data.OperationDataList.Add(append_odata);
                    }
                    _sampleList.Add(append_data);
                }
                return 1.0;
            }
            else
            {
                int sample_point_count = 0;
                //按照 step 循环采样；Joint 变换为 Linear
                foreach (ProgramGroupData data in pathGroupDataList)
                {
                    ProgramGroupData append_data = new ProgramGroupData();
                    foreach (OperationData odata in data.OperationDataList)
                    {
                        OperationData append_odata = new OperationData();
                        // Each tool path is sampled from its own index 0, so every operation keeps
                        // its first point; a path of 12 points with step 5 contributes indices 0,
                        // 5 and 10.
                        for (int i = 0; i < odata.ToolPath.Count; i += step)
                        {
                            TargetInfo sampled = odata.ToolPath[i].Clone();
                            // The motion type is set to Linear on the clone, so every sampled move
                            // is converted as linear.
                            sampled.Type = e_MotionType.Linear; //全线性运动
                            append_odata.ToolPath.Add(sampled);
                            sample_point_count++;
                        }
                        append_data.OperationDataList.Add(append_odata);
                    }
                    _sampleList.Add(append_data);
                }
                // For example, 3 points kept out of 12 gives 0.25. The result can come out a
                // little above 1/step because each path starts counting afresh from index 0.
                return (double)sample_point_count / point_count;
            }
        }
        #endregion

        #region 配置设定数据操作
        private void _clonePathConvertSettings(List<PathConvertSettings> settingsList)
        {
            // Copies two levels: each program group setting and its operation children.
            _settingsList = new List<PathConvertSettings>();

            foreach (PathConvertSettings programSettings in settingsList)
            {
                PathConvertSettings programCopy = new PathConvertSettings();
                _settingsList.Add(programCopy);

                // TargetConfigSetting and its Config are rebuilt through their constructors, so
                // later writes by UpdateTargetConfigSetttings land in these new objects; robot
                // config settings and tool data are assigned as they stand.
                programCopy._targetConfigSettings = new TargetConfigSetting(programSettings._targetConfigSettings);
                programCopy._targetConfigSettings.Config = new RobotConfig(programSettings._targetConfigSettings.Config);
                programCopy._robotConfigSettings = programSettings._robotConfigSettings;
                programCopy.ToolData = programSettings.ToolData;

                foreach (PathConvertSettings operationSettings in programSettings._childs)
                {
                    PathConvertSettings operationCopy = new PathConvertSettings();
                    programCopy._childs.Add(operationCopy);

                    operationCopy._targetConfigSettings = new TargetConfigSetting(operationSettings._targetConfigSettings);
                    operationCopy._targetConfigSettings.Config = new RobotConfig(operationSettings._targetConfigSettings.Config);
                    operationCopy._robotConfigSettings = operationSettings._robotConfigSettings;
                    operationCopy.ToolData = operationSettings.ToolData;
                }
            }
        }

        /// <summary>
        /// 当程序组/工序的Config设定允许继承的时候不修改，否则修改为指定值
        /// </summary>
        /// <param name="tcSetting"></param>
        private void UpdateTargetConfigSetttings(TargetConfigSetting tcSetting)
        {
            foreach (PathConvertSettings programSettings in _settingsList)
            {
                bool isInherit = false; //离散动作的继承类型决定 具体工序的配置不需要继承
                // isInherit is true for a program group, or for a robot group whose own setting
                // has Inherit set.
                if (_type == PathGroupType.RobotGroup && programSettings._targetConfigSettings.Inherit
                    || _type == PathGroupType.ProgramGroup)
                    isInherit = true;

                foreach (PathConvertSettings operationSettings in programSettings._childs)
                {
                    // A child takes the new values when it inherits and its group allows
                    // inheritance, or always when the type is Operation. For example, under
                    // RobotGroup with a non-inheriting group setting, no child is changed. The
                    // group-level settings themselves are never written here.
                    if ((isInherit && operationSettings._targetConfigSettings.Inherit)
                        || _type == PathGroupType.Operation)
                    {
                        operationSettings._targetConfigSettings.CopyValueWithoutInherit(tcSetting);     //非继承属性保留，继承属性覆盖
                    }
                }
            }
        }
        #endregion

        public RobotTarget ConvertFirstSample(TargetConfigSetting tcSetting)
        {
            // Only the first point of the first operation of the first group is converted, using
            // tcSetting with the first operation's robot config settings and tool data. Null is
            // returned when the sample is empty or the conversion yields no node.
            if (_sampleList.Count > 0)
            {
                List<TargetInfo> targetInfoList = new List<TargetInfo>();
                targetInfoList.Add(_sampleList[0].OperationDataList[0].ToolPath[0]);

                PathConvertSettings firstSettings = new PathConvertSettings(tcSetting, _settingsList[0]._childs[0]._robotConfigSettings, _settingsList[0]._childs[0].ToolData);

                List<RobotInstructionNode> robotPath;
                ConfigurationResult result = new ConfigurationResult();
                ConvertCalculator.ConvertTargetInfo2RobotPathNode(targetInfoList, firstSettings, out robotPath, ref result);

                if (robotPath.Count > 0)
                    return robotPath[0].Target1;
            }

            return null;
        }

        /// <summary>
        /// 计算采样样本的优化结果
        /// </summary>
        /// <returns></returns>
        private ConfigurationResult ConvertSample()
        {
            ConfigurationResult config = new ConfigurationResult();
            try
            {
                int prog_idx = 0;
                // Sample groups and operations are matched to settings by position, so prog_idx
                // and oper_idx advance in step with the two loops.
                foreach (ProgramGroupData data in _sampleList)
                {
                    PathConvertSettings programSettings = _settingsList[prog_idx++];
                    int oper_idx = 0;
                    foreach (OperationData odata in data.OperationDataList)
                    {
                        PathConvertSettings operationSettings = programSettings._childs[oper_idx++];
                        ConfigurationResult result = new ConfigurationResult();
                        List<RobotInstructionNode> robotSegmentAssignment = new List<RobotInstructionNode>();
                        // Only results of conversions that return 0 are merged, so other
                        // operations add nothing to HasConfig or Count.
                        if (ConvertCalculator.ConvertTargetInfo2RobotPathNode(odata.ToolPath, operationSettings, out robotSegmentAssignment, ref result) == 0)
                        {
                            config.Merge(result);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            // If a conversion throws, the loop stops and the counts merged up to that point are
            // returned.
            return config;
        }

        public void CalculateData(TargetConfigSetting tcSetting,out double[] data, out int[] validCount)
        {
            // The arrays have 73 entries: indices 0 to 35 hold angles 0 to 175 and indices 36 to
            // 72 hold -180 to 0, so an angle of 0 appears at both ends.
            int stepCount = 36;
            data = new double[2 * stepCount + 1];
            validCount = new int[2 * stepCount + 1];
            for (int i = 0; i < 2 * stepCount; i++)
            {
                data[i] = 0;
                validCount[i] = 0;
            }
            // With an empty sample list, both arrays stay all zero.
            if (_sampleList.Count > 0)
            {
                for (int i = 0; i < stepCount; i++)
                {
                    // Each step writes the angle into the caller's tcSetting and then copies it
                    // into the child settings, so tcSetting ends the sweep with AngleZ = 0.
                    tcSetting.AxisSettings.AngleZ =  i * STEP_ROTATION_DEGREE;
                    UpdateTargetConfigSetttings(tcSetting);

                    ConfigurationResult result = ConvertSample();
                    // data holds the share of sampled points that got a configuration, and
                    // validCount holds the raw count; for example, 180 of 200 gives 0.9 and 180. A
                    // Count of 0 gives 0/0 in double arithmetic, which is NaN.
                    data[i] = (double)result.HasConfig / result.Count;
                    validCount[i] = result.HasConfig;
                }
                for (int i = 0; i < stepCount + 1; i++)
                {
                    tcSetting.AxisSettings.AngleZ = (i - stepCount) * STEP_ROTATION_DEGREE;
                    UpdateTargetConfigSetttings(tcSetting);

                    ConfigurationResult result = ConvertSample();
                    data[stepCount + i] = (double)result.HasConfig / result.Count;
                    validCount[stepCount + i] = result.HasConfig;
                }

            }
        }
    }
}
