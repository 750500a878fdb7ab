// Stand-in for the host program: a tool bar that shows a command bar's controls.
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.MainWindow;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>A WinForms tool strip whose items follow CommandBar.Controls and their states.</summary>
    public class ToolBarControl : ToolStrip
    {
        private readonly ViewRefresher _refresher;

        public ToolBarControl()
        {
            CommandBar = new CommandBar();
            GripStyle = ToolStripGripStyle.Hidden;
            _refresher = new ViewRefresher(this, RebuildItems);
            UIEnvironment.CommandBarsChanged += _refresher.Request;
        }

        public CommandBar CommandBar { get; private set; }

        private void RebuildItems()
        {
            SuspendLayout();
            Items.Clear();
            Items.AddRange(CommandBarMenus.CreateItems(CommandBar.Controls, false));
            ResumeLayout();
        }

        protected override void Dispose(bool disposing)
        {
            UIEnvironment.CommandBarsChanged -= _refresher.Request;
            base.Dispose(disposing);
        }
    }
}
