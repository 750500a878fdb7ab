// Stand-in for the host program: turns command bar controls into WinForms menu and tool strip items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    internal static class CommandBarMenus
    {
        public static ContextMenuStrip CreateContextMenu(IEnumerable<CommandBarControl> controls)
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            menu.Items.AddRange(CreateItems(controls, true));
            // The menu is made for one showing and goes once it has closed.
            menu.Closed += (sender, e) => menu.BeginInvoke(new MethodInvoker(menu.Dispose));
            return menu;
        }

        /// <summary>
        /// One item a control: buttons run their command when clicked, popups open their controls,
        /// combo boxes choose their item.
        /// </summary>
        public static ToolStripItem[] CreateItems(IEnumerable<CommandBarControl> controls, bool inMenu)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            foreach (CommandBarControl control in controls)
            {
                if (control != null)
                {
                    items.AddRange(CreateItem(control, inMenu));
                }
            }
            return items.ToArray();
        }

        private static IEnumerable<ToolStripItem> CreateItem(CommandBarControl control, bool inMenu)
        {
            CommandBarButton button = control as CommandBarButton;
            if (button != null)
            {
                return new ToolStripItem[] { CreateButtonItem(button, inMenu) };
            }
            CommandBarGalleryPopup gallery = control as CommandBarGalleryPopup;
            if (gallery != null)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(gallery.Caption, gallery.Image);
                item.DropDownItems.AddRange(CreateItems(gallery.GalleryControls, true));
                item.Enabled = gallery.IsListEnabled;
                return new ToolStripItem[] { item };
            }
            CommandBarPopup popup = control as CommandBarPopup;
            if (popup != null)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(popup.Caption);
                item.DropDownItems.AddRange(CreateItems(popup.Controls, true));
                item.ToolTipText = popup.HelpText;
                return new ToolStripItem[] { item };
            }
            CommandBarComboBox comboBox = control as CommandBarComboBox;
            if (comboBox != null)
            {
                return CreateComboBoxItems(comboBox);
            }
            if (control is CommandBarSeparator)
            {
                return new ToolStripItem[] { new ToolStripSeparator() };
            }
            ToolStripLabel label = new ToolStripLabel(control.Caption);
            label.ToolTipText = control.HelpText;
            return new ToolStripItem[] { label };
        }

        private static ToolStripItem CreateButtonItem(CommandBarButton button, bool inMenu)
        {
            ToolStripItem item;
            if (inMenu)
            {
                ToolStripMenuItem menuItem = new ToolStripMenuItem(button.Caption, button.Image);
                menuItem.Checked = button.IsChecked;
                item = menuItem;
            }
            else
            {
                ToolStripButton stripButton = new ToolStripButton(button.Caption, button.Image);
                stripButton.Checked = button.IsChecked;
                stripButton.DisplayStyle = button.Image != null ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.Text;
                item = stripButton;
            }
            item.Name = button.Id;
            item.Enabled = button.IsEnabled;
            item.ToolTipText = string.IsNullOrEmpty(button.HelpText) ? button.Caption : button.HelpText;
            item.Click += delegate { Run(button); };
            return item;
        }

        private static ToolStripItem[] CreateComboBoxItems(CommandBarComboBox comboBox)
        {
            ToolStripLabel label = new ToolStripLabel(comboBox.Caption);
            ToolStripComboBox box = new ToolStripComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.AutoSize = false;
            box.Width = comboBox.Width;
            box.ToolTipText = comboBox.HelpText;
            foreach (CommandBarComboBoxItem entry in comboBox.Items)
            {
                box.Items.Add(entry.Text);
            }
            box.SelectedIndex = comboBox.SelectedIndex;
            box.SelectedIndexChanged += delegate { comboBox.SelectedIndex = box.SelectedIndex; };
            return new ToolStripItem[] { label, box };
        }

        /// <summary>Runs a button clicked in the window; an error of the command is reported in the output pane.</summary>
        public static void Run(CommandBarButton button)
        {
            try
            {
                button.Execute();
            }
            catch (Exception e)
            {
                Logger.AddMessage(new LogMessage(button.Id + ": " + e.GetType().Name + ": " + e.Message, "Commands", LogMessageSeverity.Error));
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>The image a ribbon shows for a control: the large one when there is one.</summary>
        public static Image RibbonImage(Image large, Image small)
        {
            return large ?? small;
        }
    }
}
