/*
 * Looks up tasks, tools, work objects and external-axis units in the station open in RobotStudio.
 * Every lookup starts from Project.ActiveProject cast to Station and scans in the order the
 * station lists its controllers, tasks and declarations. Each one returns the first exact,
 * case-sensitive name match, or null when nothing matches. CheckStation tells whether an active
 * station exists, and the other methods assume one does.
 */
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 工程实体类
    /// </summary>
    public static class StationEntity
    {
        /// <summary>
        /// 获取当前任务对象
        /// </summary>
        /// <returns>当前任务对象</returns>
        public static RsTask GetCurrentTask()
        {
            // The as cast yields null when the active project is not a station, and reading
            // ActiveTask then throws; CheckStation tests for this case.
            Station stn = Project.ActiveProject as Station;
            return stn.ActiveTask;
        }

        /// <summary>
        /// 获取任务对象
        /// </summary>
        /// <param name="mechanismName">机械装置名称</param>
        /// <returns>任务对象</returns>
        public static RsTask GetTask(string mechanismName)
        {
            // Matches the task's mechanism name, not the task name, and the first match across all
            // controllers wins.
            List<RsTask> tasks = GetAllTask();
            RsTask task = null;
            foreach (RsTask t in tasks)
            {
                if (t.Mechanism.Name.Equals(mechanismName))
                {
                    task = t;
                    break;
                }
            }

            return task;
        }

        /// <summary>
        /// 获取所有任务对象
        /// </summary>
        /// <returns>任务对象列表</returns>
        public static List<RsTask> GetAllTask()
        {
            List<RsTask> tasks = new List<RsTask>();
            Station stn = Project.ActiveProject as Station;
            // Collects tasks controller by controller in station order, so the result is empty
            // when there are no controllers.
            foreach (RsIrc5Controller Irc5 in stn.Irc5Controllers)
            {
                foreach (RsTask task in Irc5.Tasks)
                {
                    tasks.Add(task);
                }
            }

            return tasks;
        }

        /// <summary>
        /// 检查当前工程是否存在
        /// </summary>
        /// <returns>bool（true:存在，false:不存在）</returns>
        public static bool CheckStation()
        {
            // Uses the same as cast as the lookups, so a project of any other type counts as no
            // station.
            Station stn = Project.ActiveProject as Station;
            if (null == stn)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 在任务task中查找名称为toolName的Tool
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <param name="toolName">工具名称</param>
        /// <returns>工具数据对象</returns>
        public static RsToolData GetToolData(RsTask task, string toolName)
        {
            RsToolData data = null;
            RsToolData tool;
            // Only declarations of type RsToolData are scanned, and String.Equals compares
            // ordinally, so case must match.
            foreach (RsDataDeclaration declare in task.FindDataDeclarationsByType(typeof(RsToolData)))
            {
                tool = (RsToolData)declare;
                if (String.Equals(tool.Name, toolName))
                {
                    data = tool;
                    break;
                }
            }

            return data;
        }

        /// <summary>
        /// 获取任务中所有坐标系
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <returns>坐标系对象列表</returns>
        public static List<RsWorkObject> GetAllWorkObjects(RsTask task)
        {
            List<RsWorkObject> wObjs = new List<RsWorkObject>();
            RsWorkObject workObject;
            // Returns every work-object declaration of the task, in the order
            // FindDataDeclarationsByType gives them.
            foreach (RsDataDeclaration declare in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                workObject = (RsWorkObject)declare;
                wObjs.Add(workObject);
            }

            return wObjs;
        }

        /// <summary>
        /// 根据名称查找坐标系
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <param name="wobjName">坐标系名称</param>
        /// <returns>坐标系对象</returns>
        public static RsWorkObject GetWorkObject(RsTask task, string wobjName)
        {
            RsWorkObject wObj = null;
            RsWorkObject workObject;
            foreach (RsDataDeclaration declare in task.FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                workObject = (RsWorkObject)declare;
                // An exact, case-sensitive match, and the first work object with that name is
                // returned.
                if (workObject.Name.Equals(wobjName))
                {
                    wObj = workObject;
                    break;
                }
            }

            return wObj;
        }

        /// <summary>
        /// 获取任务中所有额外轴
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <returns>额外轴对象列表</returns>
        public static List<RsMechanicalUnit> GetAllExternalAxisUnits(RsTask task)
        {
            // Units of the task whose mechanism is not an external axis are dropped.
            RsMechanicalUnit[] units = RsIrc5Controller.FindMechanicalUnitsByTask(task);
            List<RsMechanicalUnit> ret = new List<RsMechanicalUnit>();
            foreach (RsMechanicalUnit unit in units)
            {
                if (unit.Mechanism.MechanismType == MechanismType.ExternalAxis)
                {
                    ret.Add(unit);
                }
            }

            return ret;
        }

        /// <summary>
        /// 根据名称查找额外轴
        /// </summary>
        /// <param name="task">任务对象</param>
        /// <param name="mechanismName">额外轴名称</param>
        /// <returns>额外轴对象</returns>
        public static RsMechanicalUnit GetExternalAxisUnit(RsTask task, string mechanismName)
        {
            RsMechanicalUnit unit = null;
            List<RsMechanicalUnit> units = GetAllExternalAxisUnits(task);
            foreach (RsMechanicalUnit u in units)
            {
                // Matches the unit's mechanism name, which may differ from the unit's own name
                // that appears in interpolation setting names.
                if (u.Mechanism.Name.Equals(mechanismName))
                {
                    unit = u;
                    break;
                }
            }
            return unit;
        }
    }
}
