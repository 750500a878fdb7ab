// Stand-in for the host program: the "ToolSetPosition" command opens the Set Position tool window
// (HelpId "ToolSetPosition"), or shows it again with the current selection.
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.Tools
{
    internal static class SetPositionTool
    {
        public const string Id = "ToolSetPosition";

        public static CommandBarButton CreateButton()
        {
            CommandBarButton button = new CommandBarButton(Id, "Set Position");
            button.HelpId = Id;
            button.HelpText = "Sets the position and orientation of the selected object.";
            button.ExecuteCommand += delegate { Open(); };
            return button;
        }

        public static ToolWindow Open()
        {
            ToolWindow window = Find();
            if (window == null)
            {
                SetPositionControl control = new SetPositionControl();
                window = new ToolWindow(Id, "Set Position", control);
                window.HelpId = Id;
                ToolWindow opened = window;
                control.CloseClicked += delegate { opened.Close(); };
                UIEnvironment.Windows.Add(window);
            }
            ((SetPositionControl)window.Control).ShowSelected();
            window.Visible = true;
            window.ActiveTab = true;
            return window;
        }

        private static ToolWindow Find()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is ToolWindow && window.HelpId == Id && window.Control is SetPositionControl)
                {
                    return (ToolWindow)window;
                }
            }
            return null;
        }
    }
}
