// Stand-in for the host program: a document window in the middle of the main window.
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class DocumentWindow : Window
    {
        public DocumentWindow(string id, string caption, Control control)
            : base(id, caption, control)
        {
        }
    }
}
