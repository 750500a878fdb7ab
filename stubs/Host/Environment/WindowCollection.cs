// Stand-in for the host program: the windows of the main window.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>Adding a window shows it in the main window; removing takes it out.</summary>
    public class WindowCollection : HostCollection<Window>
    {
        protected override void InsertItem(int index, Window item)
        {
            if (item == null || Contains(item))
            {
                return;
            }
            base.InsertItem(index, item);
            ToolWindow toolWindow = item as ToolWindow;
            if (toolWindow != null)
            {
                toolWindow.SetInEnvironment(true);
            }
        }

        protected override void RemoveItem(int index)
        {
            Window item = this[index];
            base.RemoveItem(index);
            ToolWindow toolWindow = item as ToolWindow;
            if (toolWindow != null)
            {
                toolWindow.SetInEnvironment(false);
            }
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }

        protected override void OnChanged()
        {
            base.OnChanged();
            UIEnvironment.OnWindowsChanged();
        }
    }
}
