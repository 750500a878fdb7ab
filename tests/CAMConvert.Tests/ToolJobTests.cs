/*
 * Drives the add-in the way a user would, through its commands, tool windows, browser menus and
 * message boxes. The work-envelope test checks that the active robot is selected and that the host
 * reports the command. The tool builder test makes two cutters, which become tool data in the
 * active task and are saved to the cutter library file. It then checks that a cutter used by an
 * imported program can't be deleted, that deleting the base tooling falls back to "tool0", and
 * that the library is shown again after a restart. The calibration test creates a calibration,
 * refuses a bad name, edits a point, renames the calibration, exports its module and deletes it.
 * All of these share singletons (CutterLib.Instance, CAMConvertMainDatas.Instance, Selection), so
 * the order of steps within each test matters.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;

[Collection("Station")]
public class ToolJobTests
{
    [Fact]
    public void ShowWorkEnvelopeSelectsTheActiveRobotAndRunsTheHostsCommandOnIt()
    {
        AddInSession session = AddInSession.Activate();
        // The selection is cleared so the assertion sees only what the command selected.
        Selection.SelectedObjects.Clear();

        session.Run(MainClass.POP_SHOWWORKENVELOPE_ID);

        Mechanism robot = session.Station.ActiveTask.Mechanism;
        Assert.Equal(new object[] { robot }, Selection.SelectedObjects.ToArray());
        Assert.Contains(session.Messages, m => m.Text == "Work envelope shown for mechanism " + robot.Name);
    }

    [Fact]
    public void ToolBuilderMakesCuttersWithTheirToolDataKeepsOneAProgramUsesDeletesAnotherAndKeepsTheLibrary()
    {
        // The library file is set before the session starts, and a new GUID name keeps it apart
        // from files written by other runs.
        CutterLib.Instance.FileName = Path.Combine(Path.GetTempPath(), "CAMConvertTests", Guid.NewGuid().ToString("N") + ".xml");
        AddInSession session = JobFixtures.Start();

        CommandBarButton.FromID(MainClass.BTN_TOOLBUILDER_ID).Execute();

        ToolWindow window = ToolWindowManager.SearchToolWindow(MainClass.BTN_TOOLBUILDER_ID);
        Assert.Equal(DockStyle.Right, window.DockStyle);
        ToolBuilderCtrl panel = (ToolBuilderCtrl)window.Control;
        // The control is created here so its child controls exist before MakeCutter fills them.
        panel.CreateControl();
        MakeCutter(panel, "tBall12", CutterType.BallEnd, 12, 150);
        MakeCutter(panel, "tBull20", CutterType.BullNose, 20, 120, 3);

        RsToolData ball = (RsToolData)session.Station.ActiveTask.DataDeclarations.Single(d => d.Name == "tBall12");
        RsToolData bull = (RsToolData)session.Station.ActiveTask.DataDeclarations.Single(d => d.Name == "tBull20");
        // The length typed in is 150 mm, and the frame stores it in metres: 150 / 1000 = 0.150.
        Assert.Equal(0.150, ball.Frame.Matrix.t.z, 9);
        // MakeCutter passed a corner radius of 0 for this ball end, yet the library holds 6, which
        // is half the 12 diameter.
        Assert.Equal(6, CutterLib.Instance.GetCutterByRsTooldata(ball).CornerRadius);
        // Finding tBull20 in the file shows the library was written to disk as soon as the cutter
        // was made.
        Assert.Contains("tBull20", File.ReadAllText(CutterLib.Instance.FileName));

        // An imported program's cutter is set up to use tBall12: that cutter stays.
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session, "tBall12");
        string said = null;
        // The handler answers the modal box while the delete runs, recording its text and clicking
        // OK so the call can return.
        AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
        {
            said = AddInSession.MessageText(box);
            AddInSession.Click(box, "OK");
        }, () => Delete(panel, "tBall12"));
        Assert.Equal("The tool data 'tBall12' is used by a program and cannot be deleted.", said);
        Assert.Contains(ball, session.Station.ActiveTask.DataDeclarations);

        // tBull20, the base tooling, is in no program: it goes, and the robot group takes the
        // task's first tool data instead (DidDeleteCutter).
        StationSetting settings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings()._robotConfigSettings;
        // Making tBull20 the base tooling means deleting it must move the base tooling to the
        // task's first tool data, which is "tool0".
        settings.BaseTooling = bull;
        Delete(panel, "tBull20");
        Assert.DoesNotContain(bull, session.Station.ActiveTask.DataDeclarations);
        Assert.Equal("tool0", settings.BaseTooling.Name);
        Assert.Equal(new[] { "tBall12" }, CutterLib.Instance.Cutters.Select(c => c.Name).ToArray());

        // After a restart the panel shows the library again.
        AddInSession.Activate();
        CommandBarButton.FromID(MainClass.BTN_TOOLBUILDER_ID).Execute();
        panel = (ToolBuilderCtrl)ToolWindowManager.SearchToolWindow(MainClass.BTN_TOOLBUILDER_ID).Control;
        Assert.Equal(new[] { "tBall12" }, AddInSession.All(panel).OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
        Assert.Equal(6, CutterLib.Instance.Cutters.Single().CornerRadius);
    }

    private static void Delete(ToolBuilderCtrl panel, string cutter)
    {
        // The row is selected by its text because the Delete button acts on the list's selection.
        AddInSession.All(panel).OfType<ListView>().Single().Items.Cast<ListViewItem>().Single(i => i.Text == cutter).Selected = true;
        AddInSession.Click(panel, "Delete");
    }

    private static void MakeCutter(ToolBuilderCtrl panel, string name, CutterType type, decimal diameter, decimal length, decimal cornerRadius = 0)
    {
        Control[] controls = panel.Controls.Cast<Control>().ToArray();
        controls.OfType<TextBox>().Single().Text = name;
        controls.OfType<ComboBox>().Single().SelectedItem = type;
        // The number boxes are ordered by their Top position, and this helper treats them top to
        // bottom as diameter, corner radius and length.
        NumericUpDown[] numbers = controls.OfType<NumericUpDown>().OrderBy(n => n.Top).ToArray();
        numbers[0].Value = diameter;
        numbers[1].Value = cornerRadius;
        numbers[2].Value = length;
        AddInSession.Click(panel, "New");
    }

    [Fact]
    public void CalibrationIsCreatedEditedRenamedExportedAndDeletedAndABadNameIsRefused()
    {
        AddInSession session = JobFixtures.Start();
        RsWorkObject table = new RsWorkObject();
        table.Name = "wobjTable";
        session.Station.ActiveTask.DataDeclarations.Add(table);
        // The collection is read once so the test can watch calibrations being added and removed.
        CCCalibrationCollection calibrations = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection;

        session.Run(MainClass.POP_CALIBRATION_ID);

        ToolWindow window = ToolWindowManager.SearchToolWindow(CreateCalibEditor.kCalibrationCreateEditorId);
        Assert.Equal(DockStyle.Left, window.DockStyle);
        CreateCalibEditor editor = (CreateCalibEditor)window.Control;
        TextBox name = AddInSession.All(editor).OfType<TextBox>().Single(t => t.Name == "_tbName");
        Assert.Equal("Calib_1", name.Text);
        name.Text = "CalibTable";
        // Ordering by Name makes points[0] to points[4] match CalibPoint_1 to CalibPoint_5.
        PositionControl[] points = AddInSession.All(editor).OfType<PositionControl>().OrderBy(p => p.Name).ToArray();
        for (int i = 0; i < 5; i++)
        {
            // Point i gets x = 100 × (i + 1), giving 100 to 500 mm, so CalibPoint_2 has x = 200
            // mm, read back below as 0.2 m.
            Type(points[i], 100 * (i + 1), 20, -5);
        }
        // Create needs a work object, so the first one in the list (wobjTable) is checked.
        CheckFirstWorkObject(editor);
        AddInSession.Click(editor, "Create");

        CCCalibration calibration = calibrations.Calibrations.Single();
        Assert.Equal("CalibTable", calibration.Name);
        Assert.Same(table, calibration.WorkObject);
        Assert.Equal(new[] { "CalibPoint_1", "CalibPoint_2", "CalibPoint_3", "CalibPoint_4", "CalibPoint_5" }, calibration.CalibPoints.Select(p => p.Name).ToArray());
        Assert.Equal(0.2, calibration.CalibPoints[1].Position.x, 9);
        TreeNodeCalibration node = (TreeNodeCalibration)session.Browser.CalibListNode.Nodes.Cast<TreeNode>().Single();
        // The calibration node lists its five points first and its work object last.
        Assert.Equal(new[] { "CalibPoint_1", "CalibPoint_2", "CalibPoint_3", "CalibPoint_4", "CalibPoint_5", "wobjTable" }, node.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());

        // A name IsValidRapidName refuses is refused with the code's message.
        name.Text = "2ndCalib";
        // The work object is checked again so that only the name can cause the refusal.
        CheckFirstWorkObject(editor);
        string shown = null;
        AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
        {
            shown = AddInSession.MessageText(box);
            AddInSession.Click(box, "OK");
        }, () => AddInSession.Click(editor, "Create"));
        Assert.Equal(ResManager.GetString("MSG_INVALID_RAPID_NAME"), shown);
        Assert.Single(calibrations.Calibrations);

        // Properties of a point: its name (the editor's name box is disabled) and position.
        TreeNodeCalibPoint pointNode = (TreeNodeCalibPoint)node.Nodes[1];
        session.Menu(pointNode, "CalibrationEditPoint");
        CalibrationPointEditor pointEditor = (CalibrationPointEditor)ToolWindowManager.SearchToolWindow(CalibrationPointEditor.kCalibrationPointEditorId).Control;
        Assert.Equal("CalibPoint_2", pointEditor.Controls.Find("_tbName", true).Single().Text);
        Type(AddInSession.All(pointEditor).OfType<PositionControl>().Single(), 200, 20, 7);
        AddInSession.Click(pointEditor, "Apply");
        // The z value of 7 mm is stored as 0.007 m, and x stays at 0.2 because 200 was typed
        // again.
        Assert.Equal(0.007, calibration.CalibPoints[1].Position.z, 9);
        Assert.Equal(0.2, calibration.CalibPoints[1].Position.x, 9);

        // Rename through the browser's label edit.
        session.Menu(node, "CalibrationRenameCalibration");
        node.TreeView.Controls.OfType<TextBox>().Single().Text = "CalibA";
        // EndEdit(false) commits the label edit rather than cancelling it, and the rename has to
        // reach both the calibration and the node.
        node.EndEdit(false);
        Assert.Equal("CalibA", calibration.Name);
        Assert.Equal("CalibA", node.Text);

        // Export writes the calibration data module beside the program's modules.
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        // The result form is closed once it is shown, so the export command can return.
        AddInSession.WhenShown(f => f is FrmExportResult, f => JobFixtures.Later(f, f.Close), () => session.Run(MainClass.BTN_EXPORT_ID));
        string module = File.ReadAllText(Directory.GetFiles(session.RunDirectory, "Main_part_CalibData.mod", SearchOption.AllDirectories).Single());
        Assert.StartsWith("MODULE CalibData", module);
        // The robtarget is written in millimetres, taking 200, 20, 7 from the point editor's
        // values.
        Assert.Contains("CONST robtarget CalibPoint_2:=[[200,20,7],[1,0,0,0],[0,0,0,0],[9E9,9E9,9E9,9E9,9E9,9E9]];", module);
        Assert.Contains("PROC CalibA()\n\t\tCalibWOBJ wobjTable,CalibPoint_1,CalibPoint_2,CalibPoint_3,CalibPoint_4,CalibPoint_5,CalibPoint_1_c,", module);

        // The import built the browser anew.
        node = (TreeNodeCalibration)session.Browser.CalibListNode.Nodes.Cast<TreeNode>().Single();
        session.Menu(node, "CalibrationDeleteCalibration");
        Assert.Empty(calibrations.Calibrations);
        Assert.Empty(session.Browser.CalibListNode.Nodes);
    }

    private static void Type(PositionControl position, double x, double y, double z)
    {
        TextBox[] boxes = position.Controls.OfType<TextBox>().ToArray();
        // The numbers are formatted with ToString, which uses the current culture, the same
        // culture the position boxes parse.
        boxes[0].Text = x.ToString();
        boxes[1].Text = y.ToString();
        boxes[2].Text = z.ToString();
    }

    /// <summary>Checks the first work object in the list, as a click on it does.</summary>
    private static void CheckFirstWorkObject(CreateCalibEditor editor)
    {
        CheckedListBox list = AddInSession.All(editor).OfType<CheckedListBox>().Single();
        list.SetItemChecked(0, true);
        // Setting the index to -1 and then to 0 makes SelectedIndex change even when row 0 was
        // already selected, so the editor reacts as it would to a click.
        list.SelectedIndex = -1;
        list.SelectedIndex = 0;
    }
}
