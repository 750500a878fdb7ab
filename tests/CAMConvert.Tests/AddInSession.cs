using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.MainWindow;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using Xunit;

// The host and the add-in keep one active station and one UI: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests' way in behind the licence: the host's station and UI are built by the host's own
/// code, MainClass is created and loaded as the host does it, its OnActivate is refused by the
/// licence service, and then the steps OnActivate runs after the licence check are run in order.
/// </summary>
internal sealed class AddInSession
{
    private static readonly BindingFlags Private = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic;

    public MainClass AddIn { get; private set; }
    public Station Station { get; private set; }
    public string RunDirectory { get; private set; }

    /// <summary>The number of log messages there were before this session began.</summary>
    public int FirstMessage { get; private set; }

    public static AddInSession Activate()
    {
        return Activate(null);
    }

    /// <summary>
    /// As Activate, on the station the host opens from stationFile (a restart on a saved
    /// station); null builds a new station.
    /// </summary>
    public static AddInSession Activate(string stationFile)
    {
        AddInSession session = new AddInSession();
        session.FirstMessage = Logger.Messages.Count;
        session.RunDirectory = Path.Combine(Path.GetTempPath(), "CAMConvertTests", Guid.NewGuid().ToString("N"));
        session.Station = stationFile == null ? HostStation.Build(session.RunDirectory) : HostStation.Open(stationFile, session.RunDirectory);
        HostUI.Build(new AddInHost());
        Watch();
        // A tab left by an earlier session goes, as the host takes an add-in's tab away when it
        // deactivates.
        RibbonTab oldTab = UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID];
        if (oldTab != null)
        {
            UIEnvironment.RibbonTabs.Remove(oldTab);
        }

        MainClass addIn = new MainClass();
        session.AddIn = addIn;
        addIn.OnLoad();
        string reason;
        Assert.True(addIn.CanActivate(out reason), reason);
        Assert.False(addIn.OnActivate());

