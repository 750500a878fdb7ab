/*
 * Shifts the rotary-table axis value of every block after the first in a program group by whole
 * turns, so each block carries on in the turn where the block before it ended. AngleContinuity
 * reads the final table angle of a block through LastExAngle and turns it into a multiple of 360
 * with AngleCalcHelper.CalcTurnNum. It then adds that amount to every tool-path and robot-path
 * target of the next block. Blocks are handled in order, so each shift builds on the block before
 * it after that block has already been shifted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 解决工艺程序之间额外轴连续性问题的静态类
    /// </summary>
    public static class AngleContinuityInProgramGroup
    {
        /// <summary>
        /// 获取当前工艺程序的上一个（会根据IndexOpe确定是上几个）的最后一个目标位置的角度
        /// </summary>
        /// <param name="pg">当期工艺程序</param>
        /// <param name="IndexOpe">工艺程序中块的索引，如果IndexOpe为0，则表示上一个块，如果IndexOpe为1，则表示上两个块，以此类推</param>
        /// <param name="rotaryIndex">转台在额外轴列表中的索引号</param>
        /// <returns>角度(double类型)</returns>
        public static double LastExAngle(this ProgramGroupData pg, int IndexOpe, int rotaryIndex)
        {
            double dExAngle = 0;

            // An out-of-range index or an empty block yields 0, which CalcTurnNum turns into a
            // shift of 0.
            if (IndexOpe < 0 || IndexOpe >= pg.OperationDataList.Count || pg.OperationDataList[IndexOpe].ToolPath.Count == 0)
            {
                return dExAngle;
            }

            // Reads the last target of the block at exactly IndexOpe.
            dExAngle = pg.OperationDataList[IndexOpe].ToolPath.Last().ExAxisValues[rotaryIndex];

            return dExAngle;
        }

        /// <summary>
        /// 将当前工艺程序（pg）中第一个Operation（块）的额外轴角度进行变换，使得该块的第一个目标位置的角度和
        /// 上一个块的最后一个目标位置的角度的绝对角度一致，再根据第一块的变换处理后续块使得所有轴角度变换
        /// 均符合角度连续性原则
        /// 主要用来处理跨程序块时转台角度跳变的问题
        /// </summary>
        /// <param name="pg">当期工艺程序</param>
        /// <param name="stationSetting">工程设置</param>
        public static void AngleContinuity(this ProgramGroupData pg, StationSetting stationSetting)
        {
            if (stationSetting.RotaryTable != null)
            {
                try
                {
                    double dExAngle;
                    int numOfTurn;
                    int q;
                    // The table's first logical axis number minus 7 is its index in ExAxisValues,
                    // so logical axis 7 gives index 0.
                    int rotaryIndex = stationSetting.RotaryTable.GetLogicalAxis()[0] - 7;
                    dExAngle = LastExAngle(pg, 0, rotaryIndex);
                    numOfTurn = AngleCalcHelper.CalcTurnNum(dExAngle);
                    double baseAngle = numOfTurn * 360;

                    // Example: block 0 ends at 725, so block 1 is shifted by 720; if block 1 then
                    // ends at 750, block 2 is also shifted by 720. Block 0 itself is never
                    // changed.
                    for (q = 1; q < pg.OperationDataList.Count; q++)
                    {
                        List<TargetInfo> lTargetInfo = pg.OperationDataList[q].ToolPath;
                        lTargetInfo.ForEach(x => x.ExAxisValues[rotaryIndex] += baseAngle);
                        List<RobotInstructionNode> lRobotInstructionNode = pg.OperationDataList[q].RobotPath;
                        lRobotInstructionNode.ForEach(x =>
                        {
                            x.Target1.ExAxisValues[rotaryIndex] += baseAngle;
                            if (null != x.Target2)
                            {
                                x.Target2.ExAxisValues[rotaryIndex] += baseAngle;
                            }
                        });

                        // Read after the shift so that the next block follows this block's
                        // adjusted end angle.
                        // A block with no tool path keeps the shift of the block before it.
                        if (lTargetInfo.Count > 0)
                        {
                            dExAngle = LastExAngle(pg, q, rotaryIndex);
                            numOfTurn = AngleCalcHelper.CalcTurnNum(dExAngle);
                            baseAngle = numOfTurn * 360;
                        }
                    }
                }
                catch (Exception)
                {

                }
            }
        }
    }
}
