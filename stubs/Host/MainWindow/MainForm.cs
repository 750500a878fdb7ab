// Stand-in for the host program: its main window.
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    /// <summary>
    /// The ribbon at the top; below it the browser pane (left), the document area with the 3D view,
    /// the tool window panes (right, bottom) and the output pane. Showing the window opens the
    /// add-ins; closing it closes them, and stays open when one refuses.
    /// </summary>
    internal class MainForm : Form
    {
        private readonly AddInHost _addIns;

        public MainForm(AddInHost addIns)
        {
            _addIns = addIns;
            Text = "Robot Station (host stand-in)";
            Size = new Size(1280, 800);
            StartPosition = FormStartPosition.Manual;
            Location = new Point(0, 0);
            Panel content = new Panel();
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            RibbonView ribbon = new RibbonView();
            ribbon.Dock = DockStyle.Top;
            Controls.Add(ribbon);
            new DockLayout(content);
        }

        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            _addIns.ActivateAll();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!_addIns.DeactivateAll())
            {
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }
}
