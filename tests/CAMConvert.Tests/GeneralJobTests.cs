using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.CAMConvert.Options;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

/// <summary>
/// The general jobs: options, help, about, the program browser's actions, station save and
/// reload, deactivation.
/// </summary>
[Collection("Station")]
public class GeneralJobTests
{
    /// <summary>Opens the options, shows the given page, lets edit change it and presses OK.</summary>
    private static void OnOptionsPage(AddInSession session, int page, Action<Control> edit)
    {
        AddInSession.WhenShown(f => f is FrmOptions, form =>
        {
            ListView list = AddInSession.All(form).OfType<ListView>().Single();
            list.Items[page].Selected = true;
            edit(AddInSession.All(form).Single(c => c is IUCContentOption));
            AddInSession.Click(form, "OK");
        }, () => session.Run(MainClass.POP_OPTIONS_ID));
    }

    private static T Named<T>(Control parent, string name) where T : Control
    {
        return AddInSession.All(parent).OfType<T>().Single(c => c.Name == name);
    }

    [Fact]
    public void OptionsOkSavesEachPageIntoTheOptionsTheJobsRead()
    {
        AddInSession session = AddInSession.Activate();
        CCOptions before = UICAMConverterSettings.Instance.Options;
        UICAMConverterSettings.Instance.Options = new CCOptions();
        try
        {
            OnOptionsPage(session, 0, page =>
            {
                Named<CheckBox>(page, "_mergeCheck").Checked = true;
                Named<TextBox>(page, "_minTargetCountText").Text = "150";
            });
            int speedRows = 0;
            OnOptionsPage(session, 1, page => speedRows = AddInSession.All(page).OfType<DataGridView>().Single().Rows.Count);
            OnOptionsPage(session, 2, page => AddInSession.WhenShown(f => f is FrmSpeed, form =>
            {
                Named<TextBox>(form, "m_textTCP").Text = "123";
                AddInSession.Click(form, "OK");
            }, () => AddInSession.Click(page, ResManager.GetString("EXPORT_BUTTON_NEW"))));
            OnOptionsPage(session, 3, page => Named<RadioButton>(page, "_relativeRadio").Checked = true);
            OnOptionsPage(session, 4, page => Named<NumericUpDown>(page, "_heightNum").Value = 250);

            CCOptions options = UICAMConverterSettings.Instance.Options;
            Assert.Equal(options.SpeedList.Count, speedRows);
            Assert.True(options.MergeOperationEnabled);
            Assert.Equal(150, options.MinPoints);
            Speedinfo speed = Assert.Single(options.CustomSpeedList);
            Assert.Equal("vNC_UDSPEED0", speed.Name);
            Assert.Equal(123, speed.TCP);
            Assert.Equal(1, options.PositionMethod);
            Assert.Equal(250, options.ExAxisPreviewHeight);

            // The conversion gives a move of that speed the user's speed data.
            RobotInstructionNode move = new RobotInstructionNode(MoveType.Linear, null, 123);
            options.UpdateSpeed(new List<RobotInstructionNode> { move }, null);
            Assert.Same(speed, move.SpeedInfo);
        }
        finally
        {
            UICAMConverterSettings.Instance.Options = before;
        }
    }

    [Fact]
    public void HelpContentsOpensTheHelpFileBesideTheAddInInTheHelpViewer()
    {
        AddInSession session = AddInSession.Activate();
        string record = Path.Combine(session.RunDirectory, "opened.txt");
        string viewer = Path.Combine(session.RunDirectory, "viewer.sh");
        File.WriteAllText(viewer, "#!/bin/sh\nprintf '%s' \"$1\" > '" + record + "'\n");
        Process.Start("chmod", "+x " + viewer).WaitForExit();
        string old = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
        Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", viewer);
        try
        {
            session.Run(MainClass.BTN_GENERALHELP_CONTENTS_ID);
            for (int i = 0; i < 100 && !File.Exists(record); i++)
            {
                Thread.Sleep(50);
            }
        }
        finally
        {
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", old);
        }

        string help = Path.Combine(Path.GetDirectoryName(typeof(MainClass).Assembly.Location), "CAMConvertHelp.htm");
        Thread.Sleep(100);
        Assert.Equal(help, File.ReadAllText(record));
        Assert.Contains("<title>CAM Converter Help</title>", File.ReadAllText(help));
    }

    [Fact]
    public void AboutShowsTheVersionAndTheLicenceLineOfTheRefusingLicenceService()
    {
        AddInSession session = AddInSession.Activate();
        Dictionary<string, string> labels = null;
        AddInSession.WhenShown(f => f is FrmAbout, form =>
        {
            labels = AddInSession.All(form).OfType<Label>().ToDictionary(l => l.Name, l => l.Text);
            AddInSession.Click(form, "OK");
        }, () => session.Run(MainClass.BTN_GENERALHELP_ABOUT_ID));

        Version version = typeof(MainClass).Assembly.GetName().Version;
        Assert.Equal("Version " + version.Major + "." + version.Minor, labels["m_versionLabel"]);
        Assert.Equal("License valid until: " + DateTime.MinValue.ToShortDateString(), labels["m_licenseDate"]);
    }

