// Stand-in for the host program: the station the host starts with: one virtual robot controller
// (its system folder under the run directory, with a HOME folder), task T_ROB1 with tool0, a
// milling tool tMill and wobj0, and a six-axis robot with a spherical wrist. The robot base is the
// task frame and wobj0's user frame (the world origin).
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using global::RobotStudio.API.Internal;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class HostStation
    {
        public const string SystemName = "System1";
        public const string TaskName = "T_ROB1";
        public const string RobotName = "Robot6";
        public const string MillingToolName = "tMill";

        private const double HalfPi = System.Math.PI / 2;

        /// <summary>Denavit-Hartenberg rows {a, alpha, d, thetaOffset} (m, rad) of the robot.</summary>
        private static readonly double[][] RobotDH =
        {
            new[] { 0.175, -HalfPi, 0.495, 0.0 },
            new[] { 0.900, 0.0, 0.0, -HalfPi },
            new[] { 0.175, -HalfPi, 0.0, 0.0 },
            new[] { 0.0, HalfPi, 0.960, 0.0 },
            new[] { 0.0, -HalfPi, 0.0, 0.0 },
            new[] { 0.0, 0.0, 0.135, 0.0 }
        };

        private static readonly double[] MinLimitsDeg = { -180, -90, -180, -400, -125, -400 };
        private static readonly double[] MaxLimitsDeg = { 180, 150, 75, 400, 125, 400 };

        /// <summary>
        /// Builds the station, starts its virtual controller and makes it the active station and
        /// project, with T_ROB1 the active task. Saving writes it to Station.xml in runDirectory.
        /// </summary>
        public static Station Build(string runDirectory)
        {
            string systemPath = Path.Combine(Path.GetFullPath(runDirectory), "Systems", SystemName);
            Directory.CreateDirectory(Path.Combine(systemPath, "HOME"));

            Station station = new Station { Name = "Station" };
            station.FileName = Path.Combine(Path.GetFullPath(runDirectory), "Station.xml");

            RsIrc5Controller controller = new RsIrc5Controller(SystemName, systemPath);
            station.Irc5Controllers.Add(controller);

            RsIrc5Task task = new RsIrc5Task { Name = TaskName };
            controller.Tasks.Add(task);

            double[] min = new double[6];
            double[] max = new double[6];
            for (int i = 0; i < 6; i++)
            {
                min[i] = Globals.DegToRad(MinLimitsDeg[i]);
                max[i] = Globals.DegToRad(MaxLimitsDeg[i]);
            }
            Mechanism robot = new Mechanism(RobotName, RobotDH, min, max, new double[6]);
            robot.Task = task;
            task.Mechanism = robot;
            station.GraphicComponents.Add(robot);
            controller.MechanicalUnits.Add(new RsMechanicalUnit("ROB_1", robot, task, new[] { 1, 2, 3, 4, 5, 6 }));

            RsToolData tool0 = new RsToolData { Name = "tool0" };
            tool0.LoadData.Mass = 0.001;
            RsToolData mill = new RsToolData { Name = MillingToolName };
            mill.Frame.Matrix = new Matrix4(new Vector3(0, 0, 0.2));
            mill.LoadData.Mass = 2.0;
            mill.LoadData.Cog = new Vector3(0, 0, 0.1);
            RsWorkObject wobj0 = new RsWorkObject { Name = "wobj0" };
            task.DataDeclarations.Add(tool0);
            task.DataDeclarations.Add(mill);
            task.DataDeclarations.Add(wobj0);
            task.ActiveTool = tool0;
            task.ActiveWorkObject = wobj0;
            station.ActiveTask = task;

            VirtualControllerSystem.Start(systemPath, SystemName, TaskName);
            controller.ControllerConnection = new ControllerConnection(ApiControllerConnectionState.Connected);

            station.IsDirty = false;
            station.Activate();
            return station;
        }

        /// <summary>Writes what the station holds to the output log: controllers, tasks, robots and their joint values.</summary>
        public static void Log(Station station)
        {
            Logger.AddMessage(new LogMessage("Station " + station.Name + (station.FileName == null ? "" : " (" + station.FileName + ")"), "Station", LogMessageSeverity.Information));
            foreach (RsIrc5Controller controller in station.Irc5Controllers)
            {
                string state = controller.ControllerConnection == null ? "not running" : controller.ControllerConnection.State.ToString();
                Logger.AddMessage(new LogMessage("Controller " + controller.Name + ": system " + controller.SystemPath + ", virtual controller " + state, "Station", LogMessageSeverity.Information));
                foreach (RsTask task in controller.Tasks)
                {
                    Logger.AddMessage(new LogMessage(string.Format("Task {0}: tool data {1}; work objects {2}; active tool {3}, work object {4}",
                        task.Name,
                        string.Join(", ", task.FindDataDeclarationsByType(typeof(RsToolData)).Select(d => d.Name)),
                        string.Join(", ", task.FindDataDeclarationsByType(typeof(RsWorkObject)).Select(d => d.Name)),
                        task.ActiveTool == null ? "none" : task.ActiveTool.Name,
                        task.ActiveWorkObject == null ? "none" : task.ActiveWorkObject.Name), "Station", LogMessageSeverity.Information));
                    Mechanism robot = task.Mechanism;
                    if (robot != null)
                    {
                        Vector3 flange = robot.GetFlangeMatrix().Translation * 1000;
                        Logger.AddMessage(new LogMessage(string.Format(CultureInfo.InvariantCulture, "Robot {0}: joints {1} deg; flange at ({2:0.#}, {3:0.#}, {4:0.#}) mm",
                            robot.Name,
                            string.Join(", ", robot.GetJointValues().Select(q => (q * 180 / System.Math.PI).ToString("0.###", CultureInfo.InvariantCulture))),
                            flange.x, flange.y, flange.z), "Station", LogMessageSeverity.Information));
                    }
                }
            }
        }

        /// <summary>
        /// Builds the station as Build does, then restores what was saved in stationFile (the data
        /// of every object, its tool data, work objects and targets, the robot's joints, the parts
        /// and collision sets). Saving writes back to stationFile, which is made then if it does not
        /// exist yet.
        /// </summary>
        public static Station Open(string stationFile, string runDirectory)
        {
            Station station = Build(runDirectory);
            if (File.Exists(stationFile))
            {
                StationFile.Read(station, stationFile);
            }
            station.FileName = Path.GetFullPath(stationFile);
            return station;
        }
    }
}
