/*
 * Static helpers link the add-in's path points to station targets. CreateRsTarget builds a target
 * from a path point, tags it with a CreatedBy attribute and hands it to ResetRsTarget, which
 * copies the name, work object, frame and six external axis values.
 * RemoveRsTargetsCreatedByPathEditor later finds targets by that tag and deletes them. The other
 * members search the UI's window and control trees by type, express frames in the active task,
 * find the work object named wobj0, and log control trees or object fields for debugging. Station
 * access goes through Station.ActiveStation and its ActiveTask, so both are assumed to exist.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;

using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary> RS API helper </summary>
    public class RSHelper
    {
        /// <summary>
        /// Returns the control of the first document window whose control is a GraphicControl, in
        /// the order UIEnvironment.Windows lists them, or null when none matches.
        /// </summary>
        public static GraphicControl GetMainGraphicControl()
        {
            GraphicControl graph = null;
            foreach(Window window in UIEnvironment.Windows)
            {
                if (window.Control is GraphicControl && window is DocumentWindow)
                {
                    graph = window.Control as GraphicControl;
                    break;
                }
            }
            return graph;
        }

        /// <summary> Get subcontrol </summary>
        /// <param name="parent"> parent control </param>
        /// <param name="fullName"> full name of control's type </param>
        /// <returns> Found control or null </returns>
        public static Control GetSubControl(Control parent, string fullName)
        {
            // Depth-first search on the full type name. Each child is tested before its own
            // children are searched, so the first match in an earlier branch wins. The parent
            // itself is never tested, and null means no descendant matched.
            Control foundControl = null;
            foreach (Control ctrl in parent.Controls)
            {
                if (ctrl.GetType().FullName == fullName)
                {
                    foundControl = ctrl;
                    break;
                }

                Control subControl = GetSubControl(ctrl, fullName);
                if (subControl != null)
                {
                    foundControl = subControl;
                    break;
                }
            }
            return foundControl;
        }

        public static void ResetRsTarget(RsTarget rsTarget, RobotTarget robotTarget, RsWorkObject workObj)
        {
            string name = GetRsTargetName(robotTarget);
            // Names longer than 32 characters keep only their first 32, so a 40-character name
            // loses its last 8. The station target's name is then copied from its RobTarget so the
            // two agree.
            if (name.Length > 32)
            {
                name = name.Substring(0, 32);
            }
            rsTarget.RobTarget.Name = name;
            rsTarget.Name = rsTarget.RobTarget.Name;
            rsTarget.WorkObject = workObj;

            // MatMM2M changes mat in place through ref before it becomes the RobTarget frame,
            // which is relative to the work object set just above.
            Matrix4 mat = robotTarget.MatInActiveWobj;
            TargetInfoHelper.MatMM2M(ref mat); 
            rsTarget.RobTarget.Frame.Matrix = mat;

            // Indices 0 to 5 of ExAxisValues fill Eax_a to Eax_f in order, so the list must hold
            // at least six values.
            DRAVEVIO.Robotics.RobotStudio.Stations.ExternalAxisValues externalAxes = new DRAVEVIO.Robotics.RobotStudio.Stations.ExternalAxisValues();
            externalAxes.Eax_a = robotTarget.ExAxisValues[0];
            externalAxes.Eax_b = robotTarget.ExAxisValues[1];
            externalAxes.Eax_c = robotTarget.ExAxisValues[2];
            externalAxes.Eax_d = robotTarget.ExAxisValues[3];
            externalAxes.Eax_e = robotTarget.ExAxisValues[4];
            externalAxes.Eax_f = robotTarget.ExAxisValues[5];
            rsTarget.RobTarget.SetExternalAxes(externalAxes, false);
        }

        /// <summary> Get RS Target name by robot target </summary>
        public static string GetRsTargetName(RobotTarget target)
        {
            string name = string.Empty;
            // A circular move has two targets on one instruction, and a suffix tells them apart:
            // for an instruction named p10, its Target2 gives p10_t2 and the other gives p10_t1.
            // Other move types use the instruction name alone, and every result passes through
            // PathEdit.GetValidName.
            if (target.Instruction.MotionType == MoveType.Circular)
            {
                if (target == target.Instruction.Target2)
                {
                    name = target.Instruction.Name + "_t2";
                }
                else
                {
                    name = target.Instruction.Name + "_t1";
                }
            }
            else
            {
                name = target.Instruction.Name;
            }
            return PathEdit.GetValidName(name, "_", 1);
        }

        /// <summary> Remove RS targets created by PathEditor </summary>
        public static void RemoveRsTargetsCreatedByPathEditor()
        {
            // Matches are collected first and removed in a second loop, so the Targets collection
            // is not changed while it is being enumerated. Only targets whose CreatedBy value is
            // exactly PathEditor are removed.
            List<RsTarget> targetsToDelete = new List<RsTarget>();
            foreach (RsTarget tgt in Station.ActiveStation.ActiveTask.Targets)
            {
                string value = string.Empty;
                if (tgt.Attributes.TryGetValue(kCreatedBy, out value))
                {
                    if (value == kPathEditor)
                    {
                        targetsToDelete.Add(tgt);
                    }
                }
            }
            foreach (RsTarget target in targetsToDelete)
            {
                Station.ActiveStation.ActiveTask.Targets.Remove(target);
            }
        }
        const string kCreatedBy = "CreatedBy";
        const string kPathEditor = "PathEditor";

        /// <summary> Create RS Target by robot target </summary>
        public static RsTarget CreateRsTarget(RobotTarget robotTarget, RsWorkObject workObj)
        {
            // ResetRsTarget later overwrites this name and applies the 32-character limit. The
            // CreatedBy tag added before that call is what lets RemoveRsTargetsCreatedByPathEditor
            // find this target.
            RsRobTarget rsRobTarget = new RsRobTarget();
            rsRobTarget.Name = GetRsTargetName(robotTarget);

            RsTarget rsTarget = new RsTarget(workObj, rsRobTarget);
            rsTarget.ShowName = true;
            rsTarget.Attributes.Add(kCreatedBy, kPathEditor);
            RSHelper.ResetRsTarget(rsTarget, robotTarget, workObj);
            return rsTarget;
        }

        /// <summary> for ad-hoc debug purpose, traverse RS tool 
        /// window and print control information </summary>
        public static void TraverseToolWindows()
        {
            // Logs each tool window caption until one equals the fixed caption below, then logs
            // that window's control tree and stops.
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is ToolWindow)
                {
                    Logger.AddMessage("[tool window]: " + window.Caption);
                    if (window.Caption == "Joint jog: RTT_BOBIN_11_7")
                    {
                        TraverseControl(window.Control, "  ");
                        break;
                    }
                }
            }
        }

        public static void TraverseControl(Control ctrl, string prefix)
        {
            // Each level of recursion adds four spaces to the prefix, so the log shows nesting as
            // indentation.
            Logger.AddMessage(String.Format("{0} text:{1}, type:{2}", 
                 prefix, ctrl.Text, ctrl.GetType().FullName));
            if (ctrl.HasChildren)
            {
                foreach (Control child in ctrl.Controls)
                {
                    TraverseControl(child, "    " + prefix);
                }
            }
        }

        public static void PrintObject(object obj)
        {
            FieldInfo[] fields = obj.GetType().GetFields(
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance |
                System.Reflection.BindingFlags.Public);
            Logger.AddMessage("obj: " + obj.ToString());
            foreach (FieldInfo field in fields)
            {
                object value = field.GetValue(obj);
                Logger.AddMessage(string.Format("    {0} : {1} ({2})",
                    field.Name,
                    value,
                    value == null ? "null" : value.GetType().FullName));
            }
        }

        // get the EventKeyDown handler from control
        public static Delegate GetKeyDown(Control control)
        {
            //Get the Keydown event
            FieldInfo keyDownField = typeof(Control).GetField("EventKeyDown", BindingFlags.NonPublic | BindingFlags.Static);
            // Reads Control's static key for the KeyDown event and the control's protected Events
            // list. Indexing the list with that key returns the combined KeyDown handlers, or null
            // if none are attached.
            object keyDownKey = keyDownField.GetValue(null);

            //Get the Events property 
            PropertyInfo eventsProperty = typeof(Component).GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance);
            EventHandlerList eventHandlers = (EventHandlerList)eventsProperty.GetValue(control, null);

            return eventHandlers[keyDownKey];
        }

        /// <summary> Get base workobject </summary>
        public static RsWorkObject GetWobj0()
        {
            RsWorkObject wobj = null;
            // Returns the first work object declaration in the active task whose name is exactly
            // wobj0 (case-sensitive), or null.
            RsDataDeclaration[] decls = Station.ActiveStation.ActiveTask.FindDataDeclarationsByType(typeof(RsWorkObject));
            foreach (RsDataDeclaration decl in decls)
            {
                RsWorkObject tmpWobj = (RsWorkObject)decl;
                if (string.Equals(tmpWobj.Name, "wobj0"))
                {
                    wobj = tmpWobj;
                    break;
                }
            }
            return wobj;
        }

        /// <summary> Get mat in active task </summary>
        public static Matrix4 MatInActiveTask(RobotTarget target)
        {
            // Starts from the target's frame in wobj0, adjusts it with MatMM2M, and premultiplies
            // it by the active task's frame.
            Matrix4 mat = target.MatInWobj0;
            TargetInfoHelper.MatMM2M(ref mat); 
            return Station.ActiveStation.ActiveTask.Frame * mat;
        }
    }
}
