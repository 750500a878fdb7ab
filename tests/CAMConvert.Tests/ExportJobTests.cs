using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.Machining;
using Xunit;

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
                listed = combo.Items.Cast<string>().OrderBy(n => n).ToList();
                combo.SelectedItem = "Second_Export_Rules_Library.xml";
                AddInSession.WhenShown(d => d is FrmTemplateDetails, d =>
                {
                    details = AddInSession.All(d).OfType<DataGridView>().Single().Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow)
                        .Select(r => string.Join(" ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToList();
                    d.Close();
                }, () => AddInSession.Click(f, "Details"));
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
        AddInSession session = ActivateOnThisStation();
        JobFixtures.ImportGCode(session, JobFixtures.WriteGCode(Path.Combine(session.RunDirectory, "cnc")));
        ExportUserDefinedAtts atts = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts;
        string home = UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord;
        string moduleBefore = atts.ModuleName;
        string refusal = null;
        string moduleAfterRefusal = null;
        AddInSession.WhenShown(f => f is FrmExportSettings, f =>
        {
            TextBox module = AddInSession.All(f).OfType<TextBox>().Single(t => t.Name == "m_txtModuleName");
            module.Text = "1Part";
            AddInSession.WhenShown(AddInSession.IsMessageBox, box =>
            {
                refusal = AddInSession.MessageText(box);
                AddInSession.Click(box, "OK");
            }, () => AddInSession.Click(f, "OK"));
            moduleAfterRefusal = atts.ModuleName;

            module.Text = "CutPart";
            AddInSession.All(f).OfType<TextBox>().Single(t => t.Name == "m_txtRoutineName").Text = "Cut";
            AddInSession.All(f).OfType<ComboBox>().Single(c => c.Name == "m_cmbZone").SelectedItem = ExportConfig.CUSTOMIZED_ZONE_NAME;
            AddInSession.WhenShown(z => z is FrmNewZone, z =>
            {
                AddInSession.All(z).OfType<TextBox>().Single(t => t.Name == "m_textTCPpath").Text = "2.5";
                AddInSession.Click(z, "OK");
            }, () => AddInSession.Click(f, "Edit"));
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
        Assert.True(Directory.Exists(Path.Combine(home, "CutPart")));
        Assert.Equal(NodeStatus.Right, CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.Status);
    }

    /// <summary>
    /// The add-in's data live as long as the test process, and its robot settings come from the
    /// station of the first session; here they are taken from this session's station, as in a
    /// program started on it.
    /// </summary>
    private static AddInSession ActivateOnThisStation()
    {
        AddInSession session = AddInSession.Activate();
        CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Restore();
        return session;
    }
}
