// Stand-in for the host program: the station's simulation clock. Start sets Running and raises
// StateChanged; a timer then advances virtual time, and at each tick the simulated controllers
// step their loaded programs' moves on their robots. When no controller has a move left, or on
// Stop, the state becomes Stopped and StateChanged is raised again. A program that cannot run is
// reported in the output log.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum SimulationState
    {
        None,
        Running,
        Paused,
        Stopped
    }

    public enum VirtualTimeMode
    {
        Free,
        LockedStepByStep
    }

    public static class Simulator
    {
        /// <summary>Virtual time a tick advances (s).</summary>
        internal const double TickSeconds = 0.05;

        private static readonly System.Windows.Forms.Timer Clock = new System.Windows.Forms.Timer { Interval = 20 };

        static Simulator()
        {
            ActiveConfiguration = new SimulationConfiguration();
            Clock.Tick += (sender, e) => Tick();
        }

        public static SimulationConfiguration ActiveConfiguration { get; }

        public static SimulationState State { get; private set; }

        public static event EventHandler StateChanged;

        /// <summary>When true, ProcessTime counts the virtual time of the run.</summary>
        public static bool ProcessTimerEnabled { get; set; }

        /// <summary>Virtual seconds counted since the last reset.</summary>
        internal static double ProcessTime { get; private set; }

        /// <summary>When true, the run would be recorded; the stand-in records nothing else than the trace.</summary>
        public static bool RecordingEnabled { get; set; }

        /// <summary>The programs that run in this simulation.</summary>
        private static List<ProgramRunner> _runners = new List<ProgramRunner>();

        public static void ResetProcessTimer()
        {
            ProcessTime = 0;
        }

        public static void Start()
        {
            if (State == SimulationState.Running)
            {
                return;
            }
            try
            {
                _runners = ProgramRunner.CreateAll(ActiveConfiguration);
            }
            catch (Exception ex)
            {
                // The program cannot run (a target out of reach, a missing tool): the simulation
                // starts and stops at the first tick with nothing moved.
                _runners = new List<ProgramRunner>();
                Logger.AddMessage(new LogMessage("Simulation: " + ex.Message, "Simulation", LogMessageSeverity.Error));
            }
            SetState(SimulationState.Running);
            Clock.Start();
        }

        public static void Pause()
        {
            if (State != SimulationState.Running)
            {
                return;
            }
            Clock.Stop();
            SetState(SimulationState.Paused);
        }

        public static void Resume()
        {
            if (State != SimulationState.Paused)
            {
                return;
            }
            SetState(SimulationState.Running);
            Clock.Start();
        }

        public static void Stop()
        {
            if (State != SimulationState.Running && State != SimulationState.Paused)
            {
                return;
            }
            Clock.Stop();
            foreach (ProgramRunner runner in _runners)
            {
                runner.End();
            }
            _runners.Clear();
            SetState(SimulationState.Stopped);
        }

        /// <summary>One clock tick: advances virtual time and steps the programs; stops when all are done.</summary>
        internal static void Tick()
        {
            if (State != SimulationState.Running)
            {
                return;
            }
            if (ProcessTimerEnabled)
            {
                ProcessTime += TickSeconds;
            }
            bool moving = false;
            foreach (ProgramRunner runner in _runners)
            {
                moving |= runner.Step(TickSeconds);
            }
            if (!moving)
            {
                Stop();
            }
        }

        private static void SetState(SimulationState state)
        {
            State = state;
            StateChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