        // OnActivate from the licence check on, step by step.
        typeof(MainClass).GetField("_stationClosed", Private).SetValue(null, false);
        Project project = Project.ActiveProject;
        project.Saving += (SavingProjectEventHandler)Delegate.CreateDelegate(typeof(SavingProjectEventHandler), addIn, Method("OnProjectSaving"));
        project.Saved += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), addIn, Method("OnProjectSaved"));
        ProjectObject.ProjectObjectChanged += (ProjectObjectChangedEventHandler)Delegate.CreateDelegate(typeof(ProjectObjectChangedEventHandler), addIn, Method("ProjectObject_ProjectObjectChanged"));
        Station station = (Station)project;
        station.Closed += (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), Method("stn_Closed"));
        station.IsDirty = true;
        CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();
        session.Call("createRibbon");
        session.Call("createPostTree");
        CutterLib.Instance.Load();
        object serializer = typeof(MainClass).GetField("_stationSerializer", Private).GetValue(addIn);
        serializer.GetType().GetMethod("OnLoad").Invoke(serializer, null);
        session.Browser.UpdateTree();
        UIEnvironment.ActiveRibbonTabChanged += CAMConvertMainDatas.Instance.RobotGroupRoot.UIEnvironment_ActiveRibbonTabChanged;
        CCSelection.ActiveSelection.OnActivate();
        return session;
    }

    public ProgBrowser Browser
    {
        get { return (ProgBrowser)typeof(MainClass).GetField("_progbrowser", Private).GetValue(null); }
    }

    /// <summary>The browser's nodes of type T, top down.</summary>
    public IEnumerable<T> Nodes<T>() where T : TreeNodeCAM
    {
        TreeView tree = All(Browser).OfType<TreeView>().Single();
        return Flatten(tree.Nodes).OfType<T>();
    }

    private static IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
    {
        foreach (TreeNode node in nodes)
        {
            yield return node;
            foreach (TreeNode child in Flatten(node.Nodes))
            {
                yield return child;
            }
        }
    }

    /// <summary>
    /// Selects the node as a click on it does. The tree is given its window first, as the shown
    /// browser has one, since a tree without it raises no selection events.
    /// </summary>
    public void Select(TreeNode node)
    {
        if (!node.TreeView.IsHandleCreated)
        {
            IntPtr handle = node.TreeView.Handle;
        }
        Browser.SelectNode(node);
    }

    /// <summary>
    /// A right-click on the node and a click on the menu button with the given id: the node is
    /// selected first, as the browser selects the node under the mouse.
    /// </summary>
    public void Menu(TreeNodeCAM node, string id)
    {
        Select(node);
        CommandBarPopup popup = (CommandBarPopup)typeof(TreeNodeCAM).GetField("_popup", Private).GetValue(node);
        popup.Controls.OfType<CommandBarButton>().Single(b => b.Id == id).Execute();
    }

    /// <summary>Runs a ribbon job as its button does: btn_ExecuteCommand with the job's id.</summary>
    public void Run(string id)
    {
        Call("btn_ExecuteCommand", this, new ExecuteCommandEventArgs(id));
    }

    /// <summary>
    /// Runs the host's deactivate command with this add-in counted among the host's active
    /// add-ins, holding its ribbon tab, as the host counts an add-in whose activation passed;
    /// afterwards the host holds it no more.
    /// </summary>
    public void DeactivateThroughHost()
    {
        AddInHost host = HostUI.AddIns;
        FieldInfo addIns = typeof(AddInHost).GetField("_addIns", Private);
        FieldInfo active = typeof(AddInHost).GetField("_active", Private);
        ((List<HostedAddInBase>)addIns.GetValue(host)).Add(AddIn);
        ((Dictionary<HostedAddInBase, List<RibbonTab>>)active.GetValue(host))[AddIn] = new List<RibbonTab> { UIEnvironment.RibbonTabs[MainClass.THIS_ADDIN_ID] };
        try
        {
            CommandBarButton.FromID(HostUI.DeactivateAddInsId).Execute();
        }
        finally
        {
            ((List<HostedAddInBase>)addIns.GetValue(host)).Remove(AddIn);
            ((Dictionary<HostedAddInBase, List<RibbonTab>>)active.GetValue(host)).Remove(AddIn);
        }
    }

    /// <summary>Messages logged since this session began.</summary>
    public IEnumerable<LogMessage> Messages
    {
        get { return Logger.Messages.Skip(FirstMessage); }
    }

    /// <summary>
    /// While the next action runs, every form that the match accepts, once it shows, is handed to
    /// the answer, as a user would fill and close a modal dialog.
    /// </summary>
    public static void WhenShown(Func<Form, bool> match, Action<Form> answer, Action action)
    {
        HashSet<Form> answered = new HashSet<Form>();
        Exception failure = null;
        Timer timer = new Timer { Interval = 50 };
        timer.Tick += delegate
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.Visible && !answered.Contains(form) && match(form))
                {
                    answered.Add(form);
                    try
                    {
                        answer(form);
                    }
                    catch (Exception e)
                    {
                        // Thrown in the dialog's message loop it would wait for a user: the
                        // dialog goes and the test fails with it.
                        failure = e;
                        form.Close();
                    }
                }
            }
        };
        timer.Start();
        try
        {
            action();
        }
        finally
        {
            timer.Stop();
            timer.Dispose();
        }
        if (failure != null)
        {
            throw new InvalidOperationException("The answer to a dialog failed", failure);
        }
    }

    private static Timer _watchdog;
    private static readonly Dictionary<Form, DateTime> _dialogsSeen = new Dictionary<Form, DateTime>();

    /// <summary>
    /// A modal dialog that no test answers would hold the whole run: one left open for three
    /// minutes is closed, and the test that opened it fails on what it expected instead.
    /// </summary>
    private static void Watch()
    {
        if (_watchdog != null)
        {
            _watchdog.Stop();
            _watchdog.Dispose();
        }
        _watchdog = new Timer { Interval = 1000 };
        _watchdog.Tick += delegate
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                DateTime seen;
                if (!_dialogsSeen.TryGetValue(form, out seen))
                {
                    _dialogsSeen[form] = DateTime.Now;
                }
                else if (DateTime.Now - seen > TimeSpan.FromMinutes(3))
                {
                    Console.Error.WriteLine("Closed a dialog no test answered: " + form.GetType().Name + " \"" + form.Text + "\"");
                    _dialogsSeen.Remove(form);
                    form.Close();
                }
            }
        };
        _watchdog.Start();
    }

    /// <summary>Clicks the button with the given text (mnemonic ampersands ignored) on a form.</summary>
    public static void Click(Control form, string text)
    {
        Button button = All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == text);
        button.PerformClick();
    }

    /// <summary>A message box, as the framework shows it.</summary>
    public static bool IsMessageBox(Form form)
    {
        return form.GetType().Name.Contains("MessageBox");
    }

    /// <summary>The text a message box shows.</summary>
    public static string MessageText(Form box)
    {
        return (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
    }

    public static IEnumerable<Control> All(Control parent)
    {
        foreach (Control child in parent.Controls)
        {
            yield return child;
            foreach (Control grandChild in All(child))
            {
                yield return grandChild;
            }
        }
    }

    private object Call(string name, params object[] args)
    {
        return Method(name).Invoke(AddIn, args);
    }

    private static MethodInfo Method(string name)
    {
        return typeof(MainClass).GetMethod(name, Private | BindingFlags.Public);
    }
}
