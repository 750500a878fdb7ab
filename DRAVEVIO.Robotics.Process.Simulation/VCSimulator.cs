/*
 * Runs the generated RAPID module on the virtual controller through the RobotStudio simulator.
 * Start checks the controller and task and hashes the module file. Only when the entry point or
 * the hash differs from the last load does it put the controller in automatic mode with motors on
 * and reload the module. It then configures virtual time, homes all axes and starts the
 * simulation. Pause, Resume and Stop forward to the simulator and raise OnStop, and a StateChanged
 * handler calls Stop when the simulation stops by itself.
 */
using System;
using System.Collections.Generic;

using System.Security.Cryptography;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Simulator using Virtual Controller.
    /// </summary>
    public class VCSimulator : CAMSimulator
    {
        #region Class Members

        private Controller _controller;
        private DRAVEVIO.Robotics.Controllers.RapidDomain.Task _task;

        /// <summary>
        /// Static, so every instance shares the hash of the last loaded module and a new simulator
        /// does not reload an unchanged file; it is written only after LoadRapid returns true.
        /// </summary>
        private static string _loadedProgramHashCode = null;

        private Mechanism _robot;
        private RsMechanicalUnit[] _exAxisList;

        #endregion

        public VCSimulator(Mechanism robot, RsMechanicalUnit[] exAxisList)
        {
            _robot = robot;
            _exAxisList = exAxisList;
            // Controller and task come from SimulationGlobal, and Start refuses to run when either
            // is null.
            Reset();
        }

        public void Reset()
        {
            _controller = SimulationGlobal.CONTROLLER;

            _task = SimulationGlobal.TASK;
        }

        /// <summary>
        /// Set by Start from the module file just before NeedReloadRapid compares it with the
        /// loaded hash.
        /// </summary>
        public static string CurrentProgramHashCode { get; set; }

        private string GetAbsolutePathOfMainRapidModule()
        {
            // Folder and module name are joined directly, so VCFileFolder needs its trailing
            // separator; for example, folder "out\" and name "Main" give "out\Main.mod".
            return string.Format(@"{0}{1}.mod", SimulationGlobal.VCFileFolder, SimulationGlobal.VCModulename);
        }

        private bool LoadRapid(string filePath)
        {
            // Returns false for a missing file, or when execution is not stopped and nothing is
            // loaded.
            if (!File.Exists(filePath))
                return false;

            {
                // Uses existing mastership, or holds it only for the using block. In both paths
                // the old program is deleted before the module is loaded with Replace.
                if (_controller.Rapid.IsMaster)
                {
                    if (_controller.Rapid.ExecutionStatus == ExecutionStatus.Stopped)
                    {
                        UnLoad();
                        _task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
                        Thread.Sleep(1000);
                    }
                    else
                        return false;
                }
                else
                {
                    using (Mastership.Request(_controller.Rapid))
                    {
                        if (_controller.Rapid.ExecutionStatus == ExecutionStatus.Stopped)
                        {
                            UnLoad();
                            _task.LoadModuleFromFile(filePath, RapidLoadMode.Replace);
                            Thread.Sleep(1000);
                        }
                        else
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Load rapid in VC.
        /// </summary>
        /// <returns></returns>
        public bool LoadToVC()
        {
            // The controller is prepared (automatic mode, motors on) before the module is loaded,
            // and a failure in either step returns false.
            if (!PrepareVC())
                return false;
            if (!Load())
                return false;
            return true;
        }

        private void UnLoad()
        {
            _task.DeleteProgram();
            Thread.Sleep(1000);
        }

        private bool PrepareVC()
        {

            Station activeStation = Station.ActiveStation;

            // Removing first keeps the other station controllers out of the simulated objects; the
            // Add below then includes the active task's parent.
            foreach (RsIrc5Controller controller in activeStation.Irc5Controllers)
            {
                if (Simulator.ActiveConfiguration.SimulatedObjects.Contains(controller))
                {
                    Simulator.ActiveConfiguration.SimulatedObjects.Remove(controller);
                }
            }

            Simulator.ActiveConfiguration.SimulatedObjects.Add(activeStation.ActiveTask.Parent);

            if (_controller.OperatingMode != ControllerOperatingMode.Auto)
            {
                try
                {
                    // The mode change goes through the virtual panel with acknowledgement on and a
                    // 5000 ms wait. The mode is checked again afterwards, and any exception counts
                    // as failure.
                    VirtualPanel virtualPanel = VirtualPanel.Attach(_controller);
                    virtualPanel.AcknowledgeModeChanges = true;
                    virtualPanel.ChangeMode(ControllerOperatingMode.Auto, 5000);
                    if (_controller.OperatingMode != ControllerOperatingMode.Auto)
                    {
                        return false;
                    }
                }
                catch
                {
                    return false;
                }
            }

            // Motors on is requested after the mode switch because SetControllerState does nothing
            // outside automatic mode.
            if (!SetControllerState(ControllerState.MotorsOn))
            {
                return false;
            }
            return true;
        }

        private bool Load()
        {
            // Loading is skipped when the entry point and hash already match.
            if (NeedReloadRapid())
            {
                Station activeStation = Station.ActiveStation;

                string rapidFilePath = GetAbsolutePathOfMainRapidModule();
                if (LoadRapid(rapidFilePath))
                {                    
                    // The recorded hash and the entry point set below make NeedReloadRapid return
                    // false on the next Start for the same file.
                    _loadedProgramHashCode = ComputeHash(rapidFilePath);
                    SetEnable(true);

                    activeStation.ActiveTask.EntryPoint = SimulationGlobal.VCEntryPoint;
                    activeStation.ActiveTask.Simulate = true;
                    activeStation.ActiveTask.Mechanism.ClearTrace();

                    Thread.Sleep(100);
                    GraphicControl.ActiveGraphicControl.Update();
                    Application.DoEvents();
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Virtual time is locked step-by-step when the automatic virtual-time option is on and the
        /// event table has entries, or when that option is off or unset and FreeRun is false;
        /// otherwise it is free. Example: automatic on with an empty event table gives Free
        /// regardless of FreeRun.
        /// </summary>
        private void HandleVirtualTimeMode()
        {
            bool lockStepByStep = false;
            bool hasEventTableEntries = Simulator.ActiveConfiguration.EventTable.EventTableEntries.Count > 0;
            object autoVTMode = Options.GetValue("RobotStudio", "VirtualTime.AutoVTMode");
            object freeRun = Options.GetValue("RobotStudio", "VirtualTime.FreeRun");
            if ((autoVTMode != null) && ((bool)autoVTMode))
            {
                if (hasEventTableEntries)
                {
                    lockStepByStep = true;
                }
            }
            else if ((freeRun != null) && !((bool)freeRun))
            {
                lockStepByStep = true;
            }
            if (lockStepByStep)
            {
                Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.LockedStepByStep;
            }
            else
            {
                Simulator.ActiveConfiguration.VirtualTimeMode = VirtualTimeMode.Free;
            }
        }

        private void Simulator_StateChanged(object sender, EventArgs e)
        {
            // Running and Paused changes are ignored; only a stop reaches Stop, which also
            // detaches this handler.
            if (Simulator.State == SimulationState.Running)
            {
                return;
            }

            if (Simulator.State == SimulationState.Stopped)
            {
                Stop();
            }
        }

        private bool SetEnable(bool enabled)
        {
            // Returns true on every path that completes, whether or not the value changed.
            bool success = false;
            if (_task.Enabled != enabled)
            {
                if (_controller.Rapid.IsMaster)
                {
                    _task.Enabled = enabled;
                    success = true;
                }
                else
                {
                    using (Mastership.Request(_controller.Rapid))
                    {
                        _task.Enabled = enabled;
                        success = true;
                    }
                }
            }
            else
            {
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Attempted only in automatic mode; it polls every 100 ms up to 200 times, about 20
        /// seconds, and returns whether the state was reached.
        /// </summary>
        private bool SetControllerState(ControllerState targetState)
        {
            if (_controller.State == targetState)
                return true;

            bool WaitSuccess = false;
            if (_controller.OperatingMode == ControllerOperatingMode.Auto)
            {
                _controller.State = targetState;

                for (int i = 0; (_controller.State != targetState) && (i < 200); i++)
                {
                    Thread.Sleep(100);
                }
                if (_controller.State == targetState)
                {
                    WaitSuccess = true;
                }
            }
            return WaitSuccess;
        }


        /// <summary>
        /// Reload is needed when the active task's entry point has changed or the file hash differs
        /// from the last loaded one. Before any Start or load both hashes are null and compare
        /// equal.
        /// </summary>
        public bool NeedReloadRapid()
        {
            if (Station.ActiveStation.ActiveTask.EntryPoint != SimulationGlobal.VCEntryPoint)
                return true;

            if (CurrentProgramHashCode != _loadedProgramHashCode)
                return true;

            return false;
        }

        public override bool Start()
        {
            base.Start();

            //VC check
            string errormsg = string.Empty;

            // On failure the message is shown, and Stop raises OnStop before false is returned.
            if (_controller == null || _task == null)
            {
                errormsg = "Fail to Start, make sure the controller is ready!";
            }

            if (errormsg.Length > 0)
            {
                MessageBox.Show(errormsg);
                Stop();
                return false;
            }

            // The hash is refreshed on every Start so that an edited file triggers a reload; a
            // missing file gives an empty hash, so the load is attempted and reports the failure.
            string modulePath = GetAbsolutePathOfMainRapidModule();
            CurrentProgramHashCode = File.Exists(modulePath) ? ComputeHash(modulePath) : string.Empty;
            if (NeedReloadRapid())
            {
                if (!LoadToVC())
                {
                    MessageBox.Show("Failed to prepare for vc!");
                    Stop();
                    return false;
                }
            }

            Simulator.ProcessTimerEnabled = true;

            Simulator.ResetProcessTimer();

            // Removing before adding keeps a single subscription when Start runs again, for
            // example from Resume.
            Simulator.StateChanged -= Simulator_StateChanged;
            Simulator.StateChanged += Simulator_StateChanged;
            Thread.Sleep(100);
            Application.DoEvents();
            HandleVirtualTimeMode();
            Simulator.RecordingEnabled = false;

            // External axes and then the robot move to their home positions so every run starts
            // from the same pose; null entries in the list are skipped.
            foreach (RsMechanicalUnit mech in _exAxisList)
            {
                if (mech != null)
                {
                    mech.Mechanism.SetJointValues(mech.Mechanism.GetHomePosition(), true, true);
                }
            }

            _robot.SetJointValues(_robot.GetHomePosition(), true, true);

            Thread.Sleep(300);

            Simulator.Start();

            return true;
        }

        public override void Pause()
        {
            // OnStop is raised on pause as well, before the simulator is paused, and only a
            // running simulation is paused.
            base.Pause();

            if (OnStop != null)
            {
                OnStop();
            }

            if (Simulator.State == SimulationState.Running)
            {
                Simulator.Pause();
            }
        }

        public override void Resume()
        {
            base.Resume();

            // A paused simulation resumes, and a stopped one goes through the full Start,
            // including the reload check and homing; a running one is left alone.
            if (Simulator.State == SimulationState.Paused)
            {
                Simulator.Resume();
            }
            else if (Simulator.State == SimulationState.Stopped)
            {
                Start();
            }
        }

        public override void Stop()
        {
            base.Stop();

            if (OnStop != null)
            {
                OnStop();
            }

            // Only running or paused simulations are stopped, so a call from the StateChanged
            // handler after a stop does not stop again.
            if (Simulator.State == SimulationState.Running || Simulator.State == SimulationState.Paused)
            {
                Simulator.Stop();
            }
            Simulator.StateChanged -= Simulator_StateChanged;
        }

        /// <summary>
        /// Opens the file with FileMode.Open, which throws if it is missing, and hashes it with the
        /// framework's default HashAlgorithm. BitConverter.ToString gives hyphen-separated hex
        /// pairs such as "0A-1B-...", and the result is only compared for equality.
        /// </summary>
        public static string ComputeHash(string filePath)
        {
            using (HashAlgorithm algorithm = HashAlgorithm.Create())
            using (FileStream filestream = new FileStream(filePath, FileMode.Open))
            {
                byte[] hashByteArray = algorithm.ComputeHash(filestream);
                return BitConverter.ToString(hashByteArray);
            }
        }
    }
}
