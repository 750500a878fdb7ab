/*
 * Drives the add-in's export commands through their dialogs as a user would, then checks the
 * settings the dialogs write and the RAPID modules the export leaves under the controller's HOME
 * folder. Each test calls AddInSession.WhenShown with three things: a predicate for the expected
 * form, a handler that reads or fills its controls, and the action that should open it. Nested
 * WhenShown calls handle the dialogs that the first form opens in turn. The job tests build on
 * JobFixtures (import G-code, set up the tool, convert), because export refuses paths that are not
 * converted. The Export helper captures either the result list or the message text.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.Machining;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one after another, and every test here changes the shared
/// station and the add-in's singletons.
/// </summary>
[Collection("Station")]
public class ExportJobTests
{
    [Fact]
    public void ExportTemplateListsTheAcceptedLibrariesShowsTheChosenOnesRulesAndOkMakesItTheGeneratorsTemplate()
    {
        AddInSession session = AddInSession.Activate();
        string folder = UICAMConverterSettings.Instance.ExportTemplatePath;
        string second = Path.Combine(folder, "Second_Export_Rules_Library.xml");
        string refused = Path.Combine(folder, "Refused_Export_Rules_Library.xml");
        // The shipped library is the source of two more. The first differs only in its move
        // instruction. The second has its module-name placeholder replaced by an unknown one, and
        // the listing must leave it out.
        string shipped = File.ReadAllText(Path.Combine(folder, "Default_Export_Rules_Library.xml"));
        File.WriteAllText(second, shipped.Replace("MoveL [", "MoveL\\Conc ["));
        File.WriteAllText(refused, shipped.Replace("%ModuleName", "%Unknown"));
        try
        {
            List<string> listed = null;
            List<string> details = null;
            AddInSession.WhenShown(f => f is FrmExporTemplate, f =>
            {
                ComboBox combo = AddInSession.All(f).OfType<ComboBox>().Single();
                // The combo items are sorted before comparing, so the test does not depend on the
                // order the dialog lists them in.
                listed = combo.Items.Cast<string>().OrderBy(n => n).ToList();
                // The second library is selected before Details is clicked, so the details grid
                // shows that library's rules.
                combo.SelectedItem = "Second_Export_Rules_Library.xml";
                AddInSession.WhenShown(d => d is FrmTemplateDetails, d =>
                {
                    // Each grid row except the placeholder new row is joined cell by cell with
                    // single spaces. An empty cell therefore gives a double space, as in "G00
                    // RAPID MoveJ ".
                    details = AddInSession.All(d).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                        .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
                    d.Close();
                }, () => AddInSession.Click(f, "Details"));
                // OK is pressed only after the details form has closed; it makes the selection the
                // generator's template.
                AddInSession.Click(f, "OK");
            }, () => session.Run(MainClass.BTN_EXPORTTEMPLATE_ID));

            Assert.Equal(new[] { "Default_Export_Rules_Library.xml", "Second_Export_Rules_Library.xml" }, listed);
            Assert.Equal(new[] { "G00  RAPID MoveJ ", "G01  LINEAR MoveL " }, details);
            Assert.Equal("Second_Export_Rules_Library.xml", UIItems.Instance.Generator._TemplateFileName);
        }
        finally
        {
            File.Delete(second);
            File.Delete(refused);
        }
    }

    [Fact]
    public void ExportSettingsRefuseAModuleNameTheRobotLanguageRefusesAndOkKeepsTheNamesAndZoneAndMakesTheModuleFolder()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        ExportUserDefinedAtts atts = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts;
        string home = UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord;
        // The module name is kept so the test can show that a refused name writes nothing into the
        // settings.
        string moduleBefore = atts.ModuleName;
        string refusal = null;
        string moduleAfterRefusal = null;
        AddInSession.WhenShown(f => f is FrmExportSettings, f =>
        {
            TextBox module = AddInSession.All(f).OfType<TextBox>().Single(t => t.Name == "m_txtModuleName");
            // "1Part" starts with a digit; the expected refusal says a module name must start with
            // a letter.
            module.Text = "1Part";
            AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
            {
                refusal = AddInSession.MessageText(box);
                AddInSession.Click(box, "OK");
            }, () => AddInSession.Click(f, "OK"));
            // This is read between the refused OK and the accepted one; it must still equal
            // moduleBefore.
            moduleAfterRefusal = atts.ModuleName;

            module.Text = "CutPart";
            AddInSession.All(f).OfType<TextBox>().Single(t => t.Name == "m_txtRoutineName").Text = "Cut";
            // Choosing the customized zone is what lets Edit open FrmNewZone for its values.
            AddInSession.All(f).OfType<ComboBox>().Single(c => c.Name == "m_cmbZone").SelectedItem = ExportConfig.CUSTOMIZED_ZONE_NAME;
            AddInSession.WhenShown(z => z is FrmNewZone, z =>
            {
                // 2.5 typed into the TCP path box shows up as atts.ZONE.PathTcpPath.
                AddInSession.All(z).OfType<TextBox>().Single(t => t.Name == "m_textTCPpath").Text = "2.5";
                AddInSession.Click(z, "OK");
            }, () => AddInSession.Click(f, "Edit"));
            // This second OK carries valid values, so it commits all the fields at once.
            AddInSession.Click(f, "OK");
        }, () => session.Run(MainClass.BTN_EXPORTSETTINGS_ID));

        Assert.Equal("The module name is not valid( 1Part ), the name must start with a letter.", refusal);
        Assert.Equal(moduleBefore, moduleAfterRefusal);
        Assert.Equal("CutPart", atts.ModuleName);
        Assert.Equal("Cut", atts.RoutineName);
        Assert.Equal(ExportConfig.CUSTOMIZED_ZONE_NAME, atts.Zone);
        Assert.Equal(2.5, atts.ZONE.PathTcpPath);
        // The program runs with MONO_IOMAP=all (.ci/run, the start command): the code's "\\HOME" is a folder.
        Assert.Equal(Path.Combine(session.Station.Irc5Controllers[0].SystemPath, "HOME"), home);
        // Besides storing the names, accepting the settings creates a folder named after the
        // module under the HOME folder.
        Assert.True(Directory.Exists(Path.Combine(home, "CutPart")));
        Assert.Equal(NodeStatus.Right, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.Status);
    }

    [Fact]
    public void ExportSaysConvertFirstThenWritesTheModuleWithOneMovePerRobotTargetUnderTheControllersHome()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        // The first export runs before any convert, so a message box comes up instead of the
        // result form.
        string said = null;
        AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
        {
            said = AddInSession.MessageText(box);
            AddInSession.Click(box, "OK");
        }, () => session.Run(MainClass.BTN_EXPORT_ID));
        Assert.Equal("Some robot paths are not converted. Convert them before the export.", said);

        JobFixtures.Convert(session);
        string listed = Export(session);

        // The settings split the program by operation: the main module loads the sub-module of
        // the one operation, and the calibration data module lies beside them.
        string folder = Path.Combine(session.Station.Irc5Controllers[0].SystemPath, "HOME", "Main_part");
        // The result text lists each written module on its own line, indented with a tab, with the
        // main module first.
        Assert.Contains("\tMain_part.mod\n\tGroup_001_001_000.mod\n", listed);
        Assert.True(File.Exists(Path.Combine(folder, "Main_part_CalibData.mod")));
        string main = File.ReadAllText(Path.Combine(folder, "Main_part.mod"));
        Assert.Contains("PERS string SubFiles{1} := [\"_001_001_000\"];", main);
        Assert.Contains("PERS zonedata customized_zone := [FALSE,1,15,15,1.5,15,1.5];", main);

        // One move a path instruction, a MoveC carrying its via and end targets, each target at
        // its tool-path point with the tool down and the configuration the convert found.
        List<RobotInstructionNode> path = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Single().Operationlist.Single().theOperationData.RobotPath;
        // Only instruction lines are kept; indentation is trimmed before the "Move" test.
        string[] moves = File.ReadAllLines(Path.Combine(folder, "Group_001_001_000.mod")).Where(l => l.TrimStart().StartsWith("Move")).ToArray();
        // Every RAPID move name is five characters long, so the first five characters of each line
        // identify MoveJ, MoveL or MoveC.
        Assert.Equal(path.Select(n => n.MotionType == MoveType.Joint ? "MoveJ" : n.MotionType == MoveType.Linear ? "MoveL" : "MoveC"), moves.Select(l => l.Trim().Substring(0, 5)));
        // k counts robot targets across all moves and indexes JobFixtures.GCodePoints. A MoveC
        // adds two, one for its via target and one for its end target.
        int k = 0;
        for (int i = 0; i < moves.Length; i++)
        {
            List<RobotTarget> targets = path[i].Targets.ToList();
            // Each match is one robtarget literal. Group 1 is the position, group 2 the quaternion
            // and group 3 the configuration. The external axes must all be 9E9.
            MatchCollection robtargets = Regex.Matches(moves[i], @"\[\[([^\]]*)\],\[([^\]]*)\],\[([^\]]*)\],\[9E9,9E9,9E9,9E9,9E9,9E9\]\]");
            Assert.Equal(targets.Count, robtargets.Count);
            for (int t = 0; t < targets.Count; t++, k++)
            {
                double[] position = Numbers(robtargets[t].Groups[1].Value);
                double[] q = Numbers(robtargets[t].Groups[2].Value);
                for (int c = 0; c < 3; c++)
                {
                    // Each coordinate must match the G-code point to six decimal places.
                    Assert.Equal(JobFixtures.GCodePoints[k][c], position[c], 6);
                }
                // The tool's z axis, from the quaternion (q1 the scalar part), points down.
                Assert.Equal(-1, 1 - 2 * (q[1] * q[1] + q[2] * q[2]), 6);
                Assert.Equal(targets[t].Config.Select(v => (double)v), Numbers(robtargets[t].Groups[3].Value));
            }
            // After the last robtarget come the speed name, zone, tool and work object; the regex
            // captures each of them.
            Match tail = Regex.Match(moves[i], @"\]\], (\w+), (\w+), (\w+)\\WObj:=(\w+);$");
            Assert.Equal(new[] { "customized_zone", "tMill", "wobj0" }, new[] { tail.Groups[2].Value, tail.Groups[3].Value, tail.Groups[4].Value });
            // The move's speed data must be declared in the main module with the instruction's
            // speed as its first value. For example, speed 600 gives "[600,".
            Assert.Contains("PERS speeddata " + tail.Groups[1].Value + " := [" + path[i].Speed + ",", main);
        }
        // Every G-code point is written exactly once, not just the first ones.
        Assert.Equal(JobFixtures.GCodePoints.Length, k);
    }

    [Fact]
    public void AToolDataOfTwoCncToolsClashesOnlyWithOtherNamesAndSpeedNamesStayOneSpeedAfterDeleteAll()
    {
        AddInSession session = JobFixtures.Start();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        JobFixtures.SetUpTool(session);
        JobFixtures.Convert(session);
        // The first program is exported and then deleted with Yes. The second import and convert
        // therefore start from an emptied tree.
        Export(session);
        AddInSession.WhenShown(AddInSession.IsMessageBox, box => AddInSession.Click(box, "Yes"),
            () => session.Menu(session.Nodes<TreeNodeRobot>().Single(), "BtnDeleteAllProgram"));

        // Another program, with other feeds, whose CNC tools T3 and T4 both map to tMill.
        string file = Path.Combine(session.RunDirectory, "tools.nc");
        File.WriteAllLines(file, new[]
        {
            "%", "O3000", "N10 G21 G90 G17", "N20 T3 M06", "N30 G00 X1000 Y0 Z400 M03 S8000", "N40 G01 Z300 F321", "N50 X1100",
            "N60 G00 Z400", "N70 T4 M06", "N80 G00 X1200 Y100 Z400", "N90 G01 Z300 F123", "N100 Y-100", "N110 G00 Z400", "N120 M30", "%"
        });
        JobFixtures.ImportGCode(session, file);
        JobFixtures.SetUpTool(session);
        // Both cutter tags, T3 and T4, must map to the same tool data.
        Assert.Equal(new[] { "tMill", "tMill" }, CAMConvertMainDatas.Instance.ToolSetup.ToolMappingList.Where(m => m.CutterTag == "3" || m.CutterTag == "4").Select(m => m.ToolDataName));
        JobFixtures.Convert(session);

        // A module named as the tool data clashes with it; the tool data alone does not.
        List<string> said = new List<string>();
        // One message-box handler covers both OK presses. Only the first press, with the clashing
        // name "tMill", is expected to raise a box.
        AddInSession.WhenShown(f => f is FrmExportSettings, f =>
        {
            TextBox module = AddInSession.All(f).OfType<TextBox>().Single(t => t.Name == "m_txtModuleName");
            AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
            {
                said.Add(AddInSession.MessageText(box));
                AddInSession.Click(box, "OK");
            }, () =>
            {
                module.Text = "tMill";
                AddInSession.Click(f, "OK");
                module.Text = "Main_tools";
                AddInSession.Click(f, "OK");
            });
        }, () => session.Run(MainClass.BTN_EXPORTSETTINGS_ID));
        // tMill is used by two CNC tools, yet it is reported only once, and only against the
        // module name.
        Assert.Equal(new[] { "tMill (Tool Data) and tMill (Main Module Name) use the same name" }, said);

        Assert.Contains("Main_tools.mod", Export(session));
        string folder = Path.Combine(session.Station.Irc5Controllers[0].SystemPath, "HOME", "Main_tools");
        string main = File.ReadAllText(Path.Combine(folder, "Main_tools.mod"));
        List<Match> declared = Regex.Matches(main, @"PERS speeddata (\w+) := \[([^,]+),").Cast<Match>().ToList();
        // No two speed declarations may differ in letter case alone.
        Assert.Equal(declared.Count, declared.Select(m => m.Groups[1].Value.ToUpperInvariant()).Distinct().Count());
        Dictionary<string, string> tcp = declared.ToDictionary(m => m.Groups[1].Value, m => m.Groups[2].Value);
        // Module files are read in name order. Each move's speed name is mapped to its declared
        // first value, and an undeclared name throws KeyNotFoundException.
        IEnumerable<string> moveSpeeds = Directory.GetFiles(folder, "Group_*.mod").OrderBy(f => f).SelectMany(File.ReadAllLines)
            .Where(l => l.TrimStart().StartsWith("Move")).Select(l => tcp[Regex.Match(l, @"\]\], (\w+), ").Groups[1].Value]);
        IEnumerable<RobotInstructionNode> nodes = CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.SelectMany(p => p.Operationlist).SelectMany(o => o.theOperationData.RobotPath);
        // The values must match the instruction speeds in tree order: programs first, then
        // operations, then instructions.
        Assert.Equal(nodes.Select(n => n.Speed.ToString()), moveSpeeds);
    }

    /// <summary>
    /// Runs the ribbon's Export and returns the list of written modules its result shows, or the
    /// message it showed instead.
    /// </summary>
    private static string Export(AddInSession session)
    {
        string listed = null;
        // The export shows either the result form or a message box, so the predicate accepts both.
        AddInSession.WhenShown(f => f is FrmExportResult || AddInSession.IsMessageBox(f), f =>
        {
            listed = f is FrmExportResult ? AddInSession.All(f).OfType<TextBoxBase>().Single().Text : AddInSession.MessageText(f);
            f.Close();
        }, () => session.Run(MainClass.POP_EXPORT_ID));
        return listed;
    }

    private static double[] Numbers(string list)
    {
        // Invariant culture reads "." as the decimal point whatever the machine's locale is. A
        // part that is not a number throws FormatException.
        return list.Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray();
    }
}
