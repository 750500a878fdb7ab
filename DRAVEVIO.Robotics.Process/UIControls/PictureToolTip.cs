/*
 * A small borderless window that shows a caption over a picture, placed by the caller, for a
 * tooltip that needs an image. It takes no focus and does not show in the task bar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Tooltip window with a picture
    /// </summary>
    public class PictureToolTip : Form
    {
        private const int kMargin = 4;
        private readonly Label _caption;
        private readonly PictureBox _picture;

        public PictureToolTip()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;
            TopMost = true;
            BackColor = SystemColors.Info;
            Padding = new Padding(kMargin);

            _caption = new Label();
            _caption.AutoSize = true;
            _caption.Location = new Point(kMargin, kMargin);
            _caption.ForeColor = SystemColors.InfoText;

            _picture = new PictureBox();
            _picture.SizeMode = PictureBoxSizeMode.AutoSize;

            Controls.Add(_caption);
            Controls.Add(_picture);
            LayoutContent();
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// The caption shown above the picture.
        /// </summary>
        public override string Text
        {
            get { return _caption != null ? _caption.Text : base.Text; }
            set
            {
                base.Text = value;
                if (_caption != null)
                {
                    _caption.Text = value;
                    LayoutContent();
                }
            }
        }

        public Image Image
        {
            get { return _picture.Image; }
            set
            {
                _picture.Image = value;
                LayoutContent();
            }
        }

        /// <summary>
        /// Puts the picture under the caption and fits the window around both.
        /// </summary>
        private void LayoutContent()
        {
            int top = string.IsNullOrEmpty(_caption.Text) ? kMargin : _caption.Bottom + kMargin;
            _picture.Location = new Point(kMargin, top);
            Size imageSize = _picture.Image != null ? _picture.Image.Size : Size.Empty;
            int width = System.Math.Max(_caption.PreferredWidth, imageSize.Width) + 2 * kMargin;
            int height = top + imageSize.Height + kMargin;
            ClientSize = new Size(width, height);
        }
    }
}
