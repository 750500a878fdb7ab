// Stand-in for the host program: a popup menu of command bar controls.
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio.MainWindow;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarPopup : CommandBarControl
    {
        private CommandBarPopupEnableMode _enabled;

        public CommandBarPopup(string id, string caption)
            : base(caption)
        {
            Id = id;
            Controls = new CommandBarControlCollection();
        }

        public string Id { get; private set; }

        public CommandBarControlCollection Controls { get; private set; }

        public CommandBarPopupEnableMode Enabled
        {
            get { return _enabled; }
            set { _enabled = value; Changed(); }
        }

        /// <summary>Opens the popup as a context menu at the screen point (x, y).</summary>
        public void Show(int x, int y)
        {
            CommandBarMenus.CreateContextMenu(Controls).Show(new Point(x, y));
        }
    }
}
