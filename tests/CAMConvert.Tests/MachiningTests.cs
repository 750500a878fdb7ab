/*
 * Tests exercise the parsers, the conversion and the RAPID generator directly, without the ribbon.
 * G-code and APT files are parsed straight into a RobotGroupData and compared with one expected
 * milling path. Hand-built tool-down targets are converted in a freshly built station with the
 * milling tool, and the solved joints are checked with the test's own forward kinematics. A
 * converted path is then written by RapidGenerator and the module file is read back. Templates
 * come from the folder beside the test binaries, and every output goes to a new temporary folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

[Collection("Station")]
public class MachiningTests
{
    /// <summary>
    /// Import holds the G-code rule library and Export holds the generator's rules library.
    /// </summary>
    static readonly string TemplateDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates");

    static string TempDir()
    {
        // A GUID in "N" format gives each call its own folder, so tests never read each other's
        // files.
        string dir = Path.Combine(Path.GetTempPath(), "machining-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    // The same path, a plunge, a line, a quarter arc (centre 50,10) and a line, in both languages.
    static void AssertMillingPath(RobotGroupData group)
    {
        List<TargetInfo> path = Assert.Single(Assert.Single(group.PathCollectionList).OperationDataList).ToolPath;
        e_MotionType[] types = { e_MotionType.Joint, e_MotionType.Linear, e_MotionType.Linear, e_MotionType.CircularVia, e_MotionType.Circular, e_MotionType.Linear };
        // s = 10·√0.5 ≈ 7.071, so the via at -45° on the radius-10 arc about (50,10) is (57.071,
        // 2.929, 0).
        double s = Math.Sqrt(0.5) * 10;
        Vector3[] points = { new Vector3(0, 0, 10), new Vector3(0, 0, 0), new Vector3(50, 0, 0), new Vector3(50 + s, 10 - s, 0), new Vector3(60, 10, 0), new Vector3(60, 40, 0) };
        Assert.Equal(types, path.Select(t => t.Type).ToArray());
        for (int i = 0; i < points.Length; i++)
        {
            Assert.True(path[i].Mat.Translation.Subtract(points[i]).Length() < 1e-6, "target " + i + " at " + path[i].Mat.Translation);
            Assert.True(path[i].Mat.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1)));
        }
        // Travel direction along the line to the arc, tangent at the arc's end.
        Assert.True(path[2].Mat.GetAxisVector(Axis.X).AlmostEquals(Vector3.XVector));
        // At (60,10), a CCW arc about (50,10) travels along +Y, and the target's X axis follows
        // that travel.
        Assert.True(path[4].Mat.GetAxisVector(Axis.X).AlmostEquals(Vector3.YVector));
        // 600 mm/min / 60 = 10, so Federate is held in mm per second.
        Assert.Equal(10.0, (double)path[2].Federate, 3); // F600 mm/min
    }

    [Fact]
    public void GCodeFileParsesIntoTargets()
    {
        string file = Path.Combine(TempDir(), "part.nc");
        File.WriteAllLines(file, new[]
        {
            "%", "O1000 (FACE)", "N10 G21 G90 G17 G54", "N20 T1 M06", "N30 G00 X0 Y0 Z10 M03 S8000",
            "N40 G01 Z0 F600", "N50 X50", "N60 G03 X60 Y10 I0 J10", "N70 G01 Y40", "N80 M30", "%"
        });
        GCodeParser parser = new GCodeParser();
        // Loads the ISO rule library that decides how G and M words map to targets.
        parser.UpdateCNCRuleLibrary(Path.Combine(TemplateDir, "Import"), "ISO_GCode_Rules_Library.xml", false);
        RobotGroupData group = new RobotGroupData();

        Assert.True(parser.ParseSingleFile(file, group));

        AssertMillingPath(group);
        // T1 becomes the program's cutter tag "1".
        Assert.Equal("1", group.PathCollectionList[0].CutterTag);
        // S8000 is kept as a spindle-speed UDE on the first target, not as a target of its own.
        UDE spindle = Assert.Single(group.ToolPath[0].UDElist);
        Assert.Equal("SpindleSpeed", spindle._UDEbehavior);
        Assert.Equal("8000", spindle._value);
    }

    [Fact]
    public void AptFileParsesIntoTargets()
    {
        string file = Path.Combine(TempDir(), "part.cls");
        // In APT a trailing $ continues a statement, so "GOTO/60.0,$" and "40.0,0.0" form one GOTO
        // to (60,40,0).
        File.WriteAllLines(file, new[]
        {
            "TOOL PATH/FACE,TOOL,MILL10", "LOADTL/1", "RAPID", "GOTO/0.0,0.0,10.0,0.0,0.0,1.0",
            "FEDRAT/MMPM,600.0", "GOTO/0.0,0.0,0.0", "GOTO/50.0,0.0,0.0",
            "CIRCLE/50.0,10.0,0.0,0.0,0.0,1.0,10.0", "GOTO/60.0,10.0,0.0", "GOTO/60.0,$", "40.0,0.0", "END-OF-PATH"
        });
        RobotGroupData group = new RobotGroupData();

        Assert.True(new APTParser().ParseSingleFile(file, group));

        AssertMillingPath(group);
    }

    static TargetInfo ToolDown(double x, double y, double z, e_MotionType type)
    {
        // The columns X, -Y and -Z still form a right-handed frame, with the tool Z pointing down.
        Matrix4 m = new Matrix4(Vector3.XVector, -Vector3.YVector, -Vector3.ZVector, new Vector3(x, y, z));
        // The 50 here shows up as the first value of the speeddata vNC1 that the generator writes.
        return new TargetInfo(m, true, type, 50);
    }

    // Flange = base · A1 ⋯ A6 with A = RotZ(q + offset) · TransZ(d) · TransX(a) · RotX(alpha).
    internal static Matrix4 ToolCentrePoint(Mechanism robot, RsToolData tool, float[] joints)
    {
        // The chain starts at the robot base's world matrix.
        Matrix4 m = robot.Transform.GlobalMatrix;
        // Each DH row is read as [0]=a, [1]=alpha, [2]=d, [3]=joint offset.
        double[][] dh = robot.GetDHParameters();
        for (int i = 0; i < 6; i++)
        {
            double th = joints[i] + dh[i][3], ca = Math.Cos(dh[i][1]), sa = Math.Sin(dh[i][1]), ct = Math.Cos(th), st = Math.Sin(th);
            // The columns are RotZ(th)·RotX(alpha), with translation (a·cos th, a·sin th, d);
            // together they are one link's matrix.
            m = m.Multiply(new Matrix4(new Vector3(ct, st, 0), new Vector3(-st * ca, ct * ca, sa), new Vector3(st * sa, -ct * sa, ca),
                new Vector3(dh[i][0] * ct, dh[i][0] * st, dh[i][2])));
        }
        // The tool frame is appended to the flange to give the TCP, in metres.
        return m.Multiply(tool.Frame.Matrix);
    }

    // Converts the targets with the milling tool in a new default station, through the program's own conversion.
    static List<RobotInstructionNode> Convert(out PathConvertSettings settings, out ConfigurationResult result, params TargetInfo[] targets)
    {
        // Each conversion gets a new default station, so robot and tool state do not carry over.
        HostStation.Build(TempDir());
        settings = new PathConvertSettings();
        settings.ToolData = StationEntity.GetToolData(Station.ActiveStation.ActiveTask, HostStation.MillingToolName);
        result = new ConfigurationResult();
        // A return of 0 means the conversion ran; per-target failures are counted in result
        // instead.
        Assert.Equal(0, ConvertCalculator.ConvertTargetInfo2RobotPathNode(targets.ToList(), settings, out List<RobotInstructionNode> path, ref result));
        return path;
    }

    [Fact]
    public void ConversionSolvesReachableTargetsAndReportsUnreachable()
    {
        List<RobotInstructionNode> path = Convert(out PathConvertSettings settings, out ConfigurationResult result,
            ToolDown(1200, 0, 500, e_MotionType.Joint), ToolDown(1200, 200, 500, e_MotionType.Linear),
            ToolDown(1300, 100, 450, e_MotionType.Linear), ToolDown(5000, 0, 500, e_MotionType.Linear));

        // The unreachable target still yields an instruction node, so there are four nodes.
        Assert.Equal(4, path.Count);
        Mechanism robot = settings._robotConfigSettings.Robot;
        foreach (RobotTarget target in path.Take(3).Select(n => n.Target1))
        {
            Assert.Equal(MotionErrorType.NONE, target.ErrorType);
            Matrix4 tcp = ToolCentrePoint(robot, settings.ToolData, target.Joints);
            // Targets are in mm and the TCP is in metres, hence the /1000; the 1e-5 m tolerance is
            // 0.01 mm.
            Assert.True(tcp.Translation.Subtract(target.MatInWobj0.Translation / 1000).Length() < 1e-5, "TCP " + tcp.Translation + " for " + target.MatInWobj0.Translation);
            Assert.True(tcp.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1)));
        }
        // At 5000 mm along X the target lies outside the robot's reach.
        Assert.Equal(MotionErrorType.OutsideReachError, path[3].Target1.ErrorType);
        Assert.Equal(1, result.OutsideReach);
        // HasConfig counts the three solved targets, and OutsideReach counts the single failure.
        Assert.Equal(3, result.HasConfig);
    }

    [Fact]
    public void GeneratorWritesModuleWithOneMovePerTarget()
    {
        List<RobotInstructionNode> path = Convert(out PathConvertSettings settings, out _,
            ToolDown(1200, 0, 500, e_MotionType.Joint), ToolDown(1200, 100, 500, e_MotionType.Linear),
            ToolDown(1250, 150, 500, e_MotionType.CircularVia), ToolDown(1300, 100, 500, e_MotionType.Circular));
        // The program is assembled by hand from the converted path, as an import and conversion
        // would leave it.
        OperationData op = new OperationData { OperationName = "Operation 1", RobotPath = path };
        ProgramGroupData program = new ProgramGroupData { ProgName = "Program 1", ToolData = settings.ToolData };
        program.OperationDataList.Add(op);
        RobotGroupData group = new RobotGroupData();
        group.AddRange(new List<ProgramGroupData> { program });

        RapidGenerator generator = new RapidGenerator();
        generator._ExportSettings.exportBaseAtts._fileFord = TempDir();
        generator._ExportSettings.exportBaseAtts.TemplateFold = Path.Combine(TemplateDir, "Export");
        generator._TemplateFileName = "Default_Export_Rules_Library.xml";
        generator._ExportSettings.exportUserDefinedAtts.ModuleName = "MillMod";
        generator._ExportSettings.exportUserDefinedAtts.RoutineName = "MillPath";
        generator._ExportSettings.exportUserDefinedAtts.Split = false;
        generator._ExportSettings.exportUserDefinedAtts.Max = 2000;

        // GenerateRapid returns the names of the modules it wrote; here that is just MillMod.
        Assert.Equal(new[] { "MillMod" }, generator.GenerateRapid(group, new List<Speedinfo>()));

        // The generator joins its folder and file names with "\".
        string[] lines = File.ReadAllLines(Path.GetFullPath(generator._ExportSettings.exportBaseAtts._fileFord + "\\MillMod\\MillMod.mod")).Select(l => l.Trim()).ToArray();
        Assert.Equal("MODULE MillMod", lines.First());
        Assert.Equal("ENDMODULE", lines.Last());
        Assert.Contains("PROC MillPath()", lines);
        Assert.Contains("PERS speeddata vNC1 := [50,500,5000,1000];", lines);
        string[] moves = lines.Where(l => l.StartsWith("Move")).ToArray();
        // Four targets give three moves, since the via and end targets make one MoveC;
        // Substring(0,5) keeps just the instruction name.
        Assert.Equal(new[] { "MoveJ", "MoveL", "MoveC" }, moves.Select(l => l.Substring(0, 5)).ToArray());
        // Positions are written in mm, as given to ToolDown.
        Assert.StartsWith("MoveL [[1200,100,500],", moves[1]);
        Assert.EndsWith("vNC1, customized_zone, tMill\\WObj:=wobj0;", moves[1]);
        // The MoveC carries both the via and the end point.
        Assert.Contains("[[1250,150,500],", moves[2]);
        Assert.Contains("[[1300,100,500],", moves[2]);
    }
}
