using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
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
            UIItems.Instance.Generator._TemplateFileName = "Default_Export_Rules_Library.xml";
            File.Delete(second);
            File.Delete(refused);
        }
    }
}
