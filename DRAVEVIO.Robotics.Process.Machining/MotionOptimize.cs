/*
 * Scans a robot path in place and replaces every circular move that the arc check rejects with
 * math errors by two linear moves at the same speed: one to its Target1 and one to its Target2. It
 * returns how many arcs were split, and an empty list returns 0.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Motion.Geometry;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class MotionOptimize
    {
        //修正圆弧不确定错误
        public static int CorrectCircleUncertain(List<RobotInstructionNode> robotPath)
        {
            int result = 0;
            if (robotPath.Count < 1)
                return result;

            RobotTarget preTarget;
            // The start point for the first check is the end of node 0, which is Target2 for an
            // arc and Target1 otherwise; node 0 itself is never checked.
            if (robotPath[0].MotionType == MoveType.Circular)
                preTarget = robotPath[0].Target2;
            else
                preTarget = robotPath[0].Target1;

            for (int i = 1; i < robotPath.Count; i++)
            {
                RobotInstructionNode node = robotPath[i];
                if (node.MotionType == MoveType.Circular)
                {
                    if (Kin.CheckMoveCircle(preTarget.Mat, node.Target1.Mat, node.Target2.Mat) == MotionErrorType.MathErrors)
                    {
                        ++result;
                        //路径拆分成两段直线
                        robotPath[i] = new RobotInstructionNode(MoveType.Linear, node.Target1, node.Speed);
                        robotPath.Insert(i + 1, new RobotInstructionNode(MoveType.Linear, node.Target2, node.Speed));
                        // Skips the inserted node. For example, [L A, C(B,C)] with a failing arc
                        // becomes [L A, L B, L C] and the method returns 1; the next start point
                        // is still the arc's Target2.
                        ++i;
                    }
                    preTarget = node.Target2;
                }
                else
                {
                    preTarget = node.Target1;
                }
            }

            return result;
        }
    }
}
