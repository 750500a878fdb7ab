// Stand-in for the host program: the host's own ribbon tab, commands and windows.
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    /// <summary>
    /// The "Home" tab with its "Freehand" group (Controls[0]: the reference frame combo box) and
    /// the add-in commands; the document window holding the 3D view; the "AddInBrowser" window in
    /// the browser pane and the "Output" window at the bottom.
    /// </summary>
    internal static class HostUI
    {
        /// <summary>The command that closes the add-ins (an add-in runs it when its station closes).</summary>
        public const string DeactivateAddInsId = "DeactivatePowerPac";
        public const string ActivateAddInsId = "ActivatePowerPac";

        public static void Build(AddInHost addIns)
        {
            RibbonTab home = new RibbonTab("Home", "Home");
            home.Groups.Add(CreateFreehandGroup());
            home.Groups.Add(CreateAddInGroup(addIns));
            UIEnvironment.RibbonTabs.Add(home);
            UIEnvironment.ActiveRibbonTab = home;

            UIEnvironment.Windows.Add(new DocumentWindow("View1", "View1", new GraphicControl()));

            ToolWindow browser = new ToolWindow("AddInBrowser", "Add-Ins", new AddInBrowserView(addIns));
            browser.Dock(DockStyle.Left, null);
            UIEnvironment.Windows.Add(browser);

            ToolWindow output = new ToolWindow("Output", "Output", new OutputView());
            output.Dock(DockStyle.Bottom, null);
            UIEnvironment.Windows.Add(output);
        }

        /// <summary>The reference frames of freehand moves: 0 world, 1 local, 2 UCS, 3 work object, 4 tool.</summary>
        private static RibbonGroup CreateFreehandGroup()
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
            return group;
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
