/*
 * Models a straight key segment between two indexed points of a tool path, together with its
 * direction of travel along X. The direction comes from the X coordinates of the two end points.
 * SplitAtX uses that direction to find, among the path points between the two target indexes, the
 * first one that lies past a given X. Replacing StartPoint also resets CurTargetIndex to the new
 * start.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
  /// <summary>
  /// 运动方向
  /// </summary>
  public enum MotionDir
  {
    /// <summary>
    /// -X轴方向
    /// </summary>
    REVERSE = 1,

    /// <summary>
    /// +X轴方向
    /// </summary>
    FORWARD = 0,

    /// <summary>
    /// 未知方向
    /// </summary>
    UNKOWN = 2,

    Positive = FORWARD,
    Negative = REVERSE,
  }

  /// <summary>
  /// X方向偏置数据关键线段类。
  /// </summary>
  public class KeyMotionLine
  {
    double _splitX;
    int _splitTargetIndex;

    #region 公共属性

    /// <summary>
    /// 方向
    /// </summary>
    public MotionDir Direction { get; set; }

    /// <summary>
    /// 当前目标点索引
    /// </summary>
    public int CurTargetIndex { get; set; }

    #endregion

    /// <summary>
    /// 构造方法
    /// </summary>
    /// <param name="start">始点</param>
    /// <param name="end">终点</param>
    public KeyMotionLine(KeyMotionPoint start, KeyMotionPoint end)
    {
      StartPoint = start;
      EndPoint = end;
      // Equal X values count as REVERSE, and UNKOWN is never chosen here.
      Direction = ((end.Position.x - start.Position.x) > 0) ? MotionDir.FORWARD : MotionDir.REVERSE;
      CurTargetIndex = start.TargetIndex;
    }

    /// <summary>
    /// 关键始点
    /// </summary>
    public KeyMotionPoint StartPoint
    {
      get { return _startPoint; }
      set
      {
        _startPoint = value;
        this.CurTargetIndex = _startPoint.TargetIndex;
      }
    }

    KeyMotionPoint _startPoint;
    /// <summary>
    /// 关键终点
    /// </summary>
    public KeyMotionPoint EndPoint { get; set; }

    /// <summary>
    /// 关键始点的X坐标值
    /// </summary>
    public double StartX
    {
      get { return StartPoint.Position.x; }
    }

    /// <summary>
    /// 关键终点的X坐标值
    /// </summary>
    public double EndX
    {
      get { return EndPoint.Position.x; }
    }

    /// <summary>
    /// 切分位置指向的目标点索引
    /// </summary>
    public int SplitTargetIndex
    {
      get { return _splitTargetIndex; }
    }

    /// <summary>
    /// 沿X方向切分当前线段，切分位置指向的目标点索引值为切分位置后面(X增加方向)的第一个目标点。
    /// </summary>
    /// <param name="x">X坐标</param>
    /// <param name="points">点列表</param>
    public void SplitAtX(double x, List<Vector3> points)
    {
      _splitX = x;
      _splitTargetIndex = -1;

      if (Direction == MotionDir.FORWARD)
      {
        // Scans the points list from the start index to the end index inclusive, so both indexes
        // must be valid in points.
        for (int i = StartPoint.TargetIndex; i <= EndPoint.TargetIndex; i++)
        {
          // Example: points at x 0, 10 and 20 with indexes 0 to 2 and x = 5 give index 1; x = 25
          // finds nothing and falls back to the end index 2.
          if (points[i].x > x)
          {
            _splitTargetIndex = i;
            break;
          }
        }

        if (_splitTargetIndex == -1)
        {
          _splitTargetIndex = EndPoint.TargetIndex;
        }
      }
      else
      {
        // The scan still runs upward from the start index and takes the first point whose X is
        // below the split value; if no point is, the start index is kept.
        for (int i = StartPoint.TargetIndex; i <= EndPoint.TargetIndex; i++)
        {
          if (points[i].x < x)
          {
            _splitTargetIndex = i;
            break;
          }
        }

        if (_splitTargetIndex == -1)
        {
          _splitTargetIndex = StartPoint.TargetIndex;
        }
      }
    }


    /// <summary>
    /// 求当前线段的长度
    /// </summary>
    /// <returns>当前线段的长度</returns>
    public double Length()
    {
      return (StartPoint.Position - EndPoint.Position).Length();
    }

    /// <summary>
    /// 求始点位置和终点位置的X轴方向的距离
    /// </summary>
    /// <returns></returns>
    public double LengthInX()
    {
      return System.Math.Abs(StartPoint.Position.x - EndPoint.Position.x);
    }
  }
}