    [Fact]
    public void TheHostsDeactivateCommandSavesReleasesTheLicenceHidesTheWindowsAndRemovesTheCutters()
    {
        AddInSession session = AddInSession.Activate();
        string library = CutterLib.Instance.FileName;
        CutterLib.Instance.FileName = Path.Combine(session.RunDirectory, CutterLib.LIBRARY_FILE_NAME);
        Cutter cutter = new Cutter("Mill D10", HostStation.MillingToolName, CutterType.FlatEnd, 10, 0, 50);
        CutterLib.Instance.Add(cutter);
        try
        {
            CutterLib.Instance.MountCutterGeometry(StationEntity.GetToolData(session.Station.ActiveTask, HostStation.MillingToolName));
            Assert.Contains(session.Station.GraphicComponents.Cast<GraphicComponent>(), c => c.Name == cutter.MountInfo.ToolGcName);

            AddInSession.WhenShown(AddInSession.IsMessageBox, f => AddInSession.Click(f, "Yes"), () => session.DeactivateThroughHost());

            Assert.Contains(session.Messages, m => m.Text == "Station saved to " + session.Station.FileName);
            Assert.True(File.Exists(session.Station.FileName));
            Assert.Contains(session.Messages, m => m.Text.StartsWith("LicenseRelease: Machining_PowerPac"));
            Assert.False(ToolWindowManager.SearchToolWindow(MainClass.THIS_ADDIN_ID).Visible);
            Assert.DoesNotContain(session.Station.GraphicComponents.Cast<GraphicComponent>(), c => c.Name == cutter.MountInfo.ToolGcName);
            Assert.Null(UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID]);
            Assert.DoesNotContain(session.Messages, m => m.Severity == LogMessageSeverity.Error);
        }
        finally
        {
            CutterLib.Instance.Remove(cutter);
            CutterLib.Instance.FileName = library;
            // OnDeactivate cleaned the robot configuration, and the next activation in this
            // process does not set it again: it is taken from the station once more.
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.Restore();
        }
    }

    [Fact]
    public void TheTemplatesNodeChoosesTheGCodeAndTheExportLibrary()
    {
        AddInSession session = AddInSession.Activate();
        UICAMConverterSettings settings = UICAMConverterSettings.Instance;
        string gcode = Path.Combine(settings.ImportTemplatePath, "Shop_GCode_Rules.xml");
        string export = Path.Combine(settings.ExportTemplatePath, "Shop_Export_Rules.xml");
        File.Copy(Path.Combine(settings.ImportTemplatePath, UICAMConverterSettings.DefaultGCodeTemplateFileName), gcode, true);
        File.Copy(Path.Combine(settings.ExportTemplatePath, "Default_Export_Rules_Library.xml"), export, true);
        string oldGCode = settings.GCodeTemplateFileName;
        string oldExport = UIItems.Instance.Generator._TemplateFileName;
        try
        {
            string[] gcodeNames = null;
            string[] exportNames = null;
            AddInSession.WhenShown(f => f is FrmRobotfiles, form =>
            {
                ComboBox gcodeList = Named<ComboBox>(form, "m_cmbCNClib");
                ComboBox exportList = Named<ComboBox>(form, "m_cmbTemplate");
                gcodeNames = gcodeList.Items.Cast<string>().OrderBy(n => n).ToArray();
                exportNames = exportList.Items.Cast<string>().OrderBy(n => n).ToArray();
                gcodeList.SelectedItem = "Shop_GCode_Rules.xml";
                exportList.SelectedItem = "Shop_Export_Rules.xml";
                AddInSession.Click(form, "OK");
            }, () => session.Menu(session.Nodes<TreeNodeRobotFiles>().Single(), "BtnFiles"));

            Assert.Equal(new[] { "ISO_GCode_Rules_Library.xml", "Shop_GCode_Rules.xml" }, gcodeNames);
            Assert.Equal(new[] { "Default_Export_Rules_Library.xml", "Shop_Export_Rules.xml" }, exportNames);
            Assert.Equal("Shop_GCode_Rules.xml", settings.GCodeTemplateFileName);
            Assert.Equal("Shop_Export_Rules.xml", UIItems.Instance.Generator._TemplateFileName);
        }
        finally
        {
            File.Delete(gcode);
            File.Delete(export);
            settings.GCodeTemplateFileName = oldGCode;
            UIItems.Instance.Generator._TemplateFileName = oldExport;
        }
    }
}
