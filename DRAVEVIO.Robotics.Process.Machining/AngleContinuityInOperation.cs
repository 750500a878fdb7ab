/*
 * Unwraps a stream of rotary-axis angles within one block. Each AdjustAngle call compares the
 * quadrant of the new raw angle with that of the previous one, and it moves a turn counter up when
 * the angle wraps from quadrant 4 to 1 and down when it wraps from 1 to 4. The constructor seeds
 * the counter and the quadrant from the angle the axis had before, so calls must come in target
 * order.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public class AngleContinuityInOperation
    {
        double _oldExAngle;
        int _oldNumOfTurn;

        /// <summary>
        /// 判断角度是在第几象限
        /// </summary>
        /// <param name="angle">角度</param>
        /// <returns>角度象限</returns>
        private int GetAngleQuadrant(double angle)
        {
            /* 备注若角度为0，则返回第一象限 */
            int degrees = (int)angle;
            // The int cast and the C# remainder keep the sign, so 405 gives quadrant 1 but -100
            // gives 0.
            degrees %= 360;
            return degrees / 90 + 1;

        }

        /// <summary>
        /// 旧额外轴角度的象限
        /// </summary>
        int _oldQuadrant = -1;

        /// <summary>
        /// 角度连续性函数构造
        /// </summary>
        /// <param name="oldExAngle">额外轴上一次的角度</param>
        public AngleContinuityInOperation(double oldExAngle)
        {
            _oldExAngle = oldExAngle;
            _oldQuadrant = GetAngleQuadrant(_oldExAngle);
            _oldNumOfTurn = (int)(_oldExAngle / 360.0);
        }

        /// <summary>
        /// 角度修正
        /// </summary>
        /// <returns>修正后的角度</returns>
        public double AdjustAngle(double dExAngle)
        {
            /* 若依当前值为 360度，则将其变成0度
               解决某些情况出现额外轴连续使得转台转三圈的情况，该问题无法归类于目前正在解决的额外轴连续问题，故将该值单独处理   
            */
            int nExAngle = (int)dExAngle;
            // Because of the int cast, any value from 360 up to just below 361 is moved down by
            // 360.
            if (360 == nExAngle)
            {
                dExAngle -= 360;
            }

            /* 获取新额外轴角度的象限*/
            int quadrant = GetAngleQuadrant(dExAngle);

            if (-1 != _oldQuadrant)
            {
                // Example: previous 350 (quadrant 4, turn 0) and new 10 (quadrant 1) give turn 1
                // and 370; a following 20 stays in quadrant 1 and gives 380.
                if (4 == _oldQuadrant && 1 == quadrant)
                {
                    _oldNumOfTurn += 1;
                    dExAngle += _oldNumOfTurn * 360;
                }
                else if (1 == _oldQuadrant && 4 == quadrant)
                {
                    _oldNumOfTurn -= 1;
                    dExAngle += _oldNumOfTurn * 360;
                }
                else
                {
                    dExAngle += _oldNumOfTurn * 360;
                }
            }

            /* 重置额外轴角度象限值和计数器值 */
            _oldQuadrant = quadrant;
            _oldExAngle = dExAngle;
            return dExAngle;
        }
    }
}
