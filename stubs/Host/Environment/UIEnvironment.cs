// Stand-in for the host program: the main window's ribbon and windows as the add-in sees them.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public static class UIEnvironment
    {
        private static readonly RibbonTabCollection _ribbonTabs = new RibbonTabCollection();
        private static readonly WindowCollection _windows = new WindowCollection();
        private static RibbonTab _activeRibbonTab;

        public static RibbonTabCollection RibbonTabs
        {
            get { return _ribbonTabs; }
        }

        public static WindowCollection Windows
        {
            get { return _windows; }
        }

        /// <summary>Setting another tab raises ActiveRibbonTabChanged.</summary>
        public static RibbonTab ActiveRibbonTab
        {
            get { return _activeRibbonTab; }
            set
            {
                if (value == _activeRibbonTab)
                {
                    return;
                }
                _activeRibbonTab = value;
                EventHandler handler = ActiveRibbonTabChanged;
                if (handler != null)
                {
                    handler(null, EventArgs.Empty);
                }
                OnCommandBarsChanged();
                OnWindowsChanged();
            }
        }

        public static event EventHandler ActiveRibbonTabChanged;

        /// <summary>Raised when a tab, group or command bar control changes, for the views that show them.</summary>
        internal static event EventHandler CommandBarsChanged;

        /// <summary>Raised when a window is added, removed, docked, shown or hidden.</summary>
        internal static event EventHandler WindowsChanged;

        internal static void OnCommandBarsChanged()
        {
            EventHandler handler = CommandBarsChanged;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }

        internal static void OnWindowsChanged()
        {
            EventHandler handler = WindowsChanged;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
        }
    }
}
