/*
 * Bridges a target list view and the station: selecting rows or targets fills a shared selection
 * list and places one proxy station target on the first selected target. The freehand and
 * set-position tools move that proxy, and their apply callbacks turn its new frame into a new
 * matrix for every selected target. Those matrices go through an undoable change to the delegate,
 * and only the affected list rows are refreshed. A flag suppresses the view's selection callback
 * while this class changes the grid selection itself, and ribbon tab changes load or unload the
 * tools. Static helpers look up data declarations, work objects and controls, and build unused
 * names.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;

using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class PathEdit : ITargetsView
    {
        #region Variables and Constants
        public const string RIBBON_TAB_ID_HOME = "Home";
        public const string RIBBON_TAB_ID_CAM_CONVERTER = "Addin_CamConvert_ID";
        public const string RIBBON_GROUP_ID_FREEHAND = "Freehand";

        public IPathEdit Delegate { get; set; }

        /// <summary>
        /// Holds the same tab id as RIBBON_TAB_ID_CAM_CONVERTER; it is compared with the active
        /// ribbon tab and used to find the parent tool window for docking.
        /// </summary>
        public const string kPostTreeId = "Addin_CamConvert_ID";

        private UCTargetListView _targetsView = null;
        private ToolWindow _targetsToolWindow = null;

        private FreehandWrapper _freehandWrapper = null;
        private SetPositionToolWrapper _setPositionTool = null;

        /// <summary>
        /// Single proxy target shown in the station for the first selected target; the freehand and
        /// set-position tools move it, and the apply methods read its frame back.
        /// </summary>
        private RsTarget _rsTarget = null;


        /// <summary>
        /// Targets the next apply will move, in selection order; the first entry is the reference
        /// whose movement is copied to the rest.
        /// </summary>
        private List<RobotTarget> _selectedTargets;

        private List<RobotInstructionNode> _lastSelectedNodes;
        /// <summary>
        /// Starts as the add-in tab id, so the first tab change away from it counts as leaving the
        /// add-in tab.
        /// </summary>
        private string _activeRibbonId;



        /// <summary>
        /// Set while this class changes the grid selection itself, so that SelectedTargetChanged
        /// returns early instead of rebuilding the selection.
        /// </summary>
        private bool _forbidTargetITargetView = false;

        private RsMechanicalUnit[] _exAxisList;

        private SimTool _simTool;

        public RsMechanicalUnit[] ExAxisList
        {
            get { return _exAxisList; }
            set { _exAxisList = value; }
        }
        #endregion

        #region PathEdit public Interface
        /// <summary>
        /// Creates the freehand wrapper up front, because ribbon and view callbacks call its Load
        /// and Unload without a null check.
        /// </summary>
        public PathEdit()
        {
            _activeRibbonId = kPostTreeId;

            _selectedTargets = new List<RobotTarget>();
            _lastSelectedNodes = new List<RobotInstructionNode>();

            _freehandWrapper = new FreehandWrapper();
            _freehandWrapper.OnApply = new OnApplyHander(FreehandApply);
        }

        /// <summary>
        /// True only when the targets tool window exists and is visible; ribbon changes and mouse
        /// selection are ignored otherwise.
        /// </summary>
        public bool Active
        {
            get { return (_targetsToolWindow == null) ? false : _targetsToolWindow.Visible; }
        }

        public bool Enabled
        {
            get
            {
                if (_targetsView == null)
                    return false;
                return _targetsView.Enabled;
            }
            set
            {
                if (_targetsView != null)
                {
                    _targetsView.Enabled = value;
                }
            }
        }

        public void EnablePlayer(bool enabled)
        {
            if (_targetsView != null)
                _targetsView.EnablePlayer(enabled);
        }
        /// <summary>
        /// Read by SetPositionToolApply: true moves all targets by the proxy's movement, false
        /// places every target at the proxy's absolute frame.
        /// </summary>
        public bool IsPositionRelative { get; set; }


        public bool IsSetPositionToolActive
        {
            get { return (_setPositionTool == null) ? false : _setPositionTool.Visible; }
        }
        #endregion

        #region Event handlers
        /// <summary>
        /// Only writes a log message; no state is changed.
        /// </summary>
        private void Project_Undoing(object sender, EventArgs e)
        {
            RobotStudio.Logger.AddMessage("Project_Undoing");
        }

        public void UIEnvironment_ActiveRibbonTabChanged()
        {
            // The new tab id is stored before the Active check, so the previous id stays correct
            // even while the panel is hidden.
            string lastRibbonId = _activeRibbonId;
            _activeRibbonId = UIEnvironment.ActiveRibbonTab.Id;

            if (Active == false)
            {
                return;
            }

            if (UIEnvironment.ActiveRibbonTab.Id == kPostTreeId)
            {
                if (_setPositionTool != null)
                    _setPositionTool.OnRibbonActivate();
                _freehandWrapper.Load();
            }
            else
            {
                // Only leaving the add-in tab unloads the tools; switching between two other tabs
                // does nothing.
                if (lastRibbonId == kPostTreeId)
                {
                    if (_setPositionTool != null)
                        _setPositionTool.OnRibbonDeActivate();
                    _freehandWrapper.Unload();
                    Selection.SelectedObjects.Clear();
                }
            }
        }
        #endregion

        /// <summary>
        /// Notifies the delegate only for a non-empty list, then refreshes just the rows whose
        /// instruction owns a moved target. Example: three moved targets, two on one instruction,
        /// give two distinct nodes and at most two row indices; nodes not found in the current
        /// operation's robot path are skipped.
        /// </summary>
        public void ApplyNewPositionImpl(List<RobotTarget> robotTargets, List<Matrix4> matrices)
        {
            if (Delegate != null && robotTargets.Count > 0)
            {
                Delegate.TargetsUpdated(_targetsView.OperationIndex, robotTargets, matrices);
            }

            List<RobotInstructionNode> changedNodes = new List<RobotInstructionNode>();
            foreach (RobotTarget target in robotTargets)
            {
                if (!changedNodes.Contains(target.Instruction))
                    changedNodes.Add(target.Instruction);
            }

            List<RobotInstructionNode> robotPath = _targetsView.PGData[_targetsView.OperationIndex].RobotPath;
            List<int> rowIndices = new List<int>();
            foreach (RobotInstructionNode node in changedNodes)
            {
                int index = robotPath.IndexOf(node);
                if (index >= 0)
                    rowIndices.Add(index);
            }
            _targetsView.UpdateListViewItems(rowIndices);
            CCSelection.ActiveSelection.UpdateGraphic();
        }

        /// <summary>
        /// The undo change is built from the same lists before the positions are applied, then
        /// registered with the project's undo context.
        /// </summary>
        private void ApplyNewPosition(System.Collections.Generic.List<RobotTarget> robotTargets, System.Collections.Generic.List<Matrix4> matrices)
        {
            SetPositionUndoChange change = new SetPositionUndoChange(robotTargets, matrices, this);
            ApplyNewPositionImpl(robotTargets, matrices);        
            RobotStudio.Project.UndoContext.AddChange(change);
        }

        /// <summary>
        /// Expresses both the reference and the moved matrix relative to refCoordSys, takes the
        /// transform between them, applies it to each matrix expressed in that frame and maps the
        /// result back. Example with identity refCoordSys and pure translations: fromMat at (100,0,0)
        /// and toMat at (110,0,0) give a 10 mm x shift, so a target at (0,50,0) ends at (10,50,0).
        /// </summary>
        private List<Matrix4> TransformByRefCoordSys(Matrix4 refCoordSys, Matrix4 fromMat, Matrix4 toMat, List<Matrix4> targetMats)
        {
            Matrix4 refCoordSysInverse = refCoordSys.Inverse();

            Matrix4 fromInRef = refCoordSysInverse * fromMat;
            Matrix4 toInRef = refCoordSysInverse * toMat;
            Matrix4 moveInRef = fromInRef.Inverse() * toInRef;

            List<Matrix4> result = new System.Collections.Generic.List<Matrix4>();

            foreach(Matrix4 mat in targetMats)
            {
                result.Add(refCoordSys * (refCoordSysInverse * mat * moveInRef));
            }

            return result;
        }

        /// <summary>
        /// Requires at least one selected target and an existing proxy target, because it reads
        /// _selectedTargets[0] and _rsTarget unconditionally.
        /// </summary>
        public void FreehandApply()
        {
            List <RobotTarget> robotTargets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();

            RobotTarget robotTarget = _selectedTargets[0];
            Matrix4 matCurrent = robotTarget.MatInActiveWobj;

            Matrix4 simtoolMatrix = _rsTarget.RobTarget.Frame.Matrix;
            // The proxy frame goes through MatM2MM before it is combined with the targets'
            // MatInActiveWobj matrices.
            TargetInfoHelper.MatM2MM(ref simtoolMatrix);

            Matrix4 simulationDeltaMatrix = Matrix4.Identity;

            int selectedRefCoordSys = _freehandWrapper.RefCoordSysIndex;
            switch(selectedRefCoordSys)
            {
                // Delta applied on the left, in the work object frame: with the reference at
                // (100,0,0) moved to (110,0,0), every target shifts by 10 along x, and the first
                // lands exactly on the proxy frame.
                case 0:
                    simulationDeltaMatrix = simtoolMatrix * matCurrent.Inverse();
                    foreach(RobotTarget item in _selectedTargets)
                        matrices.Add(simulationDeltaMatrix * item.MatInActiveWobj);
                    break;
                // Delta applied on the right, so each target moves the same way along its own
                // axes; the first target again ends exactly at the proxy frame.
                case 1: // local actualframe
                    simulationDeltaMatrix = matCurrent.Inverse() * simtoolMatrix;
                    foreach(RobotTarget item in _selectedTargets)
                        matrices.Add(item.MatInActiveWobj * simulationDeltaMatrix);
                    break;
                case 2: // station frame                   
                    matrices = TransformByRefCoordSys(Station.ActiveStation.UCS.GlobalMatrix, matCurrent, simtoolMatrix,
                        _selectedTargets.Select(item => item.MatInActiveWobj).ToList());                    
                    break;
                case 3: // work object frame
                    matrices = TransformByRefCoordSys(_targetsView.ConvertSettings._robotConfigSettings.WorkObject.ObjectFrame.GlobalMatrix, matCurrent, simtoolMatrix,
                        _selectedTargets.Select(item => item.MatInActiveWobj).ToList());                    
                    break;
                case 4: // tool frame
                    matrices = TransformByRefCoordSys(_targetsView.ConvertSettings._robotConfigSettings.BaseTooling.Frame.GlobalMatrix, matCurrent, simtoolMatrix,
                        _selectedTargets.Select(item => item.MatInActiveWobj).ToList());                    
                    break;
                // An unknown frame index applies nothing and adds no undo entry.
                default:
                    return;
            }

            robotTargets.AddRange(_selectedTargets);
            ApplyNewPosition(robotTargets, matrices);
        }

        private void SetPositionToolApply()
        {
            List<RobotTarget> robotTargets = new List<RobotTarget>();
            List<Matrix4> matrices = new List<Matrix4>();

            {                
                RobotTarget robotTarget = _selectedTargets[0];
                Matrix4 matCurrent = robotTarget.MatInActiveWobj;

                Matrix4 simtoolMatrix = _rsTarget.RobTarget.Frame.Matrix;
                TargetInfoHelper.MatM2MM(ref simtoolMatrix);

                Matrix4 simulationDeltaMatrix = Matrix4.Identity;

                // The frame chosen in the set-position tool picks the same matrix formulas as the
                // freehand cases: local, world, station UCS or work object.
                RefCoordSysItem currentRefCoordSys = _setPositionTool.ReferenceCoordSys.Current;

                if (currentRefCoordSys is LocalRefCoordSys)
                {
                    simulationDeltaMatrix = matCurrent.Inverse() * simtoolMatrix;                    
                    foreach (RobotTarget item in _selectedTargets)
                        matrices.Add(item.MatInActiveWobj * simulationDeltaMatrix);
                }
                else
                {
                    // With a world, UCS or parent frame, any other frame type leaves matrices
                    // empty, so ApplyNewPosition gets fewer matrices than targets.
                    if (IsPositionRelative)
                    {
                        if (currentRefCoordSys is DRAVEVIO.Robotics.RobotStudio.Stations.Forms.WorldRefCoordSys)
                        {
                            simulationDeltaMatrix = simtoolMatrix * matCurrent.Inverse();
                            foreach (RobotTarget item in _selectedTargets)
                                matrices.Add(simulationDeltaMatrix * item.MatInActiveWobj);
                        }
                        else if (currentRefCoordSys is DRAVEVIO.Robotics.RobotStudio.Stations.Forms.UcsRefCoordSys)
                        {
                            matrices = TransformByRefCoordSys(Station.ActiveStation.UCS.GlobalMatrix, matCurrent, simtoolMatrix,
                                _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                        }
                        else if (currentRefCoordSys is DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ParentRefCoordSys)
                        {
                            matrices = TransformByRefCoordSys(_targetsView.ConvertSettings._robotConfigSettings.WorkObject.ObjectFrame.GlobalMatrix, matCurrent, simtoolMatrix,
                                _selectedTargets.Select(item => item.MatInActiveWobj).ToList());
                        }
                        Logger.AddMessage("coordSys: " + currentRefCoordSys.Text);
                    }
                    else
                    {
                        // Absolute mode gives every selected target the identical proxy frame, so
                        // a multi-selection collapses onto one position.
                        foreach (RobotTarget item in _selectedTargets)
                            matrices.Add(simtoolMatrix);
                    }              
                }
                robotTargets.AddRange(_selectedTargets);

                {
                    ApplyNewPosition(robotTargets, matrices);
                }
            }
        }


        private void SetPositionToolClose()
        {            
        }

        /// <summary>
        /// The wrapper and its callbacks are created once and reused; each call shows it and docks
        /// it at the top of the add-in tool window.
        /// </summary>
        private void ShowSetPositionTool()
        {
            if (_setPositionTool == null)
            {
                _setPositionTool = new SetPositionToolWrapper();
                _setPositionTool.OnApply = new OnApplyHander(SetPositionToolApply);
                _setPositionTool.OnClose = new OnCancelHander(SetPositionToolClose);
            }
            _setPositionTool.Show();

            // With more than one target selected the caption gets the multiple-selection text, with
            // exactly one it gets the proxy name; SelectTarget later replaces it with the proxy name
            // when the first target is selected while the tool is visible.
            if (_selectedTargets.Count > 1)
            {
                _setPositionTool.Caption = Resources.SetPosition + ": Multiple";
            }
            else if (_selectedTargets.Count == 1 && _rsTarget != null)
            {
                _setPositionTool.Caption = Resources.SetPosition + ": " + _rsTarget.Name;
            }

            ToolWindow parentToolWindow = ToolWindowManager.SearchToolWindow(kPostTreeId);
            _setPositionTool.Dock(DockStyle.Top, parentToolWindow);
        }
        #region ITargetsView Implementation

        /// <summary>
        /// Reuses an existing instructions window; a new view is created and wired before Update,
        /// because Update reads _targetsView without a null check.
        /// </summary>
        public void ShowTargetsView(ProgramGroupData pgData, OperationData opData, bool enabled)
        {
            _lastSelectedNodes.Clear();            
            _targetsToolWindow = ToolWindowManager.SearchToolWindow(UCTargetListView.ID);
            if (_targetsToolWindow == null)
            {
                _targetsView = new UCTargetListView();
                _targetsView.Enabled = enabled;
                _targetsView.Listener = this;

                Update(pgData, opData, true, true);

                _targetsToolWindow = ToolWindowManager.Add(UCTargetListView.ID, _targetsView.Caption, _targetsView, DockStyle.Right, kPostTreeId);
            }
            else
            {
                Update(pgData, opData, true, true);
            }
            _targetsToolWindow.ActiveTab = true;            
        }

        public void CloseTargetsView()
        {
            if (Active)
            {
                _targetsToolWindow.Close();
                // Searched again after Close, so the field reflects whether the window still
                // exists.
                _targetsToolWindow = ToolWindowManager.SearchToolWindow(UCTargetListView.ID);
            }
        }

        public OperationData GetShownOperationData()
        {
            if (_targetsView != null)
                return _targetsView.oprData;
            return null;
        }

        /// <summary>
        /// Passing null refreshes every row rather than a chosen subset.
        /// </summary>
        public void Update()
        {
            _targetsView.UpdateListViewItems(null);
        }

        public void UpdateSpeed()
        {
            _targetsView.UpdateSpeed();
        }

        public void UpdateForLockStatus()
        {
            if (_targetsView != null)
                _targetsView.UpdateForLockStatus();
        }

        private void ClearDisplayedTargets()
        {
            Selection.SelectedObjects.Clear();
        }

        /// <summary>
        /// Unless forced, returns early when the same program group is shown and either the group
        /// view gets no operation or the operation view gets the same operation. Selection is
        /// cleared only when the data changes, and a visible set-position tool is shown again after
        /// the view update.
        /// </summary>
        public void Update(ProgramGroupData pgData, OperationData opData, bool force, bool updateComboBox)
        {
            if (force == false)
            {
                if (_targetsView.PGData == pgData)
                {
                    if (_targetsView.ActionObject == UCTargetListView.ActionObjectType.ProgramGroup && opData == null)
                    {
                        return;
                    }
                    else if (_targetsView.ActionObject == UCTargetListView.ActionObjectType.Operation && opData == _targetsView.oprData)
                    {
                        return;
                    }
                }
            }

            bool isSetPostToolActive = IsSetPositionToolActive;
            if (_targetsView.PGData != pgData || _targetsView.oprData != opData)
            {
                ClearDisplayedTargets();
            }

            _targetsView.Update(pgData, opData, updateComboBox);

            if (isSetPostToolActive)
            {
                ShowSetPositionTool();
            }
        }

        public bool DoesOperationInEditor(ProgramGroupData pgData, OperationData opData)
        {
            // True only when both the program group and the operation at the view's current index
            // match.
            if (_targetsView.PGData == pgData && _targetsView.PGData[_targetsView.OperationIndex] == opData)
                return true;
            return false;
        }

        /// <summary>
        /// The first selected target places the proxy: any old path-editor proxies are removed and
        /// a new one is added to the task's declarations and targets, or the existing proxy is
        /// reset and made visible. A second target switches the caption to multiple; later ones
        /// leave it. Targets are appended without a duplicate check.
        /// </summary>
        private void SelectTarget(RobotTarget target)
        {
            int numTargets = _selectedTargets.Count;
            if (numTargets == 0)
            {
                RsWorkObject wobj = _targetsView.ConvertSettings._robotConfigSettings.WorkObject;
                if (_rsTarget == null)
                {
                    RSHelper.RemoveRsTargetsCreatedByPathEditor();
                    _rsTarget = RSHelper.CreateRsTarget(target, wobj);
                    Station.ActiveStation.ActiveTask.DataDeclarations.Add(_rsTarget.RobTarget);

                    Station.ActiveStation.ActiveTask.Targets.Add(_rsTarget);
                }
                else
                {
                    RSHelper.ResetRsTarget(_rsTarget, target, wobj);
                    
                    _rsTarget.Visible = true;
                }
                Selection.SelectedObjects.Add(_rsTarget);
                if (IsSetPositionToolActive && _rsTarget != null)
                {
                    _setPositionTool.Caption = Resources.SetPosition + ": " + _rsTarget.Name;
                }
            }
            else if (numTargets == 1)
            {
                if (IsSetPositionToolActive)
                {
                    _setPositionTool.Caption = Resources.SetPosition + ": Multiple";
                }
            }
            _selectedTargets.Add(target);
            CCSelection.SelectedTargets.Add(target);
        }

        /// <summary>
        /// An instruction can carry up to two targets; each non-null one is selected in order.
        /// </summary>
        private void SelectInstruction(RobotInstructionNode node)
        {
            if (node.Target1 != null)
                SelectTarget(node.Target1);
            if (node.Target2 != null)
                SelectTarget(node.Target2);        
        }

        public void UpdateSelectedNode(int oprIndex, int nodeIndex)
        {
            _targetsView.UpdateSelectedNode(oprIndex, nodeIndex);
        }

        /// <summary>
        /// Clears the field after removing the proxy from the task, so the next first selection
        /// creates a new one.
        /// </summary>
        private void RemoveRsTarget()
        {
            Selection.SelectedObjects.Clear();
            if (_rsTarget != null && Station.ActiveStation != null)
            {
                Station.ActiveStation.ActiveTask.Targets.Remove(_rsTarget);
                RemoveDataDeclaration(_rsTarget.RobTarget);
                _rsTarget = null;
            }
        }

        /// <summary>
        /// Grid clearing runs with the suppression flag set, so the view callback does not act on
        /// the change this method makes.
        /// </summary>
        public void OnMouseClear(object sender)
        {
            _selectedTargets.Clear();
            CCSelection.SelectedTargets.Clear();
            _forbidTargetITargetView = true;
            _targetsView.DataGrid.ClearSelection();
            _forbidTargetITargetView = false;
        }

        /// <summary>
        /// An empty list removes the proxy even when the panel is hidden; otherwise targets are
        /// added to the existing selection and their instruction rows are highlighted with the
        /// callback suppressed.
        /// </summary>
        public void OnMouseSelect(object sender, List<RobotTarget> targets)
        {
            if (targets.Count == 0)
            {
                RemoveRsTarget();
                return;
            }
            if (Active == false)
            {
                return;
            }
            foreach (RobotTarget target in targets)
            {
                SelectTarget(target);
            }

            _forbidTargetITargetView = true;
            if (_targetsView.CurrentInstructions != null)
            {
                foreach(var target in targets)
                {
                    var index = _targetsView.CurrentInstructions.FindIndex((RobotInstructionNode node) => node == target.Instruction);
                    if (index >= 0)
                    {
                        // The row index found in CurrentInstructions is used directly as the grid
                        // row index.
                        _targetsView.DataGrid.Rows[index].Selected = true;
                    }
                }
            }
            _forbidTargetITargetView = false;

            // Scrolls so the last selected row becomes the first visible one.
            if (_targetsView.DataGrid.SelectedRows.Count > 0)
            {
                _targetsView.DataGrid.FirstDisplayedScrollingRowIndex = _targetsView.DataGrid.SelectedRows[_targetsView.DataGrid.SelectedRows.Count - 1].Index;
            }
        }

        void ITargetsView.ViewDidOpen()
        {
            _freehandWrapper.Load();
        }

        void ITargetsView.ViewDidClose()
        {
            _freehandWrapper.Unload();
            ClearDisplayedTargets();
            // The simulation tool is deleted and cleared here, so the next single-row selection
            // creates a new one.
            if(_simTool != null)
            {
                _simTool.Delete();
                _simTool = null;
            }
        }

        void ITargetsView.AddPoints(List<RobotTarget> targets)
        {
            if (Delegate != null)
            {
                Delegate.TargetsAdded(_targetsView.OperationIndex, targets);
            }

            // The set-position tool is opened after new targets are handed to the delegate.
            ShowSetPositionTool();
        }

        void ITargetsView.DeletePoints(List<RobotTarget> points)
        {
            if (Delegate != null)
            {
                Delegate.TargetsDeleted(_targetsView.OperationIndex, points);                
            }
        }

        void ITargetsView.SetPosition(List<RobotTarget> targets)
        {
            if (targets != null && targets.Count > 0)
            {
                // Only the station selection is cleared here; the targets are appended to the
                // existing internal selection.
                Selection.SelectedObjects.Clear();

                foreach (RobotTarget target in targets)
                {
                    SelectTarget(target);
                }
            }                        
            ShowSetPositionTool();
        }

        void ITargetsView.SelectedTargetChanged(List<RobotInstructionNode> nodes)
        {
            if (_forbidTargetITargetView)
                return;
            // Rebuilds both selection lists from the view's nodes; an empty list also clears the
            // station selection.
            CCSelection.SelectedTargets.Clear();
            _selectedTargets.Clear();
            int numTargets = nodes.Count;
            if(numTargets == 0)
            {
                RobotStudio.Selection.SelectedObjects.Clear();
                return;
            }
            if (numTargets > 0)
            {
                if (numTargets == 1)
                {
                    if (Delegate != null)
                    {
                        Delegate.TargetSelectionChanged(nodes[0].Targets);
                    }
                    // A single-node selection places the simulation tool, created on first use and
                    // attached to wobj0, at the node's first target converted with MatMM2M.
                    if(_simTool == null)
                    {
                        _simTool = SimTool.Create(Matrix4.Identity);
                        _simTool.Attach(RSHelper.GetWobj0());
                    }
                    if(_simTool != null)
                    {
                        Matrix4 mat = nodes[0].Target1.MatInWobj0;
                        TargetInfoHelper.MatMM2M(ref mat);
                        _simTool.Matrix = mat;
                    }
                }
                foreach (RobotInstructionNode node in nodes)
                {
                    SelectInstruction(node);
                }
            }
        }

        /// <summary>
        /// Without a delegate the out values get an empty name and null settings, and locked is
        /// left unchanged.
        /// </summary>
        void ITargetsView.GetOperationInfo(int operationId, out string name, out PathConvertSettings convertSettings, ref bool locked)
        {
            if (Delegate != null)
                Delegate.GetOperationInfo(operationId, out name, out convertSettings, ref locked);
            else
            {
                name = string.Empty;
                convertSettings = null;
            }
        }

        void ITargetsView.InstructionChanged(RobotInstructionNode node)
        {
            Delegate.InstructionNodeUpdated(_targetsView.OperationIndex, node);
        }

        void ITargetsView.JumpToTarget(RobotTarget target)
        {
            JumpTo(target);
        }

        void ITargetsView.JumpHome()
        {
            JumpHome();
        }

        #endregion

        /// <summary>
        /// Each external unit's first joint is taken from joints at the unit's first logical axis
        /// minus 7. The first unit's value is converted from degrees to radians, the second unit's
        /// is divided by 1000.
        /// </summary>
        private void ExternalJustJumpTo(double[] joints)
        {
            RsMechanicalUnit exAxisUnit = ExAxisList[StationSetting.kRotaryTable];
            if (exAxisUnit != null)
            {
                int index = exAxisUnit.GetLogicalAxis()[0] - 7;
                var values = exAxisUnit.Mechanism.GetJointValues();
                values[0] = joints[index] * System.Math.PI / 180.0;
                exAxisUnit.Mechanism.SetJointValues(values, false);
            }
            exAxisUnit = ExAxisList[StationSetting.kTrack];
            if (exAxisUnit != null)
            {
                int index = exAxisUnit.GetLogicalAxis()[0] - 7;
                var values = exAxisUnit.Mechanism.GetJointValues();
                values[0] = joints[index] / 1000.0;
                exAxisUnit.Mechanism.SetJointValues(values, false);
            }
        }
        private void JumpTo(RobotTarget target)
        {
            Mechanism mech = Station.ActiveStation.ActiveTask.Mechanism;
            // The robot joints are set only when the target has none of the three listed errors
            // and its first joint is above -9E8; external axes are set in every case.
            if (target.ErrorType != MotionErrorType.PathMaxConfigErr
                && target.ErrorType != MotionErrorType.PathMinConfigErr
                && target.ErrorType != MotionErrorType.PathOutOfRangeErr
                && target.Joints[0] > -9E8)
            {
                mech.SetJointValues(target.DoubleJoints(), false);
            }

            ExternalJustJumpTo(target.ExAxisValues);
        }

        private void JumpHome()
        {
            Mechanism mech = Station.ActiveStation.ActiveTask.Mechanism;
            mech.SetJointValues(mech.GetHomePosition(), true, true);
        }

        #region Utility functions
        /// <summary>
        /// Removes the declaration only when a declaration of that name is found in the user module
        /// scope; the match in the task list is by reference. The loop breaks right after Remove
        /// because changing the collection would invalidate the enumerator.
        /// </summary>
        public static void RemoveDataDeclaration(RsDataDeclaration declaration)
        {
            var declarations = Station.ActiveStation.ActiveTask.DataDeclarations;
            var data = Station.ActiveStation.ActiveTask.FindDataDeclarationFromModuleScope(declaration.Name, "user");
            if (data != null)
            {
                foreach (var item in declarations)
                {
                    if (item == declaration)
                    {
                        declarations.Remove(item);
                        break;
                    }
                }
            }            
        }
        /// <summary>
        /// Returns the first work object declaration whose name matches exactly, or null when none
        /// does.
        /// </summary>
        public static RsWorkObject GetWobjByName(RsTask task, string name)
        {
            var dataDecl = task.FindDataDeclarationsByType(typeof(RsWorkObject));
            foreach (RsDataDeclaration item in dataDecl)
            {
                var wobj = item as RsWorkObject;
                if (wobj != null && wobj.Name == name)
                    return wobj;
            }
            return null;
        }

        /// <summary>
        /// Depth-first, checking the control before its children; the first control whose full type
        /// name matches is returned, or null.
        /// </summary>
        public static Control FindControl(Control ctrl, string typeName)
        {
            if (ctrl.GetType().FullName == typeName)
                return ctrl;
            if (ctrl.HasChildren)
            {
                foreach(Control child in ctrl.Controls)
                {
                    var result = FindControl(child, typeName);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Same search, but a match also needs the control's text to be equal to text.
        /// </summary>
        public static Control FindControl(Control ctrl, string typeName, string text)
        {
            if (ctrl.GetType().FullName == typeName)
            {
                if (ctrl.Text == text)
                    return ctrl;
            }
            if (ctrl.HasChildren)
            {
                foreach (Control child in ctrl.Controls)
                {
                    var result = FindControl(child, typeName, text);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }
        /// <summary>
        /// Tries name first, then appends separator and an increasing counter to the original name
        /// until no declaration uses it. Example: "Target", "_", 10 tries "Target", then
        /// "Target_10", "Target_11" and so on; suffixes never stack.
        /// </summary>
        public static string GetValidName(string name, string separator, int step)
        {
            string targetName = name;
            while(true)
            {
                bool valid = ValidateName(targetName);
                if(valid)
                    break;
                targetName = string.Format("{0}{1}{2}", name, separator, step++);
            }
            return targetName;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison against every data declaration of the active task;
        /// true means the name is unused.
        /// </summary>
        private static bool ValidateName(string name)
        {
            bool valid = true;
            foreach(RsDataDeclaration item in Station.ActiveStation.ActiveTask.DataDeclarations)
            {
                if(item.Name == name)
                {
                    valid = false;
                    break;
                }
            }
            return valid;
        }
        #endregion
    }
}
