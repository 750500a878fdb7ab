/*
 * Tests drive the add-in's ribbon commands end to end in a live station session. They cover
 * importing a G-code or APT file through the import wizard, the warnings for a closed station and
 * for no chosen file, and importing a CAD model as a part. Each test first calls
 * JobFixtures.Start, so the add-in's data begins empty. AssertImported then checks the single
 * imported program three ways: its targets against JobFixtures.GCodePoints, its node in the
 * browser tree, and the point cloud drawn in the station.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>
/// Tests in the "Station" collection run one at a time, since they share the one station and the
/// static CAMConvertMainDatas.Instance.
/// </summary>
[Collection("Station")]
public class ImportJobTests
{
    // The import's result: one program named after the file, one operation whose tool path holds
    // one target per point (the arc as a via and an end point), drawn in the station.
    static void AssertImported(AddInSession session, string fileName)
    {
        RobotGroupData data = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData;
        // Single holds only because Start reset the add-in's data, so no earlier test's program
        // remains.
        ProgramGroupData program = Assert.Single(data.PathCollectionList);
        Assert.Equal("Program 1 (" + fileName + ")", program.ProgName);
        List<TargetInfo> path = Assert.Single(program.OperationDataList).ToolPath;
        // The seven types pair with the seven GCodePoints; the G03 arc gives two targets,
        // CircularVia then Circular.
        Assert.Equal(new[] { e_MotionType.Joint, e_MotionType.Linear, e_MotionType.Linear, e_MotionType.CircularVia, e_MotionType.Circular, e_MotionType.Linear, e_MotionType.Joint },
            path.Select(t => t.Type).ToArray());
        for (int i = 0; i < path.Count; i++)
        {
            double[] p = JobFixtures.GCodePoints[i];
            Assert.True(path[i].Mat.Translation.Subtract(new Vector3(p[0], p[1], p[2])).Length() < 1e-6, "target " + i + " at " + path[i].Mat.Translation);
            // Every target's tool Z axis must point straight down.
            Assert.True(path[i].Mat.GetAxisVector(Axis.Z).AlmostEquals(new Vector3(0, 0, -1)));
        }

        TreeNode programNode = session.Browser.GetFirstProgramGroup();
        Assert.Equal(program.ProgName, programNode.Text);
        Assert.Contains(programNode.Nodes.Cast<TreeNode>(), n => n.Text.StartsWith("Operation 1"));

        TemporaryGraphic cloud = Assert.Single(session.Station.TemporaryGraphics.Graphics, g => g.Kind == "PointCloud");
        Assert.True(cloud.Visible);
        Vector3[] drawn = cloud.GetWorldPoints();
        Assert.Equal(path.Count, drawn.Length);
        // drawn[4] is the arc's end point (1200,100,300) mm, read back in metres as (1.2,0.1,0.3).
        Assert.True(drawn[4].Subtract(new Vector3(1.2, 0.1, 0.3)).Length() < 1e-9);
    }

    [Fact]
    public void GCodeImportThroughTheRibbonAddsAProgramWithItsToolPath()
    {
        AddInSession session = JobFixtures.Start();
        string file = JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc"));

        JobFixtures.ImportGCode(session, file);

        // A G-code import leaves the template file name at its default.
        Assert.Equal(UICAMConverterSettings.DefaultGCodeTemplateFileName, UICAMConverterSettings.Instance.GCodeTemplateFileName);
        // The .nc extension of the chosen file selects the G-code parser.
        Assert.IsType<GCodeParser>(CAMConvertHandlers.Instance.Parser);
        AssertImported(session, "part.nc");
    }

    [Fact]
    public void AptImportThroughTheRibbonAddsTheSameProgram()
    {
        AddInSession session = JobFixtures.Start();
        string file = JobFixtures.WriteApt(Path.Combine(session.RunDirectory, "cnc"));

        JobFixtures.ImportFile(session, file);

        Assert.IsType<APTParser>(CAMConvertHandlers.Instance.Parser);
        AssertImported(session, "part.cls");
    }

    [Fact]
    public void WithNoStationOpenTheImportWarnsAndOpensNoForm()
    {
        AddInSession session = JobFixtures.Start();
        // The command runs with no station open.
        session.Station.Close();
        List<string> shown = new List<string>();

        // Every form shown is recorded: message boxes by their text and other forms by type name,
        // so any wizard that opened would add an entry and fail the assertion below.
        AddInSession.WhenShown(f => true, f =>
        {
            shown.Add(AddInSession.IsMessageBox(f) ? AddInSession.MessageText(f) : f.GetType().Name);
            if (AddInSession.IsMessageBox(f)) AddInSession.Click(f, "OK"); else f.Close();
        }, () => session.Run(MainClass.BTN_CNCCODE_ID));

        Assert.Equal(new[] { ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST") }, shown);
    }

    [Fact]
    public void NextWithNoFileChosenWarnsAndStaysOnTheImportPage()
    {
        AddInSession session = JobFixtures.Start();
        List<string> messages = new List<string>();
        bool dialogCancelled = false, stayed = false;

        // The wizard is only answered once its file dialog has been cancelled, so the import page
        // is reached with no file.
        AddInSession.WhenShown(f => JobFixtures.IsFileDialog(f) || AddInSession.IsMessageBox(f) || (f is FrmImportCNC && dialogCancelled), f =>
        {
            if (JobFixtures.IsFileDialog(f))
            {
                AddInSession.Click(f, "Cancel");
                dialogCancelled = true;
            }
            else if (AddInSession.IsMessageBox(f))
            {
                messages.Add(AddInSession.MessageText(f));
                AddInSession.Click(f, "OK");
            }
            else
            {
                // Next runs through Later, so the warning box it opens can still be answered by
                // the timer.
                JobFixtures.Later(f, () =>
                {
                    AddInSession.Click(f, "Next >");
                    // stayed is true only if the form is still open and its import page is still
                    // the one showing.
                    stayed = f.Visible && AddInSession.All(f).OfType<UCCNCImport>().Single().Visible;
                    AddInSession.Click(f, "Cancel");
                });
            }
        }, () => session.Run(MainClass.BTN_CNCCODE_ID));

        Assert.Equal(new[] { ResManager.GetString("TXT_WARNING_SELECT_FILE") }, messages);
        Assert.True(stayed);
        // Cancelling after the warning adds no program.
        Assert.Empty(CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist);
    }

    [Fact]
    public void CadImportThroughTheRibbonAddsTheChosenModelAsAPart()
    {
        AddInSession session = JobFixtures.Start();
        // ChoosingGeometry answers the host's geometry file prompt with the fixture STL.
        string stl = JobFixtures.ChoosingGeometry(session, () => session.Run(MainClass.BTN_CADMODEL_ID));

        Part part = Assert.Single(session.Station.GraphicComponents.OfType<Part>(), p => p.SourceFile == stl);
        // The part takes the file name without its extension.
        Assert.Equal("fixture", part.Name);
        // The triangle's largest vertex coordinates (100,50,20) mm give a LocalMax of
        // (0.1,0.05,0.02) m.
        Assert.True(part.LocalMax.Subtract(new Vector3(0.1, 0.05, 0.02)).Length() < 1e-9, "part extends to " + part.LocalMax);
        // The imported part is left selected.
        Assert.Contains(part, Selection.SelectedObjects.Cast<object>());
    }
}
