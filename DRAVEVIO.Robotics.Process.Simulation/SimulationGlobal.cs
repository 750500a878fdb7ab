/*
 * Static helpers shared by the simulation. They find and log on to the virtual controller that
 * runs the active station's system and its matching task, get the station's collision set, read
 * the circular, via and to points of a move instruction, and turn motion errors into display error
 * levels. The controller and task found are cached in static fields, so CONTROLLER must be read
 * before TASK. The point helpers catch any exception and answer false or null.
 */
using System;
using System.Collections.Generic;
using System.IO;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Define the Global class
    /// </summary>
    public class SimulationGlobal
    {
        #region variable

        /// <summary>
        /// Reused by every read of CONTROLLER, which rescans each time.
        /// </summary>
        private static NetworkScanner _scanner = null;
        /// <summary>
        /// Last controller that matched; it is kept even when a later scan finds none.
        /// </summary>
        private static Controller _controller = null;
        private static Task _task = null;

        public static string VCEntryPoint = "mppSim";
        public static string VCModulename = "mPpTempSim";
        /// <summary>
        /// Path.GetTempPath ends with a separator, so the folder name is appended directly.
        /// </summary>
        public static string VCFileFolder = Path.GetTempPath() + ".robotstudio.machining\\";
        public static string TargetsTag = "Targets";

        public static bool VCControllerReady()
        {
            // The casts assume the active project is a station and the active task belongs to an
            // IRC5 controller.
            Station sta = (Station)Project.ActiveProject;
            RsIrc5Controller irc5 = (RsIrc5Controller)sta.ActiveTask.Parent;
            // Ready only when a connection exists and its state is Connected.
            if (irc5.ControllerConnection == null || irc5.ControllerConnection.State != global::RobotStudio.API.Internal.ApiControllerConnectionState.Connected)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Log message
        /// </summary>
        public static void Log(string format, params object[] args)
        {
            // format follows string.Format rules, so literal braces must be doubled and
            // placeholders must match args.
            Logger.AddMessage("[Simulation] " + string.Format(format, args));
        }

        #endregion


        /////////////////////////////////////////////////////////////////
        // Record the virtual controller and task
        /////////////////////////////////////////////////////////////////


        /// <summary>
        /// Search controller and connect it.
        /// </summary>
        public static Controller CONTROLLER
        {
            get
            {
                Station sta = (Station)Project.ActiveProject;
                RsIrc5Controller irc5 = (RsIrc5Controller)sta.ActiveTask.Parent;
                // Without a connection, null is returned without scanning, and the cached
                // controller is left as it was.
                if (irc5.ControllerConnection == null)
                {
                    return null;
                }

                // The system path is made absolute so it can be compared with each virtual
                // controller's base directory; the comparison is an exact, case-sensitive string
                // match.
                string altpath = Path.GetFullPath(irc5.SystemPath);
                if (_scanner == null)
                {
                    _scanner = new NetworkScanner();
                }
                _scanner.Scan();
                ControllerInfo[] cons = _scanner.GetControllers(NetworkScannerSearchCriterias.Virtual);
                if (cons.Length > 0)
                {
                    for (int i = 0; i < cons.Length; i++)
                    {
                        if (cons[i] != null && cons[i].BaseDirectory != null)
                        {
                            if (altpath == cons[i].BaseDirectory.FullName)
                            {
                                // A controller is kept only if it is connected and at the VC run
                                // level; otherwise the search moves on to the next entry.
                                Controller con = ControllerFactory.CreateFrom(cons[i]);
                                if (IsControllerInReadyMode(con))
                                {
                                    if (_controller != null && !ReferenceEquals(_controller, con))
                                    {
                                        _controller.Dispose();
                                    }
                                    _controller = con;
                                    // Logs on as the default user unless that user is already the
                                    // current one.
                                    if (_controller.CurrentUser == null
                                        || _controller.CurrentUser.Name != UserInfo.DefaultUser.Name)
                                    {
                                        _controller.Logon(UserInfo.DefaultUser);
                                    }
                                    break;
                                }
                                if (con != null && !ReferenceEquals(con, _controller))
                                {
                                    con.Dispose();
                                }
                            }
                        }
                    }
                }
                // If nothing matched on this scan, the controller from an earlier call is
                // returned, or null if none was ever found.
                return _controller;
            }
        }


        /// <summary>
        /// Get the task on virtual controller
        /// </summary>
        public static Task TASK
        {
            get
            {
                Station sta = (Station)Project.ActiveProject;
                // Uses the cached controller rather than CONTROLLER, so it returns null unless
                // CONTROLLER was read earlier. The task is matched by the active task's name.
                _task = pvFindTaskByName(_controller, sta.ActiveTask.Name);
                return _task;

            }
        }

        /// <summary>
        /// Task find in virtual controller.
        /// </summary>
        private static Task pvFindTaskByName(Controller con, string TaskName)
        {
            if (con == null)
            {
                return null;
            }
            Task[] taskList = con.Rapid.GetTasks();
            for (int i = 0; i < taskList.Length; i++)
            {
                // The first task with exactly that name wins; null is returned when none matches.
                if (taskList[i].Name == TaskName)
                {
                    return taskList[i];
                }
            }
            return null;
        }


        /// <summary>
        /// Identify if the controller in ready mode.
        /// </summary>
        private static bool IsControllerInReadyMode(Controller Cont)
        {
            if (Cont == null)
            {
                return false;
            }
            if (!Cont.Connected)
            {
                return false;
            }
            if (Cont.RunLevel != Level.VC)
            {
                return false;
            }
            return true;
        }

        //////////////////////////////////////////////////////////
        /// <summary>
        /// Get the collision set. If not exist, insert them
        /// </summary>
        /// <returns>collision set</returns>
        public static CollisionSet GetStationCollisionSet()
        {
            // Looks the set up by the name CollisionSet. An existing set is returned unchanged;
            // otherwise this new set is added to the station.
            CollisionSet cs = new CollisionSet();
            cs.Name = "CollisionSet";
            CollisionSet compareCollisionSet = CollisionSetContains(cs);
            if (compareCollisionSet != null)
            {
                cs = compareCollisionSet;
            }
            else
            {
                ResetCollisionSet(cs);
            }
            return cs;
        }

        /// <summary>
        /// reset the CollisionSet
        /// </summary>
        public static void ResetCollisionSet(CollisionSet cs)
        {
            // The name is forced so that this set replaces the first station set with the same
            // name, or is simply added if there is none.
            cs.Name = "CollisionSet";
            Station station = Project.ActiveProject as Station;
            CollisionSet compareCollisionSet = CollisionSetContains(cs);
            if (compareCollisionSet == null)
            {
                station.CollisionSets.Add(cs);
            }
            else
            {
                station.CollisionSets.Remove(compareCollisionSet);
                station.CollisionSets.Add(cs);
            }
        }

        /// <summary>
        /// check if the CollisionSet exists
        /// </summary>
        private static CollisionSet CollisionSetContains(CollisionSet cs)
        {
            Station station = Project.ActiveProject as Station;
            foreach (CollisionSet cst in station.CollisionSets)
            {
                // Only the name is compared, and the first match is returned.
                if (cst.Name == cs.Name)
                {
                    return cst;
                }
            }
            return null;
        }


        //////////////////////////////////////////////////////////////////
        // Check the extension properties of the robtarget
        //////////////////////////////////////////////////////////////////

        /// <summary>
        /// Check if the instruction has via pint
        /// </summary>
        public static bool HasViaPoint(RsMoveInstruction moveIns)
        {
            try
            {
                // An instruction with no parent counts as having no point.
                if (moveIns.Parent == null)
                {
                    return false;
                }
                RsInstructionArgument arg = moveIns.GetViaPointArgument();
                if (arg != null)
                {
                    // A value containing an opening parenthesis counts as no point; any other
                    // value counts as a point, which ViaPoint then looks up as a target name. A
                    // missing argument or any exception also gives false.
                    if (arg.Value.Contains("("))
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the instruction has circ point
        /// </summary>
        public static bool HasCircPoint(RsMoveInstruction moveIns)
        {
            try
            {
                if (moveIns.Parent == null)
                {
                    return false;
                }
                RsInstructionArgument arg = moveIns.GetCirPointArgument();
                if (arg != null)
                {
                    // Same rule as HasViaPoint, applied to the circular point argument.
                    if (arg.Value.Contains("("))
                    {
                        return false;
                    }
                    else
                    {

                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if the instruction has to point
        /// </summary>
        public static bool HasToPoint(RsMoveInstruction moveIns)
        {
            try
            {
                if (moveIns.Parent == null)
                {
                    return false;
                }
                RsInstructionArgument arg = moveIns.GetToPointArgument();
                if (arg != null)
                {
                    // Same rule as HasViaPoint, applied to the to point argument.
                    if (arg.Value.Contains("("))
                    {
                        return false;
                    }
                    else
                    {

                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// get the via point of instruction
        /// </summary>
        public static RsTarget ViaPoint(RsMoveInstruction moveIns)
        {
            try
            {

                // Unlike HasViaPoint, this does not check Parent; it looks the argument value up
                // among the active task's targets.
                RsInstructionArgument arg = moveIns.GetViaPointArgument();
                if (arg == null)
                {
                    return null;
                }
                RsTarget[] targets = Station.ActiveStation.ActiveTask.FindTargetsByRobTarget(arg.Value);
                if (targets.Length > 0)
                {
                    // When several targets match, the first is returned; no match or any exception
                    // gives null.
                    return targets[0];
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// get the circ point of instruction
        /// </summary>
        public static RsTarget CircPoint(RsMoveInstruction moveIns)
        {
            try
            {
                Station station = Project.ActiveProject as Station;
                RsTask task = station.ActiveTask;
                RsInstructionArgument arg = moveIns.GetCirPointArgument();
                if (arg == null) { return null; }
                // Searches the active task's targets and returns the first match; no match, like
                // any exception, gives null.
                RsTarget[] targets = task.FindTargetsByRobTarget(arg.Value);
                if (targets.Length > 0) { return targets[0]; }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// get the to point of instruction
        /// </summary>
        public static RsTarget ToPoint(RsMoveInstruction moveIns)
        {
            try
            {
                Station station = Project.ActiveProject as Station;
                RsTask task = station.ActiveTask;
                RsInstructionArgument arg = moveIns.GetToPointArgument();
                if (arg == null) { return null; }
                // Same lookup as CircPoint, applied to the to point argument.
                RsTarget[] targets = task.FindTargetsByRobTarget(arg.Value);
                if (targets.Length > 0) { return targets[0]; }
                return null;
            }
            catch
            {
                return null;
            }
        }


        ////////////////////////////////////////////////////
        /// <summary>
        /// get the priority of an error
        /// </summary>
        public static ErrorType GetPriorityType(ErrorType type)
        {
            // Picks a level from the numeric value of type, checked in rising bands: 0 gives None,
            // anything below 2 gives InterCollision, 2 to 3 gives Collision, 4 to 63
            // InterSingularity, 64 to 511 WristFlip, 512 to 1023 Singularity, 1024 to 0xFFF
            // InterOutsideReach, and 0x1000 to 0x3FFF OutsideReach. Values from 0x4000 upward stay
            // NotReady. For example, 100 lies between 64 and 511 and gives WristFlip.
            ErrorType priority = ErrorType.NotReady;
            // NotReady is tested before the bands, so it keeps its level whatever its numeric
            // value is.
            if (type == ErrorType.NotReady)
            {
                priority = ErrorType.NotReady;
            }
            else if ((int)type == 0)
            {
                priority = ErrorType.None;
            }
            else if ((int)type < 2)
            {
                priority = ErrorType.InterCollision;
            }
            else if ((int)type < 4)
            {
                priority = ErrorType.Collision;
            }
            else if ((int)type < 64)
            {
                priority = ErrorType.InterSingularity;
            }
            else if ((int)type < 512)
            {
                priority = ErrorType.WristFlip;
            }
            else if ((int)type < 1024)
            {
                priority = ErrorType.Singularity;
            }
            else if ((int)type < 0x1000)
            {
                priority = ErrorType.InterOutsideReach;
            }
            else if ((int)type < 0x4000)
            {
                priority = ErrorType.OutsideReach;
            }
            return priority;
        }

        /////////////////////////////////////////////////////////
        /// <summary>
        /// transform the initial type
        /// </summary>
        /// <param name="type">initial type</param>
        /// <param name="isInter">if interpolated points</param>
        /// <returns>end type</returns>
        public static ErrorType ErrorTrans(MotionErrorType type, bool isInter)
        {
            // Follows the same mapping as SimOperationData.initErrorType, except that None gives
            // None and isInter selects the Inter level for interpolated points. Unlisted values
            // give Other or InterOther.
            ErrorType errorType;
            switch (type)
            {
                case MotionErrorType.None:
                    errorType = ErrorType.None;
                    break;
                case MotionErrorType.OutsideReach://wrong robot type or the target is too far
                    if (isInter)
                    {
                        errorType = ErrorType.InterOutsideReach;
                    }
                    else
                    {
                        errorType = ErrorType.OutsideReach;
                    }
                    break;
                case MotionErrorType.OutOfRange://the external and robot not in the range
                    if (isInter)
                    {
                        errorType = ErrorType.InterOutOfRange;
                    }
                    else
                    {
                        errorType = ErrorType.OutOfRange;
                    }
                    break;
                case MotionErrorType.Singularity://it is in the singularity, eg the axis6 and 4 are in a line
                    if (isInter)
                    {
                        errorType = ErrorType.InterSingularity;
                    }
                    else
                    {
                        errorType = ErrorType.Singularity;
                    }
                    break;
                case MotionErrorType.WristFlip://the singularity,but change the axis6 and axis4
                    if (isInter)
                    {
                        errorType = ErrorType.InterWristFlip;
                    }
                    else
                    {
                        errorType = ErrorType.WristFlip;
                    }
                    break;
                case MotionErrorType.LargeJointChange://The axis angle is changed widly into outside range
                    if (isInter)
                    {
                        errorType = ErrorType.InterLargeJointChange;
                    }
                    else
                    {
                        errorType = ErrorType.LargeJointChange;
                    }
                    break;
                case MotionErrorType.Collision:
                    if (isInter)
                    {
                        errorType = ErrorType.InterCollision;
                    }
                    else
                    {
                        errorType = ErrorType.Collision;
                    }
                    break;
                default:
                    if (isInter)
                    {
                        errorType = ErrorType.InterOther;
                    }
                    else
                    {
                        errorType = ErrorType.Other;
                    }
                    break;
            }
            return errorType;
        }
    }
}
