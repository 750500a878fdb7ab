using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>The rules the convert job rests on: tool roll, the circular-move check, continuity of the table axis.</summary>
[Collection("Station")]
public class ConvertRulesTests
{
    // A tool-down target (in wobj0, mm) whose x axis is the travel direction.
    static TargetInfo ToolDown(Vector3 travel, double x, double y, e_MotionType type = e_MotionType.Linear)
    {
        Vector3 z = new Vector3(0, 0, -1);
        Matrix4 m = new Matrix4(travel, z.Cross(travel), z, new Vector3(x, y, 300));
        TargetInfo target = new TargetInfo(m, true, type, 10);
        target.MatInWobj0 = m;
        return target;
    }

    // The two targets after the tool-roll step of a convert with the given setting.
    static List<TargetInfo> Rolled(ToolRollInterpolationType type, double angleZ)
    {
        HostStation.Build(Path.Combine(Path.GetTempPath(), "CAMConvertTests", Guid.NewGuid().ToString("N")));
        PathConvertSettings settings = new PathConvertSettings();
        settings._targetConfigSettings.AxisSettings.Type = type;
        settings._targetConfigSettings.AxisSettings.AngleZ = angleZ;
        settings._targetConfigSettings.AxisSettings.NoZRotation = false;
        List<TargetInfo> path = new List<TargetInfo> { ToolDown(Vector3.XVector, 1000, 0), ToolDown(Vector3.YVector, 1100, 100) };
        List<TargetInfo> rolled = TargetConfigCalculater.GetAdjustedTargetInfo(path, settings);
        for (int i = 0; i < path.Count; i++)
        {
            Assert.True(rolled[i].MatInWobj0.Translation.AlmostEquals(path[i].MatInWobj0.Translation));
            Assert.True(rolled[i].MatInWobj0.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1)));
            // wobj0 is the active work object: the robot is given the rolled frame.
            Assert.True(rolled[i].MatInActiveWobj.GetAxisVector(Axis.X).AlmostEquals(rolled[i].MatInWobj0.GetAxisVector(Axis.X)));
        }
        return rolled;
    }

    static Vector3 X(TargetInfo target)
    {
        return target.MatInWobj0.GetAxisVector(Axis.X);
    }

    [Fact]
    public void FollowingThePathRollsEachTargetByTheAngleInDegrees()
    {
        // AngleZ is in degrees: each frame turns by -90° about its own (downward) tool axis.
        List<TargetInfo> rolled = Rolled(ToolRollInterpolationType.AlongPath, 90);

        Assert.True(X(rolled[0]).AlmostEquals(new Vector3(0, 1, 0)), "x " + X(rolled[0]));
        Assert.True(X(rolled[1]).AlmostEquals(new Vector3(-1, 0, 0)), "x " + X(rolled[1]));
    }

    [Fact]
    public void AFixedToolAxisTurnsEveryTargetToTheFirstTargetsRolledDirection()
    {
        List<TargetInfo> rolled = Rolled(ToolRollInterpolationType.Fixed, 90);

        Assert.True(X(rolled[0]).AlmostEquals(new Vector3(0, 1, 0)), "x " + X(rolled[0]));
        Assert.True(X(rolled[1]).AlmostEquals(new Vector3(0, 1, 0)), "x " + X(rolled[1]));
    }

    [Fact]
    public void ZAxisRotationGivesEveryVerticalTargetTheBaseFrameTurnedByTheAngle()
    {
        // The base frame's x (1,0,0), turned by -30° about the downward tool axis.
        List<TargetInfo> rolled = Rolled(ToolRollInterpolationType.FixedAngle, 30);

        Vector3 expected = new Vector3(Math.Cos(Math.PI / 6), Math.Sin(Math.PI / 6), 0);
        Assert.True(X(rolled[0]).AlmostEquals(expected), "x " + X(rolled[0]));
        Assert.True(X(rolled[1]).AlmostEquals(expected), "x " + X(rolled[1]));
    }

    static RobotTarget At(double x, double y)
    {
        Matrix4 m = new Matrix4(new Vector3(x, y, 300));
        return new RobotTarget(m, m, m, new double[TargetInfo.EXAXIS_COUNT], 0);
    }

    [Fact]
    public void ACircularMoveWhosePointsLieOnALineBecomesTwoLinearMoves()
    {
        RobotTarget start = At(0, 0), viaOnLine = At(50, 0), endOnLine = At(100, 0), via = At(150, 50), end = At(100, 100);
        List<RobotInstructionNode> path = new List<RobotInstructionNode>
        {
            new RobotInstructionNode(MoveType.Joint, start, 100),
            new RobotInstructionNode(MoveType.Circular, viaOnLine, endOnLine, 20),
            new RobotInstructionNode(MoveType.Circular, via, end, 20),
        };

        Assert.Equal(1, MotionOptimize.CorrectCircleUncertain(path));

        Assert.Equal(new[] { MoveType.Joint, MoveType.Linear, MoveType.Linear, MoveType.Circular }, path.Select(n => n.MotionType).ToArray());
        Assert.Same(viaOnLine, path[1].Target1);
        Assert.Same(endOnLine, path[2].Target1);
        Assert.Equal(20, path[2].Speed);
        // The arc after it starts at the end of the split one, (100,0), and is kept.
        Assert.Same(end, path[3].Target2);
    }

    // One block of a program: table angles (deg) along its tool path and its robot path.
    static OperationData Block(params double[] tableAngles)
    {
        OperationData block = new OperationData();
        foreach (double angle in tableAngles)
        {
            TargetInfo target = ToolDown(Vector3.XVector, 1000, 0);
            target.ExAxisValues[0] = angle;
            block.ToolPath.Add(target);
            RobotTarget robotTarget = At(1000, 0);
            robotTarget.ExAxisValues[0] = angle;
            block.RobotPath.Add(new RobotInstructionNode(MoveType.Linear, robotTarget, 10));
        }
        return block;
    }

    [Fact]
    public void EachBlockOfAProgramCarriesOnInTheTableTurnThePreviousBlockEndedIn()
    {
        HostStation.Build(Path.Combine(Path.GetTempPath(), "CAMConvertTests", Guid.NewGuid().ToString("N")));
        StationSetting station = new StationSetting();
        Mechanism table = new Mechanism("Table", MechanismType.ExternalAxis, new[] { -7200.0 }, new[] { 7200.0 }, new[] { 0.0 });
        station.ExAxisList = new[] { new RsMechanicalUnit("STN1", table, Station.ActiveStation.ActiveTask, new[] { 7 }), null };
        ProgramGroupData program = new ProgramGroupData();
        program.OperationDataList.Add(Block(10, 725));
        program.OperationDataList.Add(Block(10, 30));
        program.OperationDataList.Add(Block(-20, 5));

        program.AngleContinuity(station);

        // Block 0 ends in turn 2: block 1 moves up 720°; it then ends at 750°, still turn 2.
        Assert.Equal(new[] { 10.0, 725.0 }, program.OperationDataList[0].ToolPath.Select(t => t.ExAxisValues[0]));
        Assert.Equal(new[] { 730.0, 750.0 }, program.OperationDataList[1].ToolPath.Select(t => t.ExAxisValues[0]));
        Assert.Equal(new[] { 700.0, 725.0 }, program.OperationDataList[2].ToolPath.Select(t => t.ExAxisValues[0]));
        Assert.Equal(new[] { 700.0, 725.0 }, program.OperationDataList[2].RobotPath.Select(n => n.Target1.ExAxisValues[0]));
    }
}
