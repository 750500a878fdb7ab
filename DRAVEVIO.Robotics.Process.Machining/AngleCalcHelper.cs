/*
 * Counts the whole turns in an angle given in degrees, and the int cast truncates toward zero.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 角度处理相关公用方法
    /// </summary>
    public static class AngleCalcHelper
    {
        /// <summary>
        /// 计算角度cAngle回转了几圈
        /// </summary>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static int CalcTurnNum(double angle)
        {
            // Example: 725 gives 2, 359 gives 0 and -400 gives -1.
            return (int)(angle / 360.0);
        }
    }
}
