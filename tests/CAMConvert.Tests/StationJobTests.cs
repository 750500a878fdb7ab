/*
 * Drives the add-in's station jobs as a user would: ribbon buttons, the edit-station dialog and
 * the tool setup and target configuration tool windows. Each test starts a session through
 * JobFixtures and acts on forms and controls it finds by type, name or resource text. It then
 * checks the settings and node statuses under CAMConvertMainDatas.Instance.RobotGroupRoot and the
 * joint values of the station's mechanisms. Press, AddAxis, EditStation and MapTool are the shared
 * steps. The statuses show how edits propagate: a change that affects converted paths marks them
 * OutOfTime, and lower levels inherit until local settings are activated.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;

/// <summary>The station jobs: station layout, edit station, tool setup, target configuration.</summary>
[Collection("Station")]
public class StationJobTests
{
    /// <summary>
    /// Clicks the add-in's ribbon button with this id (handlers that title their windows read the
    /// button); browser nodes make menu buttons with some of the same ids.
    /// </summary>
    private static void Press(string id)
    {
        foreach (RibbonGroup group in UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID].Groups)
        {
            foreach (CommandBarGalleryPopup popup in group.Controls.OfType<CommandBarGalleryPopup>())
            {
                // Only buttons inside gallery popups are searched; the first match is executed and
                // the method returns, so no second button with that id runs.
                CommandBarButton button = popup.GalleryControls.OfType<CommandBarButton>().FirstOrDefault(b => b.Id == id);
                if (button != null)
                {
                    button.Execute();
                    return;
                }
            }
        }
        // A mistyped id fails the test here instead of doing nothing.
        throw new ArgumentException("No ribbon button " + id);
    }

    /// <summary>
    /// Adds an external axis to the active task's controller as the host models one: a mechanism
    /// of one joint (m for a track, rad for a positioner) moved by the named mechanical unit; the
    /// program takes a unit whose name starts with TRACK for a track.
    /// </summary>
    private static Mechanism AddAxis(Station station, string unit, string name, double min, double max)
    {
        RsTask task = station.ActiveTask;
        // A single joint with limits min..max and a home value of 0.
        Mechanism axis = new Mechanism(name, MechanismType.ExternalAxis, new[] { min }, new[] { max }, new[] { 0.0 });
        axis.Task = task;
        station.GraphicComponents.Add(axis);
        ((RsIrc5Controller)task.Parent).MechanicalUnits.Add(new RsMechanicalUnit(unit, axis, task, new[] { 7 }));
        return axis;
    }

    /// <summary>Edit station with the given tool, track and work object chosen, as a user would.</summary>
    private static void EditStation(AddInSession session, string tool, string track, string workObject = "wobj0")
    {
        // The handler is registered before the action opens the dialog; it picks the values and
        // presses OK.
        AddInSession.WhenShown(f => f is FrmEditStation, f =>
        {
            ComboBox[] combos = AddInSession.All(f).OfType<ComboBox>().ToArray();
            combos.Single(c => c.Items.Contains("tool0")).SelectedItem = tool;
            // The track combo is the one offering an empty entry for no track, so passing ""
            // chooses no track.
            combos.Single(c => c.Items.Contains("")).SelectedItem = track;
            ComboBox workObjects = combos.Single(c => c.Items.Contains("wobj0"));
            // The work object is matched by prefix because entries can carry a suffix such as "
            // (Stationary)"; with no match, FindIndex gives -1.
            workObjects.SelectedIndex = workObjects.Items.Cast<string>().ToList().FindIndex(w => w.StartsWith(workObject));
            AddInSession.Click(f, "OK");
        }, () => session.Run(MainClass.POP_STATION_ID));
    }

    [Fact]
    public void StationLayoutDocksOnTheRightAndItsOffsetMovesTheImportedPart()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ChoosingGeometry(session, () =>
        {
            Press(MainClass.BTN_STARTLAYOUT_ID);
            ToolWindow window = ToolWindowManager.SearchToolWindow(MainClass.BTN_STARTLAYOUT_ID);
            Assert.Equal(DockStyle.Right, window.DockStyle);
            // The layout window hosts the CAD import control.
            Assert.IsType<UCImportCAD>(window.Control);

            // Load, then type an offset: the part the host's import added moves, with no drag.
            AddInSession.All(window.Control).OfType<Button>().Single().PerformClick();
            Part part = session.Station.GraphicComponents.OfType<Part>().Single(p => p.Name == "fixture");
            GroupBox[] groups = AddInSession.All(window.Control).OfType<GroupBox>().ToArray();
            NumericUpDown[] position = groups.Single(g => g.Text.StartsWith("Position")).Controls.OfType<NumericUpDown>().ToArray();
            // The boxes take millimetres: 700, -300, 50 become 0.7, -0.3, 0.05 m on the part.
            position[0].Value = 700;
            position[1].Value = -300;
            position[2].Value = 50;
            // The last orientation box is the rotation about z; 90 degrees reads back as PI/2 in
            // EulerZYX.z.
            groups.Single(g => g.Text.StartsWith("Orientation")).Controls.OfType<NumericUpDown>().Last().Value = 90;
            Vector3 moved = part.Transform.GlobalMatrix.Translation;
            Assert.Equal(new[] { 0.7, -0.3, 0.05 }, new[] { moved.x, moved.y, moved.z }.Select(v => System.Math.Round(v, 9)));
            Assert.Equal(System.Math.PI / 2, part.Transform.GlobalMatrix.EulerZYX.z, 6);

            // A drag of the part in the view: the editor shows where it went.
            part.Transform.GlobalMatrix = Matrix4.Identity;
            GraphicControl view = (GraphicControl)UIEnvironment.Windows.OfType<DocumentWindow>().First().Control;
            view.Picker.OnAfterFreehand(view, new object[] { part });
            Assert.Equal(0, position[0].Value);
            // Removing the window leaves no layout window for later tests to find.
            ToolWindowManager.Remove(window);
        });
    }

    [Fact]
    public void EditStationListsTheStationAndOkSetsToolWorkObjectAndTrack()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        Operation operation = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Single().Operationlist.Single();
        // The path is up to date before the station is edited, so the OutOfTime status checked at
        // the end comes from the dialog.
        Assert.Equal(NodeStatus.Right, operation.Robotpath.Status);
        Mechanism track = AddAxis(session.Station, "TRACK_1", "Track", -1.0, 3.0);
        // A work object whose user frame is not programmed is listed with a " (Stationary)"
        // suffix.
        session.Station.ActiveTask.DataDeclarations.Add(new RsWorkObject { Name = "wobjFixed", UserFrameProgrammed = false });
        string[][] lists = null;
        AddInSession.WhenShown(f => f is FrmEditStation, f =>
        {
            ComboBox[] combos = AddInSession.All(f).OfType<ComboBox>().ToArray();
            // Every combo's items are captured as strings before any selection is made.
            lists = combos.Select(c => c.Items.Cast<object>().Select(o => o.ToString()).ToArray()).ToArray();
            ComboBox tools = combos.Single(c => c.Items.Contains("tool0"));
            tools.SelectedItem = HostStation.MillingToolName;
            ComboBox tracks = combos.Single(c => c.Items.Contains("Track"));
            tracks.SelectedItem = "Track";
            AddInSession.Click(f, "OK");
        }, () => session.Run(MainClass.POP_STATION_ID));

        // Each expected array must equal one combo's full item list, in order.
        Assert.Contains(new[] { "", "Track" }, lists);
        Assert.Contains(new[] { HostStation.RobotName }, lists);
        Assert.Contains(new[] { "tool0", HostStation.MillingToolName }, lists);
        Assert.Contains(new[] { "wobj0", "wobjFixed (Stationary)" }, lists);
        Assert.Equal(HostStation.MillingToolName, session.Station.ActiveTask.ActiveTool.Name);
        PathConvertSettings settings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings();
        Assert.Equal(HostStation.MillingToolName, settings._robotConfigSettings.BaseTooling.Name);
        Assert.Equal("wobj0", settings._robotConfigSettings.WorkObject.Name);
        // ExAxisList[1] holds the track.
        Assert.Same(track, settings._robotConfigSettings.ExAxisList[1].Mechanism);
        Assert.Equal(NodeStatus.OutOfTime, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.TargetconfigSettings.Status);
        // Confirming the dialog marks both the group's target configuration and the converted path
        // OutOfTime.
        Assert.Equal(NodeStatus.OutOfTime, operation.Robotpath.Status);
    }

    [Fact]
    public void TargetConfigurationTrackPagePreviewsOnTheTrackAndRefusesAnOffsetOutsideItsLimits()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        Mechanism rail = AddAxis(session.Station, "TRACK_1", "Track", -1.0, 3.0);
        EditStation(session, HostStation.MillingToolName, "Track");
        RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
        // The status before the dialog is kept to show later that a refused OK saves nothing.
        NodeStatus before = root.Property.TargetconfigSettings.Status;

        Press(MainClass.BTN_TARGETCONFIG_ID);
        UCTargetConfig panel = (UCTargetConfig)ToolWindowManager.SearchToolWindow(ResManager.GetString("TREENODE_PROP_TARGET")).Control;
        TabControl pages = AddInSession.All(panel).OfType<TabControl>().First();
        // The external axis page is selected so its track control is in view.
        pages.SelectedTab = pages.TabPages.Cast<TabPage>().Single(p => p.Name == "_tabExAxis");
        UCTargetConfigLinearTrack track = AddInSession.All(panel).OfType<UCTargetConfigLinearTrack>().Single();

        // A fixed offset of 500 mm previews the robot there on the track.
        AddInSession.All(track).OfType<NumericUpDown>().Single(b => b.Name == "_offsetNum").Value = 500;
        // 500 mm becomes 0.5 m on the track's joint.
        Assert.Equal(0.5, rail.GetJointValues()[0], 9);

        // The track following the path between a start and an end offset.
        AddInSession.All(track).OfType<ComboBox>().Single().SelectedIndex = (int)LinearTrackInterpolationMode.PROJECTION;
        NumericUpDown end = AddInSession.All(track).OfType<NumericUpDown>().Single(b => b.Name == "m_numEndDis");
        // The end box stops at the end of the track (3 m), which the limits leave out.
        Assert.Equal(3000m, end.Maximum);
        end.Value = end.Maximum;
        string message = null;
        // The message box is answered when it shows; its text is captured first, and pressing OK
        // on the panel triggers it.
        AddInSession.WhenShown(AddInSession.IsMessageBox, f =>
        {
            message = AddInSession.MessageText(f);
            AddInSession.Click(f, "OK");
        }, () => AddInSession.Click(panel, ResManager.GetString("TARGETCONFIG_OK")));

        Assert.Equal("The offset exceeds the joint limit, please check it!", message);
        Assert.Equal(before, root.Property.TargetconfigSettings.Status);
        // The refused end offset of 3000 mm is not stored.
        Assert.NotEqual(3000.0, ((TrackInterpolationSetting)root.Property.TargetconfigSettings.Settings.ExAxisSetting[1]).EndDis);

        // 2500 mm lies inside the track's -1000 to 3000 mm range, so this OK is accepted.
        end.Value = 2500;
        AddInSession.Click(panel, ResManager.GetString("TARGETCONFIG_OK"));
        Assert.Equal(NodeStatus.Right, root.Property.TargetconfigSettings.Status);
        Assert.Equal(2500.0, ((TrackInterpolationSetting)root.Property.TargetconfigSettings.Settings.ExAxisSetting[1]).EndDis);

        // The conversion gives every move a track offset, also the last moves, which cross the
        // track and retract at one X.
        JobFixtures.Convert(session);
        OperationData data = root.Programlist.Single().Operationlist.Single().theOperationData;
        Assert.NotEmpty(data.RobotPath);
        // NaN would mean a move got no track offset.
        Assert.DoesNotContain(data.RobotPath, n => double.IsNaN(n.Target1.ExAxisValues[0]));
    }

    /// <summary>Tool setup from the ribbon: the program's CNC tool mapped to the tool data, confirmed.</summary>
    private static ToolWindow MapTool(string tool)
    {
        Press(MainClass.BTN_TOOLSETUP_ID);
        ToolWindow window = ToolWindowManager.SearchToolWindow(MainClass.BTN_TOOLSETUP_ID);
        DataGridView grid = AddInSession.All(window.Control).OfType<DataGridView>().Single();
        // The grid has one row, for the program's CNC tool "1"; column 1 takes the station tool
        // data name.
        Assert.Equal("1", grid.Rows.Cast<DataGridViewRow>().Single().Cells[0].Value);
        grid.Rows[0].Cells[1].Value = tool;
        AddInSession.Click(window.Control, ResManager.GetString("TOOLSETUP_CONFIRM"));
        return window;
    }

    [Fact]
    public void ToolSetupMapsTheProgramsCncToolToStationToolDataWhichTheConversionUses()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
        ProgramGroup program = root.Programlist.Single();
        Operation operation = program.Operationlist.Single();
        Mechanism robot = session.Station.ActiveTask.Mechanism;
        // Before mapping, the program has no tool data.
        Assert.Null(program.GetRsToolData());

        ToolWindow window = MapTool("tool0");
        Assert.Equal(DockStyle.Right, window.DockStyle);
        // Confirming hides the window; it stays docked on the right.
        Assert.False(window.Visible);
        Assert.Equal(NodeStatus.Right, program.Property.Tooling.Status);
        Assert.Equal(NodeStatus.Right, root.Property.ToolSetup.Status);
        JobFixtures.Convert(session);
        Assert.Equal(NodeStatus.Right, operation.Robotpath.Status);

        // Another tool: the converted path goes out of date, and converting again puts that
        // tool's tip (200 mm below the flange) on the first point.
        MapTool(HostStation.MillingToolName);
        ToolMapping mapping = CAMConvertMainDatas.Instance.ToolSetup.ToolMappingList.Single();
        Assert.Equal("1", mapping.CutterTag);
        Assert.Equal(HostStation.MillingToolName, mapping.ToolDataName);
        Assert.Equal(HostStation.MillingToolName, program.GetConvertSettings().ToolData.Name);
        Assert.Equal(NodeStatus.OutOfTime, operation.Robotpath.Status);
        JobFixtures.Convert(session);
        Assert.Equal(NodeStatus.Right, operation.Robotpath.Status);
        // The robot is posed at the first target's joints, and the flange position is taken in
        // millimetres.
        robot.SetJointValues(operation.GetRobotTargets()[0].DoubleJoints(), false);
        Vector3 flange = robot.GetFlangeMatrix().Translation * 1000;
        // Expected is the first G-code point with z raised by 200 mm, rounded to 3 decimals.
        Assert.Equal(JobFixtures.GCodePoints[0].Select((v, i) => i == 2 ? v + 200 : v), new[] { flange.x, flange.y, flange.z }.Select(v => System.Math.Round(v, 3)));
    }

    [Fact]
    public void TargetConfigurationSavesIntoTheLevelItWasOpenedOnAndInheritorsFollow()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
        ProgramGroup program = root.Programlist.Single();
        Operation operation = program.Operationlist.Single();
        Mechanism robot = session.Station.ActiveTask.Mechanism;
        string ok = ResManager.GetString("TARGETCONFIG_OK");
        string preview = ResManager.GetString("TARGETCONFIG_PREVIEW");

        // The robot group. The robot configuration page previews the first target (the tool
        // 200 mm below the flange at 1000, 0, 400 mm) in the configuration it shows: axis 5
        // negative as the group starts, positive once the wrist is set positive.
        Press(MainClass.BTN_TARGETCONFIG_ID);
        UCTargetConfig panel = (UCTargetConfig)ToolWindowManager.SearchToolWindow(ResManager.GetString("TREENODE_PROP_TARGET")).Control;
        AddInSession.Click(panel, preview);
        // Index 4 is axis 5.
        Assert.True(robot.GetJointValues()[4] < 0);
        AddInSession.All(panel).OfType<UCTargetConfigRobot>().Single().m_radWristPositive.Checked = true;
        AddInSession.Click(panel, preview);
        Assert.True(robot.GetJointValues()[4] > 0);
        Vector3 flange = robot.GetFlangeMatrix().Translation;
        // Tool point (1000, 0, 400) mm plus 200 mm to the flange gives (1.0, 0, 0.6) m.
        Assert.Equal(new[] { 1.0, 0.0, 0.6 }, new[] { flange.x, flange.y, flange.z }.Select(v => System.Math.Round(v, 6)));
        AddInSession.All(panel).OfType<UCTargetConfigToolAxis>().Single().m_cmbType.SelectedIndex = (int)ToolRollInterpolationType.Fixed;
        // OK from the ribbon saves into the robot group.
        AddInSession.Click(panel, ok);

        TargetConfigSetting group = root.Property.TargetconfigSettings.Settings;
        TargetConfigSetting own = program.Property.TargetconfigSettings.Settings;
        Assert.Equal(new[] { 0, 0, 0 }, group.Config.config.Take(3));
        Assert.Equal(ToolRollInterpolationType.Fixed, group.AxisSettings.Type);
        Assert.Equal(NodeStatus.Right, root.Property.TargetconfigSettings.Status);
        // The program has its own settings object, but while it inherits, its values follow the
        // group's.
        Assert.NotSame(group, own);
        Assert.Equal(ToolRollInterpolationType.Fixed, own.AxisSettings.Type);
        Assert.Equal(ToolRollInterpolationType.Fixed, operation.Property.TargetconfigSettings.Settings.AxisSettings.Type);
        Assert.Equal(NodeStatus.Inherit, program.Property.TargetconfigSettings.Status);
        Assert.Equal(NodeStatus.OutOfTime, operation.Robotpath.Status);

        // The program, from its Target node: no robot configuration page; its own settings, a
        // tool angle of 30 degrees, which its inheriting operation takes.
        session.Menu(session.Nodes<TreeNodeProgramTargetcfg>().Single(), "BtnSettings");
        panel = (UCTargetConfig)ToolWindowManager.SearchToolWindow(program.Name).Control;
        Assert.Empty(AddInSession.All(panel).OfType<UCTargetConfigRobot>());
        // With no external axis in the station, the tool axis page is the only tab.
        Assert.Single(AddInSession.All(panel).OfType<TabControl>().Single().TabPages);
        // Local settings are activated first, so the edit is saved into the program rather than
        // the group.
        AddInSession.Click(panel, ResManager.GetString("ActivateLocalSettings"));
        AddInSession.All(panel).OfType<UCTargetConfigToolAxis>().Single().m_numAngleZ.Value = 30;
        AddInSession.Click(panel, ok);
        Assert.Equal(NodeStatus.Right, program.Property.TargetconfigSettings.Status);
        Assert.Equal(30, program.Property.TargetconfigSettings.Settings.AxisSettings.AngleZ);
        Assert.NotEqual(30, group.AxisSettings.AngleZ);
        Assert.Equal(30, operation.Property.TargetconfigSettings.Settings.AxisSettings.AngleZ);
        // The operation still inherits, so it takes the program's 30 degrees.
        Assert.Equal(NodeStatus.Inherit, operation.Property.TargetconfigSettings.Status);

        // The operation, from its Target node: its own angle of 45 degrees.
        session.Menu(session.Nodes<TreeNodeOperationTargetcfg>().Single(), "BtnSettings");
        panel = (UCTargetConfig)ToolWindowManager.SearchToolWindow("Program1 Operation 1").Control;
        AddInSession.Click(panel, ResManager.GetString("ActivateLocalSettings"));
        AddInSession.All(panel).OfType<UCTargetConfigToolAxis>().Single().m_numAngleZ.Value = 45;
        AddInSession.Click(panel, ok);
        // At the operation level, its own saved settings show as UserEdited rather than Right.
        Assert.Equal(NodeStatus.UserEdited, operation.Property.TargetconfigSettings.Status);
        Assert.Equal(45, operation.Property.TargetconfigSettings.Settings.AxisSettings.AngleZ);
        Assert.Equal(30, program.Property.TargetconfigSettings.Settings.AxisSettings.AngleZ);

        // A preview that is cancelled leaves the group's saved configuration as it was.
        Press(MainClass.BTN_TARGETCONFIG_ID);
        panel = (UCTargetConfig)ToolWindowManager.SearchToolWindow(ResManager.GetString("TREENODE_PROP_TARGET")).Control;
        // A negative wrist is previewed, then cancelled.
        AddInSession.All(panel).OfType<UCTargetConfigRobot>().Single().m_radWristNegative.Checked = true;
        AddInSession.Click(panel, preview);
        AddInSession.Click(panel, ResManager.GetString("BUTTON_CANCEL"));
        // The group's saved configuration is still all zeros in its first three entries.
        Assert.Equal(new[] { 0, 0, 0 }, group.Config.config.Take(3));
    }

    [Fact]
    public void TargetConfigurationPositionerPageTurnsTheTableAndSavesItsSetting()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        // A positioner turns through -PI to PI rad.
        Mechanism table = AddAxis(session.Station, "STN1", "Positioner", -Math.PI, Math.PI);
        // The work object's user frame is moved by STN1, which ties the table to the target
        // configuration.
        session.Station.ActiveTask.DataDeclarations.Add(new RsWorkObject { Name = "wobjTable", UserFrameProgrammed = false, UserFrameMechanicalUnit = "STN1" });
        EditStation(session, HostStation.MillingToolName, "", "wobjTable");
        RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
        // The positioner is ExAxisList[0].
        Assert.Same(table, root.GetConvertSettings()._robotConfigSettings.ExAxisList[0].Mechanism);

        Press(MainClass.BTN_TARGETCONFIG_ID);
        UCTargetConfig panel = (UCTargetConfig)ToolWindowManager.SearchToolWindow(ResManager.GetString("TREENODE_PROP_TARGET")).Control;
        UCTargetConfigRotaryTable rotary = AddInSession.All(panel).OfType<UCTargetConfigRotaryTable>().Single();
        // A fixed table angle of 90 degrees turns the table there.
        rotary.m_comType.SelectedIndex = 0;
        rotary.m_numValue.Value = 90;
        // 90 degrees becomes PI/2 rad on the table's joint.
        Assert.Equal(Math.PI / 2, table.GetJointValues()[0], 9);
        AddInSession.Click(panel, ResManager.GetString("TARGETCONFIG_OK"));

        PositionerInterpolationSetting saved = (PositionerInterpolationSetting)root.Property.TargetconfigSettings.Settings.ExAxisSetting[0];
        Assert.Equal(0, saved.type);
        // The fixed value is saved in degrees as entered.
        Assert.Equal(90, saved.FixedValue);
        Assert.Equal(NodeStatus.Right, root.Property.TargetconfigSettings.Status);
    }
}
