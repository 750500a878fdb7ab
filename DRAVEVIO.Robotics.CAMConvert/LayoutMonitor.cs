/*
 * Sets up the station layout tool window: the CAD import panel (UCImportCAD), in which parts are
 * imported and placed by offset or by dragging. A layout window already open for the command is
 * shown again instead of opening a second one.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class LayoutMonitor
    {
        /// <summary>
        /// The tool window is keyed by the command's id and captioned with its caption; owner is
        /// the add-in id that owns the window.
        /// </summary>
        public void UpdateControls(CommandBarButton cmd, DockStyle dock, string owner)
        {
            ToolWindow window = ToolWindowManager.SearchToolWindow(cmd.Id);
            if (window != null)
            {
                window.Visible = true;
                return;
            }
            ToolWindowManager.Add(cmd.Id, cmd.Caption, new UCImportCAD(), dock, owner);
        }
    }
}
