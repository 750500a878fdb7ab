// Stand-in for the host program: the host's own ribbon tab, commands and windows.
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    /// <summary>
    /// The "Home" tab with its "Freehand" group (Controls[0]: the reference frame combo box, then
    /// the freehand move buttons), the add-in commands, the "WorkEnvelope" command and the station
    /// commands (FileSave, FileImportGeometry, ToolSetPosition); the document
    /// window holding the 3D view; the "AddInBrowser" window in the browser pane and the "Output"
    /// window at the bottom.
    /// </summary>
    internal static class HostUI
    {
        /// <summary>The command that closes the add-ins (an add-in runs it when its station closes).</summary>
        public const string DeactivateAddInsId = "DeactivatePowerPac";
        public const string ActivateAddInsId = "ActivatePowerPac";
        public const string WorkEnvelopeId = "WorkEnvelope";

        /// <summary>The add-ins the add-in commands of the UI open and close.</summary>
        public static AddInHost AddIns { get; private set; }

        /// <summary>Builds the host's UI once; later calls (tests may make several) leave it as it is.</summary>
        public static void Build(AddInHost addIns)
        {
            if (UIEnvironment.RibbonTabs["Home"] != null)
            {
                return;
            }
            AddIns = addIns;
            GraphicControl view = new GraphicControl();
            RibbonTab home = new RibbonTab("Home", "Home");
            home.Groups.Add(CreateFreehandGroup(view.Picker));
            home.Groups.Add(CreateToolsGroup());
            home.Groups.Add(Tools.StationCommands.CreateGroup());
            home.Groups.Add(CreateAddInGroup(addIns));
            UIEnvironment.RibbonTabs.Add(home);
            UIEnvironment.ActiveRibbonTab = home;

            UIEnvironment.Windows.Add(new DocumentWindow("View1", "View1", view));

            ToolWindow browser = new ToolWindow("AddInBrowser", "Add-Ins", new AddInBrowserView(addIns));
            browser.Dock(DockStyle.Left, null);
            UIEnvironment.Windows.Add(browser);

            ToolWindow output = new ToolWindow("Output", "Output", new OutputView());
            output.Dock(DockStyle.Bottom, null);
            UIEnvironment.Windows.Add(output);
        }

        /// <summary>The reference frames of freehand moves: 0 world, 1 local, 2 UCS, 3 work object, 4 tool.</summary>
        private static RibbonGroup CreateFreehandGroup(GraphicPicker picker)
        {
            RibbonGroup group = new RibbonGroup("Freehand", "Freehand");
            CommandBarComboBox reference = new CommandBarComboBox("Reference");
            reference.Width = 120;
            foreach (string frame in new[] { "World", "Local", "UCS", "Work Object", "Tool" })
            {
                reference.Items.Add(new CommandBarComboBoxItem(frame));
            }
            reference.SelectedIndex = 0;
            group.Controls.Add(reference);
            group.Controls.Add(CreateFreehandButton(picker, "FreehandMove", "Move", FreehandMode.XYZ));
            group.Controls.Add(CreateFreehandButton(picker, "FreehandMoveZ", "Move Z", FreehandMode.Z));
            return group;
        }

        /// <summary>Switches the view's freehand mode to mode, or off when it is on; checked while it is on.</summary>
        private static CommandBarButton CreateFreehandButton(GraphicPicker picker, string id, string caption, FreehandMode mode)
        {
            CommandBarButton button = new CommandBarButton(id, caption);
            button.ExecuteCommand += delegate
            {
                picker.FreehandMode = picker.FreehandMode == mode ? FreehandMode.None : mode;
            };
            picker.FreehandModeChanged += delegate { button.DefaultChecked = picker.FreehandMode == mode; };
            return button;
        }

        private static RibbonGroup CreateToolsGroup()
        {
            RibbonGroup group = new RibbonGroup("Tools", "Tools");
            CommandBarButton workEnvelope = new CommandBarButton(WorkEnvelopeId, "Work Envelope");
            workEnvelope.ExecuteCommand += delegate { ShowWorkEnvelope(); };
            group.Controls.Add(workEnvelope);
            return group;
        }

        /// <summary>Reports, for each selected mechanism, that its work envelope is shown.</summary>
        private static void ShowWorkEnvelope()
        {
            int shown = 0;
            foreach (object selected in Selection.SelectedObjects)
            {
                Mechanism mechanism = selected as Mechanism;
                if (mechanism != null)
                {
                    Logger.AddMessage(new LogMessage("Work envelope shown for mechanism " + mechanism.Name, "Work Envelope", LogMessageSeverity.Information));
                    shown++;
                }
            }
            if (shown == 0)
            {
                Logger.AddMessage(new LogMessage("Select a mechanism to show its work envelope", "Work Envelope", LogMessageSeverity.Warning));
            }
        }

        private static RibbonGroup CreateAddInGroup(AddInHost addIns)
        {
            RibbonGroup group = new RibbonGroup("AddIns", "Add-Ins");
            CommandBarButton activate = new CommandBarButton(ActivateAddInsId, "Activate Add-Ins");
            activate.ExecuteCommand += delegate { addIns.ActivateAll(); };
            CommandBarButton deactivate = new CommandBarButton(DeactivateAddInsId, "Deactivate Add-Ins");
            deactivate.ExecuteCommand += delegate { addIns.DeactivateAll(); };
            group.Controls.Add(activate);
            group.Controls.Add(deactivate);
            return group;
        }
    }
}
