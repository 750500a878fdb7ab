/*
 * Turns a target frame from the cutter-location data into the robot's Wobj0, with one translator
 * per motion case. Mat2Wobj0Factory builds a translator for no external axis, for a linear track,
 * or for a rotary positioner. Its list form returns the no-axis translator first, followed by one
 * translator per external-axis interpolater. The translators shown apply the work-object frame and
 * then the inverse robot base frame stored by SetRobotBaseFrame; the positioner translator also
 * writes the rotary angle into the target's external-axis values.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{

  public class Mat2Wobj0Factory
  {
    public static ITranslateoriginMat2Wobj0 Create(PathConvertSettings settings, ExAxisInterpolater interpolater)
    {
      RsWorkObject wobj0 = settings._robotConfigSettings.Wobj0;
      RsWorkObject wobj = settings._robotConfigSettings.WorkObject;
      StationSetting station = settings._robotConfigSettings;
      // Returns null when either work object is missing.
      if (wobj0 == null || wobj == null)
      {
        return null;
      }
      if (interpolater != null)
      {
        // A track translator needs a LinearTrackInterpolater and a configured track. A positioner
        // translator needs a RotaryTableInterpolater, a rotary table and a work object without a
        // programmed user frame. Any other combination falls back to the no-axis translator.
        if (interpolater is LinearTrackInterpolater && station.Track != null)
        {
          return new TranslateOriginMat2Wobj0LinearTrack(wobj0, station.Track, interpolater);
        }
        else
        {
          if (interpolater is RotaryTableInterpolater && !wobj.UserFrameProgrammed && station.RotaryTable != null)
          {
            // The current value of the first external-axis setting is the starting angle for
            // interpolation.
            double startAngle = settings._targetConfigSettings.ExAxisSetting[0].CurrentValue;
            return new TranslateOriginMat2Wobj0PositionerNonProgramed(wobj, station.RotaryTable, startAngle, interpolater);
          }
        }
      }

      return new TranslateOriginMat2Wobj0NoExAxis(wobj);
    }

    public static System.Collections.Generic.List<ITranslateoriginMat2Wobj0> Create(PathConvertSettings settings)
    {
      System.Collections.Generic.List<ExAxisInterpolater> list = InterpolaterHelper.MakeExAxisInterplaters(settings);
      System.Collections.Generic.List<ITranslateoriginMat2Wobj0> trans = new System.Collections.Generic.List<ITranslateoriginMat2Wobj0>();
      // Entry 0 is always the no-axis translator, so interpolater i lands at index i + 1.
      trans.Add(Create(settings, null));
      foreach (ExAxisInterpolater interpolater in list)
      {
        trans.Add(Create(settings, interpolater));
      }
      return trans;
    }
  }

  /// <summary>
  /// 刀位文件单位mm, matInWobj0单位m;直接转换，没有考虑到外部轴
  /// </summary>
  public class TranslateOriginMat2Wobj0NoExAxis : ITranslateoriginMat2Wobj0
  {
    Matrix4 _robBaseFrame = Matrix4.Identity;
    Matrix4 _oframe = Matrix4.Identity;

    public TranslateOriginMat2Wobj0NoExAxis(RsWorkObject rsActWobj)
    {
      if (rsActWobj != null)
      {
        //获取旋转矩阵WobjOF
        _oframe = rsActWobj.ObjectFrame.GlobalMatrix;
        if (!_oframe.IsNaN)
        {
          TargetInfoHelper.MatM2MM(ref _oframe);//unit meter converted to unit millimeter
        }
      }
    }

    public void Prepare(System.Collections.Generic.List<TargetInfo> targets)
    {
    }

    public void Translate(TargetInfo target, int targetIndex)
    {
      // The target's Mat goes into Wobj0 through the object frame, then into the robot base
      // through the stored inverse.
      target.MatInWobj0 = TargetInfoHelper.Transform2Wobj0(target.Mat, _oframe);
      target.MatInWobj0 = _robBaseFrame * target.MatInWobj0;
    }

    public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
    {
      // Stores the inverse of the base frame, whereas the active-work-object translators store it
      // as given.
      _robBaseFrame = MatRobotBaseFrame.Inverse();
      TargetInfoHelper.MatM2MM(ref _robBaseFrame);
    }
  }

  /// <summary>
  /// 单位转换处理，变位机
  /// 刀位文件单位mm, matInWobj0单位m
  /// </summary>
  public class TranslateOriginMat2Wobj0PositionerNonProgramed : ITranslateoriginMat2Wobj0
  {
    RotaryTableInterpolater _interpolater;
    double _interplatedAngle;
    AngleContinuityInOperation _angleHelper;
    int _rotaryIndex;

    Matrix4 _robBaseFrame = Matrix4.Identity;
    Matrix4 _oframe = Matrix4.Identity;
    Matrix4 _baseframe = Matrix4.Identity;

    public TranslateOriginMat2Wobj0PositionerNonProgramed(RsWorkObject rsActWobj, RsMechanicalUnit rsExAxis, double interplationAngle, ExAxisInterpolater interpolater)
    {
      if (rsExAxis != null)
      {
        //获取旋转矩阵WobjOF
        _oframe = rsActWobj.ObjectFrame.Matrix;
        if (!_oframe.IsNaN)
        {
          TargetInfoHelper.MatM2MM(ref _oframe);//unit meter converted to unit millimeter
        }

        _baseframe = rsExAxis.BaseFrame.GlobalMatrix;
        if (!_baseframe.IsNaN)
        {
          TargetInfoHelper.MatM2MM(ref _baseframe);//unit meter converted to unit millimeter
        }

        // _angleHelper is created once, so every AdjustAngle call goes through one instance in the
        // order in which targets are translated.
        _interpolater = interpolater as RotaryTableInterpolater;        
        _interplatedAngle = interplationAngle;

        _angleHelper = new AngleContinuityInOperation(0.0);
        // The table's first logical axis minus 7 gives the ExAxisValues slot, so logical axis 8
        // gives index 1.
        _rotaryIndex = rsExAxis.GetLogicalAxis()[0] - 7; //index of ManipulatorJointId
      }
    }

    public TranslateOriginMat2Wobj0PositionerNonProgramed(Matrix4 matWobjOFrame, Matrix4 matExAxisBaseFrame, double interplationAngle, RotaryTableInterpolater interpolater)
    {
      _oframe = matWobjOFrame;
      if (!_oframe.IsNaN && !_oframe.IsIdentity())
      {
        TargetInfoHelper.MatM2MM(ref _oframe);//unit meter converted to unit millimeter
      }

      _baseframe = matExAxisBaseFrame;
      if (!_baseframe.IsNaN && !_baseframe.IsIdentity())
      {
        TargetInfoHelper.MatM2MM(ref _baseframe);//unit meter converted to unit millimeter
      }

      _interpolater = interpolater;
      _interplatedAngle = interplationAngle;

      _angleHelper = new AngleContinuityInOperation(0.0);
    }

    public void Prepare(System.Collections.Generic.List<TargetInfo> targets)
    {

    }

    public void Translate(Matrix4 originMat, ref Matrix4 matInWobj0, ref double dExAxisValue)
    {
      matInWobj0 = Matrix4.Identity;
      Matrix4 posInWobj0 = Matrix4.Identity;
      double posAngle = 0.0;

      // Interpolates from the start angle, with the target placed in the object frame. On failure
      // matInWobj0 stays identity and dExAxisValue keeps the caller's value.
      if (_interpolater.Interpolate(_interplatedAngle, _oframe * originMat, ref posInWobj0, ref posAngle))
      {
        dExAxisValue = _angleHelper.AdjustAngle(posAngle);
        matInWobj0 = posInWobj0;
        //将变位机转换来的target转换到机器人的BaseFrame
        matInWobj0 = _robBaseFrame * matInWobj0;
      }
    }

    public void Translate(TargetInfo target, int targetIndex)
    {
      double dExAxisValue = 0d;
      Translate(target.Mat, ref target.MatInWobj0, ref dExAxisValue);

      // dExAxisValue starts at 0, so a failed interpolation writes 0 into the target's rotary
      // slot.
      target.ExAxisValues[_rotaryIndex] = dExAxisValue;
    }

    public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
    {
      _robBaseFrame = MatRobotBaseFrame.Inverse();
      TargetInfoHelper.MatM2MM(ref _robBaseFrame);
    }
  }
}
