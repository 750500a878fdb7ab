/*
 * Holds one key point of a tool path: its position, the index of the target it came from in the
 * path, and a track offset that the constructor leaves at 0 until it is set.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
  /// <summary>
  /// X方向偏置数据的关键运动点类。
  /// </summary>
  public class KeyMotionPoint
  {
    /// <summary>
    /// 目标点索引
    /// </summary>
    public int TargetIndex { get; set; }
    /// <summary>
    /// 坐标值
    /// </summary>
    public DRAVEVIO.Robotics.Math.Vector3 Position { get; set; }

    /// <summary>
    /// 导轨偏移量
    /// </summary>
    public double TrackOffset { get; set; }


    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="position">坐标值</param>
    /// <param name="targetIndex">目标点索引</param>
    public KeyMotionPoint(DRAVEVIO.Robotics.Math.Vector3 position, int targetIndex)
    {
      Position = position;
      TargetIndex = targetIndex;
    }

  }
}
