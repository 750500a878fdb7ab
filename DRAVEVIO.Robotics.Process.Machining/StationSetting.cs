/*
 * Records a robot cell's selection so it can be rebuilt later: the active task's mechanism, its
 * wobj0, a base tool, a work object and up to two external axis units. The live station objects
 * sit in non-serialized fields, and their names are serialized beside them. After deserialization,
 * Restore looks each object up again by name through StationEntity and makes the task, tool and
 * work object active again. The constructor instead reads everything from the station's active
 * task. Setting ExAxisList also switches each unit's activation mode and builds the per-slot name
 * and axis-index lists that Restore and callers read.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class StationSetting
    {
        /// <summary>
        /// Slot numbers into ExAxisList: RotaryTable returns slot 0 and Track returns slot 1.
        /// </summary>
        public const int kRotaryTable = 0;

        public const int kTrack = 1;

        /// <summary>
        /// Matches the two-slot arrays that Init and Restore build.
        /// </summary>
        public const int kExAxisCount = 2;

        /// <summary>
        /// Live station objects are not serialized. The name fields below are, and Restore uses
        /// them to find the objects again.
        /// </summary>
        [NonSerialized]
        private Mechanism _robot;

        [NonSerialized]
        private RsWorkObject _wobj0;

        [NonSerialized]
        private RsToolData _baseTooling;

        [NonSerialized]
        private RsWorkObject _workObject;

        [NonSerialized]
        private RsMechanicalUnit[] _exAxisList;

        private string _robotName;

        private string _workObjectName;

        private string _baseToolingName;

        private string[] _exAxisNameList;

        /// <summary>
        /// For each slot, the unit's first logical axis minus 7. It is -1 for an empty slot or for
        /// a unit without logical axes. Only the ExAxisList setter fills it.
        /// </summary>
        private int[] _exAxisIndexList;

        public StationSetting()
        {
            this.Init();
        }

        /// <summary>
        /// Takes the first work object declaration in the current task whose name is exactly wobj0.
        /// If there is none, _wobj0 keeps its previous value.
        /// </summary>
        private void InitWobj0()
        {
            foreach (RsDataDeclaration item in StationEntity.GetCurrentTask().FindDataDeclarationsByType(typeof(RsWorkObject)))
            {
                RsWorkObject rsWorkObject = (RsWorkObject)item;
                if (string.Equals(rsWorkObject.Name, "wobj0"))
                {
                    this._wobj0 = rsWorkObject;
                    break;
                }
            }
        }

        /// <summary>
        /// Builds the selection from the station's active task, whose mechanism becomes Robot. The
        /// tool and work object are looked up by the stored names. Only slot 0 of the external-axis
        /// array can be filled here; the track slot stays null.
        /// </summary>
        private void Init()
        {
            Station activeStation = Station.ActiveStation;
            RsTask activeTask = activeStation.ActiveTask;
            this.Robot = activeTask.Mechanism;
            this.InitWobj0();
            this.BaseTooling = StationEntity.GetToolData(activeTask, this._baseToolingName);
            this.WorkObject = StationEntity.GetWorkObject(activeTask, this._workObjectName);
            RsMechanicalUnit[] exAxisUnits = new RsMechanicalUnit[kExAxisCount];
            for (int i = 0; i < exAxisUnits.Length; i++)
            {
                exAxisUnits[i] = null;
            }
            // When the work object's user frame is not programmed but names a mechanical unit, the
            // external axis with that unit name goes into slot 0. Because the WorkObject getter
            // falls back to the active work object, this check reads that one when no work object
            // was found by name.
            if (!this.WorkObject.UserFrameProgrammed && this.WorkObject.UserFrameMechanicalUnit != string.Empty)
            {
                RsMechanicalUnit exAxisAttachedWithWorkobj = this.GetExAxisAttachedWithWorkobj();
                if (exAxisAttachedWithWorkobj != null)
                {
                    exAxisUnits[kRotaryTable] = exAxisAttachedWithWorkobj;
                }
            }
            this.ExAxisList = exAxisUnits;
        }

        /// <summary>
        /// Rebuilds the live objects from the serialized names. If a task matches _robotName, the
        /// tool, work object and external axes are looked up in that task. The task then becomes
        /// the station's active task, and any tool and work object found become its active ones. If
        /// no task matches, it falls back to Init, as on construction.
        /// </summary>
        public void Restore()
        {
            Station station = Project.ActiveProject as Station;
            RsTask task = StationEntity.GetTask(this._robotName);
            if (task != null)
            {
                this.Robot = task.Mechanism;
                this._baseTooling = StationEntity.GetToolData(task, this._baseToolingName);
                this._workObject = StationEntity.GetWorkObject(task, this._workObjectName);
                RsMechanicalUnit[] exAxisUnits = new RsMechanicalUnit[kExAxisCount];
                // Each slot is looked up by its saved mechanism name, and a null name leaves the
                // slot empty. Without a name list, both slots stay empty. The loop reads two
                // entries, which matches name lists produced from the two-slot arrays built here.
                if (this._exAxisNameList != null)
                {
                    for (int i = 0; i < exAxisUnits.Length; i++)
                    {
                        if (this._exAxisNameList[i] == null)
                        {
                            exAxisUnits[i] = null;
                        }
                        else
                        {
                            exAxisUnits[i] = StationEntity.GetExternalAxisUnit(task, this._exAxisNameList[i]);
                        }
                    }
                }
                // Assigning through the setter re-applies the activation mode and rebuilds the
                // name and index lists from the units actually found.
                this.ExAxisList = exAxisUnits;
                station.ActiveTask = task;
                this.InitWobj0();
                if (this._baseTooling != null)
                {
                    task.ActiveTool = this._baseTooling;
                }
                if (this._workObject != null)
                {
                    task.ActiveWorkObject = this._workObject;
                }
                // The tool is fetched by name once more, after the task's active tool has been
                // set. _baseToolingName is not changed, because only the setter writes it.
                if (!string.IsNullOrEmpty(this._baseToolingName))
                {
                    this._baseTooling = StationEntity.GetToolData(task, this._baseToolingName);
                }
            }
            else
            {
                this.Init();
            }
        }

        /// <summary>
        /// The setter also records the mechanism name that Restore uses to find the task. A null
        /// mechanism stores an empty name.
        /// </summary>
        public Mechanism Robot
        {
            get
            {
                return this._robot;
            }
            set
            {
                this._robot = value;
                if (this._robot != null)
                {
                    this._robotName = this._robot.Name;
                }
                else
                {
                    this._robotName = string.Empty;
                }
            }
        }

        public RsWorkObject Wobj0
        {
            get
            {
                return this._wobj0;
            }
        }

        /// <summary>
        /// When no tool is held, the getter falls back to the current task's active tool and keeps
        /// it, without updating _baseToolingName. The setter stores the tool's name, or null.
        /// </summary>
        public RsToolData BaseTooling
        {
            get
            {
                if (this._baseTooling == null)
                {
                    this._baseTooling = StationEntity.GetCurrentTask().ActiveTool;
                }
                return this._baseTooling;
            }
            set
            {
                this._baseTooling = value;
                this._baseToolingName = ((this._baseTooling != null) ? this._baseTooling.Name : null);
            }
        }

        /// <summary>
        /// Same pattern as BaseTooling: the getter falls back to the current task's active work
        /// object without touching _workObjectName, and the setter keeps the name in step.
        /// </summary>
        public RsWorkObject WorkObject
        {
            get
            {
                if (this._workObject == null)
                {
                    this._workObject = StationEntity.GetCurrentTask().ActiveWorkObject;
                }
                return this._workObject;
            }
            set
            {
                this._workObject = value;
                this._workObjectName = ((this._workObject != null) ? this._workObject.Name : null);
            }
        }

        public int[] ExAxisIndexList
        {
            get
            {
                return this._exAxisIndexList;
            }
        }

        /// <summary>
        /// Setting a non-null array switches every filled unit to ActiveMotionTask activation and
        /// rebuilds both parallel lists at the array's length. Example: a unit whose first logical
        /// axis is 8 gets index 1, while an empty slot gets index -1 and a null name. Setting null
        /// leaves the name and index lists as they were.
        /// </summary>
        public RsMechanicalUnit[] ExAxisList
        {
            get
            {
                return this._exAxisList;
            }
            set
            {
                this._exAxisList = value;
                if (this._exAxisList != null)
                {
                    this._exAxisNameList = new string[this._exAxisList.Length];
                    this._exAxisIndexList = new int[this._exAxisList.Length];
                    for (int i = 0; i < this._exAxisList.Length; i++)
                    {
                        RsMechanicalUnit unit = this._exAxisList[i];
                        if (unit != null)
                        {
                            unit.ActivationMode = MechanicalUnitActivationMode.ActiveMotionTask;
                            int axisIndex = -1;
                            if (unit.GetLogicalAxis().Length > 0)
                            {
                                axisIndex = unit.GetLogicalAxis()[0] - 7;
                            }
                            this._exAxisIndexList[i] = axisIndex;
                            this._exAxisNameList[i] = unit.Mechanism.Name;
                        }
                        else
                        {
                            this._exAxisIndexList[i] = -1;
                            this._exAxisNameList[i] = null;
                        }
                    }
                }
            }
        }

        public RsMechanicalUnit RotaryTable
        {
            get
            {
                return this.ExAxisList[kRotaryTable];
            }
        }

        public RsMechanicalUnit Track
        {
            get
            {
                return this.ExAxisList[kTrack];
            }
        }

        /// <summary>
        /// True when at least one slot holds a unit. It reads the field directly, so ExAxisList
        /// must be non-null.
        /// </summary>
        public bool HasExAxis
        {
            get
            {
                return this._exAxisList.Count((RsMechanicalUnit item) => item != null) > 0;
            }
        }

        /// <summary>
        /// Among the current task's mechanical units, returns the first one whose mechanism is an
        /// external axis and whose unit name equals the work object's UserFrameMechanicalUnit.
        /// Returns null when none matches.
        /// </summary>
        private RsMechanicalUnit GetExAxisAttachedWithWorkobj()
        {
            RsTask currentTask = StationEntity.GetCurrentTask();
            RsMechanicalUnit attachedUnit = null;
            RsMechanicalUnit[] taskUnits = RsIrc5Controller.FindMechanicalUnitsByTask(currentTask);
            foreach (RsMechanicalUnit unit in taskUnits)
            {
                if (unit.Mechanism.MechanismType == MechanismType.ExternalAxis && unit.Name == this.WorkObject.UserFrameMechanicalUnit)
                {
                    attachedUnit = unit;
                    break;
                }
            }
            return attachedUnit;
        }

        /// <summary>
        /// Clears the robot, external axes and work object through their setters, so the robot name
        /// becomes empty and the work object name becomes null. The tool is cleared through its
        /// field, so _baseToolingName is kept. The external-axis name and index lists are also
        /// kept, because the setter skips them on null.
        /// </summary>
        public void Clean()
        {
            this.ExAxisList = null;
            this.Robot = null;
            this._baseTooling = null;
            this.WorkObject = null;
        }
    }
}
