/*
 * Exercises the add-in's general commands through the host session: the options pages, help and
 * about, the deactivate command, the templates node, and the program browser's context-menu
 * actions. Tests that change process-wide singletons (UICAMConverterSettings, CutterLib,
 * CAMConvertMainDatas) put the old values back in finally blocks, because all Station-collection
 * tests share one process and station. TwoPrograms builds the common job: two copies of a
 * pocket-plus-contour file, imported, set up and converted. Shown filters the station's temporary
 * graphics by kind, and Confirmed answers Yes to the confirmation an action raises. The last test
 * saves the station, resets the add-in data and the serializer model, and reactivates from the
 * saved file to check that everything comes back.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.CAMConvert.Options;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>
/// The general jobs: options, help, about, the program browser's actions, station save and
/// reload, deactivation.
/// </summary>
[Collection("Station")]
public class GeneralJobTests
{
    /// <summary>Opens the options, shows the given page, lets edit change it and presses OK.</summary>
    private static void OnOptionsPage(AddInSession session, int page, Action<Control> edit)
    {
        // Each call opens a fresh options dialog and ends with OK, so every page is saved through
        // its own dialog session.
        AddInSession.WhenShown(f => f is FrmOptions, form =>
        {
            ListView list = AddInSession.All(form).OfType<ListView>().Single();
            // Selecting the list item brings up that page. The edit callback receives the content
            // control found after the selection.
            list.Items[page].Selected = true;
            edit(AddInSession.All(form).Single(c => c is IUCContentOption));
            AddInSession.Click(form, "OK");
        }, () => session.Run(MainClass.POP_OPTIONS_ID));
    }

    private static T Named<T>(Control parent, string name) where T : Control
    {
        // Single throws when no control, or more than one, carries the name, so a renamed control
        // fails the test here.
        return AddInSession.All(parent).OfType<T>().Single(c => c.Name == name);
    }

    [Fact]
    public void OptionsOkSavesEachPageIntoTheOptionsTheJobsRead()
    {
        AddInSession session = AddInSession.Activate();
        // The current options are swapped for defaults so the assertions do not depend on earlier
        // tests. The finally block puts them back.
        CCOptions before = UICAMConverterSettings.Instance.Options;
        UICAMConverterSettings.Instance.Options = new CCOptions();
        try
        {
            OnOptionsPage(session, 0, page =>
            {
                Named<CheckBox>(page, "_mergeCheck").Checked = true;
                Named<TextBox>(page, "_minTargetCountText").Text = "150";
            });
            int speedRows = 0;
            // Page 1 is only read. Its grid must have one row per entry of SpeedList.
            OnOptionsPage(session, 1, page => speedRows = AddInSession.All(page).OfType<DataGridView>().Single().Rows.Count);
            // Page 2's New button, found by its resource text, opens FrmSpeed. The TCP of 123
            // becomes one custom speed whose name the add-in generates.
            OnOptionsPage(session, 2, page => AddInSession.WhenShown(f => f is FrmSpeed, form =>
            {
                Named<TextBox>(form, "m_textTCP").Text = "123";
                AddInSession.Click(form, "OK");
            }, () => AddInSession.Click(page, ResManager.GetString("EXPORT_BUTTON_NEW"))));
            // The relative radio button is stored as PositionMethod 1.
            OnOptionsPage(session, 3, page => Named<RadioButton>(page, "_relativeRadio").Checked = true);
            OnOptionsPage(session, 4, page => Named<NumericUpDown>(page, "_heightNum").Value = 250);

            CCOptions options = UICAMConverterSettings.Instance.Options;
            Assert.Equal(options.SpeedList.Count, speedRows);
            Assert.True(options.MergeOperationEnabled);
            Assert.Equal(150, options.MinPoints);
            Speedinfo speed = Assert.Single(options.CustomSpeedList);
            Assert.Equal("vNC_UDSPEED0", speed.Name);
            Assert.Equal(123, speed.TCP);
            Assert.Equal(1, options.PositionMethod);
            Assert.Equal(250, options.ExAxisPreviewHeight);

            // The conversion gives a move of that speed the user's speed data.
            RobotInstructionNode move = new RobotInstructionNode(MoveType.Linear, null, 123);
            // UpdateSpeed matches the move's speed, 123, to the custom entry with TCP 123. It
            // assigns that same Speedinfo object, not a copy, as Assert.Same checks.
            options.UpdateSpeed(new List<RobotInstructionNode> { move }, null);
            Assert.Same(speed, move.SpeedInfo);
        }
        finally
        {
            UICAMConverterSettings.Instance.Options = before;
        }
    }

    [Fact]
    public void HelpContentsOpensTheHelpFileBesideTheAddInInTheHelpViewer()
    {
        AddInSession session = AddInSession.Activate();
        string record = Path.Combine(session.RunDirectory, "opened.txt");
        string viewer = Path.Combine(session.RunDirectory, "viewer.sh");
        // The script writes its first argument to opened.txt, so the file records the path the
        // add-in passed to the help viewer.
        File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s' \"$1\" > '" + record + "'\n");
        Process.Start("chmod", "+x " + viewer).WaitForExit();
        string old = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
        // The viewer variable is set only for the command's run. The finally block restores the
        // old value, and a null value removes the variable.
        Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
        try
        {
            session.Run(MainClass.BTN_GENERALHELP_CONTENTS_ID);
            // The viewer runs as a separate process, so this waits up to 100 × 50 ms = 5 s for the
            // record to appear.
            for (int i = 0; i < 100 && !File.Exists(record); i++)
            {
                Thread.Sleep(50);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", old);
        }

        // The expected help file lies in the same folder as the add-in assembly.
        string help = Path.Combine(Path.GetDirectoryName(typeof(MainClass).Assembly.Location), "CAMConvertHelp.htm");
        // The shell creates the file for the redirect before printf writes into it. The short
        // pause lets the content arrive before it is read.
        Thread.Sleep(100);
        Assert.Equal(help, File.ReadAllText(record));
        Assert.Contains("<title>CAM Converter Help</title>", File.ReadAllText(help));
    }

    [Fact]
    public void AboutShowsTheVersionAndTheLicenceLineOfTheRefusingLicenceService()
    {
        AddInSession session = AddInSession.Activate();
        Dictionary<string, string> labels = null;
        AddInSession.WhenShown(f => f is FrmAbout, form =>
        {
            // Labels are keyed by control name. ToDictionary would throw on two labels with the
            // same name.
            labels = AddInSession.All(form).OfType<Label>().ToDictionary(l => l.Name, l => l.Text);
            AddInSession.Click(form, "OK");
        }, () => session.Run(MainClass.BTN_GENERALHELP_ABOUT_ID));

        Assert.Equal("Version 1.0", labels["m_versionLabel"]);
        Assert.Equal("Build 1.00.0000,0000", labels["m_camConverterVersion"]);
        Assert.Equal("Copyright © 2026 the CAMConvert developers", labels["m_label3"]);
        // In this run the licence service refuses, so the date shown is DateTime.MinValue in the
        // current culture's short format.
        Assert.Equal("License valid until: " + DateTime.MinValue.ToShortDateString(), labels["m_licenseDate"]);
    }

    [Fact]
    public void TheHostsDeactivateCommandSavesReleasesTheLicenceHidesTheWindowsAndRemovesTheCutters()
    {
        AddInSession session = AddInSession.Activate();
        string library = CutterLib.Instance.FileName;
        // The library file is redirected into the run directory, so adding the cutter leaves the
        // shared library untouched. The finally block restores the name.
        CutterLib.Instance.FileName = Path.Combine(session.RunDirectory, CutterLib.LIBRARY_FILE_NAME);
        Cutter cutter = new Cutter("Mill D10", HostStation.MillingToolName, CutterType.FlatEnd, 10, 0, 50);
        CutterLib.Instance.Add(cutter);
        try
        {
            // Mounting adds a graphic component named by cutter.MountInfo.ToolGcName; deactivation
            // must remove it again.
            CutterLib.Instance.MountCutterGeometry(StationEntity.GetToolData(session.Station.ActiveTask, HostStation.MillingToolName));
            Assert.Contains(session.Station.GraphicComponents.Cast<GraphicComponent>(), c => c.Name == cutter.MountInfo.ToolGcName);

            // Deactivation asks a question; answering Yes leads to the station save asserted next.
            AddInSession.WhenShown(AddInSession.IsMessageBox, f => AddInSession.Click(f, "Yes"), () => session.DeactivateThroughHost());

            Assert.Contains(session.Messages, m => m.Text == "Station saved to " + session.Station.FileName);
            Assert.True(File.Exists(session.Station.FileName));
            Assert.Contains(session.Messages, m => m.Text.StartsWith("LicenseRelease: Machining_PowerPac"));
            Assert.False(ToolWindowManager.SearchToolWindow(MainClass.THIS_ADDIN_ID).Visible);
            Assert.DoesNotContain(session.Station.GraphicComponents.Cast<GraphicComponent>(), c => c.Name == cutter.MountInfo.ToolGcName);
            Assert.Null(UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID]);
            // None of the deactivation steps may log an error.
            Assert.DoesNotContain(session.Messages, m => m.Severity == LogMessageSeverity.Error);
        }
        finally
        {
            CutterLib.Instance.Remove(cutter);
            CutterLib.Instance.FileName = library;
            // OnDeactivate cleaned the robot configuration, and the next activation in this
            // process does not set it again: it is taken from the station once more.
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Restore();
        }
    }

    [Fact]
    public void TheTemplatesNodeChoosesTheGCodeAndTheExportLibrary()
    {
        AddInSession session = AddInSession.Activate();
        UICAMConverterSettings settings = UICAMConverterSettings.Instance;
        string gcode = Path.Combine(settings.ImportTemplatePath, "Shop_GCode_Rules.xml");
        string export = Path.Combine(settings.ExportTemplatePath, "Shop_Export_Rules.xml");
        // Copies of the shipped templates under new names make each list hold two entries.
        // Overwrite is on in case an earlier run left a copy behind.
        File.Copy(Path.Combine(settings.ImportTemplatePath, UICAMConverterSettings.DefaultGCodeTemplateFileName), gcode, true);
        File.Copy(Path.Combine(settings.ExportTemplatePath, "Default_Export_Rules_Library.xml"), export, true);
        // The chosen file names are kept so the finally block can put them back for later tests.
        string oldGCode = settings.GCodeTemplateFileName;
        string oldExport = UIItems.Instance.Generator._TemplateFileName;
        try
        {
            string[] gcodeNames = null;
            string[] exportNames = null;
            AddInSession.WhenShown(f => f is FrmRobotfiles, form =>
            {
                ComboBox gcodeList = Named<ComboBox>(form, "m_cmbCNClib");
                ComboBox exportList = Named<ComboBox>(form, "m_cmbTemplate");
                gcodeNames = gcodeList.Items.Cast<string>().OrderBy(n => n).ToArray();
                exportNames = exportList.Items.Cast<string>().OrderBy(n => n).ToArray();
                gcodeList.SelectedItem = "Shop_GCode_Rules.xml";
                exportList.SelectedItem = "Shop_Export_Rules.xml";
                AddInSession.Click(form, "OK");
            }, () => session.Menu(session.Nodes<TreeNodeRobotFiles>().Single(), "BtnFiles"));

            // Both lists are read from their template folders: the shipped library and the copy
            // made above.
            Assert.Equal(new[] { "ISO_GCode_Rules_Library.xml", "Shop_GCode_Rules.xml" }, gcodeNames);
            Assert.Equal(new[] { "Default_Export_Rules_Library.xml", "Shop_Export_Rules.xml" }, exportNames);
            Assert.Equal("Shop_GCode_Rules.xml", settings.GCodeTemplateFileName);
            Assert.Equal("Shop_Export_Rules.xml", UIItems.Instance.Generator._TemplateFileName);
        }
        finally
        {
            File.Delete(gcode);
            File.Delete(export);
            settings.GCodeTemplateFileName = oldGCode;
            UIItems.Instance.Generator._TemplateFileName = oldExport;
        }
    }

    /// <summary>
    /// Two programs, partA.cls and partB.cls, of two operations each (the pocket of
    /// JobFixtures.WriteApt, then a contour), imported, set up and converted as a user does.
    /// </summary>
    private static RobotGroup TwoPrograms(AddInSession session)
    {
        string dir = Path.Combine(session.RunDirectory, "cnc");
        string pocket = JobFixtures.WriteApt(dir);
        // The contour rapids to (1000, 50, 400) and feeds at 600 down to z 300. It then cuts along
        // x to 1150 and rapids back up, four points in all.
        string[] contour = { "TOOL PATH/CONTOUR", "RAPID", "GOTO/1000.0,50.0,400.0", "FEDRAT/MMPM,600.0", "GOTO/1000.0,50.0,300.0", "GOTO/1150.0,50.0,300.0", "RAPID", "GOTO/1150.0,50.0,400.0", "END-OF-PATH" };
        foreach (string name in new[] { "partA.cls", "partB.cls" })
        {
            string file = Path.Combine(dir, name);
            // Each file is the pocket followed by the contour, so every program has two
            // operations.
            File.WriteAllLines(file, File.ReadAllLines(pocket).Concat(contour));
            JobFixtures.ImportFile(session, file);
        }
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        return CAMConvertMainDatas.Instance.RobotGroupRoot;
    }

    private static List<TemporaryGraphic> Shown(AddInSession session, string kind)
    {
        // Graphics that are hidden or deleted stay in the list, so both flags are checked.
        return session.Station.TemporaryGraphics.Graphics.Where(g => g.Visible && !g.IsDeleted && g.Kind == kind).ToList();
    }

    [Fact]
    public void SelectingANodeDrawsItsRobotPathAndTheRootShowsToolPathsAndHidesThePreviews()
    {
        AddInSession session = JobFixtures.Start();
        TwoPrograms(session);

        // Nodes come in tree order: program 1's operation 1, then its operation 2. Skip(1)
        // therefore picks the first program's contour.
        session.Select(session.Nodes<TreeNodeOperationGroup>().Skip(1).First());
        List<TemporaryGraphic> contour = Shown(session, "Line");
        // The four contour points give three line segments. Their y of 0.05 is the contour's 50 mm
        // drawn in metres.
        Assert.Equal(3, contour.Count);
        Assert.All(contour, line => Assert.Equal(0.05, line.GetWorldPoints()[0].y, 6));
        session.Select(session.Nodes<TreeNodeProgramGroup>().Last());
        // Selecting a program draws all of its operations and hides or deletes the lines drawn for
        // the earlier node.
        Assert.True(Shown(session, "Line").Count > 3);
        Assert.DoesNotContain(contour, line => line.Visible && !line.IsDeleted);

        TreeNodeRobot root = session.Nodes<TreeNodeRobot>().Single();
        // The tool-path view replaces robot-path lines with point clouds.
        session.Menu(root, "BtnToolPath");
        Assert.Empty(Shown(session, "Line"));
        List<TemporaryGraphic> clouds = Shown(session, "PointCloud");
        // There is one cloud per operation: each program's contour gives 4 points and its pocket
        // 7.
        Assert.Equal(new[] { 4, 4, 7, 7 }, clouds.Select(cloud => cloud.GetWorldPoints().Length).OrderBy(n => n));

        session.Menu(root, "BtnHidePathPreview");
        // Hiding the previews leaves no visible graphic of any kind.
        Assert.Empty(session.Station.TemporaryGraphics.Graphics.Where(g => g.Visible && !g.IsDeleted));
    }

    [Fact]
    public void MovingAProgramMovesItsPathsAndItsNodeWithIt()
    {
        AddInSession session = JobFixtures.Start();
        RobotGroup root = TwoPrograms(session);
        ProgramGroup second = root.Programlist[1];

        // Moving the last program up reorders the program data, the imported path collections and
        // the node texts together.
        session.Menu(session.Nodes<TreeNodeProgramGroup>().Last(), "BtnMoveUpProgram");
        Assert.Same(second, root.Programlist[0]);
        Assert.Equal(new[] { "partB.cls", "partA.cls" }, root.RgData.PathCollectionList.Select(d => d.FileName));
        Assert.Equal(new[] { "Program 2 (partB.cls)", "Program 1 (partA.cls)" }, session.Nodes<TreeNodeProgramGroup>().Select(n => n.Text));
        // The selection follows the moved program, so its node stays selected at the new position.
        Assert.Same(second, ((TreeNodeCAM)session.Browser.GetSelectedNode())._ProgGoup);

        session.Menu(session.Nodes<TreeNodeProgramGroup>().First(), "BtnMoveDownProgram");
        Assert.Same(second, root.Programlist[1]);
        Assert.Equal(new[] { "partA.cls", "partB.cls" }, root.RgData.PathCollectionList.Select(d => d.FileName));
        Assert.Equal(new[] { "Program 1 (partA.cls)", "Program 2 (partB.cls)" }, session.Nodes<TreeNodeProgramGroup>().Select(n => n.Text));
    }

    private static void Confirmed(Action action)
    {
        // Every delete action asks first; Yes lets it go ahead.
        AddInSession.WhenShown(AddInSession.IsMessageBox, box => AddInSession.Click(box, "Yes"), action);
    }

    [Fact]
    public void DeletingOperationsProgramsAndAllProgramsRemovesDataAndNodes()
    {
        AddInSession session = JobFixtures.Start();
        RobotGroup root = TwoPrograms(session);
        ProgramGroup first = root.Programlist[0];

        Confirmed(() => session.Menu(session.Nodes<TreeNodeOperationGroup>().First(), "BtnDeleteCurrentOperation"));
        Assert.Equal(new[] { "Operation 2" }, first.Operationlist.Select(o => o.Name));
        // Deleting an operation also removes it from the imported data that the program was built
        // from.
        Assert.Equal(new[] { "Operation 2" }, root.RgData.PathCollectionList[0].OperationDataList.Select(o => o.OperationName));
        // Four operation nodes less the one deleted leaves three.
        Assert.Equal(3, session.Nodes<TreeNodeOperationGroup>().Count());

        // The last operation's delete takes its program with it.
        Confirmed(() => session.Menu(session.Nodes<TreeNodeOperationGroup>().First(), "BtnDeleteCurrentOperation"));
        Assert.DoesNotContain(first, root.Programlist);
        Assert.Equal(new[] { "partB.cls" }, root.RgData.PathCollectionList.Select(d => d.FileName));
        // The remaining program's node keeps its number, so deletion does not renumber programs.
        Assert.Equal(new[] { "Program 2 (partB.cls)" }, session.Nodes<TreeNodeProgramGroup>().Select(n => n.Text));

        Confirmed(() => session.Menu(session.Nodes<TreeNodeProgramGroup>().Single(), "BtnDeleteCurrentProgramme"));
        Assert.Empty(root.Programlist);

        // A fresh pair of programs is built, so delete-all is checked on more than one program.
        root = TwoPrograms(session);
        Confirmed(() => session.Menu(session.Nodes<TreeNodeRobot>().Single(), "BtnDeleteAllProgram"));
        Assert.Empty(root.Programlist);
        Assert.Empty(root.RgData.PathCollectionList);
        Assert.Empty(session.Nodes<TreeNodeProgramGroup>());
    }

    [Fact]
    public void UnlockingAUserEditedRobotPathMarksItOutOfDate()
    {
        AddInSession session = JobFixtures.Start();
        Operation operation = TwoPrograms(session).Programlist[0].Operationlist[0];
        operation.Robotpath.Status = NodeStatus.UserEdited;
        TreeNodeOperationRobotpath node = session.Nodes<TreeNodeOperationRobotpath>().First();
        // The node's image follows the status set directly on the data.
        Assert.Equal((int)ProgBrowser.NodeImageIndex.RobotPathUseredited, node.ImageIndex);

        session.Menu(node, "BtnUnlock");

        // Unlocking turns a user-edited path into an out-of-date one, to be converted again.
        Assert.Equal(NodeStatus.OutOfTime, operation.Robotpath.Status);
        Assert.Equal((int)ProgBrowser.NodeImageIndex.RobotPathOutoftime, node.ImageIndex);
    }

    [Fact]
    public void FileSaveStoresTheAddInsDataInTheStationAndARestartLoadsItBackIntoTheBrowser()
    {
        AddInSession session = JobFixtures.Start();
        RobotGroup root = TwoPrograms(session);
        // These marks, a user-edited status, a local target-configuration setting and the target
        // positions, must all survive the save and the reload.
        root.Programlist[1].Operationlist[0].Robotpath.Status = NodeStatus.UserEdited;
        root.Programlist[1].Operationlist[0].Property.TargetconfigSettings.Settings.Inherit = false;
        Vector3[] positions = root.Programlist[1].Operationlist[0].GetRobotTargets().Select(t => t.Mat.Translation).ToArray();
        CCCalibration calibration = new CCCalibration("CalibTable");
        calibration.WorkObject = session.Station.ActiveTask.ActiveWorkObject;
        for (int i = 0; i < calibration.CalibPoints.Length; i++)
        {
            calibration.CalibPoints[i] = new CCCalibPoint("CalibTable_" + (i + 1));
            // Point i lies at x = 100·i, so point 4 reloads at x = 400.
            calibration.CalibPoints[i].Position = new Vector3(100 * i, 20, -5);
        }
        root.Property.CalibrationCollection.Add(calibration);
        // The tree is updated so the new calibration has its node before the save.
        session.Browser.UpdateTree();

        // A target the path editor shows, and the geometry of the milling tool's cutter.
        RsTarget shown = RSHelper.CreateRsTarget(root.Programlist[0].Operationlist[0].GetRobotTargets()[0], session.Station.ActiveTask.ActiveWorkObject);
        // The target is added to the task to check that saving removes it again (asserted after
        // the save).
        session.Station.ActiveTask.DataDeclarations.Add(shown.RobTarget);
        session.Station.ActiveTask.Targets.Add(shown);
        string library = CutterLib.Instance.FileName;
        CutterLib.Instance.FileName = Path.Combine(session.RunDirectory, CutterLib.LIBRARY_FILE_NAME);
        Cutter cutter = new Cutter("Mill D10", HostStation.MillingToolName, CutterType.FlatEnd, 10, 0, 50);
        CutterLib.Instance.Add(cutter);
        try
        {
            CutterLib.Instance.MountCutterGeometry(StationEntity.GetToolData(session.Station.ActiveTask, HostStation.MillingToolName));

            // Saving goes through the host's own FileSave command, the path a user takes.
            CommandBarButton.FromID("FileSave").Execute();

            Assert.DoesNotContain(shown, session.Station.ActiveTask.Targets.Cast<RsTarget>());
            string saved = File.ReadAllText(session.Station.FileName);
            Assert.Contains(StationSerializer.MAINDATA_KEY, saved);
            // The quoted name of the cutter geometry must not appear in the station file, so the
            // mounted geometry is not saved with the station.
            Assert.DoesNotContain("\"" + cutter.MountInfo.ToolGcName + "\"", saved);
            Assert.True(File.Exists(CutterLib.Instance.FileName));

            // A restart: the add-in's data and the serializer library's type model start as new
            // (a new process has prepared no serializer yet), the host opens the saved station.
            typeof(ProtoBuf.Meta.TypeModel).GetMethod("ResetDefaultModel", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null);
            // The add-in data is replaced by a new instance built through its non-public
            // constructor, as after a restart.
            CAMConvertMainDatas.Instance = (CAMConvertMainDatas)Activator.CreateInstance(typeof(CAMConvertMainDatas), true);
            AddInSession restarted = AddInSession.Activate(session.Station.FileName);

            Assert.Equal(new[] { "Program 1 (partA.cls)", "Program 2 (partB.cls)" }, restarted.Nodes<TreeNodeProgramGroup>().Select(n => n.Text));
            // The point counts come from the reloaded data: 7 for each pocket and 4 for each
            // contour.
            Assert.Equal(new[] { "Operation 1 (7/7 points)", "Operation 2 (4/4 points)", "Operation 1 (7/7 points)", "Operation 2 (4/4 points)" }, restarted.Nodes<TreeNodeOperationGroup>().Select(n => n.Text));
            Operation operation = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist[1].Operationlist[0];
            Assert.Equal(NodeStatus.UserEdited, operation.Robotpath.Status);
            Assert.False(operation.Property.TargetconfigSettings.Settings.Inherit);
            Assert.Equal(positions, operation.GetRobotTargets().Select(t => t.Mat.Translation).ToArray());
            Assert.Equal(HostStation.MillingToolName, CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist[0].GetRsToolData().Name);
            Assert.Equal(new[] { "CalibTable" }, restarted.Nodes<TreeNodeCalibration>().Select(n => n.Text));
            // This is calibration point 4, stored at x = 100·4 = 400.
            Assert.Equal(400, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection.Calibrations.Single().CalibPoints[4].Position.x);
            // Reloading must not put the removed target back into the task.
            Assert.Empty(restarted.Station.ActiveTask.Targets.Cast<RsTarget>());

            // Loaded while another task is active: the robot's task becomes active again, and
            // the conversion's wobj0 is that task's own.
            RsTask robotTask = restarted.Station.ActiveTask;
            // A second task with its own wobj0 is made active. The test then checks that Restore
            // picks the robot's task and its work object, not this one.
            RsIrc5Task otherTask = new RsIrc5Task { Name = "T_ROB2" };
            otherTask.DataDeclarations.Add(new RsWorkObject { Name = "wobj0" });
            restarted.Station.Irc5Controllers.Cast<RsIrc5Controller>().Single().Tasks.Add(otherTask);
            restarted.Station.ActiveTask = otherTask;
            // Restore switches the station back to the robot's task.
            CAMConvertMainDatas.Instance.RobotGroupRoot.Restore();
            Assert.Same(robotTask, restarted.Station.ActiveTask);
            Assert.Same(StationEntity.GetWorkObject(robotTask, "wobj0"), CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Wobj0);
        }
        finally
        {
            // The restart loaded the library from the test's file: it is read again from its own.
            CutterLib.Instance.FileName = library;
            // Load reads the cutters again from the original library file.
            CutterLib.Instance.Load();
            // Activation keeps the calibrations: this test's one goes.
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection.Calibrations.Clear();
        }
    }
}
