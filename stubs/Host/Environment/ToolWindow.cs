// Stand-in for the host program: a tool window docked at a side of the main window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// A tool window shows while it is in UIEnvironment.Windows and Visible, except while a ribbon
    /// tab is active for which SetTabVisibility hid it. It raises Showing just before it comes to
    /// show and Hidden just after it stops showing (Visible set false, Close, or removed from
    /// UIEnvironment.Windows). Close hides it and takes it out of UIEnvironment.Windows.
    /// </summary>
    public class ToolWindow : Window
    {
        private static int _lastActivation;

        private readonly Dictionary<string, bool> _tabVisibility = new Dictionary<string, bool>();
        private bool _visible = true;
        private bool _inEnvironment;
        private bool _activeTab;

        public ToolWindow(string id, string caption, Control control)
            : base(id, caption, control)
        {
            DockStyle = DockStyle.Right;
        }

        /// <summary>Raised just before the window comes to show.</summary>
        public event EventHandler Showing;

        /// <summary>Raised just after the window stopped showing.</summary>
        public event EventHandler Hidden;

        /// <summary>
        /// Where the window is docked: with DockReference null, the side of the main window
        /// (Left is the browser pane; Top, Right and Bottom the other panes, Fill the right pane);
        /// else the side of DockReference within its pane (Fill: a tab beside it).
        /// </summary>
        public DockStyle DockStyle { get; private set; }

        public ToolWindow DockReference { get; private set; }

        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (value == _visible)
                {
                    return;
                }
                if (value && _inEnvironment)
                {
                    RaiseShowing();
                }
                _visible = value;
                OnLayoutChanged();
                if (!value && _inEnvironment)
                {
                    RaiseHidden();
                }
            }
        }

        /// <summary>Setting true brings the window to the front of the tabs it shares a place with.</summary>
        public bool ActiveTab
        {
            get { return _activeTab; }
            set
            {
                _activeTab = value;
                if (value)
                {
                    Activation = ++_lastActivation;
                }
                OnLayoutChanged();
            }
        }

        /// <summary>Order in which windows were made the active tab; the latest shows in front.</summary>
        internal int Activation { get; private set; }

        /// <summary>Brings the window to the front when the user chose its tab.</summary>
        internal void MarkActivated()
        {
            Activation = ++_lastActivation;
        }

        /// <summary>Docks the window at a side of the main window (referenceWindow null) or of referenceWindow.</summary>
        public void Dock(DockStyle style, ToolWindow referenceWindow)
        {
            DockStyle = style;
            DockReference = referenceWindow == this ? null : referenceWindow;
            OnLayoutChanged();
        }

        /// <summary>Hides (false) or shows again (true) the window while the ribbon tab tabId is active.</summary>
        public void SetTabVisibility(string tabId, bool visible)
        {
            _tabVisibility[tabId] = visible;
            OnLayoutChanged();
        }

        /// <summary>Whether the window shows while the ribbon tab tabId is active.</summary>
        internal bool IsVisibleOnTab(string tabId)
        {
            bool visible;
            return tabId == null || !_tabVisibility.TryGetValue(tabId, out visible) || visible;
        }

        /// <summary>Hides the window and takes it out of UIEnvironment.Windows.</summary>
        public void Close()
        {
            Visible = false;
            UIEnvironment.Windows.Remove(this);
        }

        /// <summary>Called by UIEnvironment.Windows when the window enters or leaves it.</summary>
        internal void SetInEnvironment(bool inEnvironment)
        {
            if (inEnvironment == _inEnvironment)
            {
                return;
            }
            if (inEnvironment && _visible)
            {
                RaiseShowing();
            }
            _inEnvironment = inEnvironment;
            if (!inEnvironment && _visible)
            {
                RaiseHidden();
            }
        }

        private void RaiseShowing()
        {
            EventHandler handler = Showing;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void RaiseHidden()
        {
            EventHandler handler = Hidden;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
