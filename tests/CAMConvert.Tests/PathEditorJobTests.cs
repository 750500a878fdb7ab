/*
 * Tests that drive the add-in's path editor through its UI on a program imported from JobFixtures'
 * G-code and converted. Each test starts a new session, opens the editor from the ribbon or a
 * browser menu, and pumps window messages until the grid has one row per robot path instruction.
 * Private menu items, fields and mouse handlers are reached by reflection and clicked or invoked
 * as a user's action would trigger them. The tests share the host station, the selection and
 * singletons such as CAMConvertMainDatas.Instance, so Dispose and each test's own set-up clear
 * what one test leaves for the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using Xunit;
using UndoContext = DRAVEVIO.Robotics.RobotStudio.Project.UndoContext;

/// <summary>
/// Tests in one xUnit collection run one after another, never in parallel, which these need because
/// they all drive the same host station and add-in singletons.
/// </summary>
[Collection("Station")]
public class PathEditorJobTests : IDisposable
{
    /// <summary>
    /// The add-in's windows go as its deactivation hides them, and the host's Set Position window
    /// is closed: the next test's editor (a new one after JobFixtures.Start) opens its own.
    /// </summary>
    public void Dispose()
    {
        ToolWindowManager.HideAll();
        // SingleOrDefault gives null when this test never opened Set Position, so the close is
        // skipped; two such windows open at once would throw instead.
        Window setPosition = UIEnvironment.Windows.Cast<Window>().SingleOrDefault(w => w.HelpId == "ToolSetPosition");
        if (setPosition != null)
        {
            AddInSession.Click(setPosition.Control, "Close");
        }
    }

    /// <summary>JobFixtures' G-code program imported and converted through the ribbon: its one operation.</summary>
    static Operation ImportAndConvert(AddInSession session)
    {
        // Order matters: the program is imported before its tool is set up, and converted last;
        // Single then demands exactly one program with exactly one operation, so anything left
        // from an earlier session would fail here.
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        return CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Single().Operationlist.Single();
    }

    /// <summary>Opens the path editor from the ribbon on a converted program, as a user does.</summary>
    static UCTargetListView OpenEditor(AddInSession session, out Operation operation)
    {
        operation = ImportAndConvert(session);
        // The editor is opened by the ribbon command id, as a click on it would, and its tool
        // window is then found by its id.
        session.Run(MainClass.POP_PATHEDITOR_ID);
        UCTargetListView view = (UCTargetListView)ToolWindowManager.SearchToolWindow("OperationInstructions").Control;
        int count = operation.GetRobotPath().Count;
        // Waits until the grid shows one row per instruction of the converted path, so the tests
        // never read a half-filled grid.
        Pump(() => view.DataGrid.Rows.Count == count);
        return view;
    }

    /// <summary>
    /// Runs the message loop in 5 ms steps until the condition holds or 10 seconds pass; it does
    /// not fail on timeout, so the caller's next assert is what reports a wait that never ended.
    /// </summary>
    static void Pump(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(10))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(5);
        }
    }

    static T Field<T>(object owner, string name)
    {
        // GetField with NonPublic finds only fields of the runtime type, not private fields of its
        // base classes; a wrong name gives null there and GetValue then throws
        // NullReferenceException.
        return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
    }

    static void SelectRows(DataGridView grid, params int[] rows)
    {
        // Clearing first makes the listed rows the whole selection; each row set to Selected
        // raises the grid's SelectionChanged, which the player test relies on.
        grid.ClearSelection();
        foreach (int row in rows)
        {
            grid.Rows[row].Selected = true;
        }
    }

    /// <summary>The row menu's Set Position: the host's Set Position window, as it opens.</summary>
    static Control SetPosition(UCTargetListView view)
    {
        Field<ToolStripMenuItem>(view, "setPositionToolStripMenuItem").PerformClick();
        // Single requires exactly one Set Position window, which holds because Dispose closes the
        // previous test's window.
        return UIEnvironment.Windows.Cast<Window>().Single(w => w.HelpId == "ToolSetPosition").Control;
    }

    /// <summary>Types an x (mm) into the Set Position window and clicks Apply.</summary>
    static void ApplyX(Control setPosition, double x)
    {
        // The first TextBox of the position control is the one treated as x; invariant culture
        // keeps the decimal point a '.' whatever the machine's culture is.
        AddInSession.All(setPosition).OfType<PositionControl>().Single().Controls.OfType<TextBox>().First().Text = x.ToString(System.Globalization.CultureInfo.InvariantCulture);
        AddInSession.Click(setPosition, "Apply");
    }

    static void AssertAt(RobotTarget target, Vector3 mm)
    {
        // Positions are compared in millimetres in wobj0 with a 1e-6 tolerance, and a failure
        // message shows both vectors.
        Assert.True(target.MatInWobj0.Translation.Subtract(mm).Length() < 1e-6, target.MatInWobj0.Translation + " is not " + mm);
    }

    [Fact]
    public void EditorOpensOnTheConvertedProgramAndSetPositionMovesATargetAndRecalculatesIt()
    {
        AddInSession session = JobFixtures.Start();
        UCTargetListView view = OpenEditor(session, out Operation operation);
        List<RobotInstructionNode> path = operation.GetRobotPath();
        // Column 1 of the grid holds the instruction names, and they must come in the path's
        // order.
        Assert.Equal(path.Select(n => n.Name), view.DataGrid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value));

        // Selecting a row puts a proxy target in the station at the row's target.
        SelectRows(view.DataGrid, 2);
        RobotTarget target = path[2].Target1;
        RsTarget proxy = Assert.IsType<RsTarget>(Assert.Single(Selection.SelectedObjects));
        // The proxy's transform is in metres and the target's matrix in millimetres, hence the
        // division by 1000.
        Assert.True(proxy.Transform.Translation.Subtract(target.MatInWobj0.Translation / 1000).Length() < 1e-9);
        Vector3 before = target.MatInWobj0.Translation;
        float[] joints = target.Joints.ToArray();
        // Clearing the flag first means the final assert proves that Set Position itself marked
        // the operation.
        operation.Recalculate = false;

        // The window, opened on one row, is titled with that row's target.
        Control setPosition = SetPosition(view);
        Assert.EndsWith(": " + proxy.Name, UIEnvironment.Windows.Cast<Window>().Single(w => w.Control == setPosition).Caption);
        ApplyX(setPosition, before.x + 50);

        AssertAt(target, before + new Vector3(50, 0, 0));
        PathConvertSettings settings = operation.GetConvertSettings();
        // Moving the target must give it new joints, and the forward kinematics of those joints
        // must reach the moved point within 1e-5 m.
        Assert.NotEqual(joints, target.Joints);
        Matrix4 tcp = MachiningTests.ToolCentrePoint(settings._robotConfigSettings.Robot, settings.ToolData, target.Joints);
        Assert.True(tcp.Translation.Subtract(target.MatInWobj0.Translation / 1000).Length() < 1e-5, "the robot reaches " + tcp.Translation);
        Assert.True(operation.Recalculate);
    }

    [Fact]
    public void SetPositionFollowsTheRowsChosenWhileItIsOpenAndUndoPutsTheTargetsBack()
    {
        AddInSession session = JobFixtures.Start();
        UCTargetListView view = OpenEditor(session, out Operation operation);
        // Rows 2 and 4 are both straight moves' targets, so moving one cannot move the other.
        RobotTarget second = operation.GetRobotPath()[2].Target1, third = operation.GetRobotPath()[4].Target1;
        Vector3 secondAt = second.MatInWobj0.Translation, thirdAt = third.MatInWobj0.Translation;
        float[] secondJoints = second.Joints.ToArray(), thirdJoints = third.Joints.ToArray();
        SelectRows(view.DataGrid, 2);
        Control setPosition = SetPosition(view);
        ApplyX(setPosition, secondAt.x + 50);

        // Another row, the window still open: it now shows and moves that row's target.
        SelectRows(view.DataGrid, 4);
        ApplyX(setPosition, thirdAt.x - 50);

        AssertAt(second, secondAt + new Vector3(50, 0, 0));
        AssertAt(third, thirdAt - new Vector3(50, 0, 0));
        // One Undo for each Apply, taken in reverse order: the third target comes back first, then
        // the second.
        UndoContext.Undo();
        UndoContext.Undo();
        AssertAt(second, secondAt);
        AssertAt(third, thirdAt);
        // The joints may come back as another turn of the same pose (a wrist at +180 for -180).
        PathConvertSettings settings = operation.GetConvertSettings();
        Func<float[], Matrix4> tcp = joints => MachiningTests.ToolCentrePoint(settings._robotConfigSettings.Robot, settings.ToolData, joints);
        // Poses are compared rather than joint values, since an equal pose may come back in
        // another turn of a joint.
        Assert.True(tcp(secondJoints).AlmostEquals(tcp(second.Joints)));
        Assert.True(tcp(thirdJoints).AlmostEquals(tcp(third.Joints)));
    }

    [Fact]
    public void RelativeSetPositionMovesEverySelectedTargetByTheSameOffset()
    {
        CCOptions options = UICAMConverterSettings.Instance.Options;
        int method = options.PositionMethod;
        // The option lives on a shared settings singleton, so it is set for this test only and put
        // back in the finally block, even when an assert fails.
        options.PositionMethod = 1;
        try
        {
            AddInSession session = JobFixtures.Start();
            UCTargetListView view = OpenEditor(session, out Operation operation);
            RobotTarget second = operation.GetRobotPath()[1].Target1, third = operation.GetRobotPath()[2].Target1;
            Vector3 secondAt = second.MatInWobj0.Translation, thirdAt = third.MatInWobj0.Translation;
            SelectRows(view.DataGrid, 1, 2);
            // The proxy stands at the first selected target, and the others follow its move.
            Vector3 first = view.GetSelectedInstructions()[0].Target1.MatInWobj0.Translation;

            // Moving the proxy 50 mm in x from the first selected target is the offset that every
            // selected target must then share.
            ApplyX(SetPosition(view), first.x + 50);

            AssertAt(second, secondAt + new Vector3(50, 0, 0));
            AssertAt(third, thirdAt + new Vector3(50, 0, 0));
        }
        finally
        {
            options.PositionMethod = method;
        }
    }

    [Fact]
    public void CopyAndDeleteKeepTheRowsInStepWithThePathAndMarkTheOperationForRecalculation()
    {
        AddInSession session = JobFixtures.Start();
        UCTargetListView view = OpenEditor(session, out Operation operation);
        List<RobotInstructionNode> path = operation.GetRobotPath();
        DataGridView grid = view.DataGrid;
        Func<string[]> rowNames = () => grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
        Func<string[]> pathNames = () => path.Select(n => n.Name).ToArray();
        RobotInstructionNode second = path[1], last = path[path.Count - 1];
        // Reset so that the Recalculate assert after the copies proves the copies set it.
        operation.Recalculate = false;

        // Copy, insert above: the copy takes the row's place and is selected; below the last row
        // it is appended. A row renamed (as the grid's rename sets it) to the copied name, an
        // underscore and text is no copy of it, so this copy is the first.
        path[2].CustomizedName = true;
        path[2].NumberName = second.Name + "_x";
        // The cell is set by hand because the name here is changed on the node, not typed into the
        // grid.
        grid.Rows[2].Cells[1].Value = path[2].Name;
        SelectRows(grid, 1);
        Field<ToolStripMenuItem>(view, "insertAboveToolStripMenuItem1").PerformClick();
        Assert.Same(second, path[2]);
        // The "_x" row does not count as a copy, so the new copy takes suffix _1.
        Assert.Equal(second.Name + "_1", path[1].Name);
        Assert.Equal(1, Assert.Single(grid.SelectedRows.Cast<DataGridViewRow>()).Index);
        AssertAt(path[1].Target1, second.Target1.MatInWobj0.Translation);
        SelectRows(grid, path.Count - 1);
        // Below the last row the copy is appended, so the old last node moves to the next-to-last
        // place; from six instructions, two copies give eight.
        Field<ToolStripMenuItem>(view, "insertBelowToolStripMenuItem1").PerformClick();
        Assert.Same(last, path[path.Count - 2]);
        Assert.Equal(8, path.Count);
        Assert.Equal(pathNames(), rowNames());
        Assert.True(operation.Recalculate);

        // Delete the first two rows (the first instruction and the copy), confirming the question.
        operation.Recalculate = false;
        SelectRows(grid, 0, 1);
        // The delete asks for confirmation in a message box, which WhenShown answers Yes while the
        // click is still in progress.
        AddInSession.WhenShown(AddInSession.IsMessageBox, box => AddInSession.Click(box, "Yes"),
            () => Field<ToolStripMenuItem>(view, "menuDelete").PerformClick());
        // Eight less the two selected rows leaves six, and the copied node is now first.
        Assert.Equal(6, path.Count);
        Assert.Same(second, path[0]);
        Assert.Equal(pathNames(), rowNames());
        Assert.True(operation.Recalculate);
    }

    [Fact]
    public void PlayerStepsThroughTheRowsShowingTheToolAtEachTargetAndRewinds()
    {
        AddInSession session = JobFixtures.Start();
        UCTargetListView view = OpenEditor(session, out Operation operation);
        List<RobotInstructionNode> path = operation.GetRobotPath();
        PathEdit editor = CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit;
        List<int> rows = new List<int>();
        // The handler runs on each selection change the player makes and checks the simulated tool
        // against that row's target at that moment; it records only single-row selections.
        view.DataGrid.SelectionChanged += delegate
        {
            if (view.DataGrid.SelectedRows.Count == 1)
            {
                int row = view.DataGrid.SelectedRows[0].Index;
                rows.Add(row);
                // The simulated tool's matrix is in metres, so the target's millimetres are
                // divided by 1000.
                Vector3 tool = Field<SimTool>(editor, "_simTool").Matrix.Translation;
                Assert.True(tool.Subtract(path[row].Target1.MatInWobj0.Translation / 1000).Length() < 1e-9, "the tool at row " + row + " stands at " + tool);
            }
        };
        UCPathPlayer player = Field<UCPathPlayer>(view, "_player");

        Field<Button>(player, "_playButton").PerformClick();
        // Waits until every row has been recorded and the player has gone back to idle.
        Pump(() => rows.Count == path.Count && player.State == PathPlayerState.Idle);

        // The first row was selected already; the player ends back at it.
        Assert.Equal(Enumerable.Range(1, path.Count - 1).Concat(new[] { 0 }), rows);
        Assert.Equal(0, player.Value);
    }

    [Fact]
    public void RectanglePickSelectsTheTargetsInsideItAndTheirRows()
    {
        AddInSession session = JobFixtures.Start();
        UCTargetListView view = OpenEditor(session, out Operation operation);
        List<RobotInstructionNode> path = operation.GetRobotPath();
        GraphicControl graphics = RSHelper.GetMainGraphicControl();
        // Client points of the third row's target and both of the arc's on the fourth; a rectangle
        // a little larger holds them and none of the others.
        Func<RobotTarget, Point> client = t =>
        {
            // The projected y is turned into a client y by subtracting it from half the control
            // height; the rectangle and the mouse events both use this mapping.
            Point p = graphics.ProjectPointToScreen(RSHelper.MatInActiveTask(t).Translation);
            return new Point(p.X, graphics.Height / 2 - p.Y);
        };
        Point[] corners = path[2].Targets.Concat(path[3].Targets).Select(client).ToArray();
        // A 5-pixel margin on each side keeps the picked points off the rectangle's border.
        Rectangle around = Rectangle.FromLTRB(corners.Min(p => p.X) - 5, corners.Min(p => p.Y) - 5, corners.Max(p => p.X) + 5, corners.Max(p => p.Y) + 5);
        // This guard makes the selection assert meaningful: no other instruction's target lies in
        // the rectangle.
        Assert.DoesNotContain(path.Where((n, i) => i != 2 && i != 3).SelectMany(n => n.Targets).Select(client), around.Contains);

        // The drag is made by calling the control's protected mouse handlers directly, a press at
        // one corner and a release at the opposite one.
        Mouse(graphics, "OnMouseDown", around.Location);
        Mouse(graphics, "OnMouseUp", new Point(around.Right, around.Bottom));

        // Sorted, since the order in which the rows were selected is not what is tested.
        Assert.Equal(new[] { 2, 3 }, view.DataGrid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i));
        RsTarget proxy = Assert.IsType<RsTarget>(Assert.Single(Selection.SelectedObjects));
        Assert.True(proxy.Transform.Translation.Subtract(path[2].Target1.MatInWobj0.Translation / 1000).Length() < 1e-9);
    }

    static void Mouse(Control control, string handler, Point at)
    {
        // The handler is looked up on the control's runtime type and invoked with a single
        // left-button click at the point.
        control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0) });
    }

    /// <summary>Right-clicks a row: the items of the menu the row then shows.</summary>
    static ToolStripItem[] RightClick(UCTargetListView view, int row)
    {
        // A right-button cell mouse-down on column 1 is fed to the grid; the row's
        // ContextMenuStrip is read afterwards, so its items are the menu the editor picked for
        // that row's move type.
        typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(view.DataGrid, new object[] { new DataGridViewCellMouseEventArgs(1, row, 5, 5, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0)) });
        return view.DataGrid.Rows[row].ContextMenuStrip.Items.Cast<ToolStripItem>().ToArray();
    }

    [Fact]
    public void ConvertSwapsLinearAndJointAndJumpHomePutsTheRobotHome()
    {
        AddInSession session = JobFixtures.Start();
        UCTargetListView view = OpenEditor(session, out Operation operation);
        RobotInstructionNode node = operation.GetRobotPath()[2];
        Assert.Equal(MoveType.Linear, node.MotionType);
        ToolStripItem convert = Field<ToolStripItem>(view, "_convertToolStripMenuItem");

        Assert.Contains(convert, RightClick(view, 2));
        Assert.Contains("joint", convert.Text, StringComparison.OrdinalIgnoreCase);
        convert.PerformClick();
        Assert.Equal(MoveType.Joint, node.MotionType);
        // Column 2 shows the move's action, which must follow the node's new type.
        Assert.Equal(UCTargetListView.ACTION_JOINT_MOVE, view.DataGrid.Rows[2].Cells[2].Value);
        Assert.Contains(convert, RightClick(view, 2));
        Assert.Contains("linear", convert.Text, StringComparison.OrdinalIgnoreCase);
        convert.PerformClick();
        Assert.Equal(MoveType.Linear, node.MotionType);
        // An arc's row gets the menu of circular moves, which has no Convert.
        Assert.Equal(MoveType.Circular, operation.GetRobotPath()[3].MotionType);
        Assert.DoesNotContain(convert, RightClick(view, 3));

        Mechanism robot = Station.ActiveStation.ActiveTask.Mechanism;
        // The robot is put away from home first so that Jump Home visibly moves it.
        robot.SetJointValues(new double[] { 0.3, 0.2, 0.1, 0, 0.5, 0 }, false);
        ToolStripItem jumpHome = Field<ToolStripItem>(view, "_jumpHomeToolStripMenuItem");
        Assert.Contains(jumpHome, RightClick(view, 2));
        jumpHome.PerformClick();
        Assert.Equal(robot.GetHomePosition(), robot.GetJointValues());
    }

    [Fact]
    public void WithNoProgramTheEditorAsksForOneAndDoesNotOpen()
    {
        AddInSession session = JobFixtures.Start();
        string said = null;
        // Run blocks while the message box is modal; WhenShown reads its text and presses OK so
        // the command can return.
        AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
        {
            said = AddInSession.MessageText(box);
            AddInSession.Click(box, "OK");
        }, () => session.Run(MainClass.POP_PATHEDITOR_ID));

        Assert.Equal(ResManager.GetString("TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM"), said);
        // No editor window may exist after the refusal.
        Assert.Null(ToolWindowManager.SearchToolWindow("OperationInstructions"));
    }

    [Fact]
    public void AnOperationsMenuOpensTheEditorOnThatOperationAndTheProgramsMenuOnTheWholeProgram()
    {
        AddInSession session = JobFixtures.Start();
        Operation operation = ImportAndConvert(session);

        // From an operation's menu the editor is bound to that operation, and its operation combo
        // box is disabled.
        session.Menu(session.Nodes<TreeNodeOperationGroup>().Single(), "PopPathEditor");
        UCTargetListView view = (UCTargetListView)ToolWindowManager.SearchToolWindow("OperationInstructions").Control;
        ComboBox operations = Field<ComboBox>(view, "_operationComboBox");
        Assert.Equal(UCTargetListView.ActionObjectType.Operation, view.ActionObject);
        Assert.Same(operation.theOperationData, view.oprData);
        Assert.False(operations.Enabled);

        // The same view object is checked again, so the open editor is reused and switched to the
        // whole program, with the combo enabled to choose an operation.
        session.Menu(session.Nodes<TreeNodeProgramGroup>().Single(), "PopPathEditor");
        Assert.Equal(UCTargetListView.ActionObjectType.ProgramGroup, view.ActionObject);
        Assert.True(operations.Enabled);
    }
}
