/*
 * Abstract base for robot motion simulators that tracks a SimulationState: None after
 * construction, Running after Start or Resume, Paused after Pause and Stopped after Stop. The base
 * methods only set State, without checking the current state, so subclasses add the actual work by
 * overriding them. OnUpdate and OnStop are plain public delegate fields rather than events, so any
 * holder can assign or invoke them.
 */
using RobotStudio.Services.Kinematics;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Robot movement simulator interface
    /// </summary>
    public abstract class CAMSimulator
    {
        /// <summary>
        /// Event occurs when the simulation progresses
        /// </summary>
        public OnUpdateHandler OnUpdate;
        /// <summary>
        /// Event occurs when the simulation is finished
        /// </summary>
        public OnStopHandler OnStop;

        /// <summary>
        /// Get or set state of this simulator
        /// </summary>
        public SimulationState State { get; set; }

        /// <summary>
        /// Construct a CAMSimulator
        /// </summary>
        public CAMSimulator()
        {
            State = SimulationState.None;
        }

        #region ========== Methods ==========

        /// <summary>
        /// Called when RobotStudio starts the simulation
        /// </summary>
        /// <returns>Return false if the simulator fails to start</returns>
        public virtual bool Start()
        {
            // The base always reports success; an override returns false to signal that start
            // failed.
            State = SimulationState.Running;
            return true;
        }

        /// <summary>
        /// Called when RobotStudio pauses the simulation
        /// </summary>
        public virtual void Pause()
        {
            State = SimulationState.Paused;
        }

        /// <summary>
        /// Called when RobotStudio resumes the paused simulation
        /// </summary>
        public virtual void Resume()
        {
            State = SimulationState.Running;
        }

        /// <summary>
        /// Halts the simulation immediately
        /// </summary>
        public virtual void Stop()
        {
            // A later Start or Resume sets Running again, since no method here checks for Stopped.
            State = SimulationState.Stopped;
        }
        #endregion
    }
}
