// Stand-in for the host program: the row of buttons at the foot of a host tool window.
using System.Windows.Forms;

namespace DRAVEVIOInternal.ToolWindow
{
    internal class ToolControlHostButtonRow : FlowLayoutPanel
    {
        public ToolControlHostButtonRow(params Button[] buttons)
        {
            FlowDirection = FlowDirection.RightToLeft;
            Dock = DockStyle.Bottom;
            Height = 32;
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                Controls.Add(buttons[i]);
            }
        }
    }
}
