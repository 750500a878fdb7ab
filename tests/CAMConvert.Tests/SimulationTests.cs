/*
 * Tests the simulation side of the add-in. The first test builds a station in a fresh temporary
 * folder and solves five targets to joint values with the kinematics object. It adds a block to
 * the station's collision set and runs the quick simulator through the process bar's private
 * command handler. It checks each pose, the pause at the collision and the resumption to the
 * path's end. The other two tests feed a two-move path into SimOperationData and check how linear
 * and circular moves are expanded into interpolated targets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

[Collection("Station")]
public class SimulationTests
{
    /// <summary>Tool pointing down (z axis along -z world) at a position in m.</summary>
    private static Matrix4 DownAt(double x, double y, double z)
    {
        // The Euler angle of PI about y turns the tool's z axis to point along world -z; the
        // translation is in metres.
        return new Matrix4(new Vector3(x, y, z), new Vector3(0, System.Math.PI, 0));
    }

    private static EditPoint Point(string name, Matrix4 pose)
    {
        EditPoint point = new EditPoint(0, true, name);
        // Both matrices get the same pose, so the point is the same whether read in wobj0 or in
        // the other frame.
        point.MatInWobj0 = pose;
        point.Mat = pose;
        return point;
    }

    [Fact]
    public void QuickSimulatorPosesEachPointAndStopsAtACollision()
    {
        // A new GUID-named folder per run keeps station files from separate runs apart.
        string dir = Path.Combine(Path.GetTempPath(), "simtest-" + Guid.NewGuid().ToString("N"));
        Station station = HostStation.Build(dir);
        Mechanism robot = station.ActiveTask.Mechanism;
        // Selects the milling tool by name from the task's tool data; if the name is absent,
        // Array.Find gives null and mill is null.
        RsToolData mill = (RsToolData)Array.Find(station.ActiveTask.FindDataDeclarationsByType(typeof(RsToolData)), d => d.Name == HostStation.MillingToolName);
        RsWorkObject wobj0 = (RsWorkObject)station.ActiveTask.FindDataDeclarationsByType(typeof(RsWorkObject))[0];
        Kin kin = new Kin();
        kin.DefineRobotDH(robot);
        kin.SetTool(mill, robot);
        kin.SetWorkObject(wobj0, robot);
        // The robot's DH model, tool and work object are all set before the IK calculation is
        // prepared.
        kin.PrepareIKCalculation();

        // Five joint moves along y, converted as the program converts them: joints closest to the
        // previous target's in configuration (0, 0, 0).
        SimPathProcedure path = new SimPathProcedure("Path_10");
        double[] prev = new double[6];
        for (int i = 0; i < 5; i++)
        {
            // y runs -0.6, -0.3, 0, 0.3, 0.6 m, so Target_4 sits at y = 0.3, where the block is
            // placed.
            EditPoint point = Point("Target_" + (i + 1), DownAt(1.2, -0.6 + 0.3 * i, 0.6));
            double[] solutions;
            string msg;
            Assert.Equal(MotionErrorType.NONE, kin.GetIKSolutionInConfig(point.MatInWobj0, new[] { 0, 0, 0 }, out solutions, out msg));
            double[] joints = null;
            // prev starts as six zeros, so the first target takes the solution closest to all-zero
            // joints; each later target takes the one closest to its predecessor's.
            kin.GetJointsClose2Prev(solutions, prev, ref joints, ref msg);
            point.Joints = new double[6];
            // The joints are copied into the point's own array, and prev then points at that array
            // for the next pass.
            Array.Copy(joints, point.Joints, 6);
            prev = point.Joints;
            SimMoveInstruction move = new SimMoveInstruction(MotionType.Joint);
            move.Target1 = point;
            path.Instructions.Add(move);
        }

        // A 40 mm cube just under the flange at the fourth target, in the second group of the
        // station's collision set; the robot is in the first.
        string obj = Path.Combine(dir, "block.obj");
        File.WriteAllText(obj, "v -20 -20 -20\nv 20 20 20\n");
        Part block = Part.Load(obj);
        // Centre z = 0.6 + 0.2 - 0.02 = 0.78 m, so a cube 0.04 m across spans 0.76 to 0.80 m, its
        // top level with the flange 0.2 m above the tool tip.
        block.Transform.GlobalMatrix = new Matrix4(new Vector3(1.2, 0.3, 0.6 + 0.2 - 0.02));
        station.GraphicComponents.Add(block);
        CollisionSet set = SimulationGlobal.GetStationCollisionSet();
        set.FirstGroup.Add(robot);
        // The robot and the block are in opposite groups, so contact between them counts as a
        // collision.
        set.SecondGroup.Add(block);

        // The simulation window as the program opens it for the group.
        Simulation simulation = new Simulation(robot, new RsMechanicalUnit[2]);
        QuickSimulator sim = simulation.QuickSimulator;
        sim.SetMechanism(robot, new RsMechanicalUnit[2]);
        // The simulator uses the same kinematics object that produced point.Joints, so its poses
        // can be compared with them exactly.
        sim.kin = kin;
        sim.Setpath(new List<SimPathProcedure> { path });
        // This is the same configuration the targets were solved in.
        sim.Setconfig(new[] { 0, 0, 0 });
        UCProcessBar bar = new UCProcessBar(0);
        bar.SetSimulate(simulation);
        bar.SetControl(5, 1);
        int stops = 0;
        // Counts each stop the bar reports; one is expected at the collision and one at the path's
        // end.
        bar.SimulationStopped = () => stops++;
        sim.RunSpeed = 4;
        List<string> posed = new List<string>();
        // The bar's handler is kept and called from the wrapper, so the bar still gets each
        // update.
        OnUpdateHandler barUpdate = simulation.OnUpdate;
        simulation.OnUpdate = (from, to) =>
        {
            double[] now = robot.GetJointValues();
            for (int j = 0; j < 6; j++)
            {
                // Each update must leave the robot at the target's joints to 9 decimal places.
                Assert.Equal(to.Joints[j], now[j], 9);
            }
            posed.Add(to.Name);
            barUpdate(from, to);
        };

        // The user turns on "stop when collision" and presses Start.
        Command(bar, "Stop when collision");
        Command(bar, "Start");
        Assert.True(bar.RunState);
        RunUntilHalted(sim);
        Assert.Equal(SimulationState.Paused, sim.State);
        Assert.False(bar.RunState);
        // Target_5 is not posed, because the run pauses at Target_4's collision.
        Assert.Equal(new[] { "Target_1", "Target_2", "Target_3", "Target_4" }, posed);
        Assert.Equal(1, stops);
        List<EditPoint> points = sim.Data.ShowPoints;
        // Indexes are zero-based: points[2] is Target_3 and points[3] is Target_4.
        Assert.Equal(ErrorType.None, points[2].mError);
        Assert.Equal(ErrorType.Collision, points[3].mError);
        Assert.False(points[4].IsReady);

        // Start again goes on from there, finishes the path and stops at its end.
        Command(bar, "Start");
        RunUntilHalted(sim);
        // Paused after a collision and Stopped at the path's end are told apart by the simulator's
        // state.
        Assert.Equal(SimulationState.Stopped, sim.State);
        Assert.Equal("Target_5", posed[posed.Count - 1]);
        Assert.Equal(2, stops);
        Assert.Equal(ErrorType.None, points[4].mError);
    }

    private static void Command(UCProcessBar bar, string id)
    {
        // The command handler is private, so reflection invokes it with a null sender and an event
        // carrying the command id.
        typeof(UCProcessBar).GetMethod("cmd_ExecuteCommand", BindingFlags.Instance | BindingFlags.NonPublic)
            .Invoke(bar, new object[] { null, new ExecuteCommandEventArgs(id) });
    }

    private static void RunUntilHalted(CAMSimulator sim)
    {
        Stopwatch watch = Stopwatch.StartNew();
        // Messages are pumped while the simulator runs; after 20 s the loop gives up so the
        // assertions that follow fail instead of hanging.
        while (sim.State == SimulationState.Running && watch.Elapsed < TimeSpan.FromSeconds(20))
        {
            Application.DoEvents();
            System.Threading.Thread.Sleep(1);
        }
    }

    [Fact]
    public void LinearMoveGetsInsertedTargetsBeforeItsEnd()
    {
        SimPathProcedure path = new SimPathProcedure("Path_10");
        SimMoveInstruction start = new SimMoveInstruction(MotionType.Joint);
        start.Target1 = Point("Target_1", DownAt(1.0, 0, 0.5));
        SimMoveInstruction line = new SimMoveInstruction(MotionType.Linear);
        line.Target1 = Point("Target_2", DownAt(1.0, 0.1, 0.5));
        path.Instructions.Add(start);
        path.Instructions.Add(line);

        SimOperationData data = new SimOperationData();
        data.AddInPoints(path);
        data.InterpolationInpoints();

        // 0.1 m in steps of at most 0.02 m: four targets between the two points.
        Assert.Equal(6, data.InPoints.Count);
        EditPoint end = data.ShowPoints[1];
        for (int i = 1; i < 5; i++)
        {
            SimTarget t = data.InPoints[i];
            Assert.True(t.IsInterpolated);
            // Every inserted target refers to the edit point that ends its move.
            Assert.Same(end, t.EditPoint);
            // For i = 1 to 4, y is 0.02, 0.04, 0.06 and 0.08 m.
            Assert.Equal(0.02 * i, t.CurrMatrix.Translation.y, 9);
        }
        // The last entry is the end point's own target, not an interpolated one.
        Assert.Same(end.OpPoint, data.InPoints[5]);
        Assert.False(data.InPoints[5].IsInterpolated);
    }

    [Fact]
    public void CircularMoveReplacesItsCirclePointByTargetsOnTheArc()
    {
        SimPathProcedure path = new SimPathProcedure("Path_10");
        SimMoveInstruction start = new SimMoveInstruction(MotionType.Joint);
        // The start (1.1, 0, 0.5), circle point (1.0, 0.1, 0.5) and end (0.9, 0, 0.5) all lie 0.1
        // m from (1.0, 0, 0.5), making a half circle.
        start.Target1 = Point("Target_1", DownAt(1.1, 0, 0.5));
        SimMoveInstruction arc = new SimMoveInstruction(MotionType.Circular);
        arc.Target1 = Point("Target_2", DownAt(1.0, 0.1, 0.5));
        arc.Target2 = Point("Target_3", DownAt(0.9, 0, 0.5));
        path.Instructions.Add(start);
        path.Instructions.Add(arc);

        SimOperationData data = new SimOperationData();
        data.AddInPoints(path);
        data.InterpolationInpoints();

        EditPoint circ = data.ShowPoints[1];
        // The circle point stays among the three shown points even though its target is folded
        // into the arc.
        Assert.Equal(3, data.ShowPoints.Count);
        Assert.True(data.InPoints.Count > 4);
        // The arc ends on the end point's own target.
        Assert.Same(data.ShowPoints[2].OpPoint, data.InPoints[data.InPoints.Count - 1]);
        // Every target between the ends lies on the circle of radius 0.1 m about (1.0, 0, 0.5)
        // and refers to the circle point, which is linked to the one at its own position.
        for (int i = 1; i < data.InPoints.Count - 1; i++)
        {
            SimTarget t = data.InPoints[i];
            Assert.Same(circ, t.EditPoint);
            Assert.Equal(0.1, (t.CurrMatrix.Translation - new Vector3(1.0, 0, 0.5)).Length(), 9);
        }
        Assert.Contains(circ.OpPoint, data.InPoints);
        Assert.False(circ.OpPoint.IsInterpolated);
        // The circle point's own target lies at the circle point's position to within 1e-9 m.
        Assert.True((circ.OpPoint.CurrMatrix.Translation - circ.MatInWobj0.Translation).Length() < 1e-9);
    }
}
