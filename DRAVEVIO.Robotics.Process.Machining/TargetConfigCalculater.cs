/*
 * Adjusts the tool orientation of converted targets and then expresses them in the active work
 * object. GetAdjustedTargetInfo clones the input and applies one orientation mode chosen by the
 * axis settings: a fixed direction taken from the first target, spherical interpolation, or a
 * plain Z offset. It then runs pvCalcTargetInActiveWobj, which fills MatInActiveWobj through a
 * translator from Mat2ActWobjFactory. CalcTargetInActiveWobj does that last step for a single
 * matrix and an external-axis angle.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Machining
{ 
  public static class TargetConfigCalculater
  {
    #region interface methods
    public static List<TargetInfo> GetAdjustedTargetInfo(List<TargetInfo> listTargetInfo, PathConvertSettings settings)
    {
      // Works on the results of Clone rather than on the caller's TargetInfo objects.
      var listRes = new List<TargetInfo>();
      for (int i = 0; i < listTargetInfo.Count; i++)
      {
        listRes.Add(listTargetInfo[i].Clone());
      }
      
      switch (settings._targetConfigSettings.AxisSettings.Type)
      {
        case ToolRollInterpolationType.FIXED_TOOL_AXIS:
          // Needs a non-empty list, because the first target's frame becomes the reference
          // direction for every target.
          settings._targetConfigSettings.AxisSettings.FirstMatInWobj0 = listRes[0].MatInWobj0;
          pvFixedOrientation(ref listRes, settings);
          break;
        case ToolRollInterpolationType.Z_AXIS_ROTATION:
          pvSphericalInterp(ref listRes, settings);
          break;
        default:          
          // AngleZ offsets of 0.05 degrees or less are ignored; larger ones are applied to each
          // target's MatInWobj0 with ApplyOffsetAngleXYS.
          if (System.Math.Abs(settings._targetConfigSettings.AxisSettings.AngleZ) > 0.050)
          {
            Vector3 angleInDeg = new Vector3(0, 0, settings._targetConfigSettings.AxisSettings.AngleZ);
            foreach (TargetInfo targ in listRes)
            {
              targ.MatInWobj0 = TargetInfoHelper.ApplyOffsetAngleXYS(targ.MatInWobj0, true, Vector3.ZeroVector, angleInDeg);
            }
          }
          break;
      }

      // Runs for every mode, so MatInActiveWobj is always computed from the adjusted MatInWobj0.
      pvCalcTargetInActiveWobj(ref listRes, settings);
      return listRes;
    }

    public static Matrix4 CalcTargetInActiveWobj(Matrix4 matInWobj0, double Angle_ExAxis, PathConvertSettings settings)
    {
      Matrix4 matRes = Matrix4.Identity;

      ITranslateWobj02ActWobj translater = Mat2ActWobjFactory.Create(
                  settings._robotConfigSettings.WorkObject, settings._robotConfigSettings.ExAxisList,
                  InterpolaterHelper.MakeRotaryTableInterpolater(settings));
      // Uses the robot's global transform as the base frame, whereas the list version uses the
      // Wobj0 user frame.
      translater.SetRobotBaseFrame(((GraphicComponent)settings._robotConfigSettings.Robot).Transform.GlobalMatrix);
      translater.Translate(matInWobj0, ref matRes, Angle_ExAxis);
      return matRes;
    }

    #endregion // interface methods

    #region private methods
    private static void pvCalcTargetInActiveWobj(ref List<TargetInfo> listRes, PathConvertSettings settings)
    {
      var translater = Mat2ActWobjFactory.Create(
                  settings._robotConfigSettings.WorkObject, settings._robotConfigSettings.ExAxisList,
                  InterpolaterHelper.MakeRotaryTableInterpolater(settings));
      translater.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);

      //workobject under rotaryTable
      if (settings._robotConfigSettings.RotaryTable != null && !settings._robotConfigSettings.WorkObject.UserFrameProgrammed)//当用户自定义坐标时，不用计算正确TargetInWobj
      {
        // Per-target positioner angles are used only with a rotary table and a work object whose
        // user frame is not programmed; otherwise each target is translated with angle 0. The
        // table's first logical axis minus 7 is the slot in ExAxisValues, so logical axis 7 gives
        // index 0.
        int logicalIndex = settings._robotConfigSettings.RotaryTable.GetLogicalAxis()[0] - 7; //index of ManipulatorJointId
        for (int i = 0; i < listRes.Count; i++)
        {
          translater.Translate(listRes[i].MatInWobj0, ref listRes[i].MatInActiveWobj, listRes[i].ExAxisValues[logicalIndex]);
        }
      }
      else
      {
        for (int i = 0; i < listRes.Count; i++)
        {
          translater.Translate(listRes[i].MatInWobj0, ref listRes[i].MatInActiveWobj, 0d);//没有变位机，或者用户坐标系
        }
      }
    }

    /// <summary>
    /// Fixed Orientation
    /// </summary>
    /// <param name="listTargetInfo">targets</param>
    /// <param name="settings">Path settings</param>
    private static void pvFixedOrientation(ref List<TargetInfo> listTargetInfo, PathConvertSettings settings)
    {
      // The first target's frame is turned by AngleZ degrees, and its X axis becomes one common
      // direction. Each target is rotated about Z toward that direction, and the result is stored
      // in MatInWobj0, which the active work object's frame and the robot are computed from.
      Vector3 rotateInAngle_Global = new Vector3(0, 0, settings._targetConfigSettings.AxisSettings.AngleZ);//绕Z轴旋转AngleZ度

      //Calc vector
      Matrix4 matInWobj0 = TargetInfoHelper.ApplyOffsetAngleXYS(settings._targetConfigSettings.AxisSettings.FirstMatInWobj0, true, Vector3.ZeroVector, rotateInAngle_Global);
      Vector3 vct = matInWobj0.GetAxisVector(Axis.X);

      foreach (TargetInfo targ in listTargetInfo)
      {
        targ.MatInWobj0 = TargetInfoHelper.RotateAround_Z_To_Vector(targ.MatInWobj0, vct);
      }
    }

    private static void pvSphericalInterp(ref List<TargetInfo> listTargetInfo, PathConvertSettings settings)
    {
      // NoZRotation selects NoZRotation; otherwise WithZRotation is used.
      SphericalInterpolationHelper.eSphericalInterpType type = settings._targetConfigSettings.AxisSettings.NoZRotation
                                                                ? SphericalInterpolationHelper.eSphericalInterpType.NoZRotation
                                                                : SphericalInterpolationHelper.eSphericalInterpType.WithZRotation;
      // AngleZ is in degrees and is negated here, so 90 becomes −π/2 radians.
      double angleToRotateZ = -(Globals.DegToRad(settings._targetConfigSettings.AxisSettings.AngleZ));

      List<Matrix4> mats = new List<Matrix4>();
      SphericalInterpolationHelper helper = new SphericalInterpolationHelper();
      helper.SetInterpConfiguration(type);

      foreach (TargetInfo targ in listTargetInfo)
      {
        mats.Add(targ.MatInWobj0);
      }

      // The matrices returned through mats are written back to the targets by index.
      helper.ApplyInterpolation(ref mats, angleToRotateZ);

      //步骤1：取出对应的TargetInfo
      //步骤2：替换其中的MatInWobj0
      //步骤3：重新赋值给原本的列表
      for (int i = 0; i < mats.Count; i++)
      {
        TargetInfo tempTarg = listTargetInfo[i];
        tempTarg.MatInWobj0 = mats[i];
        listTargetInfo[i] = tempTarg;
      }
    }
    #endregion // private methods
  }
}
