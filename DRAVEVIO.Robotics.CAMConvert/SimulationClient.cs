/*
 * Runs a quick simulation of one program group's robot path in a docked progress-bar window and
 * writes the results back into the program's targets. ShowSimulation checks readiness, prepares
 * the kinematics, builds one SimPathProcedure per operation through _updatePath and
 * TransRobotPathToSiPath, hands them to the QuickSimulator and docks the control while the rest of
 * the add-in UI is disabled. The control's events then drive everything else: Recalculate rebuilds
 * the paths, the track bar moves the path editor's selection, run/pause greys the editor out,
 * stopping marks targets with no IK solution, and closing restores the UI. _paths and the lazily
 * created Simulation are the shared state, and AddTargets splices new instructions into _paths.
 */
using System;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.Process;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class SimulationClient
    {
        #region Members
        // Simulation object
        private Simulation _simulate;
        /// <summary>
        /// Created on first access from the active station's active task mechanism and the
        /// configured external axis list, so an active project that is a Station with an active
        /// task must exist at that point; afterwards the same instance is reused.
        /// </summary>
        public Simulation Simulate
        {
            get
            {
                if (_simulate == null)
                {
                    Station station = Project.ActiveProject as Station;
                    Mechanism mechanism = station.ActiveTask.Mechanism;
                    _simulate = new Simulation(mechanism, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList);
                }
                return _simulate;
            }
        }

        ProgramGroup _progroup;
        /// <summary>
        /// One entry per operation that has a robot path. An empty list makes ShowSimulation
        /// rebuild it.
        /// </summary>
        private List<SimPathProcedure> _paths = new List<SimPathProcedure>();

        string TAG = ResManager.GetString("BTN_SIMULATE_CAP");
        /// <summary>
        /// Caption prefix for the docked window; it is set from TAG in the constructor.
        /// </summary>
        string _name = string.Empty;

        UCProcessBar _ctrl;
        public UCProcessBar ProcessBar
        {
            get { return _ctrl; }
        }

        /// <summary>
        /// The index passed to the control is the group's position in the root program list,
        /// falling back to 0 when the group is not found; for the third program it is 2.
        /// </summary>
        public SimulationClient(ProgramGroup progroup)
        {
            _progroup = progroup;
            _name = TAG;

            RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;

            int index = 0;
            for (int m = 0; m < root.Programlist.Count; ++m)
            {
                if (progroup == root.Programlist[m])
                {
                    index = m;
                    break;
                }
            }

            _ctrl = new UCProcessBar(index);
            // Detaching before attaching keeps the close handler from being registered twice on
            // this control.
            _ctrl.Close -= new CloseHandle(_simulateClose);
            _ctrl.Close += new CloseHandle(_simulateClose);
            _ctrl.Recalculate += new EventHandler(_updateSimulation);
            _ctrl.TrackBarUpdated += new TrackIndexUpdatedHandle(_updatePathEdit);
            _ctrl.SimRunAndPause += new SimRunAndPauseHandler(GreyoutPathEdit);
            // The checkbox only shows or hides the selected group's robot path in the browser.
            _ctrl.PreviewCheckChanged += this.PreviewCheckChanged;
        }
        #endregion

        /// <summary>
        /// Called when the simulation stops. Operation i is paired with simulator path node i, and
        /// target j with point j, so the simulator's path nodes must follow the operation order and
        /// point counts. A target gets Collision = true only when the IKNoSolution bit is set in
        /// its error flags, whatever other bits are set, and every other target is cleared. The
        /// path editor (if active) and the preview are refreshed afterwards.
        /// </summary>
        private void UpdateRobotpathAndPreview()
        {
            //Update errors from simualiton to tool path
            for (int i = 0; i < _progroup.Operationlist.Count; ++i)
            {
                PathNode pathNode = this.Simulate.QuickSimulator.Data.PathNodes[i];
                List<RobotTarget> robotTargets = _progroup.Operationlist[i].theOperationData.RobotTargets;
                for (int j = 0; j < robotTargets.Count; ++j)
                {
                    EditPoint targetNode = pathNode.Points[j];
                    if ((targetNode.mError & TaskErrorTypeValue.IKNoSolution) == TaskErrorTypeValue.IKNoSolution)
                    {
                        robotTargets[j].Collision = true;
                    }
                    else
                    {
                        robotTargets[j].Collision = false;
                    }
                }
            }

            if (_progroup.Parent.PathEdit.Active)
                _progroup.Parent.PathEdit.Update();
            _progroup.UpdatePreview();
        }

        /// <summary>
        /// Show Simulation, will create a simulation instance if needed.
        /// </summary>
        public void ShowSimulation()
        {
            // The checks run in a fixed order, and each failure shows one warning and returns
            // before any kinematics or UI state is changed: open station, imported tool path,
            // converted joints, up-to-date joints, tool data, then virtual controller readiness.
            if (!StationEntity.CheckStation())
            {
                System.Windows.Forms.MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
                return;
            }

            //Check tool path
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath(_progroup) == null
                || CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath(_progroup).Count <= 0)
            {
                System.Windows.Forms.MessageBox.Show(ResManager.GetString("TXT_WARNING_IMPORT_POINTS"));
                return;
            }
            //Check has joints or not
            if (!CAMConvertMainDatas.Instance.RobotGroupRoot.HasConvert(_progroup))
            {
                System.Windows.Forms.MessageBox.Show(ResManager.GetString("TXT_WARNING_NO_ROBOTPATH"));
                return;
            }
            //Check joints data is up to date or don't
            if (_progroup.IsExpiredOperationIncluded())
            {
                DialogResult dialogRes = System.Windows.Forms.MessageBox.Show(ResManager.GetString("TXT_WARNING_ROBOTPATH_OUT_OF_DATE")
                    , ResManager.GetString("BTN_SIMULATE_CAP")
                    , MessageBoxButtons.YesNo
                    , MessageBoxIcon.None
                    , MessageBoxDefaultButton.Button1);

                // Answering Yes to the out-of-date warning cancels the simulation; No continues
                // with the existing joint data.
                if (dialogRes == DialogResult.Yes)
                {
                    return;
                }
            }

            //Check tool data
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.GetRsToolData(_progroup) == null)
            {
                System.Windows.Forms.MessageBox.Show(ResManager.GetString("TXT_WARNING_TOOL_IS_NOT_READY"));
                return;
            }

            //Check vc status
            if (!SimulationGlobal.VCControllerReady())
            {
                System.Windows.Forms.MessageBox.Show(ResManager.GetString("TXT_WARNING_CONTROL_IS_NOT_READY"));
                return;
            }

            // Reset Kin and Mechanism
            Station station = Project.ActiveProject as Station;
            Mechanism mechanism = station.ActiveTask.Mechanism;
            // A new Kin is built for each run: robot DH from the mechanism, then tool and work
            // object, then the cutter geometry is mounted, and PrepareIKCalculation comes last,
            // after all of them are set.
            Kin kin = new Kin();
            kin.DefineRobotDH(mechanism);
            kin.SetTool(CAMConvertMainDatas.Instance.RobotGroupRoot.GetRsToolData(_progroup), mechanism);

            StationSetting setting = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig;
            // A robot-held work object from the settings is used as is; otherwise Wobj0 is set.
            if (setting.WorkObject.RobotHold)
            {
                kin.SetWorkObject(setting.WorkObject, mechanism);
            }
            else
            {
                kin.SetWorkObject(setting.Wobj0, mechanism);
            }
            DRAVEVIO.Robotics.Process.ToolBuilder.CutterLib.Instance.MountCutterGeometry(CAMConvertMainDatas.Instance.RobotGroupRoot.GetRsToolData(_progroup));

            kin.PrepareIKCalculation();

            // Marks this group as the one being simulated; CloseSimulation clears it back to null.
            CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram = _progroup;
            Simulate.QuickSimulator.SetMechanism(mechanism, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList);
            Simulate.QuickSimulator.kin = kin;

            // The paths are rebuilt only when the simulation asks for it or none exist yet.
            // Otherwise Reset replays the existing paths, which keeps any instructions that
            // AddTargets spliced in.
            if (Simulate.NeedRecalculation || _paths == null || _paths.Count == 0)
            {
                this._updatePath();
                Simulate.QuickSimulator.Setpath(_paths);
                Simulate.NeedRecalculation = false;
            }
            else
            {
                Simulate.Reset();
            }

            Simulate.QuickSimulator.Setconfig(_progroup.Property.TargetconfigSettings.Settings.Config.config);
            String programName = _progroup.Name;
            String ID = MainClass.THIS_ADDIN_ID;

            // The same ID names the docked tool window and the add-in whose UI items are enabled
            // and disabled below.
            _ctrl.AddinID = ID;

            _ctrl.SetSimulate(Simulate);
            // The track bar is sized from the group's total target count and its operation count.
            _ctrl.SetControl(_progroup.GetRobotTargets().Count, GetOperationCount());

            // This callback writes the IK results back into the targets whenever the run stops.
            _ctrl.SimulationStopped = new System.Action(() => this.UpdateRobotpathAndPreview());
            _ctrl.RefreshUI();

            // Prepare runs after the path, configuration and control are all set.
            Simulate.Prepare();

            UIItems.ExportVCRapid();

            // The window caption joins the prefix and program name, for example the prefix
            // followed by ": Prog1".
            ToolWindowManager.Add(UCProcessBar.kToolWindowId
                , _name + ": " + programName
                , _ctrl
                , System.Windows.Forms.DockStyle.Bottom,
                ID);
			
			// The whole add-in UI is disabled, and then only target optimization and the path
			// editor are enabled again while the simulation window is open.
			MainClass.EnableUI(false);
			UIItems.SetEnableByID(MainClass.THIS_ADDIN_ID, MainClass.POP_TARGETOPTIMIZE_ID, true);
			UIItems.SetEnableByID(MainClass.THIS_ADDIN_ID, MainClass.POP_PATHEDITOR_ID, true);

            MainClass.Browser.Enabled = false;

            // The path editor's own player is switched off while this simulation owns playback;
            // _simulateClose switches it back on.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.EnablePlayer(false);
            }
        }

        /// <summary>
        /// Close Simulation
        /// </summary>
        private void CloseSimulation()
        {
            // Stopping the simulation and clearing SimulationProgram is all that closing does to
            // the simulation state; the UI is restored by _simulateClose.
            Simulate.Stop();
            CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram = null;
        }

        /// <summary>
        /// Takes the operation count from the root data for this group, not from _paths, which can
        /// be shorter.
        /// </summary>
        private int GetOperationCount()
        {
            int count = 0;
            count += CAMConvertMainDatas.Instance.RobotGroupRoot.GetOperationCount(_progroup);
            return count;
        }

        private int GetInstructionCount()
        {
            List<RobotInstructionNode> pathlist = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(_progroup);
            return pathlist.Count;
        }

        /// <summary>
        /// MOVEC maps to circular, MOVEL to linear and MOVEJ to joint motion; any other move type
        /// maps to Undefined.
        /// </summary>
        MotionType trans(DRAVEVIO.Robotics.Process.Machining.MoveType movetype)
        {
            MotionType Motiontype = MotionType.Undefined;
            switch (movetype)
            {
                case MoveType.Circular:
                    Motiontype = MotionType.Circular;

                    break;
                case MoveType.Linear:
                    Motiontype = MotionType.Linear;
                    break;
                case MoveType.Joint:
                    Motiontype = MotionType.Joint;
                    break;
                default:
                    Motiontype = MotionType.Undefined;
                    break;
            }
            return Motiontype;

        }
        /// <summary>
        /// convert RobotTatget 2 SimRobTarget
        /// </summary>
        /// <param name="oprData">operationdata</param>
        /// <param name="point">point</param>
        /// <param name="target">target</param>
        public static void UpdataEditpoint(OperationData oprData, EditPoint point, RobotTarget target)
        {
            // Copies both target matrices through MatMM2M and also copies the error type and joint
            // values. External flags and angles start as copies of the operation's lists, and then
            // the first target.ExAxisValues.Length angles are replaced by the target's own values;
            // for example, operation angles {0, 0} and target values {15} give {15, 0}. The target
            // array must not be longer than the operation's angle list.
            point.Mat = target.Mat;
            TargetInfoHelper.MatMM2M(ref point.Mat);

            point.MatInWobj0 = target.MatInRobotFrame;
            TargetInfoHelper.MatMM2M(ref point.MatInWobj0);
            point.Intype = target.ErrorType;

            point.Joints = target.DoubleJoints();
            point.ExFlags = oprData.ExFlags.ToArray();
            point.ExAngles = oprData.ExAngles.ToArray();
            //maybe jointvalue changed by user
            for (int j = 0; j < target.ExAxisValues.Length; j++)
            {
                point.ExAngles[j] = target.ExAxisValues[j];
            }
        }
        /// <summary>
        /// AddTargets
        /// </summary>
        /// <param name="operationIndex"></param>
        /// <param name="oprData"></param>
        /// <param name="refPoint"></param>
        /// <param name="list"></param>
        public void AddTargets(int operationIndex, OperationData oprData, EditPoint refPoint, List<RobotInstructionNode> list)
        {
            // Any exception, for example from an operationIndex outside _paths, is logged as an
            // error and not rethrown, and no refresh happens.
            try
            {
                SimPathProcedure path = _paths[operationIndex];

                // Names continue from the path's MinValidNameIndex, so new Target_n names do not
                // repeat existing ones.
                int nameindex = path.MinValidNameIndex;
                // With refPoint.instructionindex 4 and two nodes, the new targets get indices 5
                // and 6, the block is inserted at list position 5, and instructions from position
                // 7 onward have their target indices raised by 2.
                int instructionindex = refPoint.instructionindex + 1;

                List<SimMoveInstruction> sinstructions = new List<SimMoveInstruction>();

                foreach (var node in list)
                {
                    var sinstruction = new SimMoveInstruction(trans(node.MotionType));
                    if (node.Target1 != null)
                    {
                        sinstruction.Target1 = new EditPoint(instructionindex, true, "Target_" + nameindex);
                        nameindex++;

                        UpdataEditpoint(oprData, sinstruction.Target1, node.Target1);
                    }
                    if (node.Target2 != null)
                    {
                        sinstruction.Target2 = new EditPoint(instructionindex, false, "Target_" + nameindex);
                        nameindex++;

                        UpdataEditpoint(oprData, sinstruction.Target2, node.Target2);
                    }

                    sinstructions.Add(sinstruction);
                    instructionindex++;
                }

                // The path's next free name index is stored so that later insertions keep counting
                // from here.
                path.MinValidNameIndex = nameindex;
                path.Instructions.InsertRange(refPoint.instructionindex + 1, sinstructions);

                int inscount = list.Count;

                {
                    //update index...
                    for (int p = instructionindex; p < path.Instructions.Count; ++p)
                    {
                        var sin = path.Instructions[p];
                        if (sin.Target1 != null)
                        {
                            sin.Target1.instructionindex += inscount;
                        }
                        if (sin.Target2 != null)
                        {
                            sin.Target2.instructionindex += inscount;
                        }
                    }
                    // The simulator and the progress bar are refreshed only after the insertion
                    // and the index shift are both done.
                    this.Simulate.QuickSimulator.UpdatePaths();
                    this.ProcessBar.RefreshUI();
                }
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage(ex.ToString(), LogMessageSeverity.Error));
            }
        }
        /// <summary>
        /// Builds one SimMoveInstruction per node, with instruction indices counting from 0.
        /// Target1 is created with the flag true and Target2 with false, and each target uses the
        /// next Target_n name. A MOVEL node followed by a MOVEC node with two targets gives
        /// instructions 0 and 1 and uses three consecutive names.
        /// </summary>
        private SimPathProcedure TransRobotPathToSiPath(OperationData oprData, List<RobotInstructionNode> list, string name)
        {
            SimPathProcedure path = new SimPathProcedure(name);

            int nameindex = path.MinValidNameIndex;
            int instructionindex = 0;

            foreach (var node in list)
            {
                SimMoveInstruction sinstruction = new SimMoveInstruction(trans(node.MotionType));
                if (node.Target1 != null)
                {
                    sinstruction.Target1 = new EditPoint(instructionindex, true, "Target_" + nameindex);
                    nameindex++;
                    UpdataEditpoint(oprData, sinstruction.Target1, node.Target1);
                }
                if (node.Target2 != null)
                {
                    sinstruction.Target2 = new EditPoint(instructionindex, false, "Target_" + nameindex);
                    nameindex++;
                    UpdataEditpoint(oprData, sinstruction.Target2, node.Target2);
                }

                instructionindex++;
                path.Instructions.Add(sinstruction);
            }
            path.MinValidNameIndex = nameindex;

            return path;
        }
        
        /// <summary>
        /// update _path
        /// </summary>
        private void _updatePath()
        {
            // A fresh list replaces the old one; operations whose robot path is null are skipped,
            // so positions in _paths can differ from operation positions.
            _paths = new List<SimPathProcedure>();
            for (int j = 0; j < GetOperationCount(); j++)
            {
                Operation opr = _progroup.Operationlist[j];
                List<RobotInstructionNode> targets = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(opr);
                String name = CAMConvertMainDatas.Instance.RobotGroupRoot.GetOperationName(opr);

                if (targets != null)
                {
                    var path = TransRobotPathToSiPath(opr.theOperationData, targets, name);
                    _paths.Add(path);
                }
            }
        }
        /// <summary>
        /// close Simulation
        /// </summary>
        private void _simulateClose()
        {
            // The simulation is stopped first, then the UI that ShowSimulation disabled is
            // restored.
            CloseSimulation();

            //Show imported operations
            MainClass.EnableUI(true);
			UIItems.SetEnableByID(MainClass.THIS_ADDIN_ID, MainClass.POP_TARGETOPTIMIZE_ID, false);

            MainClass.Browser.Enabled = true;
            // The robot path that the preview checkbox may have shown is hidden again when the
            // window closes.
            MainClass.Browser.HideSelectedProgramGroupRobotPath();

            // After closing, the selected browser node's action is run again so the browser shows
            // its normal view; nothing runs when no CAM node is selected.
            TreeNodeCAM node = MainClass.Browser.GetSelectedNode() as TreeNodeCAM;

            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.EnablePlayer(true);
            }

            if (node != null)
                node.Action();
        }

        /// <summary>
        /// update simulation module after changes
        /// </summary>
        private void _updateSimulation(object sender, EventArgs e)
        {
            if (Simulate == null)
            {
                return;
            }

            //update CAMConvertRobot
            CAMConvertMainDatas.Instance.RobotGroupRoot.RecalculateFromSim(sender, e);

            //update path
            _updatePath();
            // The rebuilt paths replace the simulator's paths and the flag is cleared, so the next
            // ShowSimulation reuses them through Reset.
            Simulate.QuickSimulator.Setpath(_paths);
            Simulate.NeedRecalculation = false;

            String programName = _progroup.Name;
            // The track bar is resized, because recalculation can change the target and operation
            // counts.
            _ctrl.SetControl(_progroup.GetRobotTargets().Count, GetOperationCount());
            UIItems.ExportVCRapid();
        }

        private void PreviewCheckChanged(bool isChecked)
        {
            if (isChecked)
            {
                MainClass.Browser.ShowSelectedProgramGroupRobotPath();
            }
            else
            {
                MainClass.Browser.HideSelectedProgramGroupRobotPath();
            }
        }

        /// <summary>
        /// Only moves the path editor's selection when the editor is active and no operation in the
        /// group is waiting for recalculation; negative indices from the track bar are ignored.
        /// </summary>
        private void _updatePathEdit(int oprIndex, int nodeIndex)
        {
            //PathEdit Active ----- No expired operations
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                foreach (Operation op in _progroup.Operationlist)
                {
                    if (op.Recalculate)
                    {
                        return;
                    }
                }

                if (oprIndex >= 0 && nodeIndex >= 0)
                    CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.UpdateSelectedNode(oprIndex, nodeIndex);
            }
        }

        private void GreyoutPathEdit(bool run)
        {
            // The path editor is disabled while the simulation runs and enabled again when it
            // pauses.
            CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Enabled = !run;
        }
        /// <summary>
        /// Finds the selected target by reference and turns it into a track-bar position counted
        /// across all operations in order: a MOVEC node takes two positions and any other node one,
        /// and a match on Target2 adds one. For example, after a MOVEL and a MOVEC, matching
        /// Target2 of the third node gives 1 + 2 + 1 = 4. Nothing is sent when the target is not
        /// found.
        /// </summary>
        public void UpdateTrackBar(RobotTarget selectedTarget)
        {
            int nodeIndex = 0;
            bool isInOperation = false;

            for (int m = 0; m < GetOperationCount(); ++m)
            {
                Operation opr = _progroup.Operationlist[m];

                RobotInstructionNode node;
                List<RobotInstructionNode> pathlist = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(opr);

                foreach (var n in pathlist)
                {
                    node = n;
                    if (node.Target1 == selectedTarget)
                    {
                        isInOperation = true;
                        break;
                    }
                    else if (node.Target2 == selectedTarget)
                    {
                        isInOperation = true;
                        nodeIndex++;
                        break;
                    }
                    else
                    {
                        if (node.MotionType == MoveType.Circular)
                        {
                            nodeIndex += 2;
                        }
                        else
                            nodeIndex += 1;
                    }
                }

                if (isInOperation)
                    break;
            }

            // The control is told about the selection only when the target was found in one of the
            // group's operations.
            if (_ctrl != null)
            {
                if (isInOperation)
                {
                    _ctrl.PathEditSelectHandler(nodeIndex);
                }
            }
        }
    }
}
