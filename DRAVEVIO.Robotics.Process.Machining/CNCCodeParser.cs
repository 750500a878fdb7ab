/*
 * Holds the shared part of cutter-location parsers. A derived class's Parse turns a file into a
 * list of CLBaseInfo moves. ParseSingleFile then gives leading zero feeds the default feed and
 * hands the list to ConvertTarget, which walks it pairwise and appends robot targets to a
 * PathGroupInterface. Arcs become start, via and end targets, and arcs of half a turn or more are
 * split in two; path attributes on a move switch the program group before its targets are added.
 * Progress goes to an optional BackgroundWorker, and text, errors and warnings go to optional
 * handler delegates, each checked for null before use.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
  public abstract class CNCCodeParser
  {
    #region members

    #region progress percentage
    //总体进度 100%
    public const int ERROR_PERCENTAGE = 3;
    public const int WARNING_PERCENTAGE = 3;
    /// <summary>
    /// File reading is reported up to 88 and target conversion fills 88 to 94. With the two 3
    /// shares for errors and warnings, the total is 100.
    /// </summary>
    public const int FILE_READ_PERCENTAGE = 88;
    public const int TARGET_INFO_CONVERT_PERCENTAGE = 6;
    #endregion

    //language和刀心/刀尖点操作类型相关的字段
    protected float _defaultFeedRate; //如果刀位转换时，程序中没有速度信息时，则采纳此设定的默认速度
    /// <summary>
    /// Offsets selected by index in SetSubCoordSys; each entry is a three-element x, y, z array.
    /// </summary>
    protected List<double[]> _listSubCoordSys = new List<double[]>();   //storage the group of subcoordinate system, each entry holds {x,y,z}
    /// <summary>
    /// Always contains 0 after InitUsedSubCoordIndexList or the ListUsedSubCoordIndex setter, and
    /// its other entries are unique.
    /// </summary>
    protected List<int> _listUsedSubCoordIndex = new List<int>();  //index of subcoordinate System used; 选择使用的工件偏置数值

    /// <summary>
    /// 根据G代码信息，更新显示
    /// </summary>
    public ShowLineTextHandler CurrentShowLineTextHandler;
    /// <summary>
    /// Optional callbacks: the protected wrappers below skip them when null, so a parser can run
    /// with no display attached.
    /// </summary>
    public AddErrorTextHandler CurrentAddErrorTextHandler;
    public AddWarningTextHandler CurrentAddWarningTextHandler;

    #endregion // members

    #region abstract method

    //解析NC代码文件方法
    /// <summary>
    /// 解析G代码文件，
    /// </summary>  　
    /// <param name="filename">[IN]用以解析之文件名</param>
    /// <returns>返回解析结果,为List列表类型：如果返回NULL，则代表解析失败</returns>
    public abstract List<CLBaseInfo> Parse(string filename);

    #endregion // abstract method

    #region interface

    /// <summary>
    /// 解析文件的监控器
    /// </summary>
    public ICNCCodeParser Listener { get; set; }

    /// <summary>
    /// When set, ReportProgress forwards percentages to it; the worker must have progress reporting
    /// enabled for that call to succeed.
    /// </summary>
    public System.ComponentModel.BackgroundWorker BWorker { get; set; }

    /// <summary>
    /// 使用NC代码中G50 G52指定坐标系偏置时需要调用此方法为具体某一偏置序号指定数值。
    /// 如果未调用将使用默认偏置数值0
    /// </summary>
    /// <param name="index">[IN]偏置序号</param>
    /// <param name="offset">[IN]相应偏置数据</param>
    /// <returns>没有错误为true,否则为false</returns>
    public bool SetSubCoordSys(int index, double[] offset)
    {
      // Only indexes 0 to 5 and arrays of at least three values are accepted, and values past the
      // third are ignored. The list must already hold an entry at that index, because the indexer
      // replaces an element and cannot append one.
      if (index < 0 || index > 5 || offset == null || (offset.Length < 3))
      {
        return false;
      }
      _listSubCoordSys[index] = new double[] { offset[0], offset[1], offset[2] };//make a copy
      return true;
    }

    /// <summary>
    /// Attribute: ListUsedSubCoordIndex is a list of used index the sub coordinate systems
    /// </summary>
    public List<int> ListUsedSubCoordIndex
    {
      set
      {
        // Resets to the single entry 0, then adds the given indexes without duplicates: setting
        // {2, 0, 2} gives {0, 2}, and null gives {0}.
        InitUsedSubCoordIndexList(); //init the list first.

        if (value != null)
        {
          foreach (int coordIndex in value)
          {
            if (!_listUsedSubCoordIndex.Contains(coordIndex))
            {
              _listUsedSubCoordIndex.Add(coordIndex);
            }
          }
        }
      }
      get
      {
        // Returns the internal list itself, so changes made by the caller alter what the parser
        // uses.
        return _listUsedSubCoordIndex;
      }
    }

    /// <summary>
    /// call this method to initialize the list of sub coordinate system's used index list.
    /// Note: the CNC code parser will use default value for subcoordinate system whose index not in the used list.
    /// </summary>
    public void InitUsedSubCoordIndexList()
    {
      _listUsedSubCoordIndex.Clear();
      _listUsedSubCoordIndex.Add(0);
    }

    /// <summary>
    /// 向line中EditTextBox中显示NC程序内容(在ParseSingleFile和UpdateOperationRule时会调用ShowLineText方法)
    /// </summary>
    /// <param name="line">必须高亮的新增的nc代码</param>
    /// <param name="indexRange">必须高亮的新增的nc代码的indexRange</param>
    protected void ShowLineText(string line, IndexRangeCollection indexRange)
    {
      if (CurrentShowLineTextHandler != null)
      {
        CurrentShowLineTextHandler(line, indexRange);
      }
    }

    /// <summary>
    /// 向AddError EditTextBox中显示解析出错的信息(警告)
    /// </summary>
    /// <param name="lineNo">第几行出错</param>
    /// <param name="errorStrings">错误消息文本</param>
    protected void AddErrorText(int lineNo, List<string> errorStrings)
    {
      if (CurrentAddErrorTextHandler != null)
      {
        CurrentAddErrorTextHandler(lineNo, errorStrings);
      }
    }

    /// <summary>
    /// 向AddWarning EditTextBox中显示解析出错的信息(警告)
    /// </summary>
    /// <param name="lineNo">第几行出错</param>
    /// <param name="warningStrings">警告消息文本</param>
    protected void AddWarningText(int lineNo, List<string> warningStrings)
    {
      if (CurrentAddWarningTextHandler != null)
      {
        CurrentAddWarningTextHandler(lineNo, warningStrings);
      }
    }

    /// <summary>
    /// 检查CircularCLinfo,判断是否以circular开头，或者circular之前是否有其他语句
    /// </summary>
    /// <param name="cl">封装path的基本信息</param>
    /// <param name="clIndex">index</param>
    /// <param name="lineNo">代码行数</param>
    protected void CheckLeadingCircularMove(CLBaseInfo cl, int clIndex, int lineNo)
    {
      // ConvertTarget builds an arc from the move before it, so a circular first move has no start
      // point. Attributes on a circular move are applied between the arc's start and via targets.
      // Both cases are only reported; the move stays in the list.
      if (cl.Type == CL_MoveType.Circular)
      {
        if (clIndex == 0)
        {
          AddErrorText(lineNo, new List<string>() { "Don't start program with circular motion" });
        }
        if (cl.pathAttrs != null && cl.pathAttrs.Count > 0)
        {
          AddErrorText(lineNo, new List<string>() { "Don't use tool change instruction or other program change instruction before cirular motion" });
        }
      }
    }

    public virtual void UpdateCNCRuleLibrary(string strPath, string strFileName, bool bCreateNew)
    {
      //仿真逻辑，在基类中不实现
    }

    #endregion // interface

    #region private method

    //需要参与圆弧直径计算的WayPoint，回传圆弧之前的那种预处理信息
    void HandleCircleBaseInfoAttrs(PathGroupInterface pathInfo, CLBaseInfo cirCLInfo)
    {
      // Called after the arc's start target is added, so the program-group change falls between
      // that target and the via point. Clearing the list stops the next pass, where this circular
      // CL becomes currentCL, from applying the same attributes again.
      if (cirCLInfo.pathAttrs != null && cirCLInfo.pathAttrs.Count > 0)
      {
        pathInfo.ChangeProgramGroupAndOperation(cirCLInfo.pathAttrs);
        cirCLInfo.pathAttrs.Clear();
      }
    }

    /// <summary>
    /// True when any attribute on the move asks for a new program group; a null or empty attribute
    /// list gives false. ConvertTarget uses it to keep zero-length moves that carry such a change.
    /// </summary>
    bool NeedChangeProgramGroup(CLBaseInfo baseInfo)
    {
      bool res = false;
      if (baseInfo.pathAttrs != null)
      {
        foreach (PathAttribute attr in baseInfo.pathAttrs)
        {
          if (attr.NeedChangeProgramGroup)
          {
            res = true;
            break;
          }
        }
      }
      return res;
    }

    /// <summary>
    /// 将刀具信息转换成机器人目标位置信息，最后一刀路信息转换为机器人目标位置信息
    /// </summary>
    /// <param name="listCutterInfo">刀位信息(CLinfo)的列表</param>
    /// <param name="fileName">刀位信息来自的文件名</param>
    /// <param name="pathInfo">表示笛卡尔路径的类</param>
    /// <returns>转换完成则返回true，失败则返回false</returns>
    protected bool ConvertTarget(List<CLBaseInfo> listCutterInfo, string fileName, PathGroupInterface pathInfo)
    {
      // final result is here
      pathInfo.SetFileName(fileName);

      // Each pass adds the target or targets for listCutterInfo[firstIndex], using the next CL to
      // choose the direction or the arc. The last CL is added alone. An empty list returns false
      // and adds no targets.
      if (listCutterInfo.Count == 0)
      {
        return false;
      }

      // refMatrix is the frame of the last target produced and is passed by ref to each MathHelper
      // call as the reference for the next frame. nextDir is the last travel direction, used as
      // the X direction of the final target.
      Matrix4 refMatrix = Matrix4.Identity; //beginning from identity Matrix
      Matrix4 matOrient = Matrix4.Identity;
      Vector3 nextDir = Vector3.XVector;  // 定义并得到当前点的位置与下一个点所确定的方向向量

      int firstIndex = 0;   // loop from index 0
      int count = listCutterInfo.Count;
      if (count == 0)
      {
        ReportProgress(FILE_READ_PERCENTAGE + TARGET_INFO_CONVERT_PERCENTAGE);//88+6
      }
      for (; firstIndex < count; firstIndex++)
      {
        CLBaseInfo currentCL = listCutterInfo[firstIndex];
        // The current CL's attributes switch the program group before its target is added. For a
        // circular CL they were already cleared on the previous pass.
        if (currentCL.pathAttrs != null && currentCL.pathAttrs.Count > 0)
        {
          pathInfo.ChangeProgramGroupAndOperation(currentCL.pathAttrs);
        }
        CLBaseInfo lastCL;
        TargetInfo targetInfo;

        // The last CL has no successor, so its frame uses the stored direction. For lines A, B, C,
        // target C gets the direction B→C saved while B was handled.
        if (firstIndex == count - 1)
        {
          // at last, add last target
          lastCL = listCutterInfo[firstIndex];
          matOrient = MathHelper.GetMatrix(lastCL.Direction, nextDir, lastCL.Position, ref refMatrix);
          TargetInfo lastTargetInfo = new TargetInfo(matOrient, true, CalcMotionType(lastCL.Type), lastCL.Feed);
          lastTargetInfo.AddUDEs(lastCL.UDElist);
          lastTargetInfo.AddUDEAtts(lastCL.UDEAttList);
          pathInfo.AddTargetInfo(lastTargetInfo);
          pathInfo.CheckTheLastProgramGroup();
          break;
        }

        // When the next CL is an arc, this pass adds the arc's start target, with the current CL's
        // motion type and feed, and the via point. The arc's end is added on the next pass, when
        // the circular CL is current and becomes a Circular target. For a line A followed by an
        // arc to B, the targets are A, via, B.
        if (listCutterInfo[firstIndex + 1].Type == CL_MoveType.Circular)
        {
          // next CL is Arc
          CLCircleInfo nextCL = listCutterInfo[firstIndex + 1] as CLCircleInfo;

          Vector3 start = listCutterInfo[firstIndex].Position;
          Vector3 end = nextCL.Position;

          // A start equal to the end is a full circle only with IJK data. A radius-form arc with
          // no travel is skipped, so the current CL gets no target.
          if (start.AlmostEquals(end))
          {
            if (!nextCL.IsIJKFlag)
            {
              continue;
            }

            #region 是整圆
            //Circle around one point
            Vector3 secondPoint = start + nextCL.IJKOffset;
            // The centre is start + IJK, so start + 2·IJK is the point across the circle: start
            // (0,0,0) and IJK (5,0,0) give centre (5,0,0) and opposite point (10,0,0). The tool
            // direction there is the mean of both directions.
            Vector3 oppositePoint = start + 2 * nextCL.IJKOffset; //opposite
            Vector3 oppositeOrient = (listCutterInfo[firstIndex].Direction + nextCL.Direction) * 0.5; //opposite orient
            // The circle is built as two half arcs around secondPoint, which is the centre. This
            // first half gives start, via and opposite point, and all three are added below.
            List<Matrix4> arcFrames = MathHelper.GetArcInfo(listCutterInfo[firstIndex].Position, listCutterInfo[firstIndex].Direction, oppositePoint, oppositeOrient, secondPoint, nextCL.IsClockwise, ref nextCL.RefNormal, ref refMatrix, out double angle);

            TargetInfo mid1Target = new TargetInfo(arcFrames[0], true, CalcMotionType(listCutterInfo[firstIndex].Type), listCutterInfo[firstIndex].Feed);
            mid1Target.AddUDEs(nextCL.UDElist);
            mid1Target.AddUDEAtts(nextCL.UDEAttList);

            pathInfo.AddTargetInfo(mid1Target);
            HandleCircleBaseInfoAttrs(pathInfo, nextCL);

            mid1Target = new TargetInfo(arcFrames[1], true, e_MotionType.CircularVia, nextCL.Feed);
            mid1Target.AddUDEs(nextCL.UDElist);
            mid1Target.AddUDEAtts(nextCL.UDEAttList);
            pathInfo.AddTargetInfo(mid1Target);

            mid1Target = new TargetInfo(arcFrames[2], true, e_MotionType.Circular, nextCL.Feed);
            mid1Target.AddUDEs(nextCL.UDElist);
            mid1Target.AddUDEAtts(nextCL.UDEAttList);
            pathInfo.AddTargetInfo(mid1Target);

            arcFrames.Clear();
            // The second half starts at the opposite point and takes the first half's end frame as
            // reference. Only its via point is added; its end becomes refMatrix, and the next pass
            // adds the closing target.
            arcFrames = MathHelper.GetArcInfo(oppositePoint, oppositeOrient, nextCL.Position, nextCL.Direction, secondPoint, nextCL.IsClockwise, ref nextCL.RefNormal, ref mid1Target.Mat, out angle);

            mid1Target = new TargetInfo(arcFrames[1], true, e_MotionType.CircularVia, nextCL.Feed);
            mid1Target.AddUDEs(nextCL.UDElist);
            mid1Target.AddUDEAtts(nextCL.UDEAttList);
            pathInfo.AddTargetInfo(mid1Target);

            refMatrix = arcFrames[2];
            nextDir = arcFrames[2].GetAxisVector(Axis.X);
            #endregion
          }
          else
          {
            Vector3 center = Vector3.ZeroVector;
            // IJK arcs take the centre from the offset. Radius arcs compute it, and the current CL
            // is skipped if GetCenterPoint fails.
            if (nextCL.IsIJKFlag)
            {
              center = start + nextCL.IJKOffset;//i j k mode
            }
            else if (!MathHelper.GetCenterPoint(start, end, nextCL.RefNormal, nextCL.Radius, nextCL.IsClockwise, out center))
            {
              continue;
            }
            List<Matrix4> arcFrames = MathHelper.GetArcInfo(start, listCutterInfo[firstIndex].Direction, end, nextCL.Direction, center, nextCL.IsClockwise, ref nextCL.RefNormal, ref refMatrix, out double angle);

            // Arcs under half a turn fit one start/via/end triple. Larger arcs are cut at the via
            // point, matMiddle, into two arcs, each resolved by its own GetArcInfo call.
            if (angle < System.Math.PI)
            {
              TargetInfo mid1Target = new TargetInfo(arcFrames[0], true, CalcMotionType(listCutterInfo[firstIndex].Type), listCutterInfo[firstIndex].Feed);
              mid1Target.AddUDEs(nextCL.UDElist);
              mid1Target.AddUDEAtts(nextCL.UDEAttList);

              pathInfo.AddTargetInfo(mid1Target);

              HandleCircleBaseInfoAttrs(pathInfo, nextCL);

              mid1Target = new TargetInfo(arcFrames[1], true, e_MotionType.CircularVia, nextCL.Feed);
              mid1Target.AddUDEs(nextCL.UDElist);
              mid1Target.AddUDEAtts(nextCL.UDEAttList);
              pathInfo.AddTargetInfo(mid1Target);

              refMatrix = arcFrames[2];
              nextDir = arcFrames[2].GetAxisVector(Axis.X);
            }
            else
            {
              Matrix4 matMiddle = arcFrames[1];

              arcFrames.Clear();
              // First part: from the start to matMiddle, with matMiddle's Z axis as the tool
              // direction there. Its start, via and end are all added, the end with Circular
              // motion.
              arcFrames = MathHelper.GetArcInfo(listCutterInfo[firstIndex].Position, listCutterInfo[firstIndex].Direction, matMiddle.Translation, matMiddle.GetAxisVector(Axis.Z), center, nextCL.IsClockwise, ref nextCL.RefNormal, ref refMatrix, out angle);
              TargetInfo mid2Target = new TargetInfo(arcFrames[0], true, CalcMotionType(listCutterInfo[firstIndex].Type), listCutterInfo[firstIndex].Feed);
              mid2Target.AddUDEs(nextCL.UDElist);
              mid2Target.AddUDEAtts(nextCL.UDEAttList);

              pathInfo.AddTargetInfo(mid2Target);

              HandleCircleBaseInfoAttrs(pathInfo, nextCL);

              mid2Target = new TargetInfo(arcFrames[1], true, e_MotionType.CircularVia, nextCL.Feed);
              mid2Target.AddUDEs(nextCL.UDElist);
              mid2Target.AddUDEAtts(nextCL.UDEAttList);
              pathInfo.AddTargetInfo(mid2Target);

              mid2Target = new TargetInfo(arcFrames[2], true, e_MotionType.Circular, nextCL.Feed);
              mid2Target.AddUDEs(nextCL.UDElist);
              mid2Target.AddUDEAtts(nextCL.UDEAttList);
              pathInfo.AddTargetInfo(mid2Target);

              arcFrames.Clear();
              // Second part: from matMiddle to the arc end, with the first part's end frame as
              // reference. Only its via point is added, and its end is left to the next pass.
              arcFrames = MathHelper.GetArcInfo(matMiddle.Translation, matMiddle.GetAxisVector(Axis.Z), nextCL.Position, nextCL.Direction, center, nextCL.IsClockwise, ref nextCL.RefNormal, ref mid2Target.Mat, out angle);

              mid2Target = new TargetInfo(arcFrames[1], true, e_MotionType.CircularVia, nextCL.Feed);
              mid2Target.AddUDEs(nextCL.UDElist);
              mid2Target.AddUDEAtts(nextCL.UDEAttList);
              pathInfo.AddTargetInfo(mid2Target);

              refMatrix = arcFrames[2];
              nextDir = arcFrames[2].GetAxisVector(Axis.X);
            }
          }
        }
        else
        {
          // next CL is Line
          int nextCLIndex = firstIndex + 1;
          Vector3 vec = listCutterInfo[nextCLIndex].Position - listCutterInfo[firstIndex].Position;
          // A zero-length line is dropped unless the next CL carries a program-group change, which
          // must be kept so that the switch still happens.
          if (vec.AlmostEquals(Vector3.ZeroVector) && !NeedChangeProgramGroup(listCutterInfo[nextCLIndex]))
          {
            continue;
          }
          vec.Normalize();
          // The frame combines the CL's tool direction with the travel direction vec, using
          // refMatrix as reference. Then refMatrix and nextDir move on to this target.
          matOrient = MathHelper.GetMatrix(listCutterInfo[firstIndex].Direction, vec, listCutterInfo[firstIndex].Position, ref refMatrix);
          targetInfo = new TargetInfo(matOrient, true, CalcMotionType(listCutterInfo[firstIndex].Type), listCutterInfo[firstIndex].Feed);
          targetInfo.AddUDEs(listCutterInfo[firstIndex].UDElist);
          targetInfo.AddUDEAtts(listCutterInfo[firstIndex].UDEAttList);
          pathInfo.AddTargetInfo(targetInfo);
          refMatrix = matOrient;
          nextDir = vec;
        }

        // Maps the pass into the 88–94 band: pass 5 of 10 reports 0.5 × 6 + 88 = 91. Skipped
        // passes report nothing.
        double percentProgress = ((double)firstIndex / count) * TARGET_INFO_CONVERT_PERCENTAGE + FILE_READ_PERCENTAGE;
        ReportProgress((int)percentProgress);
      }

      return true;
    }

    /// <summary>
    /// Convert from CLInfo MotionType to TargetInfo MotionType
    /// </summary>
    /// <param name="type">MoveType in CLInfo</param>
    /// <returns>MotionType in TargetInfo</returns>
    private e_MotionType CalcMotionType(CL_MoveType type)
    {
      // Any move type not listed falls back to Joint.
      e_MotionType motionType = e_MotionType.Joint;
      switch (type)
      {
        case CL_MoveType.Joint:
          motionType = e_MotionType.Joint;
          break;
        case CL_MoveType.Linear:
          motionType = e_MotionType.Linear;
          break;
        case CL_MoveType.Circular:
          motionType = e_MotionType.Circular;
          break;
      }
      return motionType;
    }
    #endregion // private method

    #region other method

    #region 刀位文件转换机器人程序功能
    /// <summary>
    /// 解析一个文件,将解析而得的CLInfo信息(从刀位文件获得)转换为机器人路径。
    /// 底层的解析代码中会
    /// 封装为自有的CLInfo类型对象列表，然后将CLInfo类型对象列表转换为机器人路径
    /// </summary>
    /// <param name="strFileName">[IN]刀位文件名</param>
    /// <param name="pathInfo">[IN,OUT]路径输入输出信息</param>
    /// <returns>true: 转换成功; false: 转换失败; if failed, error info in parser's listener.</returns>
    public virtual bool ParseSingleFile(string strFileName, PathGroupInterface pathInfo)
    {
      bool res = false;
      // Any exception from Parse or ConvertTarget, including one caused by a null list from Parse,
      // lands in the empty catch and gives false. The en-US culture makes numbers use '.' as the
      // decimal separator on the calling thread.
      try
      {
        //为了机器人程序中的流利展现，使用美国英语
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        //底层的解析代码中会封装为自有的CLInfo类型对象列表
        List<CLBaseInfo> listCutterInfo = Parse(strFileName);

        // Only the leading run of zero-feed moves gets _defaultFeedRate, because the loop stops at
        // the first non-zero feed: feeds 0, 0, 200, 0 become d, d, 200, 0.
        foreach (CLBaseInfo aCL in listCutterInfo)
        {
          if (aCL.Feed != 0.0F)
          {
            break;
          }
          aCL.Feed = _defaultFeedRate;
        }

        //将CLInfo类型对象列表转换为目标定义列表
        res = ConvertTarget(listCutterInfo, strFileName, pathInfo);
      }
      catch
      {

      }
      #endregion
      return res;
    }

    /// <summary>
    /// Does nothing when no worker is set, so progress reporting is optional.
    /// </summary>
    protected void ReportProgress(int percentProgress)
    {
      if (BWorker != null)
      {
        BWorker.ReportProgress(percentProgress);
      }
    }

    #endregion // other method
  }

}
