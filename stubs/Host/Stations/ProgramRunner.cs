// Stand-in for the host program: runs the program loaded in a virtual controller's task on the
// station task's robot during a simulation. It starts at the station task's entry point (else
// main), solves each move's end point into joint values, and moves the joints there, linearly in
// joint space, over the time the move's TCP speed gives.
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal class ProgramRunner
    {
        /// <summary>The fastest a joint turns (rad/s), which bounds moves of little TCP travel.</summary>
        private const double JointSpeed = 2.0;

        private readonly Mechanism _robot;
        private readonly VirtualControllerSystem _system;
        private readonly List<double[]> _targets = new List<double[]>();
        private readonly List<double> _durations = new List<double>();
        private double[] _from;
        private int _index;
        private double _elapsed;

        private ProgramRunner(Mechanism robot, VirtualControllerSystem system)
        {
            _robot = robot;
            _system = system;
            _from = robot.GetJointValues();
        }

        /// <summary>
        /// One runner for each simulated controller with a running virtual controller, motors on and
        /// a program loaded in an enabled task whose station task has a robot.
        /// </summary>
        public static List<ProgramRunner> CreateAll(SimulationConfiguration configuration)
        {
            List<ProgramRunner> runners = new List<ProgramRunner>();
            foreach (RsIrc5Controller controller in configuration.SimulatedObjects.OfType<RsIrc5Controller>())
            {
                VirtualControllerSystem system = VirtualControllerSystem.Find(controller.SystemPath);
                if (system == null || system.State != ControllerState.MotorsOn)
                {
                    continue;
                }
                foreach (RsTask task in controller.Tasks)
                {
                    DRAVEVIO.Robotics.Controllers.RapidDomain.Task vcTask = system.Tasks.FirstOrDefault(t => t.Name == task.Name);
                    if (vcTask == null || !vcTask.Enabled || task.Mechanism == null || !vcTask.ModuleNames.Any())
                    {
                        continue;
                    }
                    RapidProgram program = new RapidProgram(vcTask.ModuleNames.Select(vcTask.GetModuleText).ToList());
                    string entry = program.HasProcedure(task.EntryPoint) ? task.EntryPoint : "main";
                    if (!program.HasProcedure(entry))
                    {
                        throw new InvalidOperationException("Task " + task.Name + " has no procedure " + task.EntryPoint + " or main.");
                    }
                    ProgramRunner runner = new ProgramRunner(task.Mechanism, system);
                    runner.Plan(task, program.MovesOf(entry));
                    runners.Add(runner);
                }
            }
            foreach (ProgramRunner runner in runners)
            {
                runner._system.Rapid.ExecutionStatus = DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatus.Running;
            }
            return runners;
        }

        /// <summary>Solves every move's end into joint values, each from the one before.</summary>
        private void Plan(RsTask task, List<RapidProgram.Move> moves)
        {
            double[] joints = _robot.GetJointValues();
            Vector3 tcp = TcpOf(joints, task.ActiveTool);
            foreach (RapidProgram.Move move in moves)
            {
                RsToolData tool = Find<RsToolData>(task, move.Tool);
                double[] next;
                if (move.Instruction.Equals("MoveAbsJ", StringComparison.OrdinalIgnoreCase))
                {
                    next = move.Values.Take(joints.Length).Select(Globals.DegToRad).ToArray();
                }
                else
                {
                    RsWorkObject wobj = Find<RsWorkObject>(task, move.WorkObject);
                    Matrix4 target = new Matrix4(new Vector3(move.Values[0], move.Values[1], move.Values[2]) * 0.001,
                        new Quaternion(move.Values[3], move.Values[4], move.Values[5], move.Values[6]));
                    // A robot-held work object carries the target to a stationary tool; otherwise
                    // the robot carries its tool to the target.
                    Matrix4 flange = wobj.RobotHold
                        ? tool.Frame.GlobalMatrix.Multiply(target.Inverse()).Multiply(wobj.UserFrame.Matrix.Multiply(wobj.ObjectFrame.Matrix).Inverse())
                        : wobj.ObjectFrame.GlobalMatrix.Multiply(target).Multiply(tool.Frame.Matrix.Inverse());
                    if (!JointSolver.Solve(_robot, flange, joints, out next))
                    {
                        throw new InvalidOperationException(string.Format("{0} cannot reach the target at ({1}, {2}, {3}) mm in {4}.",
                            _robot.Name, move.Values[0], move.Values[1], move.Values[2], wobj.Name));
                    }
                }
                Vector3 nextTcp = TcpOf(next, tool);
                double largest = 0;
                for (int i = 0; i < next.Length; i++)
                {
                    largest = System.Math.Max(largest, System.Math.Abs(next[i] - joints[i]));
                }
                double duration = System.Math.Max((nextTcp - tcp).Length() * 1000 / move.Speed, largest / JointSpeed);
                _targets.Add(next);
                _durations.Add(duration);
                joints = next;
                tcp = nextTcp;
            }
        }

        /// <summary>Where the robot's tool centre point is at these joints; the flange when it holds no tool.</summary>
        private Vector3 TcpOf(double[] joints, RsToolData tool)
        {
            Matrix4 flange = _robot.GetFlangeMatrix(joints);
            return tool == null || !tool.RobotHold ? flange.Translation : flange.Multiply(tool.Frame.Matrix).Translation;
        }

        private static T Find<T>(RsTask task, string name) where T : RsDataDeclaration
        {
            T found = task.DataDeclarations.OfType<T>().FirstOrDefault(d => string.Equals(d.Name, name, StringComparison.OrdinalIgnoreCase));
            if (found == null)
            {
                throw new InvalidOperationException("Task " + task.Name + " has no " + typeof(T).Name + " " + name + ".");
            }
            return found;
        }

        /// <summary>Advances the robot by seconds of virtual time; false once the program has ended.</summary>
        public bool Step(double seconds)
        {
            if (_system.State != ControllerState.MotorsOn)
            {
                return false;
            }
            _elapsed += seconds;
            while (_index < _targets.Count && _elapsed >= _durations[_index])
            {
                _elapsed -= _durations[_index];
                _from = _targets[_index];
                _index++;
            }
            if (_index >= _targets.Count)
            {
                _robot.SetJointValues(_from, true);
                return false;
            }
            double f = _durations[_index] > 0 ? _elapsed / _durations[_index] : 1;
            double[] joints = new double[_from.Length];
            for (int i = 0; i < joints.Length; i++)
            {
                joints[i] = _from[i] + (_targets[_index][i] - _from[i]) * f;
            }
            _robot.SetJointValues(joints, true);
            return true;
        }

        /// <summary>The program stops: RAPID execution is stopped again.</summary>
        public void End()
        {
            _system.Rapid.ExecutionStatus = DRAVEVIO.Robotics.Controllers.RapidDomain.ExecutionStatus.Stopped;
        }
    }
}
