/*
 * Keeps the add-in's tool windows in the host's UIEnvironment.Windows, one per id. Add makes a
 * window for a control, docks it and puts it in the environment, or shows the window that
 * already has the id. A control that implements IToolWindowCtrl hears BeforeShowToolWindow just
 * before its window shows and AfterHideToolWindow just after it stops showing, whether it was
 * hidden, closed or removed, here or by the host. Hide, Remove and HideAll act on the windows by
 * id or directly.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Adds, finds, shows, hides and removes the add-in's tool windows
    /// </summary>
    public static class ToolWindowManager
    {
        /// <summary>
        /// Windows made here, with the id of the add-in that asked for each.
        /// </summary>
        private static readonly Dictionary<ToolWindow, string> _addinOfWindow = new Dictionary<ToolWindow, string>();

        /// <summary>
        /// Shows the window with this id, or makes one for control, docks it at dock and puts it
        /// in the environment. Returns the window shown.
        /// </summary>
        public static ToolWindow Add(string id, string caption, Control control, DockStyle dock, string addinId)
        {
            ToolWindow window = SearchToolWindow(id);
            if (window != null)
            {
                window.Visible = true;
                window.ActiveTab = true;
                return window;
            }
            window = new ToolWindow(id, caption, control);
            window.Dock(dock, null);
            window.Showing += Window_Showing;
            window.Hidden += Window_Hidden;
            _addinOfWindow[window] = addinId;
            UIEnvironment.Windows.Add(window);
            window.ActiveTab = true;
            return window;
        }

        /// <summary>
        /// The tool window with this id in the environment, or null.
        /// </summary>
        public static ToolWindow SearchToolWindow(string id)
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                ToolWindow toolWindow = window as ToolWindow;
                if (toolWindow != null && toolWindow.Id == id)
                {
                    return toolWindow;
                }
            }
            return null;
        }

        public static void Hide(string id)
        {
            ToolWindow window = SearchToolWindow(id);
            if (window != null)
            {
                window.Visible = false;
            }
        }

        /// <summary>
        /// Hides every window this add-in made that is still in the environment.
        /// </summary>
        public static void HideAll()
        {
            foreach (ToolWindow window in new List<ToolWindow>(_addinOfWindow.Keys))
            {
                if (UIEnvironment.Windows.Contains(window))
                {
                    window.Visible = false;
                }
            }
        }

        public static void Remove(string id)
        {
            ToolWindow window = SearchToolWindow(id);
            if (window != null)
            {
                Remove(window);
            }
        }

        /// <summary>
        /// Takes the window out of the environment; a control still showing in it hears
        /// AfterHideToolWindow.
        /// </summary>
        public static void Remove(ToolWindow window)
        {
            if (window == null)
            {
                return;
            }
            UIEnvironment.Windows.Remove(window);
            window.Showing -= Window_Showing;
            window.Hidden -= Window_Hidden;
            _addinOfWindow.Remove(window);
        }

        private static void Window_Showing(object sender, EventArgs e)
        {
            ToolWindow window = (ToolWindow)sender;
            IToolWindowCtrl ctrl = window.Control as IToolWindowCtrl;
            if (ctrl != null)
            {
                ctrl.BeforeShowToolWindow(window);
            }
        }

        private static void Window_Hidden(object sender, EventArgs e)
        {
            ToolWindow window = (ToolWindow)sender;
            IToolWindowCtrl ctrl = window.Control as IToolWindowCtrl;
            if (ctrl != null)
            {
                ctrl.AfterHideToolWindow(window);
            }
        }
    }
}
