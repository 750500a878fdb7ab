/*
 * Supplies the add-in's entry point: it builds a ribbon tab and a program browser, and routes
 * every ribbon command to a handler. OnActivate runs only when a license and an active project
 * exist. It then subscribes to project save and change events, resets the robot group, and builds
 * the ribbon and then the browser. It loads the cutter library and station data, in that order.
 * Each handler mostly forwards to the shared CAMConvertMainDatas.Instance.RobotGroupRoot or opens
 * a docked tool window tagged with THIS_ADDIN_ID. Saving pushes add-in data into the station, and
 * deactivation offers a save unless the station already closed, then releases the license and tool
 * windows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;

using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Process.WorkEnvelope;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Add-in host class; the host calls OnLoad first, then CanActivate/OnActivate when the tab is
    /// opened, and CanDeactivate/OnDeactivate when it is closed.
    /// </summary>
    public class MainClass : HostedAddInBase
    {
        #region constant
        /// <summary>
        /// Ribbon group ids; the four groups used by createRibbon are added to the tab in this
        /// order, which sets their left-to-right order on the tab.
        /// </summary>
        public const string RIBBONGROUP_MAINPROCESS_ID = "RibGroupMainProcess";
        public const string RIBBONGROUP_SUPPORTTOOL_ID = "RibGroupSupportTool";
        public const string RIBBONGROUP_ADDITIONALTOOL_ID = "RibGroupAdditionalTool";
        public const string RIBBONGROUP_GENERALHELP_ID = "RibGroupGeneralHelp";
        public const string RIBBONGROUP_TEST_ID = "RibGroupTest";

        //Popup
        public const string POP_IMPORT_ID = "PopImport";
        /// <summary>
        /// Popup ids are also given to each popup's own click button in AddPopupToRibbonGroup, so
        /// clicking a popup's face reaches btn_ExecuteCommand with this id and is handled like one
        /// of its child buttons.
        /// </summary>
        public const string POP_STATION_ID = "PopStation";
        public const string POP_CONVERT_ID = "PopConvert";
        public const string POP_SIMULATE_ID = "PopSimulation";
        public const string POP_EXPORT_ID = "PopExport";
        public const string POP_OPTIONS_ID = "PopOptions";
       
        /// <summary>
        /// The target optimize, path editor, show work envelope and calibration ids are created as
        /// plain ribbon buttons, not popups, despite the POP_ prefix.
        /// </summary>
        public const string POP_OPTIMIZER_ID = "PopOptimizer";
        public const string POP_REINTERPOLATION_ID = "PopReinterpolation";
        public const string POP_TARGETOPTIMIZE_ID = "PopTargetOptimize";
        public const string POP_PATHEDITOR_ID = "PopPathEditor";
        public const string POP_SHOWWORKENVELOPE_ID = "PopShowWorkEnvelope";
        public const string POP_CALIBRATION_ID = "PopCalibration";
        public const string POP_GENERALHELP_ID = "PopGeneralHelp";

        //Button Id
        public const string BTN_CNCTEMPLATE_ID = "BtnCncTemplate";
        /// <summary>
        /// Button ids: each one handled in btn_ExecuteCommand must match the id passed when the
        /// button is created, or its click falls through the switch and does nothing.
        /// </summary>
        public const string BTN_CNCCODE_ID = "BtnCncCode";
        public const string BTN_CADMODEL_ID = "BtnCadModel";
        public const string BTN_DOWNLOAD_ID = "BtnDownload";

        public const string BTN_PATHOPTIMIZE_OUTPUT_ID = "BtnPathOptimizeOutput";

        public const string BTN_SHOWWORKENVELOPE_ID = "BtnShowWorkEnvelope";
        public const string BTN_SETWORKENVELOPE_ID = "BtnSetWorkEnvelope";

        /// <summary>
        /// Only BTN_STARTLAYOUT_ID and BTN_EDITSTATION_ID are added under the station popup;
        /// BTN_LOADLAYOUT_ID is dispatched to an empty handler.
        /// </summary>
        public const string BTN_LOADLAYOUT_ID = "BtnLoadStationLayout";
        public const string BTN_STARTLAYOUT_ID = "BtnStartStationLayout";
        public const string BTN_EDITSTATION_ID = "BtnEditStation";

        public const string BTN_SETTING_ID = "BtnSettings";
        public const string BTN_TOOLSETUP_ID = "BtnConvertToolSetup";
        public const string BTN_TARGETCONFIG_ID = "BtnTargetConfigure";

        /// <summary>
        /// Convert, simulate and export child buttons share their handler with their popup id, so
        /// either entry point runs the same step.
        /// </summary>
        public const string BTN_CONVERT_ID = "BtnConvert";
        public const string BTN_CONVERT_GROUP_ID = "BtnConvertGroup";

        public const string BTN_SIMULATE_ID = "BtnSimulate";
        public const string BTN_SIMULATE_GROUP_ID = "BtnSimulateGroup";
        public const string BTN_HIDE_PATH_PREVIEW_ID = "BtnHidePathPreview";
        public const string BTN_SHOWTOOLPATH_ID = "BtnToolPath";
        public const string BTN_DELETEALLPROGRAME_ID = "BtnDeleteAllProgram";
        public const string BTN_EDITCOLLISIONSET_ID = "BtnEditCollisionSet";
        

        public const string BTN_EXPORTTEMPLATE_ID = "BtnExportTemplate";
        public const string BTN_EXPORTSETTINGS_ID = "BtnExportSettings";
        public const string BTN_EXPORT_ID = "BtnExport";

        public const string BTN_EDITROBOTPATH_ID = "BtnEditRobotPath";
        public const string BTN_OPTIMIZER_JOINT_CHART = "BtnOptimizerJointChart";
        public const string BTN_TOOLBUILDER_ID = "BtnToolBuilder";

        /// <summary>
        /// Lock and unlock ids are declared but not dispatched in btn_ExecuteCommand.
        /// </summary>
        public const string BTN_LOCK_ID = "BtnLock";
        public const string BTN_UNLOCK_ID = "BtnUnlock";

        //Browser
        public const string BTN_FILES_ID = "BtnFiles";
        /// <summary>
        /// Ids for browser context actions; this class dispatches none of them.
        /// </summary>
        public const string BTN_DELETE_CURRENT_PROGRAMME_ID = "BtnDeleteCurrentProgramme";
        public const string BTN_Deleteoperation_ID = "BtnDeleteCurrentOperation";
        public const string BTN_PROGRAMGROUP_MOVE_UP = "BtnMoveUpProgram";
        public const string BTN_PROGRAMGROUP_MOVE_DOWN = "BtnMoveDownProgram";

        //Help
        public const string BTN_GENERALHELP_CONTENTS_ID = "Ribbon_General_Help_Contents";
        public const string BTN_GENERALHELP_ABOUT_ID = "Ribbon_General_Help_About";

        /// <summary>
        /// Calibration action ids; no handler in this class switches on them.
        /// </summary>
        public const string BTN_CALIBRATION_RENAME_CALIBRATION = "CalibrationRenameCalibration";
        public const string BTN_CALIBRATION_DELETE_CALIBRATION = "CalibrationDeleteCalibration";
        public const string BTN_CALIBRATION_EDIT_POINT = "CalibrationEditPoint";
        public const string BTN_CALIBRATION_DELETE_WOBJ = "CalibrationDeleteWobj";

        /// <summary>
        /// Serves as the ribbon tab id, the program browser's tool window id, and the owner tag on
        /// every tool window this class adds; ProjectObject_ProjectObjectChanged also compares the
        /// active tab against it.
        /// </summary>
        public const string THIS_ADDIN_ID = "Addin_CamConvert_ID";
        #endregion

        #region private member
        /// <summary>
        /// Loaded in OnActivate and written in OnProjectSaving, so add-in data travels with the
        /// station file.
        /// </summary>
        private StationSerializer _stationSerializer = new StationSerializer();
        #endregion

        /// <summary>
        /// Shared click handler for every button and popup built by the three Add* helpers; it
        /// switches on the command id and shows a wait cursor while the handler runs.
        /// </summary>
        private void btn_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // The cast yields null when the sender is not a CommandBarButton; handlers that take
            // the button read its Id and Caption to title their tool windows.
            CommandBarButton me = sender as CommandBarButton;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            switch (e.Id)
            {
                case BTN_CNCTEMPLATE_ID:
                    Click_CncTemplate();
                    break;

                case POP_IMPORT_ID:
                case BTN_CNCCODE_ID:
                    Click_CncCode();
                    break;

                case BTN_CADMODEL_ID:
                    Click_CadModel(me);
                    break;

                case BTN_LOADLAYOUT_ID:
                    Click_LoadSimulationLayout();
                    break;

                case BTN_STARTLAYOUT_ID:
                    Click_StartLayout(me);
                    break;

                case POP_STATION_ID:
                case BTN_EDITSTATION_ID:
                    Click_EditStation();
                    break;

                case BTN_TOOLSETUP_ID:
                    Click_ToolSetup(me);
                    break;

                case BTN_TARGETCONFIG_ID:
                    Click_TargetConfig();
                    break;

                case POP_CONVERT_ID:
                case BTN_CONVERT_ID:
                    Click_Convert();
                    break;

                case POP_SIMULATE_ID:
                case BTN_SIMULATE_ID:
                    Click_Simulate();
                    break;

                case BTN_EDITCOLLISIONSET_ID:
                    Click_EditCS();
                    break;

                case BTN_EXPORTTEMPLATE_ID:
                    Click_ExportTemplate();
                    break;

                case BTN_EXPORTSETTINGS_ID:
                    Click_ExportSettings();
                    break;

                case POP_EXPORT_ID:
                case BTN_EXPORT_ID:
                    Click_Export();
                    break;

                case POP_OPTIONS_ID:
                    Click_Options();
                    break;

                case POP_REINTERPOLATION_ID:
                    Click_Reinterpolation(me);
                    break;

                case BTN_OPTIMIZER_JOINT_CHART:
                    Click_JointChart();
                    break;

                case POP_TARGETOPTIMIZE_ID:
                    Click_PathOptimize();
                    break;

                case POP_CALIBRATION_ID:
                    Click_Calibration();
                    break;

                case BTN_EDITROBOTPATH_ID:
                case POP_PATHEDITOR_ID:
                    Click_PathEdit();
                    break;

                case BTN_TOOLBUILDER_ID:
                    Click_ToolBuilder(me);
                    break;

                case POP_SHOWWORKENVELOPE_ID:
                    DisplayEnvelope(me);
                    break;

                case BTN_SETWORKENVELOPE_ID:
                    // The tool window is keyed by the button's id, so repeated clicks target the
                    // same window entry.
                    ToolWindowManager.Add(me.Id, me.Caption, new EditorRobotWorkspace(), DockStyle.Right, MainClass.THIS_ADDIN_ID);
                    break;

                case POP_GENERALHELP_ID:
                case BTN_GENERALHELP_CONTENTS_ID:
                    Click_Help();
                    break;

                case BTN_GENERALHELP_ABOUT_ID:
                    Click_About();
                    break;
            }

            // Runs only when the handler returns normally; an exception leaves the wait cursor in
            // place.
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
        }

        #region Button Click
        /// <summary>
        /// Opens the tool builder panel and wires its tool-data checks to the robot group root, so
        /// the panel can ask whether a tool data is in use and report when it deletes a cutter.
        /// </summary>
        private void Click_ToolBuilder(CommandBarButton cmd)
        {
            ToolBuilderCtrl panel = new ToolBuilderCtrl();
            panel.CheckTooldataUsing += new TooldataInUseChecker(CAMConvertMainDatas.Instance.RobotGroupRoot.CheckRsTooldataUsing);
            panel.DidDeleteCutter += new DidDeleteCutterHandler(CAMConvertMainDatas.Instance.RobotGroupRoot.DidDeleteCutter);
            ToolWindowManager.Add(cmd.Id, cmd.Caption, panel, DockStyle.Right, MainClass.THIS_ADDIN_ID);
        }

        /// <summary>
        /// Selects the active task's mechanism and then executes the host's own "WorkEnvelope"
        /// command, which works on the current selection; the selection must be set first.
        /// </summary>
        private void DisplayEnvelope(CommandBarButton cmd)
        {
            Selection.SelectedObjects.Add(Station.ActiveStation.ActiveTask.Mechanism);
            CommandBarButton btn = CommandBarButton.FromID("WorkEnvelope");
            btn.Execute();
        }

        private void Click_CncTemplate()
        {
            FrmGcodeTemplate frm = new FrmGcodeTemplate();
            frm.ShowDialog();
        }

        private void Click_CadModel(CommandBarButton cmd)
        {
            ImportCADHelper.ImportCADWithRS();

        }

        /// <summary>
        /// CNC import needs an open station; without one it warns and returns before the import
        /// form is created.
        /// </summary>
        private void Click_CncCode()
        {
            //check station
            if (!StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
                return;
            }

            FrmImportCNC frm = new FrmImportCNC();
            // Subscribing before ShowDialog means importForm_Accept runs while the modal form is
            // still open.
            frm.Accept += new AcceptImport(importForm_Accept);
            frm.ShowDialog();
        }

        /// <summary>
        /// After a successful import, clears the previous point cloud, rebuilds the browser tree
        /// from the new data and draws the imported tool paths.
        /// </summary>
        private void importForm_Accept()
        {
            GraphicDraw.Instance.DeletePointCloud();
            _progbrowser.UpdateTree();
            _progbrowser.ShowToolPath();
        }

        private void Click_LoadSimulationLayout()
        {

        }

        /// <summary>
        /// Chooses what the path editor opens, in priority order. The closest browser node comes
        /// first: a program-group node gives the whole group, and an operation node gives that
        /// operation plus its parent group. A running simulation program then overrides that choice
        /// with operation null. The last fallback auto-selects the first group when nothing was
        /// found and exactly one program exists. progGroup may still be null when ShowPathEditor is
        /// called.
        /// </summary>
        private void Click_PathEdit()
        {
            ProgramGroup progGroup = null;
            Operation operation = null;
            TreeNodeCAM mgrNode = Browser.GetGetClosestOperationOrProgramGroup();
            if (mgrNode is TreeNodeProgramGroup)
            {
                progGroup = mgrNode._ProgGoup;

            }
            else if (mgrNode is TreeNodeOperationGroup)
            {
                progGroup = mgrNode._Opera.Parent;
                operation = mgrNode._Opera;

            }

            // A running simulation program wins over any tree selection and clears the operation,
            // so the editor shows the whole simulated group.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram != null)
            {
                progGroup = CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram;
                operation = null;
            }

            // With exactly one program the first group is selected in the tree as well, so the
            // browser and the editor agree.
            if (progGroup == null && (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 1))
            {
                TreeNodeProgramGroup first = Browser.GetFirstProgramGroup();
                Browser.SelectNode(first);
                progGroup = Browser.GetCurrentProgramGroup();
            }

            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowPathEditor(progGroup, operation);
        }

        /// <summary>
        /// Each click builds a new LayoutMonitor and lets it set up the layout tool window on the
        /// right, owned by this add-in.
        /// </summary>
        private void Click_StartLayout(CommandBarButton cmd)
        {
            LayoutMonitor monitor = new LayoutMonitor();
            monitor.UpdateControls(cmd, DockStyle.Right, THIS_ADDIN_ID);
        }

        private void Click_EditStation()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowStation();
        }

        private void Click_ToolSetup(CommandBarButton cmd)
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowToolSetup(cmd);
        }

        private void Click_TargetConfig()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings();
        }

        private void Click_Convert()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.Convert();
        }

        /// <summary>
        /// Display Collision set editor dialog
        /// </summary>
        private void Click_EditCS()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowEditCSFrm();
        }

        /// <summary>
        /// Simulates the group selected in the browser. When nothing is selected and exactly one
        /// program exists, it selects the first group. With several programs and no selection it
        /// warns and stops.
        /// </summary>
        private void Click_Simulate()
        {
            ProgramGroup currentProgramGroup = Browser.GetCurrentProgramGroup();
            if (currentProgramGroup == null && (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 1))
            {
                TreeNodeProgramGroup first = Browser.GetFirstProgramGroup();
                Browser.SelectNode(first);
                currentProgramGroup = Browser.GetCurrentProgramGroup();
            }

            if (currentProgramGroup == null)
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM"));
                return;
            }

            CAMConvertMainDatas.Instance.RobotGroupRoot.Simulation(currentProgramGroup);

        }

        private void Click_ExportTemplate()
        {
            ExportEntity.ShowTemplateFrm();

        }

        private void Click_ExportSettings()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExportSetting();
        }

        private void Click_Export()
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExport();

        }

        private void Click_Options()
        {
            FrmOptions frm = new FrmOptions(UICAMConverterSettings.Instance);
            frm.ShowDialog();
        }

        /// <summary>
        /// Static path state in UCReinterpolation is reset from the robot group's path collections
        /// before the panel is created, so the new panel starts from current data.
        /// </summary>
        private void Click_Reinterpolation(CommandBarButton cmd)
        {
            UCReinterpolation.ResetPath(CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.PathCollectionList);
            ToolWindowManager.Add(cmd.Id, cmd.Caption, new UCReinterpolation(), DockStyle.Right, THIS_ADDIN_ID);
        }
        #region Joint Chart
        /// <summary>
        /// Plots each joint value against target index for the selected program group and docks the
        /// chart at the bottom. It needs a non-empty robot group and a selected group.
        /// UCTargetOptimize.ProgramGroup is also set, so the optimizer panel shares the same group.
        /// </summary>
        private void Click_JointChart()
        {
            Logger.AddMessage("JointChart");
            
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                MessageBox.Show("The robot group is empty!");
                return;
            }

            ProgramGroup pgc = Browser.GetCurrentProgramGroup();
            if (pgc == null)
            {
                MessageBox.Show("Please select program group first!");
                return;
            }

            UCTargetOptimize.ProgramGroup = pgc;
            UCGraph graph = new UCGraph();

            List<RobotTarget> robotTargets = pgc.GetRobotTargets();

            // Find the max scope
            int interval = 10;
            // The X range starts at 10 and doubles until it reaches the target count; 35 targets
            // give 10, 20, then 40.
            while (interval < robotTargets.Count )
            {
                interval *= 2;
            }
            // Set X axis
            int scale = 5;
            AxisScale[] xAxis = new AxisScale[scale];
            for (int i = 0; i < xAxis.Length; i++)
            {
                // Integer arithmetic spaces five ticks over the range without reaching its end;
                // with interval 40 the ticks are 0, 8, 16, 24 and 32.
                int value = i * interval / scale;
                xAxis[i] = new AxisScale(value, value.ToString());
            }

            // Set Y axis
            AxisScale[] yAxis = new AxisScale[scale];
            // The Y axis uses five fixed ticks from -2 to 2 whatever the joint values are.
            yAxis[0] = new AxisScale(-2, "-2");
            yAxis[1] = new AxisScale(-1, "-1");
            yAxis[2] = new AxisScale(0, "0");
            yAxis[3] = new AxisScale(1, "1");
            yAxis[4] = new AxisScale(2, "2");

            graph.XAxis = xAxis;
            graph.YAxis = yAxis;


            
            // X values are plain target positions 0..Count-1, so points line up with the order
            // GetRobotTargets returns.
            double[] targetId = new double[robotTargets.Count];
            for (int m = 0; m < targetId.Length; m++)
            {
                targetId[m] = m;
            }

            Color[] colors = new Color[] { Color.Red, Color.Orange, Color.Yellow, Color.Green, Color.Cyan, Color.Blue };

            // One line per joint, with the joint count taken from the first target; joint n is
            // drawn in colors[n].
            for (int jointId = 0; robotTargets.Count > 0 && jointId < robotTargets[0].Joints.Length; jointId++)
            {
                double[] jointValue = new double[robotTargets.Count];
                for (int targetIndex = 0; targetIndex < jointValue.Length; targetIndex++)
                {
                    jointValue[targetIndex] = robotTargets[targetIndex].Joints[jointId];
                }
                graph.AddLine("joint_" + jointId, colors[jointId], targetId, jointValue);               
            }
            graph.Invalidate();


            ToolWindow toolWindow = ToolWindowManager.Add(BTN_OPTIMIZER_JOINT_CHART, ResManager.GetString("BTN_OPTIMIZER_JOINT_CHART"), graph, DockStyle.Bottom, MainClass.THIS_ADDIN_ID);
            // If a chart window with this id already exists, Add returns it with its old control,
            // so the new graph is swapped in to show current data.
            if (toolWindow.Control != graph)
            {
                toolWindow.Control = graph;
            }
        }
        #endregion

        #region Help

        /// <summary>
        /// Help file name comes from resources and is resolved next to the add-in assembly, so the
        /// file must be deployed beside the DLL.
        /// </summary>
        private void Click_Help()
        {
            string fileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), ResManager.GetString("HELP_CHM_FILE"));
            Help.ShowHelp(null, fileName);
        }

        private void Click_About()
        {

            FrmAbout about = new FrmAbout();

            about.ShowDialog();
        }
        #endregion
        #region Path Optimize
        /// <summary>
        /// Opens the target optimizer for the selected program group. The group's targets become
        /// the active selection, and each target is tagged with the index of the operation it
        /// belongs to. It stops with a message if the robot group is empty or no group is selected.
        /// </summary>
        private void Click_PathOptimize()
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                MessageBox.Show("The robot group is empty!");
                return;
            }

            ProgramGroup pg = Browser.GetCurrentProgramGroup();
            if (pg == null)
            {
                MessageBox.Show("Please select program group first!");
                return;
            }
            // Mark the operation id for the targets
            CCSelection.ActiveSelection.Targets = pg.GetRobotTargets();
            // OperationIndex equals the operation's position in pg.Operationlist, so reordering
            // operations afterwards leaves the tags out of date until this runs again.
            for (int operationIndex = 0; operationIndex < pg.Operationlist.Count; operationIndex++)
            {
                Operation op = pg.Operationlist[operationIndex];
                foreach (RobotTarget target in op.theOperationData.RobotTargets)
                {
                    target.OperationIndex = operationIndex;
                }                
            }

            UCTargetOptimize.ProgramGroup = pg;
            ToolWindowManager.Add(POP_TARGETOPTIMIZE_ID, ResManager.GetString("BTN_TARGETOPTIMIZE_CAP"), new UCTargetOptimize(), DockStyle.Right, THIS_ADDIN_ID);

        }
        #endregion

        #region Calibration
        /// <summary>
        /// Opens the calibration creation editor docked on the left under a fixed window id.
        /// </summary>
        private void Click_Calibration()
        {            
            ToolWindowManager.Add(CreateCalibEditor.kCalibrationCreateEditorId, ppText.TitleCreateCalibration, new CreateCalibEditor(), DockStyle.Left, THIS_ADDIN_ID);           
        }
        #endregion
        #endregion

        #region Property
        /// <summary>
        /// Static access to the single program browser; it stays null until createPostTree runs
        /// during OnActivate.
        /// </summary>
        public static ProgBrowser Browser
        {
            get
            {
                return _progbrowser;
            }
        }

        #endregion

        #region HostedAddInBase

        /// <summary>
        /// Runs when the add-in loads, before activation; forcing en-US on the current thread makes
        /// number parsing and formatting use a dot decimal separator on that thread.
        /// </summary>
        public override void OnLoad()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");
            Logger.AddMessage(new LogMessage("CAM Converter Loading...", "License", LogMessageSeverity.Information));
        }

        /// <summary>
        /// Only stn_Closed sets this, and OnActivate clears it; OnDeactivate reads it to skip
        /// the save prompt once the station has closed.
        /// </summary>
        static bool _stationClosed = false;
        /// <summary>
        /// When the station closes, the handler unhooks itself so it fires once per subscription.
        /// It then runs the host's "DeactivatePowerPac" command, which closes this add-in and leads
        /// to OnDeactivate with _stationClosed already true.
        /// </summary>
        private static void stn_Closed(object sender, EventArgs e)
        {
            _stationClosed = true;
            Station stn = (Station)sender;
            if (stn != null)
            {
                ((Project)stn).Closed -= new EventHandler(stn_Closed);
                CommandBarButton btnDeactivatePowerPac = CommandBarButton.FromID("DeactivatePowerPac");
                btnDeactivatePowerPac.Execute();
            }
        }

        /// <summary>
        /// Returns false without subscribing anything when the license check fails or no project is
        /// open. Otherwise the order matters: createPostTree must run before
        /// _progbrowser.UpdateTree. Each activation adds the event subscriptions again.
        /// </summary>
        public override bool OnActivate()
        {
            if (!LicenseChecker.IsValidLicense())
            {
                return false;
            }
            if (Project.ActiveProject == null)
            {
                return false;
            }

            _stationClosed = false;
            Project.ActiveProject.Saving -= new SavingProjectEventHandler(OnProjectSaving);
            Project.ActiveProject.Saving += new SavingProjectEventHandler(OnProjectSaving);
            Project.ActiveProject.Saved -= OnProjectSaved;
            Project.ActiveProject.Saved += OnProjectSaved;
            ProjectObject.ProjectObjectChanged += new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
            Project project = Project.ActiveProject;
            Station stn = (Station)project;
            // The project is marked dirty so the host treats the station as modified, and
            // OnProjectSaving runs on the next save.
            if (stn != null)
            {
                ((Project)stn).Closed -= new EventHandler(stn_Closed);
                ((Project)stn).Closed += new EventHandler(stn_Closed);

                ((Project)stn).IsDirty = true;
            }

            // To reset the BaseTooling and TCPTarget in RobotConfig
            CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();

            // The ribbon is built before the browser; createRibbon also makes the new tab active.
            createRibbon();
            createPostTree();

            // The cutter library loads before the serializer so station data can refer to cutters
            // that already exist.
            CutterLib.Instance.Load();

            _stationSerializer.OnLoad();
            _progbrowser.UpdateTree();
            UIEnvironment.ActiveRibbonTabChanged += CAMConvertMainDatas.Instance.RobotGroupRoot.UIEnvironment_ActiveRibbonTabChanged;

            CCSelection.ActiveSelection.OnActivate();

            return true;
        }

        /// <summary>
        /// Shared teardown: cleans the robot configuration, releases the license, hides all tool
        /// windows and calls Helper.ClearAllTGC.
        /// </summary>
        private static void pvCloseCAMConverterPP()
        {           
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Clean();

            //Release the license
            LicenseChecker.ReleaseLicense();

            ToolWindowManager.HideAll();

            Helper.ClearAllTGC();
        }

        /// <summary>
        /// Offers a save unless the station has already closed, then tears down the license, cutter
        /// geometry and event subscriptions. Any exception is logged, and it still returns true so
        /// deactivation is never blocked. The Saving, Saved and Closed subscriptions added in
        /// OnActivate are not removed here.
        /// </summary>
        public override bool OnDeactivate()//卸载时被调用，可在此处清理申请的资源
        {
            try
            {
                if (!_stationClosed)
                {
                    if (DialogResult.Yes == MessageBox.Show("You have unsaved changes in station. Do you want to save the station?", "CAM Converter", MessageBoxButtons.YesNo))
                    {
                        CommandBarButton btnSave = CommandBarButton.FromID("FileSave");
                        btnSave.Execute();

                    }
                }

                pvCloseCAMConverterPP();
                CutterLib.Instance.RemoveAllCutterGeometry();

                ProjectObject.ProjectObjectChanged -= new ProjectObjectChangedEventHandler(ProjectObject_ProjectObjectChanged);
                UIEnvironment.ActiveRibbonTabChanged -= CAMConvertMainDatas.Instance.RobotGroupRoot.UIEnvironment_ActiveRibbonTabChanged;
                CCSelection.ActiveSelection.OnDeactivate();
            }
            catch (Exception e)
            {
                Logger.AddMessage(new DRAVEVIO.Robotics.RobotStudio.LogMessage(e.Message, DRAVEVIO.Robotics.RobotStudio.LogMessageSeverity.Error));
            }

            return true;
        }

        // save pp data in RS station
        private void OnProjectSaving(Object sender, SavingProjectEventArgs e)
        {
            // Before the host writes the station, each tool data declaration in the active task
            // triggers removal of the station geometry of the cutter matched to the robot
            // configuration's base tooling.
            Logger.AddMessage("OnProjectSaving");
            Station stn=Station.ActiveStation;
            if(stn!=null)
            {
                foreach(RsDataDeclaration d in stn.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)))
                { 
                    RsToolData td=(RsToolData)d;
                    Cutter cutter=CutterLib.Instance.GetCutterByRsTooldata(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.BaseTooling);
                    if(cutter!=null)
                    {
                        CutterLib.Instance.DeleteAllCutterGeometryOfTooLInStation(cutter.MountInfo.ToolGcName);
                    }
                }

                // The selection is cleared before the path editor's temporary targets are removed,
                // so no selected object refers to a removed target.
                Selection.SelectedObjects.Clear();
                RSHelper.RemoveRsTargetsCreatedByPathEditor();
            }
            
            // Runs even when no station is active; CutterLib saves first, then the serializer
            // stores the add-in data into the station.
            CutterLib.Instance.OnProjectSaving();

            _stationSerializer.OnSave();
        }

        /// <summary>
        /// Completes the save pair begun by CutterLib.Instance.OnProjectSaving.
        /// </summary>
        private void OnProjectSaved(object sender, EventArgs e)
        {
            CutterLib.Instance.OnProjectSaved();
        }

        

        /// <summary>
        /// Reacts only when another ribbon tab is active, that is, to edits made outside this
        /// add-in. A modified work object that matches the convert settings' work object re-exports
        /// the settings and robot paths and redraws every path preview. A tool data deleted with no
        /// parent is reported to the robot group as a deleted cutter.
        /// </summary>
        private void ProjectObject_ProjectObjectChanged(object sender, ProjectObjectChangedEventArgs e)
        {
            if (UIEnvironment.ActiveRibbonTab.Id != THIS_ADDIN_ID)
            {
                // check whether the workobject used by robotconfig was modified by user in teachpendent
                if (e.ChangedObject is RsWorkObject && e.ChangeType == ProjectObjectChangeType.Modified)
                {
                    if(CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings.WorkObject == e.ChangedObject)
                    {
                        CAMConvertMainDatas.Instance.RobotGroupRoot.ConvertSettingOut();
                        CAMConvertMainDatas.Instance.RobotGroupRoot.RobotpathOut();
                        Browser.ForcePreviewAllRobotPath();
                    }
                }
                else if (e.ChangedObject is RsToolData && e.ChangeType == ProjectObjectChangeType.Deleted && e.ChangedObject.Parent == null)
                {
                    CAMConvertMainDatas.Instance.RobotGroupRoot.DidDeleteCutter(e.ChangedObject.Name);
                }
            }           
        }

        /// <summary>
        /// The tab activates only for an active station with at least one IRC5 controller;
        /// otherwise reason carries the message the host shows.
        /// </summary>
        public override bool CanActivate(out string reason)//在不同情况下，PP的tab可能被隐藏掉，通过此方法可控制它的显示或不显示
        {

            Station stn = Project.ActiveProject as Station;

            if (stn == null)
            {
                reason = "Requires a station!";
                return false;
            }

            int count = stn.Irc5Controllers.Count;
            if (count == 0)
            {
                reason = "Controller is not ready!";
                return false;
            }
            reason = "";

            return true;
        }

        public override bool CanDeactivate(out string reason)
        {
            reason = "";
            return true;
        }
        #endregion

        #region RibbonBar
        /// <summary>
        /// Builds this add-in's tab at index 0 of the ribbon with four groups of popups and
        /// buttons, all wired to btn_ExecuteCommand. The target optimize button starts disabled
        /// through DefaultEnabled. At the end it hides the "AddInBrowser" window for this tab and
        /// activates the tab.
        /// </summary>
        private void createRibbon()
        {
            RibbonTab tab = new RibbonTab(THIS_ADDIN_ID, ResManager.GetString("THIS_ADDIN_CAP"));
            UIEnvironment.RibbonTabs.Insert(0, tab);

            #region group
            RibbonGroup mainGroup = new RibbonGroup(RIBBONGROUP_MAINPROCESS_ID, ResManager.GetString("RIBBONGROUP_MAINPROCESS_CAP"));
            mainGroup.Image = ppImages.import_cnccode_32;
            RibbonGroup supportToolGroup = new RibbonGroup(RIBBONGROUP_SUPPORTTOOL_ID, ResManager.GetString("RIBBONGROUP_SUPPORTTOOL_CAP"));
            supportToolGroup.Image = ppImages.robotpatheditor_32;
            RibbonGroup additionalToolGroup = new RibbonGroup(RIBBONGROUP_ADDITIONALTOOL_ID, ResManager.GetString("RIBBONGROUP_ADDITIONALTOOL_CAP"));
            additionalToolGroup.Image = ppImages.calibration_32;
            RibbonGroup generalHelpGroup = new RibbonGroup(RIBBONGROUP_GENERALHELP_ID, ResManager.GetString("RIBBONGROUP_GENERALHELP_CAP"));
            generalHelpGroup.Image = ppImages.general_helpbook_32;

            tab.Groups.Add(mainGroup);
            tab.Groups.Add(supportToolGroup);
            tab.Groups.Add(additionalToolGroup);
            tab.Groups.Add(generalHelpGroup);

            //popups
            CommandBarGalleryPopup popImport = AddPopupToRibbonGroup(mainGroup, POP_IMPORT_ID, ResManager.GetString("POP_IMPORT_CAP"), ResManager.GetString("POP_IMPORT_HLP"),
                ppImages.import_cnccode_16, ppImages.import_cnccode_32);
            CommandBarGalleryPopup popStation = AddPopupToRibbonGroup(mainGroup, POP_STATION_ID, ResManager.GetString("POP_STATION_CAP"), ResManager.GetString("POP_STATION_HLP"),
               ppImages.loadstation_16, ppImages.loadstation_32);
            CommandBarGalleryPopup popConvert = AddPopupToRibbonGroup(mainGroup, POP_CONVERT_ID, ResManager.GetString("POP_CONVERT_CAP"), ResManager.GetString("POP_CONVERT_HLP"),
                ppImages.convert_16, ppImages.convert_32);
            CommandBarGalleryPopup popSimulate = AddPopupToRibbonGroup(mainGroup, POP_SIMULATE_ID, ResManager.GetString("POP_SIMULATE_CAP"), ResManager.GetString("POP_SIMULATE_HLP"),
                ppImages.simulation_16, ppImages.simulation_32);
            CommandBarGalleryPopup popExport = AddPopupToRibbonGroup(mainGroup, POP_EXPORT_ID, ResManager.GetString("POP_EXPORT_CAP"), ResManager.GetString("POP_EXPORT_HLP"),
                ppImages.exportrapid_16, ppImages.exportrapid_32);
            CommandBarButton pathOptimizer = AddButtonToRibbonGroup(supportToolGroup, POP_TARGETOPTIMIZE_ID, ResManager.GetString("BTN_TARGETOPTIMIZE_CAP"), ResManager.GetString("BTN_TARGETOPTIMIZE_HLP"),
                ppImages.optimizerobotpath_16, ppImages.optimizerobotpath_32);
            pathOptimizer.DefaultEnabled = false;
            CommandBarButton popPathEditor = AddButtonToRibbonGroup(supportToolGroup, POP_PATHEDITOR_ID, ResManager.GetString("POP_PATHEDITOR_CAP"), ResManager.GetString("POP_PATHEDITOR_HLP"),
                ppImages.robotpatheditor_16, ppImages.robotpatheditor_32);
            CommandBarButton popToolBuilder = AddButtonToRibbonGroup(supportToolGroup, BTN_TOOLBUILDER_ID, ResManager.GetString("BTN_TOOLBUILDER_CAP"), ResManager.GetString("BTN_TOOLBUILDER_HLP"),
                ppImages.toolbuilder_16, ppImages.toolbuilder_32);

            CommandBarButton popShowWorkEnvelope = AddButtonToRibbonGroup(supportToolGroup, POP_SHOWWORKENVELOPE_ID, ResManager.GetString("POP_SHOWWORKENVELOPE_CAP"),
                ResManager.GetString("POP_SHOWWORKENVELOPE_HLP"), ppImages.workenvelop_16, ppImages.workenvelop_32);

            CommandBarButton popCalibration = AddButtonToRibbonGroup(additionalToolGroup, POP_CALIBRATION_ID, ResManager.GetString("POP_CALIBRATION_CAP"), ResManager.GetString("POP_CALIBRATION_HLP"),
                ppImages.calibration_16, ppImages.calibration_32);

            CommandBarButton popOption = AddButtonToRibbonGroup(generalHelpGroup, POP_OPTIONS_ID, ResManager.GetString("POP_OPTIONS_CAP"), ResManager.GetString("POP_OPTIONS_HLP"),
                ppImages.options_32,ppImages.options_32);

            CommandBarGalleryPopup popGeneralHelp = AddPopupToRibbonGroup(generalHelpGroup, POP_GENERALHELP_ID, ResManager.GetString("POP_GENERALHELP_CAP"), "",
               ppImages.general_helpbook_16, ppImages.general_helpbook_32);

            //child popups
            AddButtonToPopup(popImport, BTN_CADMODEL_ID, ResManager.GetString("BTN_CADMODEL_CAP"), ResManager.GetString("BTN_CADMODEL_HLP"),
                ppImages.import_cnccode_16, ppImages.import_cnccode_32);
            AddButtonToPopup(popImport, BTN_CNCCODE_ID, ResManager.GetString("BTN_CNCCODE_CAP"), ResManager.GetString("BTN_CNCCODE_HLP"),
                ppImages.import_cnccode_16, ppImages.import_cnccode_32);
            AddButtonToPopup(popStation, BTN_STARTLAYOUT_ID, ResManager.GetString("BTN_DESIGNLAYOUT_CAP"), ResManager.GetString("BTN_DESIGNLAYOUT_HLP"),
                ppImages.loadstation_16, ppImages.loadstation_32);
            AddButtonToPopup(popStation, BTN_EDITSTATION_ID, ResManager.GetString("BTN_EDITSTATION_CAP"), ResManager.GetString("BTN_EDITSTATION_HLP"),
                ppImages.editstation_16, ppImages.editstation_32);
            AddButtonToPopup(popConvert, BTN_TOOLSETUP_ID, ResManager.GetString("BTN_TOOLSETUP_CAP"), ResManager.GetString("BTN_TOOLSETUP_HLP"),
                ppImages.toolsetup_16, ppImages.toolsetup_32);
            AddButtonToPopup(popConvert, BTN_TARGETCONFIG_ID, ResManager.GetString("BTN_TARGETCONFG_CAP"), ResManager.GetString("BTN_TARGETCONFIG_HLP"),
                ppImages.targetconfig_16, ppImages.targetconfig_32);
            AddButtonToPopup(popConvert, BTN_CONVERT_ID, ResManager.GetString("BTN_CONVERT_CAP"), ResManager.GetString("BTN_CONVERT_HLP"),
                ppImages.convert_16, ppImages.convert_32);
            AddButtonToPopup(popSimulate, BTN_SIMULATE_ID, ResManager.GetString("BTN_SIMULATE_CAP"), ResManager.GetString("BTN_SIMULATE_HLP"),
                ppImages.simulation_16, ppImages.simulation_32);

            AddButtonToPopup(popSimulate, BTN_EDITCOLLISIONSET_ID, ResManager.GetString("BTN_EDITCOLLISIONSET_CAP"), ResManager.GetString("BTN_EDITCOLLISIONSET_HLP"),
                ppImages.simulation_16, ppImages.simulation_32);

            AddButtonToPopup(popExport, BTN_EXPORTTEMPLATE_ID, ResManager.GetString("BTN_EXPORTTEMPLATE_CAP"), ResManager.GetString("BTN_EXPORTTEMPLATE_HLP"),
                ppImages.selectexporttemplate_16, ppImages.selectexporttemplate_32);
            AddButtonToPopup(popExport, BTN_EXPORTSETTINGS_ID, ResManager.GetString("BTN_EXPORTSETTINGS_CAP"), ResManager.GetString("BTN_EXPORTSETTINGS_HLP"),
                ppImages.exportsetting_16, ppImages.exportsetting_32);
            AddButtonToPopup(popExport, BTN_EXPORT_ID, ResManager.GetString("BTN_EXPORT_CAP"), ResManager.GetString("BTN_EXPORT_HLP"),
                ppImages.exportrapid_16, ppImages.exportrapid_32);

            AddButtonToPopup(popGeneralHelp, BTN_GENERALHELP_CONTENTS_ID, ResManager.GetString("BTN_GENERALHELP_CONTENTS_CAP"), "",
                ppImages.general_help_16, ppImages.general_help_32);

            AddButtonToPopup(popGeneralHelp,BTN_GENERALHELP_ABOUT_ID,ResManager.GetString("BTN_GENERALHELP_ABOUT_CAP"), "",
                ppImages.general_help_16, ppImages.general_help_32);

            #endregion

            HideToolWindow("AddInBrowser");
            UIEnvironment.ActiveRibbonTab = tab;
        }

        /// <summary>
        /// Creates the program browser only when no tool window with THIS_ADDIN_ID exists; on a
        /// later activation the old window is just shown again and the static _progbrowser keeps
        /// its earlier instance.
        /// </summary>
        private void createPostTree()
        {
            ToolWindow win = ToolWindowManager.SearchToolWindow(THIS_ADDIN_ID);
            if (win == null)
            {
                _progbrowser = new ProgBrowser();
                ToolWindowManager.Add(THIS_ADDIN_ID, ppText.TabCAMConverter, _progbrowser, DockStyle.Left, THIS_ADDIN_ID);
            }
            else
            {
                win.Visible = true;
            }
        }

        /// <summary>
        /// Hides the given tool window only while this add-in's tab is active, instead of closing
        /// it; missing windows are ignored.
        /// </summary>
        private void HideToolWindow(string id)
        {
            ToolWindow toolWindow = ToolWindowManager.SearchToolWindow(id);
            if (toolWindow != null)
            {
                toolWindow.SetTabVisibility(MainClass.THIS_ADDIN_ID, false); ;
            }
        }

        /// <summary>
        /// Builds a gallery popup whose own click button reuses the popup id, so clicking its face
        /// also reaches btn_ExecuteCommand. The helpid argument fills both HelpId and HelpText.
        /// </summary>
        private CommandBarGalleryPopup AddPopupToRibbonGroup(RibbonGroup group, string id, string caption, string helpid, Image img16, Image img32)
        {
            CommandBarGalleryPopup pop = new CommandBarGalleryPopup(id, caption);
            group.Controls.Add(pop);
            pop.ClickButton = new CommandBarButton(id, caption);
            pop.ClickButton.Image = img16;
            pop.ClickButton.LargeImage = img32;
            pop.ClickButton.DefaultEnabled = true;
            pop.ClickButton.HelpId = helpid;
            pop.ClickButton.ExecuteCommand += new ExecuteCommandEventHandler(btn_ExecuteCommand);
            pop.Enabled = CommandBarPopupEnableMode.Enabled;
            pop.Image = img16;
            pop.LargeImage = img32;
            pop.HelpId = helpid;
            pop.HelpText = helpid;
            pop.GalleryTextPosition = GalleryTextPosition.Right;
            return pop;
        }

        /// <summary>
        /// Adds a button directly to a ribbon group; enabled by default and routed to
        /// btn_ExecuteCommand.
        /// </summary>
        private CommandBarButton AddButtonToRibbonGroup(RibbonGroup group, string id, string caption, string helpid, Image img16, Image img32)
        {
            CommandBarButton btn = new CommandBarButton(id, caption);
            group.Controls.Add(btn);
            btn.Image = img16;
            btn.LargeImage = img32;
            btn.DefaultEnabled = true;
            btn.HelpId = helpid;
            btn.HelpText = helpid;
            btn.ExecuteCommand += new ExecuteCommandEventHandler(btn_ExecuteCommand);
            return btn;
        }

        /// <summary>
        /// Same as AddButtonToRibbonGroup but places the button in the popup's gallery.
        /// </summary>
        private CommandBarButton AddButtonToPopup(CommandBarGalleryPopup pop, string id, string caption, string helpid, Image img16, Image img32)
        {
            CommandBarButton btn = new CommandBarButton(id, caption);
            pop.GalleryControls.Add(btn);
            btn.Image = img16;
            btn.LargeImage = img32;
            btn.DefaultEnabled = true;
            btn.HelpId = helpid;
            btn.HelpText = helpid;
            btn.ExecuteCommand += new ExecuteCommandEventHandler(btn_ExecuteCommand);
            return btn;
        }

        /// <summary>
        /// Holds the ribbon state taken when the UI is disabled so it can be restored later.
        /// </summary>
        static RibbonStateSaver _ribbonstateSave = new RibbonStateSaver();
        /// <summary>
        /// Disabling snapshots this tab's ribbon state and enabling restores that snapshot, so
        /// calls should come as a disable/enable pair. It also blocks or allows mouse input in the
        /// browser, so it needs _progbrowser to exist, which holds after OnActivate.
        /// </summary>
        public static void EnableUI(bool enable)
        {
            if (!enable)
            {
                _ribbonstateSave.BackupRibbonState(MainClass.THIS_ADDIN_ID);
            }
            else
            {
                _ribbonstateSave.RestoreRibbonState(MainClass.THIS_ADDIN_ID);
            }

            _progbrowser.AllowMouse = enable;

        }

        #endregion
        /// <summary>
        /// Single browser instance shared by the static Browser property and EnableUI; it is
        /// assigned only in createPostTree.
        /// </summary>
        static private ProgBrowser _progbrowser = null;
        
    }

}
