/*
 * Runs the add-in's convert job end to end on programs imported through JobFixtures. In-reach
 * G-code is converted, and each solved target is checked by driving the robot to its joints and
 * comparing the TCP with the G-code point. Moving the work object away must mark every target out
 * of reach. Converting with nothing imported must show only the no-program warning. A program's
 * browser menu must convert that program alone, leaving the other one untouched.
 * ImportedAndToolSet is the shared start, and each test begins a fresh session.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

[Collection("Station")]
public class ConvertJobTests
{
    /// <summary>
    /// The G-code is imported before SetUpTool runs. The menu test calls SetUpTool again after its
    /// second import, so the tool setup is applied to the programs present when it runs.
    /// </summary>
    static AddInSession ImportedAndToolSet()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        return session;
    }

    [Fact]
    public void ConvertThroughTheRibbonSolvesEveryTargetOfAnInReachProgram()
    {
        AddInSession session = ImportedAndToolSet();

        // Each row is a line of the conversion summary. The last row is the operation's, read as
        // name, targets, out of reach, joint error, solved and a final count.
        string[][] rows = JobFixtures.Convert(session);

        Operation operation = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Single().Operationlist.Single();
        Assert.Equal(NodeStatus.Right, operation.Robotpath.Status);
        // Summary, separator, program, operation: 7 targets, none out of reach or in joint error, 7 solved.
        Assert.Equal(new[] { "Operation 1", "7", "0", "0", "7", "0" }, rows.Last());

        List<RobotInstructionNode> path = operation.theOperationData.RobotPath;
        // Six instructions carry seven targets because the circular move holds two, its via point
        // in Target2: five single targets plus two gives 7.
        Assert.Equal(new[] { MoveType.Joint, MoveType.Linear, MoveType.Linear, MoveType.Circular, MoveType.Linear, MoveType.Joint }, path.Select(n => n.MotionType).ToArray());
        Assert.NotNull(path[3].Target2);
        List<RobotTarget> targets = path.SelectMany(n => n.Targets).ToList();
        Assert.Equal(7, targets.Count);

        Mechanism robot = session.Station.ActiveTask.Mechanism;
        RsToolData tool = operation.Parent.GetRsToolData();
        Assert.Equal(HostStation.MillingToolName, tool.Name);
        // The loop below checks only the first six joints against these limits, so the robot is
        // taken to have six axes.
        robot.GetJointLimits(out double[] min, out double[] max);
        for (int i = 0; i < targets.Count; i++)
        {
            RobotTarget target = targets[i];
            Assert.Equal(MotionErrorType.NONE, target.ErrorType);
            Assert.Equal(4, target.Config.Length);
            double[] joints = target.DoubleJoints();
            for (int j = 0; j < 6; j++)
            {
                Assert.InRange(joints[j], min[j], max[j]);
            }
            // The quadrants of joints 1, 4 and 6 are the first three configuration values.
            Assert.Equal(new[] { joints[0], joints[3], joints[5] }.Select(q => (short)Math.Floor(q / (Math.PI / 2) + 1e-6)).ToArray(), target.Config.Take(3).ToArray());
            robot.SetJointValues(joints, false);
            // Flange times tool frame gives the TCP in station coordinates. The G-code points are
            // taken as millimetres in those coordinates, so a point at (500, 0, 300) must land
            // within 1e-5 of (0.5, 0, 0.3), that is within 0.01 mm.
            Matrix4 tcp = robot.GetFlangeMatrix().Multiply(tool.Frame.Matrix);
            double[] p = JobFixtures.GCodePoints[i];
            Assert.True(tcp.Translation.Subtract(new Vector3(p[0], p[1], p[2]) / 1000).Length() < 1e-5, "target " + i + ": TCP at " + tcp.Translation);
            // The tool's Z axis must point straight down for every target.
            Assert.True(tcp.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1)));
        }

        // The robot path preview: a line from each target to the next.
        Assert.Equal(targets.Count - 1, session.Station.TemporaryGraphics.Graphics.Count(g => g.Kind == "Line" && g.Visible));
    }

    [Fact]
    public void WithTheWorkObjectFarAwayEveryTargetIsOutOfReachAndThePathWrong()
    {
        AddInSession session = ImportedAndToolSet();
        // Puts the work object's frame at x = 4, in the metres the first test compares in, which
        // is far enough that no target can be reached.
        session.Station.ActiveTask.ActiveWorkObject.ObjectFrame.Matrix = new Matrix4(new Vector3(4, 0, 0));

        string[][] rows = JobFixtures.Convert(session);

        Operation operation = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Single().Operationlist.Single();
        Assert.Equal(NodeStatus.Wrong, operation.Robotpath.Status);
        // All 7 targets are counted out of reach, none in joint error, and none solved.
        Assert.Equal(new[] { "Operation 1", "7", "7", "0", "0", "0" }, rows.Last());
        Assert.All(operation.theOperationData.RobotPath.SelectMany(n => n.Targets), t => Assert.Equal(MotionErrorType.OutsideReachError, t.ErrorType));
    }

    [Fact]
    public void ConvertWithNothingImportedWarns()
    {
        AddInSession session = JobFixtures.Start();
        List<string> shown = new List<string>();

        // The match takes every form, so any dialog is recorded. Message boxes are answered with
        // OK and other forms are closed, so the run never waits. Any dialog beyond the single
        // warning makes the final assert fail.
        AddInSession.WhenShown(f => true, f =>
        {
            shown.Add(AddInSession.IsMessageBox(f) ? AddInSession.MessageText(f) : f.GetType().Name);
            if (AddInSession.IsMessageBox(f)) AddInSession.Click(f, "OK"); else f.Close();
        }, () => session.Run(MainClass.BTN_CONVERT_ID));

        Assert.Equal(new[] { ResManager.GetString("TXT_WARNING_NO_PROGRAM") }, shown);
    }

    [Fact]
    public void TheProgramsMenuConvertsThatProgramAlone()
    {
        AddInSession session = ImportedAndToolSet();
        JobFixtures.ImportFile(session, JobFixtures.WriteApt(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        // The last program group is the one from the APT file imported second.
        TreeNodeProgramGroup second = session.Nodes<TreeNodeProgramGroup>().Last();

        // This overload runs the conversion through the program's browser menu instead of the
        // ribbon.
        string[][] rows = JobFixtures.Convert(() => session.Menu(second, "BtnConvertGroup"));

        List<ProgramGroup> programs = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist;
        // The first program stays unconverted, so its path keeps the None status.
        Assert.Equal(NodeStatus.None, programs[0].Operationlist.Single().Robotpath.Status);
        Assert.Equal(NodeStatus.Right, programs[1].Operationlist.Single().Robotpath.Status);
        // Assert.Single fails if the summary lists more than one program row. The row names the
        // second program with its file.
        Assert.Equal("Program 2 (part.cls)", Assert.Single(rows, r => r[0].StartsWith("Program"))[0]);
        Assert.Equal(7, programs[1].GetRobotTargets().Count);
    }
}
