/*
 * Checks that StationSerializer saves the add-in's program tree and reads it back. The save and
 * load both act on the shared CAMConvertMainDatas.Instance. The first test builds one program into
 * that singleton's root, calls OnSave and then OnLoad, and checks that the loaded instance is a
 * new object. It also checks that this new object carries the same names, tool data, statuses,
 * settings, tool path and robot path, with parent links set again. The second test checks that
 * loading a station with no saved add-in data leaves the singleton untouched.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>
/// xUnit runs tests that share the "Station" collection one at a time, which these need because
/// they change the host station and the singleton data.
/// </summary>
[Collection("Station")]
public class StationSerializerTests
{
    private static Station NewStation()
    {
        // A new GUID folder under the temp path gives each station its own files, so one run can't
        // read another's.
        return HostStation.Build(Path.Combine(Path.GetTempPath(), "StationSerializerTests", Guid.NewGuid().ToString()));
    }

    /// <summary>
    /// One program with one operation, its tool path target and its converted robot path, as an
    /// import and a convert leave them.
    /// </summary>
    private static RobotGroup MakeProgram(Station station)
    {
        RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
        // The root belongs to the singleton, so it is cleared first; programs left by earlier
        // tests would break the Assert.Single checks.
        root.Programlist.Clear();

        ProgramGroupData programData = new ProgramGroupData();
        programData.FileName = "part.nc";
        programData.CutterTag = "T1";
        programData.ToolData = StationEntity.GetToolData(station.ActiveTask, HostStation.MillingToolName);
        OperationData operationData = new OperationData();
        operationData.OperationName = "Operation 1";
        TargetInfo target = new TargetInfo(new Matrix4(new Vector3(100, 20, 5)), false, e_MotionType.Linear, 250f);
        operationData.ToolPath.Add(target);
        RobotTarget robotTarget = new RobotTarget(target.MatInActiveWobj, target.MatInWobj0, target.Mat, target.ExAxisValues, 0);
        operationData.RobotPath = new List<RobotInstructionNode> { new RobotInstructionNode(MoveType.Linear, robotTarget, 250) };
        programData.OperationDataList.Add(operationData);

        ProgramGroup program = new ProgramGroup(root, 0);
        program.Name = "Program 1 (part.nc)";
        program.Property.Tooling.Name = "T1";
        Operation operation = new Operation(program);
        operation.Name = "Operation 1";
        // These non-default statuses and the Inherit flag are what the load must restore, so they
        // are set here.
        operation.Robotpath.Status = NodeStatus.Wrong;
        operation.Property.TargetconfigSettings.Settings.Inherit = false;
        operation.Property.TargetconfigSettings.Status = NodeStatus.UserEdited;
        program.AddOperation(operation);
        root.Programlist.Add(program);

        RobotGroupData data = new RobotGroupData();
        data.PathCollectionList.Add(programData);
        root.RgData = data;
        return root;
    }

    [Fact]
    public void SavedDataReadsBackIntoTheSameProgramsOperationsAndSettings()
    {
        Station station = NewStation();
        MakeProgram(station);
        StationSerializer serializer = new StationSerializer();

        serializer.OnSave();
        // The instance is kept before loading so Assert.NotSame can show that OnLoad replaced the
        // singleton.
        CAMConvertMainDatas saved = CAMConvertMainDatas.Instance;
        serializer.OnLoad();

        RobotGroup root = CAMConvertMainDatas.Instance.RobotGroupRoot;
        Assert.NotSame(saved, CAMConvertMainDatas.Instance);
        ProgramGroup program = Assert.Single(root.Programlist);
        Assert.Equal("Program 1 (part.nc)", program.Name);
        Assert.Equal("T1", program.GetToolingName());
        Assert.Same(root, program.Parent);
        Assert.Equal(HostStation.MillingToolName, program.GetRsToolData().Name);

        Operation operation = Assert.Single(program.Operationlist);
        Assert.Equal("Operation 1", operation.Name);
        Assert.Same(program, operation.Parent);
        Assert.Equal(NodeStatus.Wrong, operation.Robotpath.Status);
        Assert.Equal(NodeStatus.UserEdited, operation.Property.TargetconfigSettings.Status);
        Assert.False(operation.Property.TargetconfigSettings.Settings.Inherit);

        TargetInfo target = Assert.Single(operation.GetToolPath());
        // The translation is compared to 9 decimal places on the tool path and to 6 on the robot
        // target.
        Assert.Equal(100, target.Mat.Translation.x, 9);
        Assert.Equal(250f, target.Federate);
        Assert.Single(operation.GetRobotPath());
        Assert.Equal(100, operation.GetRobotTargets()[0].Mat.Translation.x, 6);
    }

    [Fact]
    public void StationWithoutAddInDataKeepsTheCurrentData()
    {
        NewStation();
        CAMConvertMainDatas current = CAMConvertMainDatas.Instance;

        // The fresh station holds no saved add-in data, so OnLoad must keep the instance taken
        // above.
        new StationSerializer().OnLoad();

        Assert.Same(current, CAMConvertMainDatas.Instance);
    }
}
