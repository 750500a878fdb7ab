/*
 * Converts a target frame given in the robot's Wobj0 into the active work object.
 * Mat2ActWobjFactory picks the translator. It chooses the positioner translator, which undoes a
 * rotary positioner's motion, when a first external axis is present, the work object's user frame
 * is not programmed and an interpolater exists; otherwise it chooses the plain one. Callers set
 * the robot base frame with SetRobotBaseFrame before calling Translate, and every frame is
 * converted from metres to millimetres before frames are combined.
 */
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{
  public class Mat2ActWobjFactory
  {
    public static ITranslateWobj02ActWobj Create(RsWorkObject wobj, RsMechanicalUnit[] exAxisList, RotaryTableInterpolater interpolater)
    {
      if (wobj == null)
      {
        return null;
      }

      // exAxisList must hold at least one entry, because index 0 is read even when there is no
      // external axis.
      if (exAxisList[0] != null && !wobj.UserFrameProgrammed && interpolater != null)
      {
        return new TranslateWobj02ActWobjPositionerNonProgramed(wobj, exAxisList[0], interpolater);
      }

      return new TranslateWobj02ActWobj(wobj);
    }
  }

  /// <summary>
  /// target 在世界坐标系下的直接位置转换成在 active worked object 下的位置。没有考虑变位机（关于workobject 安装在变位机上的情况已经转化为正常的情形）
  /// </summary>
  public class TranslateWobj02ActWobj : ITranslateWobj02ActWobj
  {
    /// <summary>
    /// Both frames stay identity until they are set, so an unset base frame leaves targets
    /// unchanged by that step.
    /// </summary>
    Matrix4 _robBaseFrame = Matrix4.Identity;
    Matrix4 _oframe = Matrix4.Identity;

    public TranslateWobj02ActWobj(RsWorkObject rsActWobj)
    {
      if (rsActWobj != null)
      {
        _oframe = rsActWobj.ObjectFrame.GlobalMatrix;
        if (!_oframe.IsNaN)
        {
          TargetInfoHelper.MatM2MM(ref _oframe);//unit meter to unit millimeter
        }
      }
    }

    public TranslateWobj02ActWobj(Matrix4 matWobjOFrame)
    {
      _oframe = matWobjOFrame;
      if (!_oframe.IsNaN && !_oframe.IsIdentity())
      {
        TargetInfoHelper.MatM2MM(ref _oframe);//unit meter to unit millimeter
      }
    }

    public void Translate(Matrix4 matInWobj0, ref Matrix4 matInActWobj, double dExAxisValue)
    {
      // The positioner angle is not used by this translator.
      matInActWobj = TargetInfoHelper.Transform2ActiveWobj(_robBaseFrame * matInWobj0, _oframe);
    }

    public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
    {
      _robBaseFrame = MatRobotBaseFrame;
      TargetInfoHelper.MatM2MM(ref _robBaseFrame);
    }
  }

  /// <summary>
  /// target 在 Wobj0(世界坐标系) 下的直接位置转换成在 active worked object 下的位置。相比没有考虑变位机下的，此处考虑了变位机
  /// </summary>
  public class TranslateWobj02ActWobjPositionerNonProgramed : ITranslateWobj02ActWobj
  {
    RotaryTableInterpolater _interpolater;

    Matrix4 _robBaseFrame = Matrix4.Identity;
    Matrix4 _baseframe = Matrix4.Identity;
    Matrix4 _ofMatrix = Matrix4.Identity;

    public TranslateWobj02ActWobjPositionerNonProgramed(RsWorkObject rsActWobj, RsMechanicalUnit rsExAxis, RotaryTableInterpolater interpolater)
    {
      if (rsExAxis != null)
      {
        _baseframe = rsExAxis.BaseFrame.GlobalMatrix;
        if (!_baseframe.IsNaN)
        {
          TargetInfoHelper.MatM2MM(ref _baseframe);//unit meter converted to unit millimeter
        }

        // The object frame is taken from its local Matrix, while the positioner base frame above
        // is taken as a global matrix.
        _ofMatrix = rsActWobj.ObjectFrame.Matrix;
        if (!_ofMatrix.IsNaN)
        {
          TargetInfoHelper.MatM2MM(ref _ofMatrix);//unit meter converted to unit millimeter
        }

        _interpolater = interpolater;
      }
    }

    public TranslateWobj02ActWobjPositionerNonProgramed(Matrix4 matWobjOFrame, Matrix4 matExAxisBaseFrame, RotaryTableInterpolater interpolater)
    {
      _baseframe = matExAxisBaseFrame;
      if (!_baseframe.IsNaN && !_baseframe.IsIdentity())
      {
        TargetInfoHelper.MatM2MM(ref _baseframe);//unit meter converted to unit millimeter
      }

      _ofMatrix = matWobjOFrame;
      if (!_ofMatrix.IsNaN && !_ofMatrix.IsIdentity())
      {
        TargetInfoHelper.MatM2MM(ref _ofMatrix);//unit meter converted to unit millimeter
      }

      _interpolater = interpolater;
    }

    public void Translate(Matrix4 matInWobj0, ref Matrix4 matInActiveWobj, double dExAxisValue)
    {
      matInActiveWobj = Matrix4.Identity;
      Matrix4 oriInWobj0 = Matrix4.Identity;

      // The positioner angle moves the target back to its pose before the table's rotation. If
      // ReverseInterpolate fails, the result stays identity.
      if (_interpolater.ReverseInterpolate(_robBaseFrame * matInWobj0, ref oriInWobj0, dExAxisValue))
      {
        matInActiveWobj = TargetInfoHelper.Transform2ActiveWobj(oriInWobj0, _ofMatrix);
      }
    }

    public void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame)
    {
      _robBaseFrame = MatRobotBaseFrame;
      TargetInfoHelper.MatM2MM(ref _robBaseFrame);
    }
  }
}
