// Stand-in for the host program: places the windows of UIEnvironment.Windows in the main window.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    /// <summary>
    /// Four panes round the document area: Left (the browser pane), Top, Right and Bottom. A pane
    /// holds a stack of tab groups; a tool window docked relative to another one goes into that
    /// one's pane, above it (Top), below it (Bottom) or as a tab beside it (any other style).
    /// Document windows are tabs of the document area. Shown are the windows that are in
    /// UIEnvironment.Windows, Visible, and not hidden for the active ribbon tab. The layout is
    /// built anew after every change; the windows' controls are moved, never disposed.
    /// </summary>
    internal class DockLayout
    {
        private readonly Dictionary<DockStyle, Panel> _panes = new Dictionary<DockStyle, Panel>();
        private readonly Dictionary<DockStyle, Splitter> _splitters = new Dictionary<DockStyle, Splitter>();
        private readonly TabControl _documents = new TabControl();
        private readonly ViewRefresher _refresher;
        private bool _building;

        public DockLayout(Control host)
        {
            _documents.Dock = DockStyle.Fill;
            host.Controls.Add(_documents);
            // Added innermost first: WinForms docks the last added control outermost.
            AddPane(host, DockStyle.Top, 0, 160);
            AddPane(host, DockStyle.Right, 340, 0);
            AddPane(host, DockStyle.Bottom, 0, 170);
            AddPane(host, DockStyle.Left, 280, 0);
            _refresher = new ViewRefresher(host, Rebuild);
            UIEnvironment.WindowsChanged += _refresher.Request;
            host.Disposed += delegate { UIEnvironment.WindowsChanged -= _refresher.Request; };
            _documents.SelectedIndexChanged += delegate { MarkSelected(_documents); };
            Rebuild();
        }

        private void AddPane(Control host, DockStyle side, int width, int height)
        {
            Splitter splitter = new Splitter();
            splitter.Dock = side;
            Panel pane = new Panel();
            pane.Name = side + "Pane";
            pane.Dock = side;
            if (width > 0)
            {
                pane.Width = width;
            }
            if (height > 0)
            {
                pane.Height = height;
            }
            host.Controls.Add(splitter);
            host.Controls.Add(pane);
            _panes[side] = pane;
            _splitters[side] = splitter;
        }

        private void Rebuild()
        {
            _building = true;
            try
            {
                Dictionary<DockStyle, List<List<ToolWindow>>> layout = Arrange();
                foreach (KeyValuePair<DockStyle, Panel> pane in _panes)
                {
                    FillPane(pane.Value, pane.Key, layout[pane.Key]);
                    _splitters[pane.Key].Visible = pane.Value.Visible;
                }
                List<Window> documents = new List<Window>();
                foreach (Window window in UIEnvironment.Windows)
                {
                    if (window is DocumentWindow)
                    {
                        documents.Add(window);
                    }
                }
                FillTabs(_documents, documents);
            }
            finally
            {
                _building = false;
            }
        }

        private static bool IsShown(ToolWindow window)
        {
            string tabId = UIEnvironment.ActiveRibbonTab != null ? UIEnvironment.ActiveRibbonTab.Id : null;
            return window.Visible && window.IsVisibleOnTab(tabId) && UIEnvironment.Windows.Contains(window);
        }

        /// <summary>The tab groups of each pane, top (or left) first.</summary>
        private static Dictionary<DockStyle, List<List<ToolWindow>>> Arrange()
        {
            Dictionary<DockStyle, List<List<ToolWindow>>> layout = new Dictionary<DockStyle, List<List<ToolWindow>>>();
            foreach (DockStyle side in new[] { DockStyle.Left, DockStyle.Top, DockStyle.Right, DockStyle.Bottom })
            {
                layout[side] = new List<List<ToolWindow>>();
            }
            Dictionary<ToolWindow, DockStyle> placed = new Dictionary<ToolWindow, DockStyle>();
            foreach (Window window in UIEnvironment.Windows)
            {
                ToolWindow toolWindow = window as ToolWindow;
                if (toolWindow != null && IsShown(toolWindow))
                {
                    Place(toolWindow, layout, placed, new HashSet<ToolWindow>());
                }
            }
            return layout;
        }

        private static DockStyle Place(ToolWindow window, Dictionary<DockStyle, List<List<ToolWindow>>> layout,
            Dictionary<ToolWindow, DockStyle> placed, HashSet<ToolWindow> visiting)
        {
            DockStyle side;
            if (placed.TryGetValue(window, out side))
            {
                return side;
            }
            visiting.Add(window);
            ToolWindow reference = window.DockReference;
            if (reference != null && IsShown(reference) && !visiting.Contains(reference))
            {
                side = Place(reference, layout, placed, visiting);
                List<List<ToolWindow>> groups = layout[side];
                int index = groups.FindIndex(g => g.Contains(reference));
                if (window.DockStyle == DockStyle.Top)
                {
                    groups.Insert(index, new List<ToolWindow> { window });
                }
                else if (window.DockStyle == DockStyle.Bottom)
                {
                    groups.Insert(index + 1, new List<ToolWindow> { window });
                }
                else
                {
                    groups[index].Add(window);
                }
            }
            else
            {
                side = window.DockStyle;
                if (!layout.ContainsKey(side))
                {
                    side = DockStyle.Right;
                }
                List<List<ToolWindow>> groups = layout[side];
                // Windows docked to the same side without a reference share one tab group.
                if (groups.Count == 0)
                {
                    groups.Add(new List<ToolWindow>());
                }
                groups[groups.Count - 1].Add(window);
            }
            placed[window] = side;
            return side;
        }

        private void FillPane(Panel pane, DockStyle side, List<List<ToolWindow>> groups)
        {
            pane.SuspendLayout();
            ClearKeepingWindowControls(pane);
            DisposeChildren(pane);
            if (groups.Count > 0)
            {
                TableLayoutPanel table = new TableLayoutPanel();
                table.Dock = DockStyle.Fill;
                bool across = side == DockStyle.Top || side == DockStyle.Bottom;
                foreach (List<ToolWindow> group in groups)
                {
                    TabControl tabs = new TabControl();
                    tabs.Dock = DockStyle.Fill;
                    FillTabs(tabs, group.ConvertAll<Window>(w => w));
                    tabs.SelectedIndexChanged += delegate { MarkSelected(tabs); };
                    tabs.ContextMenuStrip = CreateCloseMenu(tabs);
                    if (across)
                    {
                        table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / groups.Count));
                        table.Controls.Add(tabs, table.ColumnStyles.Count - 1, 0);
                    }
                    else
                    {
                        table.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / groups.Count));
                        table.Controls.Add(tabs, 0, table.RowStyles.Count - 1);
                    }
                }
                pane.Controls.Add(table);
            }
            pane.Visible = groups.Count > 0;
            pane.ResumeLayout();
        }

        /// <summary>One page a window; the window made the active tab last is in front.</summary>
        private static void FillTabs(TabControl tabs, List<Window> windows)
        {
            ClearKeepingWindowControls(tabs);
            DisposeChildren(tabs);
            TabPage front = null;
            int frontActivation = -1;
            foreach (Window window in windows)
            {
                TabPage page = new TabPage(window.Caption);
                page.Name = window.Id;
                page.Tag = window;
                if (window.Control != null)
                {
                    window.Control.Dock = DockStyle.Fill;
                    page.Controls.Add(window.Control);
                }
                tabs.TabPages.Add(page);
                ToolWindow toolWindow = window as ToolWindow;
                int activation = toolWindow != null ? toolWindow.Activation : 0;
                if (activation > frontActivation)
                {
                    front = page;
                    frontActivation = activation;
                }
            }
            if (front != null)
            {
                tabs.SelectedTab = front;
            }
        }

        private ContextMenuStrip CreateCloseMenu(TabControl tabs)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            ToolStripMenuItem close = new ToolStripMenuItem("Close");
            close.Click += delegate
            {
                ToolWindow window = tabs.SelectedTab != null ? tabs.SelectedTab.Tag as ToolWindow : null;
                if (window != null)
                {
                    window.Close();
                }
            };
            menu.Items.Add(close);
            return menu;
        }

        private void MarkSelected(TabControl tabs)
        {
            if (_building || tabs.SelectedTab == null)
            {
                return;
            }
            ToolWindow window = tabs.SelectedTab.Tag as ToolWindow;
            if (window != null)
            {
                window.MarkActivated();
            }
        }

        /// <summary>
        /// Empties every tab page under parent and disposes what parent held: the windows' own
        /// controls are taken out of their pages first, so they live on.
        /// </summary>
        private static void ClearKeepingWindowControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is TabPage)
                {
                    child.Controls.Clear();
                }
                else
                {
                    ClearKeepingWindowControls(child);
                }
            }
        }

        private static void DisposeChildren(Control parent)
        {
            Control[] children = new Control[parent.Controls.Count];
            parent.Controls.CopyTo(children, 0);
            parent.Controls.Clear();
            foreach (Control child in children)
            {
                child.Dispose();
            }
        }
    }
}
