/*
 * Turns tool-path targets into robot instructions and checks them against the robot in the
 * station. Every entry point sets up a TargetConfiguration with the robot, tool, work object,
 * external axes and configuration taken from PathConvertSettings. Before that, the conversion and
 * update paths run each transformer from Mat2Wobj0Factory over all targets. Each method returns 0
 * on success and 2 when an exception is caught. InterpolaterHelper builds the rotary-table and
 * track interpolaters from the same settings.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Machining;


namespace DRAVEVIO.Robotics.Process.Machining
{
	public static class ConvertCalculator
	{
		public static int ConvertTargetInfo2RobotPathNode(List<TargetInfo> lTargetInfo,
			PathConvertSettings settings,
			out List<RobotInstructionNode> lRobotPathNode,
			ref ConfigurationResult result)
		{
            // Assigned first, so the out list is empty rather than null if conversion throws
            // before the path is ready.
            lRobotPathNode = new List<RobotInstructionNode>();

            try
			{
                var trans = Mat2Wobj0Factory.Create(settings);
                // Each transformer gets the robot base frame from Wobj0's user frame, sees the
                // whole list in Prepare and then translates every target in path order. Later
                // transformers work on the same TargetInfo objects as the earlier ones.
                foreach (var ele in trans)
                {
                    ele.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                    ele.Prepare(lTargetInfo);
                    for (int i = 0; i < lTargetInfo.Count; i++)
                    {
                        ele.Translate(lTargetInfo[i], i);
                    }
                }

                // PrepareRobotPath and CalculatePath work on this adjusted list, not on
                // lTargetInfo.
                List<TargetInfo> listinfo = TargetConfigCalculater.GetAdjustedTargetInfo(lTargetInfo, settings);


				TargetConfiguration targetConfiguration = new TargetConfiguration();
				targetConfiguration.PrepareRobotPath(ref listinfo);

                targetConfiguration.PrepareCalculation(
                    settings._robotConfigSettings.Robot,
                    settings.ToolData,
                    settings._robotConfigSettings.Wobj0,
                    settings._robotConfigSettings.ExAxisList,
                    settings._targetConfigSettings.Config.config);

				// result reports the configuration outcome, and lRobotPathNode receives the path
				// that TargetConfiguration built.
				result = targetConfiguration.CalculatePath();
				lRobotPathNode = targetConfiguration.Path;



			}
			catch(Exception ex)
			{
				// Failures are logged with the full exception text before 2 is returned.
				RobotStudio.Logger.AddMessage("Exception: CAM Convert " + ex.ToString());
				return 2; // System Error
			}

			return 0;
		}

		public static int UpdateRobotPath(RobotTarget firstTargetInRobotPath,
			List<RobotTarget> targetList,
			List<Matrix4> matrices,
			PathConvertSettings settings)
		{
			try
			{
				// One TargetInfo per RobotTarget is built from matrices by index, so matrices
				// needs at least as many entries as targetList; the active-work-object matrix
				// starts equal to Mat.
				List<TargetInfo> lTargetInfos = new List<TargetInfo>();
				for (int i = 0; i < targetList.Count; i++)
				{
					TargetInfo targetInfo = new TargetInfo();
					targetInfo.Mat = matrices[i];
	                targetInfo.MatInActiveWobj = targetInfo.Mat;
					lTargetInfos.Add(targetInfo);
				}

                var trans = Mat2Wobj0Factory.Create(settings);
                foreach (var ele in trans)
                {
                    ele.SetRobotBaseFrame(settings._robotConfigSettings.Wobj0.UserFrame.GlobalMatrix);
                    ele.Prepare(lTargetInfos);
                    for(int i=0;i<lTargetInfos.Count;i++)
                    {
                        ele.Translate(lTargetInfos[i], i);
                    }
                }

                // Unlike the conversion path, no GetAdjustedTargetInfo step runs here, and the
                // transformed targets are used directly.
                List<TargetInfo> listinfo = lTargetInfos;


				TargetConfiguration targetConfiguration = new TargetConfiguration();
				targetConfiguration.PrepareCalculation(settings._robotConfigSettings.Robot,
					settings.ToolData,
					settings._robotConfigSettings.Wobj0,
					settings._robotConfigSettings.ExAxisList,
					settings._targetConfigSettings.Config.config);



				// Writes the transformed matrices and external-axis values back into each
				// RobotTarget, then calculates that target's configuration, one target at a time.
				for (int i = 0; i < targetList.Count; i++)
				{
					RobotTarget robotTargetInList = targetList[i];
					robotTargetInList.Mat = listinfo[i].Mat;
                    robotTargetInList.MatInWobj0 = listinfo[i].MatInWobj0;
                    robotTargetInList.MatInActiveWobj = listinfo[i].MatInActiveWobj;
					for (int j = 0; j < robotTargetInList.ExAxisValues.Length; j++)
					{
						robotTargetInList.ExAxisValues[j] = listinfo[i].ExAxisValues[j];
					}

					targetConfiguration.CalculateTarget(robotTargetInList);
				}




			}
			catch (Exception ex)
			{
				// Logged as a warning; targets updated before the exception keep their new values.
				RobotStudio.Logger.AddMessage(new RobotStudio.LogMessage(ex.ToString(), RobotStudio.LogMessageSeverity.Warning));
				return 2; // System Error
			}

			return 0;
		}

		/// <summary>
		/// recalculate
		/// </summary>
		/// <param name="robotPath"></param>
		/// <param name="settings"></param>
		/// <param name="result"></param>
		/// <returns></returns>
		public static int RecalculateRobotPath(List<RobotInstructionNode> robotPath,
			PathConvertSettings settings, ref ConfigurationResult result)
		{
		    try
			{

				// Recomputes configurations for an existing instruction list without touching
				// target matrices; on an exception, result stays as passed in and nothing is
				// logged.
				TargetConfiguration targetConfiguration = new TargetConfiguration();
				targetConfiguration.PrepareCalculation(settings._robotConfigSettings.Robot,
					settings.ToolData,
					settings._robotConfigSettings.Wobj0,
					settings._robotConfigSettings.ExAxisList,
					settings._targetConfigSettings.Config.config);

				result = targetConfiguration.CalculatePath(robotPath);


			}
			catch (Exception)
			{
				return 2; // System Error
			}

			return 0;
		}

		public static int CheckReachability(List<TargetInfo> lTargetInfo,
			PathConvertSettings settings)
		{
			try
			{
				TargetConfiguration targetConfiguration = new TargetConfiguration();
				// Uses the station's WorkObject, while the other methods use Wobj0.
				targetConfiguration.PrepareCalculation(settings._robotConfigSettings.Robot,
					settings.ToolData,
					settings._robotConfigSettings.WorkObject,
					settings._robotConfigSettings.ExAxisList,
					settings._targetConfigSettings.Config.config);

				foreach (var ti in lTargetInfo)
				{
					string err = null;
					// Target matrices are in millimetres and the wrist-centre check takes metres,
					// so the matrix in mat is converted first.
					Matrix4 mat = ti.Mat;
					// to m
					TargetInfoHelper.MatMM2M(ref mat);
					bool isReachable = targetConfiguration.KIN.ReachabilityToWristCenterPos(mat, ref err);
					// Each target gets NOT_ERROR or JOINT_LIMIT and the error text from the check
					// is not kept; targets checked before an exception keep their new type.
					if (isReachable)
						ti.ErrorType = MotionErrorType.NOT_ERROR;
					else
						ti.ErrorType = MotionErrorType.JOINT_LIMIT;
				}
			}
			catch (Exception)
			{
				return 2; // System Error
			}

			return 0;
		}
	}
	/// <summary>
	/// Interpolater 构建器
	/// </summary>
	public static class InterpolaterHelper
	{
		/// <summary>
		/// Returns null unless the station has a rotary table and slot 0 holds a
		/// PositionerInterpolationSetting.
		/// </summary>
		public static RotaryTableInterpolater MakeRotaryTableInterpolater(PathConvertSettings settings)
		{
			RotaryTableInterpolater rotaryInterp = null;
			
			if (settings._robotConfigSettings.RotaryTable != null)
			{
				PositionerInterpolationSetting locInterpSetting = settings._targetConfigSettings.ExAxisSetting[0] as PositionerInterpolationSetting;
				if (locInterpSetting != null)
				{
					// The table frame comes in metres and is converted to millimetres to match the
					// targets, and the axis range is fixed at -180 to 180.
					Matrix4 frame = settings._robotConfigSettings.RotaryTable.BaseFrame.GlobalMatrix;
					// into mm
					TargetInfoHelper.MatM2MM(ref frame);
					rotaryInterp = new RotaryTableInterpolater(
						frame,
						settings._robotConfigSettings.ExAxisIndexList[StationSetting.kRotaryTable],
						-180, 180,
						(EnumStrategyType)locInterpSetting.type);
				}
			}
			return rotaryInterp;
		}
		public static List<ExAxisInterpolater> MakeExAxisInterplaters(PathConvertSettings settings)
		{
			// The list holds the rotary interpolater first and the track one second, and it is
			// empty when neither axis is set up.
			List<ExAxisInterpolater> interpolaters = new List<ExAxisInterpolater>();
			// rotary interpolater
			if (settings._robotConfigSettings.RotaryTable != null)
			{
				PositionerInterpolationSetting locInterpSetting = settings._targetConfigSettings.ExAxisSetting[0] as PositionerInterpolationSetting;
				if(locInterpSetting != null)
				{
					Matrix4 frame = settings._robotConfigSettings.RotaryTable.BaseFrame.GlobalMatrix;
					// into mm
					TargetInfoHelper.MatM2MM(ref frame);
					RotaryTableInterpolater rotaryInterp = new RotaryTableInterpolater(
                        frame,
						settings._robotConfigSettings.ExAxisIndexList[StationSetting.kRotaryTable],
					    -180, 180,
						(EnumStrategyType)locInterpSetting.type);
					interpolaters.Add(rotaryInterp);
				}

			}

			// track interpolater
			if (settings._robotConfigSettings.Track != null)
			{
				TrackInterpolationSetting trackInterpSetting = settings._targetConfigSettings.ExAxisSetting[1] as TrackInterpolationSetting;
				if (trackInterpSetting != null)
				{
					LinearTrackInterpolater trackItp = new LinearTrackInterpolater();
					trackItp.Mode = trackInterpSetting.mode;
					// TrackOffset comes from CurrentValue, which
					// TrackInterpolationSetting.formateCurrent fills according to the chosen mode.
					trackItp.TrackOffset = trackInterpSetting.CurrentValue;
					trackItp.FirstTargetOffset = trackInterpSetting.StartDis;
					trackItp.LastTargetOffset = trackInterpSetting.EndDis;
					trackItp.ReturnValve = trackInterpSetting.ReturnValve;
					interpolaters.Add(trackItp);
				}
			}

			return interpolaters;
		}
	}
}
