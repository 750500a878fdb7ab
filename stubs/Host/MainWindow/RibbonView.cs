// Stand-in for the host program: the ribbon at the top of the main window.
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    /// <summary>
    /// Shows UIEnvironment.RibbonTabs as tab pages, each with its groups and their controls as
    /// clickable WinForms controls, built anew whenever a tab, group or control changes. Choosing a
    /// page makes its tab UIEnvironment.ActiveRibbonTab.
    /// </summary>
    internal class RibbonView : TabControl
    {
        private const int kImageSize = 32;
        private readonly ViewRefresher _refresher;
        private bool _building;

        public RibbonView()
        {
            Height = 132;
            _refresher = new ViewRefresher(this, Rebuild);
            UIEnvironment.CommandBarsChanged += _refresher.Request;
            Rebuild();
        }

        protected override void Dispose(bool disposing)
        {
            UIEnvironment.CommandBarsChanged -= _refresher.Request;
            base.Dispose(disposing);
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (!_building && SelectedTab != null)
            {
                UIEnvironment.ActiveRibbonTab = (RibbonTab)SelectedTab.Tag;
            }
        }

        private void Rebuild()
        {
            _building = true;
            SuspendLayout();
            try
            {
                TabPage[] oldPages = new TabPage[TabPages.Count];
                ((System.Collections.ICollection)TabPages).CopyTo(oldPages, 0);
                TabPages.Clear();
                foreach (TabPage page in oldPages)
                {
                    page.Dispose();
                }
                foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
                {
                    TabPage page = new TabPage(tab.Caption);
                    page.Name = tab.Id;
                    page.Tag = tab;
                    page.Controls.Add(CreateTabContent(tab));
                    TabPages.Add(page);
                    if (tab == UIEnvironment.ActiveRibbonTab)
                    {
                        SelectedTab = page;
                    }
                }
            }
            finally
            {
                ResumeLayout();
                _building = false;
            }
        }

        private static Control CreateTabContent(RibbonTab tab)
        {
            FlowLayoutPanel groups = new FlowLayoutPanel();
            groups.Dock = DockStyle.Fill;
            groups.WrapContents = false;
            foreach (RibbonGroup group in tab.Groups)
            {
                groups.Controls.Add(CreateGroup(group));
            }
            return groups;
        }

        private static Control CreateGroup(RibbonGroup group)
        {
            GroupBox box = new GroupBox();
            box.Name = group.Id;
            box.Text = group.Caption;
            box.AutoSize = true;
            box.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            FlowLayoutPanel controls = new FlowLayoutPanel();
            controls.Location = new Point(4, 16);
            controls.WrapContents = false;
            controls.AutoSize = true;
            controls.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            foreach (CommandBarControl control in group.Controls)
            {
                controls.Controls.Add(CreateControl(control));
            }
            box.Controls.Add(controls);
            return box;
        }

        private static Control CreateControl(CommandBarControl control)
        {
            CommandBarButton button = control as CommandBarButton;
            if (button != null)
            {
                return CreateButton(button);
            }
            CommandBarGalleryPopup gallery = control as CommandBarGalleryPopup;
            if (gallery != null)
            {
                return CreateGallery(gallery);
            }
            CommandBarPopup popup = control as CommandBarPopup;
            if (popup != null)
            {
                Button face = CreateFace(popup.Caption + " \u25BE", null);
                face.Name = popup.Id;
                face.Enabled = popup.Controls.Count > 0;
                face.Click += delegate { ShowMenuBelow(face, popup.Controls); };
                return face;
            }
            CommandBarComboBox comboBox = control as CommandBarComboBox;
            if (comboBox != null)
            {
                return CreateComboBox(comboBox);
            }
            Label label = new Label();
            label.AutoSize = !(control is CommandBarSeparator);
            if (control is CommandBarSeparator)
            {
                label.BorderStyle = BorderStyle.Fixed3D;
                label.Size = new Size(2, 64);
            }
            else
            {
                label.Text = control.Caption;
            }
            return label;
        }

        private static Button CreateButton(CommandBarButton button)
        {
            Button face = CreateFace(button.Caption, CommandBarMenus.RibbonImage(button.LargeImage, button.Image));
            face.Name = button.Id;
            face.Enabled = button.IsEnabled;
            if (button.IsChecked)
            {
                face.FlatStyle = FlatStyle.Flat;
                face.BackColor = SystemColors.GradientActiveCaption;
            }
            face.Click += delegate { CommandBarMenus.Run(button); };
            return face;
        }

        /// <summary>The face runs the click button (or opens the list without one); the arrow opens the list.</summary>
        private static Control CreateGallery(CommandBarGalleryPopup gallery)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.Name = gallery.Id;
            panel.AutoSize = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.WrapContents = false;
            panel.Margin = new Padding(0);
            Button face = CreateFace(gallery.Caption, CommandBarMenus.RibbonImage(gallery.LargeImage, gallery.Image));
            Button arrow = CreateFace("\u25BE", null);
            arrow.Width = 18;
            arrow.AutoSize = false;
            arrow.Height = face.Height;
            arrow.Margin = new Padding(0, 3, 3, 3);
            face.Margin = new Padding(3, 3, 0, 3);
            arrow.Enabled = gallery.IsListEnabled;
            if (gallery.ClickButton != null)
            {
                face.Enabled = gallery.ClickButton.IsEnabled;
                face.Click += delegate { CommandBarMenus.Run(gallery.ClickButton); };
            }
            else
            {
                face.Enabled = arrow.Enabled;
                face.Click += delegate { ShowMenuBelow(face, gallery.GalleryControls); };
            }
            arrow.Click += delegate { ShowMenuBelow(face, gallery.GalleryControls); };
            panel.Controls.Add(face);
            panel.Controls.Add(arrow);
            return panel;
        }

        private static Control CreateComboBox(CommandBarComboBox comboBox)
        {
            FlowLayoutPanel panel = new FlowLayoutPanel();
            panel.FlowDirection = FlowDirection.TopDown;
            panel.AutoSize = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.WrapContents = false;
            Label label = new Label();
            label.Text = comboBox.Caption;
            label.AutoSize = true;
            ComboBox box = new ComboBox();
            box.DropDownStyle = ComboBoxStyle.DropDownList;
            box.Width = comboBox.Width;
            foreach (CommandBarComboBoxItem item in comboBox.Items)
            {
                box.Items.Add(item.Text);
            }
            box.SelectedIndex = comboBox.SelectedIndex;
            box.SelectedIndexChanged += delegate { comboBox.SelectedIndex = box.SelectedIndex; };
            panel.Controls.Add(label);
            panel.Controls.Add(box);
            return panel;
        }

        private static Button CreateFace(string caption, Image image)
        {
            Button face = new Button();
            face.Text = caption;
            face.AutoSize = true;
            face.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            face.MinimumSize = new Size(0, 64);
            if (image != null)
            {
                face.Image = new Bitmap(image, kImageSize, kImageSize);
                face.TextImageRelation = TextImageRelation.ImageAboveText;
            }
            return face;
        }

        private static void ShowMenuBelow(Control anchor, CommandBarControlCollection controls)
        {
            ContextMenuStrip menu = CommandBarMenus.CreateContextMenu(controls);
            menu.Show(anchor, new Point(0, anchor.Height));
        }
    }
}
