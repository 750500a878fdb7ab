using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>The simulation jobs run from the ribbon behind the licence.</summary>
[Collection("Station")]
public class SimulationJobTests
{
    /// <summary>A box part with the given half sizes (mm) added to the station with its centre at a position (m).</summary>
    private static Part AddBlock(AddInSession session, string name, Vector3 at, double hx, double hy, double hz)
    {
        string obj = Path.Combine(session.RunDirectory, name + ".obj");
        File.WriteAllText(obj, string.Format(System.Globalization.CultureInfo.InvariantCulture, "v {0} {1} {2}\nv {3} {4} {5}\n", -hx, -hy, -hz, hx, hy, hz));
        Part block = Part.Load(obj);
        block.Name = name;
        block.Transform.GlobalMatrix = new Matrix4(at);
        session.Station.GraphicComponents.Add(block);
        return block;
    }

    /// <summary>JobFixtures' program imported, its tool set up and converted.</summary>
    private static AddInSession ConvertedProgram()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        return session;
    }

    /// <summary>The converted program, and a block against the robot in the collision set.</summary>
    private static AddInSession ConvertedProgramAndBlock(Vector3 at, double hx, double hy, double hz)
    {
        AddInSession session = ConvertedProgram();
        CollisionSet set = SimulationGlobal.GetStationCollisionSet();
        set.FirstGroup.Add(session.Station.ActiveTask.Mechanism);
        set.SecondGroup.Add(AddBlock(session, "Block", at, hx, hy, hz));
        return session;
    }

    private static ProgramGroup Program()
    {
        return CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist[0];
    }

    private static void ClickNamed(Control form, string name)
    {
        AddInSession.All(form).OfType<Button>().First(b => b.Name == name).PerformClick();
    }

    /// <summary>A control on the simulation window's tool bar.</summary>
    private static T Tool<T>(UCProcessBar bar, Func<T, bool> match) where T : CommandBarControl
    {
        ToolBarControl strip = AddInSession.All(bar).OfType<ToolBarControl>().Single();
        return strip.CommandBar.Controls.OfType<T>().First(match);
    }

    private static void Press(UCProcessBar bar, string id)
    {
        Tool<CommandBarButton>(bar, b => b.Id == id).Execute();
    }

    private static void Pump(Func<bool> done)
    {
        Stopwatch watch = Stopwatch.StartNew();
        while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(1);
        }
    }

    /// <summary>The colour the collision bar shows for each of the window's points.</summary>
    private static Color[] CollisionBar(UCProcessBar bar, int points)
    {
        PictureBox line = AddInSession.All(bar).OfType<PictureBox>().Single(p => p.Name == "_collisionLine");
        Bitmap image = (Bitmap)line.Image;
        return Enumerable.Range(0, points).Select(i => image.GetPixel(System.Math.Min(image.Width - 1, i * line.Width / (points - 1)), 2)).ToArray();
    }

    private static void AssertJoints(double[] expected, double[] actual)
    {
        for (int j = 0; j < 6; j++)
        {
            Assert.Equal(expected[j], actual[j], 6);
        }
    }

    [Fact]
    public void EditCollisionSetPutsTheRobotAgainstTheChosenPart()
    {
        AddInSession session = AddInSession.Activate();
        Mechanism robot = session.Station.ActiveTask.Mechanism;
        Part block = AddBlock(session, "Block", new Vector3(1.2, 0, 0.3), 50, 50, 50);

        // The user adds the robot to the first group and the block to the second, then OK.
        Queue<string> picks = new Queue<string>(new[] { robot.Name, block.Name });
        AddInSession.WhenShown(f => f is FrmEditCS || f is FrmSelectPart, f =>
        {
            if (f is FrmEditCS)
            {
                f.BeginInvoke((Action)(() =>
                {
                    ClickNamed(f, "m_btnCollisionAAdd");
                    ClickNamed(f, "m_btnCollisionBAdd");
                    AddInSession.Click(f, "OK");
                }));
            }
            else
            {
                ListBox parts = AddInSession.All(f).OfType<ListBox>().Single();
                string pick = picks.Dequeue();
                parts.SelectedIndex = parts.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == pick);
                AddInSession.Click(f, "OK");
            }
        }, () => session.Run(MainClass.BTN_EDITCOLLISIONSET_ID));

        CollisionSet set = session.Station.CollisionSets.Cast<CollisionSet>().Single(s => s.Name == "CollisionSet");
        Assert.Equal(new GraphicComponent[] { robot }, set.FirstGroup.ToArray());
        Assert.Equal(new GraphicComponent[] { block }, set.SecondGroup.ToArray());
    }

    [Fact]
    public void TargetOptimizeWithAnEmptyRobotGroupSaysSo()
    {
        AddInSession session = AddInSession.Activate();
        Assert.False(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);
        ToolWindow earlier = ToolWindowManager.SearchToolWindow(MainClass.POP_TARGETOPTIMIZE_ID);

        string said = null;
        AddInSession.WhenShown(AddInSession.IsMessageBox, f =>
        {
            said = AddInSession.MessageText(f);
            AddInSession.Click(f, "OK");
        }, () => session.Run(MainClass.POP_TARGETOPTIMIZE_ID));

        Assert.Equal("The robot group is empty!", said);
        Assert.Same(earlier, ToolWindowManager.SearchToolWindow(MainClass.POP_TARGETOPTIMIZE_ID));
    }

    [Fact]
    public void SimulatePosesTheRobotAtEachPointAndBringsTheCollisionBackIntoTheRobotPath()
    {
        // A 30 mm block round the tool's shank at the sixth target (1200, -100, 300).
        AddInSession session = ConvertedProgramAndBlock(new Vector3(1.2, -0.1, 0.46), 15, 15, 15);
        Mechanism robot = session.Station.ActiveTask.Mechanism;
        List<RobotTarget> targets = Program().GetRobotTargets();

        // Nothing selected and one program: it is selected and its simulation docks at the bottom.
        session.Run(MainClass.BTN_SIMULATE_ID);
        ToolWindow window = ToolWindowManager.SearchToolWindow(UCProcessBar.kToolWindowId);
        Assert.Equal("Simulate: Program 1 (part.nc)", window.Caption);
        Assert.Equal(DockStyle.Bottom, window.DockStyle);
        Assert.True(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);
        UCProcessBar bar = (UCProcessBar)window.Control;
        TrackBar slider = AddInSession.All(bar).OfType<TrackBar>().Single();
        Assert.Equal(6, slider.Maximum);

        // Fastest, stop when collision, Start: the run stops on the line to the sixth target where
        // the tool first meets the block, 20 mm before the target.
        Tool<CommandBarComboBox>(bar, c => c.Items.Count == 5).SelectedIndex = 4;
        Press(bar, "Stop when collision");
        Press(bar, "Start");
        Pump(() => bar.Simulate.State != SimulationState.Running);
        Assert.Equal(SimulationState.Paused, bar.Simulate.State);
        Assert.False(bar.RunState);
        Assert.Equal(5, slider.Value);
        Assert.True((robot.GetFlangeMatrix().Translation - new Vector3(1.2, -0.02, 0.5)).Length() < 1e-6);
        Assert.Equal(new[] { Color.Green, Color.Green, Color.Green, Color.Green, Color.Green, Color.LightSkyBlue, Color.LightGray }.Select(c => c.ToArgb()),
            CollisionBar(bar, 7).Select(c => c.ToArgb()));
        Assert.DoesNotContain(targets, t => t.Collision);

        // Without the stop, Start goes on to the end; the sixth target itself collides.
        Press(bar, "Stop when collision");
        Press(bar, "Start");
        Pump(() => bar.Simulate.State != SimulationState.Running);
        Assert.Equal(SimulationState.Stopped, bar.Simulate.State);
        Assert.Equal(6, slider.Value);
        AssertJoints(targets[6].DoubleJoints(), robot.GetJointValues());
        Assert.Equal(Color.Blue.ToArgb(), CollisionBar(bar, 7)[5].ToArgb());
        Assert.Equal(new[] { false, false, false, false, false, true, false }, targets.Select(t => t.Collision));

        // The slider poses the robot at a point, and the path editor selects its instruction (the
        // fifth point ends the arc, the fourth instruction).
        slider.Value = 2;
        AssertJoints(targets[2].DoubleJoints(), robot.GetJointValues());
        session.Run(MainClass.POP_PATHEDITOR_ID);
        UCTargetListView editor = (UCTargetListView)UIEnvironment.Windows.OfType<ToolWindow>().Single(w => w.Control is UCTargetListView).Control;
        Pump(() => editor.DataGrid.Rows.Count == 6);
        slider.Value = 4;
        Pump(() => editor.DataGrid.SelectedRows.Count > 0);
        Assert.Equal(new[] { 3 }, editor.DataGrid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index));

        // Close: the window goes and the ribbon is as before.
        UIEnvironment.Windows.OfType<ToolWindow>().Single(w => w.Control is UCTargetListView).Close();
        Press(bar, "Close Simulation");
        Assert.Null(ToolWindowManager.SearchToolWindow(UCProcessBar.kToolWindowId));
        Assert.False(CommandBarButton.FromID(MainClass.POP_TARGETOPTIMIZE_ID).IsEnabled);
        Assert.Null(CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram);
    }

    [Fact]
    public void SimulateWithTwoProgramsAndNoneSelectedAsksForOne()
    {
        AddInSession session = JobFixtures.Start();
        string file = JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc"));
        JobFixtures.ImportGCode(session, file);
        JobFixtures.ImportGCode(session, file);
        Assert.Equal(2, CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count);
        Assert.Null(session.Browser.GetCurrentProgramGroup());

        string said = null;
        AddInSession.WhenShown(AddInSession.IsMessageBox, f =>
        {
            said = AddInSession.MessageText(f);
            AddInSession.Click(f, "OK");
        }, () => session.Run(MainClass.BTN_SIMULATE_ID));

        Assert.Equal(ResManager.GetString("TXT_WARNING_PLEASE_SELECT_RIGHT_PROGRAM"), said);
        Assert.Null(CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram);
    }

    [Fact]
    public void TargetOptimizeTiltsTheCollidingTargetClearAndWritesItBack()
    {
        // A block by the wrist at the sixth target (1200, -100, 300), at the side of the robot's
        // last link, clear of the other targets.
        AddInSession session = ConvertedProgramAndBlock(new Vector3(1.2625, -0.0325, 0.46), 7.5, 7.5, 20);
        List<RobotTarget> targets = Program().GetRobotTargets();
        Matrix4 before = targets[5].MatInWobj0;
        double[] jointsBefore = targets[5].DoubleJoints();
        session.Run(MainClass.BTN_SIMULATE_ID);

        // Optimize with the panel's settings: the collision check finds the sixth target, and the
        // smallest turn that clears it is kept.
        session.Run(MainClass.POP_TARGETOPTIMIZE_ID);
        ToolWindow window = ToolWindowManager.SearchToolWindow(MainClass.POP_TARGETOPTIMIZE_ID);
        Control panel = window.Control;
        AddInSession.Click(panel, "Optimize");
        DataGridViewRow collision = AddInSession.All(panel).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "Collision");
        Assert.Equal("1", collision.Cells[2].Value);
        Assert.Equal("0", collision.Cells[3].Value);
        Assert.Equal(before, targets[5].MatInWobj0);

        // Confirm, Yes: the target takes the new orientation and joints, in the robot path and the
        // simulation.
        AddInSession.WhenShown(AddInSession.IsMessageBox, f => AddInSession.Click(f, "Yes"), () => AddInSession.Click(panel, "Confirm"));
        RobotTarget target = targets[5];
        Assert.False(target.Collision);
        Assert.Equal("0", collision.Cells[2].Value);
        Assert.True((target.MatInWobj0.Translation - before.Translation).Length() < 1e-6);
        double tilt = new Vector3(target.MatInWobj0.z).Angle(new Vector3(before.z)) * 180 / System.Math.PI;
        Assert.Equal(10, tilt, 6);
        Assert.NotEqual(jointsBefore[3], target.DoubleJoints()[3], 3);
        EditPoint point = Program().Sim.Simulate.QuickSimulator.Data.ShowPoints[5];
        AssertJoints(target.DoubleJoints(), point.Joints);
        AssertJoints(target.DoubleJoints(), point.OpPoint.Joints);

        window.Close();
        Press((UCProcessBar)ToolWindowManager.SearchToolWindow(UCProcessBar.kToolWindowId).Control, "Close Simulation");
    }

    [Fact]
    public void SimulateOnTheVirtualControllerRunsTheSimulationModule()
    {
        AddInSession session = ConvertedProgram();
        Mechanism robot = session.Station.ActiveTask.Mechanism;
        session.Run(MainClass.BTN_SIMULATE_ID);
        string module = SimulationGlobal.VCFileFolder + SimulationGlobal.VCModulename + ".mod";
        Assert.Contains("PROC mppSim()", File.ReadAllText(module));
        UCProcessBar bar = (UCProcessBar)ToolWindowManager.SearchToolWindow(UCProcessBar.kToolWindowId).Control;

        // Virtual controller mode, Start: the module is loaded into the station's controller, and
        // the host's simulation runs it from mppSim.
        Tool<CommandBarComboBox>(bar, c => c.Items.Count == 2).SelectedIndex = 1;
        Press(bar, "Start");
        Assert.True(bar.RunState);
        Assert.Equal(SimulationState.Running, Simulator.State);
        Assert.Equal(SimulationGlobal.VCEntryPoint, session.Station.ActiveTask.EntryPoint);
        VirtualControllerSystem controller = VirtualControllerSystem.Find(((RsIrc5Controller)session.Station.ActiveTask.Parent).SystemPath);
        Assert.Contains("PROC mppSim()", controller.Tasks.Single(t => t.Name == session.Station.ActiveTask.Name).GetModuleText(SimulationGlobal.VCModulename));

        // The clock runs until the program ends: the robot has followed the path to its last
        // target, (1200, -100, 400) mm with the tool 200 mm long, and the window is stopped.
        for (int tick = 0; tick < 100000 && Simulator.State == SimulationState.Running; tick++)
        {
            Simulator.Tick();
        }
        Assert.Equal(SimulationState.Stopped, Simulator.State);
        Assert.False(bar.RunState);
        Assert.True((robot.GetFlangeMatrix().Translation - new Vector3(1.2, -0.1, 0.6)).Length() < 1e-6);

        // With the module gone, Start says the controller could not be prepared, and stops.
        File.Delete(module);
        string said = null;
        AddInSession.WhenShown(AddInSession.IsMessageBox, f =>
        {
            said = AddInSession.MessageText(f);
            AddInSession.Click(f, "OK");
        }, () => Press(bar, "Start"));
        Assert.Equal("Failed to prepare for vc!", said);
        Assert.False(bar.RunState);

        Press(bar, "Close Simulation");
    }
}
