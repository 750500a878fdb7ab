using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Tools;
using Xunit;

/// <summary>
/// Input and steps that job tests share: a small G-code program in reach of the station's robot,
/// its import through the ribbon's import wizard, and the conversion through the ribbon's convert.
/// </summary>
internal static class JobFixtures
{
    /// <summary>
    /// The tool-path targets WriteGCode's file gives, in the wobj0 frame (mm), in order: a rapid
    /// approach, a plunge, a line, the arc's via and end point (a CCW quarter circle about
    /// (1100,100)), a line and a rapid retract. The tool points down along every one.
    /// </summary>
    public static readonly double[][] GCodePoints =
    {
        new double[] { 1000, 0, 400 },
        new double[] { 1000, 0, 300 },
        new double[] { 1100, 0, 300 },
        new double[] { 1100 + 100 * Math.Sqrt(0.5), 100 - 100 * Math.Sqrt(0.5), 300 },
        new double[] { 1200, 100, 300 },
        new double[] { 1200, -100, 300 },
        new double[] { 1200, -100, 400 },
    };

    /// <summary>Writes part.nc (ISO G-code, mm) into dir and returns its path.</summary>
    public static string WriteGCode(string dir)
    {
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "part.nc");
        File.WriteAllLines(file, new[]
        {
            "%", "O2000 (POCKET)", "N10 G21 G90 G17", "N20 T1 M06", "N30 G00 X1000 Y0 Z400 M03 S8000",
            "N40 G01 Z300 F600", "N50 X1100", "N60 G03 X1200 Y100 I0 J100", "N70 G01 Y-100", "N80 G00 Z400", "N90 M30", "%"
        });
        return file;
    }

    /// <summary>Writes part.cls (APT/CL data, mm) with the same path as WriteGCode's file.</summary>
    public static string WriteApt(string dir)
    {
        Directory.CreateDirectory(dir);
        string file = Path.Combine(dir, "part.cls");
        File.WriteAllLines(file, new[]
        {
            "TOOL PATH/POCKET,TOOL,MILL10", "LOADTL/1", "RAPID", "GOTO/1000.0,0.0,400.0,0.0,0.0,1.0",
            "FEDRAT/MMPM,600.0", "GOTO/1000.0,0.0,300.0", "GOTO/1100.0,0.0,300.0",
            "CIRCLE/1100.0,100.0,300.0,0.0,0.0,1.0,100.0", "GOTO/1200.0,100.0,300.0", "GOTO/1200.0,-100.0,300.0",
            "RAPID", "GOTO/1200.0,-100.0,400.0", "END-OF-PATH"
        });
        return file;
    }

    /// <summary>
    /// Writes fixture.stl (one triangle, mm) into the session's folder and runs the action with the
    /// host's Import Geometry answered by that file, as a user would choose it. Returns its path.
    /// </summary>
    public static string ChoosingGeometry(AddInSession session, Action action)
    {
        string stl = Path.Combine(session.RunDirectory, "fixture.stl");
        File.WriteAllText(stl, "solid f\nfacet normal 0 0 1\nouter loop\nvertex 0 0 0\nvertex 100 0 0\nvertex 0 50 20\nendloop\nendfacet\nendsolid f\n");
        Func<string> ask = StationCommands.AskGeometryFile;
        StationCommands.AskGeometryFile = () => stl;
        try
        {
            action();
        }
        finally
        {
            StationCommands.AskGeometryFile = ask;
        }
        return stl;
    }

    /// <summary>Imports a G-code file as a user does: see ImportFile.</summary>
    public static void ImportGCode(AddInSession session, string file)
    {
        ImportFile(session, file);
    }

    /// <summary>
    /// Runs the ribbon's Import CNC code (BtnCncCode) and drives its wizard as a user does: the
    /// file dialog the wizard opens is given the file (its extension decides G-code or APT), Next
    /// goes on page by page, and OK on the check page adds the program. A message box on the way
    /// is closed and fails the import.
    /// </summary>
    public static void ImportFile(AddInSession session, string file)
    {
        List<string> messages = new List<string>();
        bool chosen = false;
        AddInSession.WhenShown(
            f => IsFileDialog(f) || AddInSession.IsMessageBox(f) || (f is FrmImportCNC && chosen && ChosenFile(f) == Path.GetFileName(file)),
            f =>
            {
                if (IsFileDialog(f))
                {
                    ChooseFile(f, file);
                    chosen = true;
                }
                else if (AddInSession.IsMessageBox(f))
                {
                    messages.Add(AddInSession.MessageText(f));
                    AddInSession.Click(f, "OK");
                }
                else
                {
                    // Next on the import page, Next on the machine page where it shows, then OK.
                    Button next = AddInSession.All(f).OfType<Button>().First(b => b.Name == "m_btnNext");
                    Later(f, () =>
                    {
                        for (int step = 0; step < 3 && f.Visible; step++)
                        {
                            next.PerformClick();
                        }
                    });
                }
            },
            () => session.Run(MainClass.BTN_CNCCODE_ID));
        Assert.True(messages.Count == 0, "the import showed: " + string.Join(" | ", messages));
    }

    /// <summary>
    /// A session on a new station with the add-in's data as at the program's start: the add-in's
    /// data is made new while the session's station is active (earlier sessions' programs, tool
    /// mappings and station objects are gone), and the import page has no file chosen yet.
    /// </summary>
    public static AddInSession Start()
    {
        AddInSession session = AddInSession.Activate();
        CAMConvertMainDatas.Instance = (CAMConvertMainDatas)Activator.CreateInstance(typeof(CAMConvertMainDatas), true);
        CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();
        UICAMConverterSettings.Instance.FilePathName = string.Empty;
        session.Browser.UpdateTree();
        return session;
    }

    /// <summary>
    /// Runs the ribbon's Tool setup (BtnConvertToolSetup) and maps every CNC tool of the imported
    /// programs to the task's tool data of that name (by default the milling tool), then confirms.
    /// </summary>
    public static void SetUpTool(AddInSession session, string toolData = HostStation.MillingToolName)
    {
        CommandBarButton.FromID(MainClass.BTN_TOOLSETUP_ID).Execute();
        ToolWindow window = ToolWindowManager.SearchToolWindow(MainClass.BTN_TOOLSETUP_ID);
        DataGridView grid = AddInSession.All(window.Control).OfType<DataGridView>().Single();
        foreach (DataGridViewRow row in grid.Rows)
        {
            row.Cells[1].Value = toolData;
        }
        AddInSession.Click(window.Control, ResManager.GetString("TOOLSETUP_CONFIRM"));
    }

    /// <summary>
    /// Runs the ribbon's Convert (BtnConvert) with the settings ready (see SetUpTool): the
    /// conversion runs behind its progress dialog, and the convert form's result list is read and
    /// the form closed. Returns the result list's rows (name, total, out of reach, joint error,
    /// solved, dynamic error). A message box on the way is closed and fails the convert.
    /// </summary>
    public static string[][] Convert(AddInSession session)
    {
        return Convert(() => session.Run(MainClass.BTN_CONVERT_ID));
    }

    /// <summary>As Convert(session), for a convert started by the given action.</summary>
    public static string[][] Convert(Action start)
    {
        List<string> messages = new List<string>();
        string[][] rows = null;
        AddInSession.WhenShown(
            f => AddInSession.IsMessageBox(f) || f is FrmConvertOptimize,
            f =>
            {
                if (AddInSession.IsMessageBox(f))
                {
                    messages.Add(AddInSession.MessageText(f));
                    AddInSession.Click(f, "OK");
                    return;
                }
                ListView list = AddInSession.All(f).OfType<ListView>().Single();
                rows = list.Items.Cast<ListViewItem>().Select(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(c => c.Text).ToArray()).ToArray();
                Later(f, f.Close);
            },
            start);
        Assert.True(messages.Count == 0, "the convert showed: " + string.Join(" | ", messages));
        Assert.True(rows != null, "the convert form did not show");
        return rows;
    }

    /// <summary>
    /// Runs the action once the answer that calls this has returned: the timer that answers
    /// dialogs does not tick while an answer runs, so a message box the action opens is answered
    /// only when the action runs outside it.
    /// </summary>
    public static void Later(Control control, Action action)
    {
        control.BeginInvoke(action);
    }

    /// <summary>The framework's open-file dialog, as it shows.</summary>
    public static bool IsFileDialog(Form form)
    {
        return form.GetType().FullName == "System.Windows.Forms.CommonDialog+DialogForm";
    }

    /// <summary>Types the full path into a file dialog's file name box and clicks Open.</summary>
    public static void ChooseFile(Form fileDialog, string file)
    {
        ComboBox name = AddInSession.All(fileDialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown);
        name.Text = file;
        AddInSession.Click(fileDialog, "Open");
    }

    private static string ChosenFile(Form importForm)
    {
        return AddInSession.All(importForm).OfType<TextBox>().First(t => t.Name == "m_txtImportedFile").Text;
    }
}
