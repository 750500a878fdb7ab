/*
 * Gives one front to two simulators and sends Start, Pause and Stop to whichever one is selected.
 * The quick simulator is made at once; the virtual controller simulator is made only when first
 * needed. IsQuickSimulatorOn chooses the active simulator, while Data always comes from the quick
 * simulator. Update and stop handlers set here are copied to every simulator that exists at the
 * time.
 */
using System;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    public class Simulation
    {
        private CAMSimulator _simulator;
        private OnUpdateHandler _onUpdate;
        private OnStopHandler _onStop;

        private Mechanism _mech;
        private RsMechanicalUnit[] _exAxisList;

        /// <summary>
        /// Quick simulator
        /// </summary>
        public QuickSimulator QuickSimulator
        {
            get; set;
        }

        /// <summary>
        /// Virtual controller simulator
        /// </summary>
        public VCSimulator VCSimulator
        {
            get; set;
        }

        /// <summary>
        /// mark if recalculation is needed
        /// </summary>
        public bool NeedRecalculation
        {
            get; set;
        }

        /// <summary>
        /// The quick simulator stays selected unless IsQuickSimulatorOn is set to false.
        /// </summary>
        private bool _isQuickSimulatorOn = true;

        /// <summary>
        /// contructor of the class
        /// </summary>
        public Simulation(Mechanism mech, RsMechanicalUnit[] exAxisList)
        {
            this._mech = mech;
            this._exAxisList = exAxisList;
            this.QuickSimulator = new QuickSimulator();
            // The handlers are still null at this point; assigning OnUpdate or OnStop later copies
            // them to the quick simulator.
            this.QuickSimulator.OnUpdate = OnUpdate;
            this.QuickSimulator.OnStop = OnStop;
            this._simulator = this.QuickSimulator;
        }

        public SimOperationData Data
        {
            get
            {
                // Read from the quick simulator even while the virtual controller simulator is
                // selected.
                return this.QuickSimulator.Data;
            }
        }

        /// <summary>
        /// get the simulation state
        /// </summary>
        public SimulationState State
        {
            get
            {
                return _simulator.State;
            }
        }

        /// <summary>
        /// Action will be done when updating
        /// </summary>
        public OnUpdateHandler OnUpdate
        {
            get
            {
                return _onUpdate;
            }
            set
            {
                // Only simulators that exist now receive the handler; a simulator created later
                // does not get it from here.
                _onUpdate = value;
                if (this.QuickSimulator != null)
                {
                    this.QuickSimulator.OnUpdate = _onUpdate;
                }

                if (VCSimulator != null)
                {
                    VCSimulator.OnUpdate = _onUpdate;
                }
            }
        }

        /// <summary>
        /// Action will be done when stop
        /// </summary>
        public OnStopHandler OnStop
        {
            get
            {
                return _onStop;
            }
            set
            {
                // Stored first so that Prepare can pass it, through the getter, to a virtual
                // controller simulator it creates later.
                _onStop = value;
                if (this.QuickSimulator != null)
                {
                    this.QuickSimulator.OnStop = _onStop;
                }

                if (VCSimulator != null)
                {
                    VCSimulator.OnStop = _onStop;
                }

            }
        }

        /// <summary>
        /// Select is quick simulator
        /// </summary>
        public bool IsQuickSimulatorOn
        {
            get
            {
                return _isQuickSimulatorOn;
            }
            set
            {
                this._isQuickSimulatorOn = value;
                if (this._isQuickSimulatorOn)
                {
                    // Switching back keeps the virtual controller simulator for later use.
                    this._simulator = this.QuickSimulator;
                }
                else
                {
                    if (VCSimulator == null)
                    {
                        // Made on the first switch away from the quick simulator and given the
                        // current handlers.
                        VCSimulator = new VCSimulator(_mech, _exAxisList);
                        VCSimulator.OnUpdate = this.OnUpdate;
                        VCSimulator.OnStop = this.OnStop;
                    }
                    this._simulator = VCSimulator;
                }
            }
        }

        #region actions

        /// <summary>
        /// Reset type
        /// </summary>
        public void Reset()
        {
            foreach (EditPoint point in Data.ShowPoints)
            {
                point.IsReady = false;
                // Each shown point goes back to not ready and gets the error derived from its
                // stored motion error, as when it was first added.
                point.mError = SimOperationData.initErrorType(point.Intype);
            }
        }

        /// <summary>
        /// Creates the virtual controller simulator the first time and passes it the update and stop handlers;
        /// later calls reset it instead. It does not change which simulator is selected.
        /// </summary>
        public void Prepare()
        {
            if (VCSimulator == null)
            {
                VCSimulator = new VCSimulator(_mech, _exAxisList);
                VCSimulator.OnUpdate = this.OnUpdate;
                VCSimulator.OnStop = this.OnStop;
            }
            else
            {
                VCSimulator.Reset();
            }
        }

        public void Start()
        {
            // Runs a full garbage collection before each start or resume.
            GC.Collect();
            // A paused simulation continues where it stopped; any other state starts over.
            if (_simulator.State == SimulationState.Paused)
            {
                _simulator.Resume();
            }
            else
            {
                _simulator.Start();
            }
        }

        public void Pause()
        {
            _simulator.Pause();
        }

        public void Stop()
        {
            _simulator.Stop();
        }

        #endregion
    }
}
