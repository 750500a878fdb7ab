// Stand-in for the host program: a ribbon popup with its own click button and a gallery of
// buttons.
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarGalleryPopup : CommandBarPopup
    {
        private CommandBarButton _clickButton;
        private Image _image;
        private Image _largeImage;

        public CommandBarGalleryPopup(string id, string caption)
            : base(id, caption)
        {
            GalleryControls = new CommandBarControlCollection();
        }

        /// <summary>The button run when the popup's face is clicked; null opens the gallery.</summary>
        public CommandBarButton ClickButton
        {
            get { return _clickButton; }
            set { _clickButton = value; Changed(); }
        }

        public CommandBarControlCollection GalleryControls { get; private set; }

        public GalleryTextPosition GalleryTextPosition { get; set; }

        public string HelpId { get; set; }

        public Image Image
        {
            get { return _image; }
            set { _image = value; Changed(); }
        }

        public Image LargeImage
        {
            get { return _largeImage; }
            set { _largeImage = value; Changed(); }
        }

        /// <summary>Whether the gallery list may open, by the Enabled mode.</summary>
        internal bool IsListEnabled
        {
            get
            {
                switch (Enabled)
                {
                    case CommandBarPopupEnableMode.ClickButtonOnly:
                        return false;
                    case CommandBarPopupEnableMode.OneControlMustBeEnabled:
                        foreach (CommandBarControl control in GalleryControls)
                        {
                            CommandBarButton button = control as CommandBarButton;
                            if (button != null && button.IsEnabled)
                            {
                                return true;
                            }
                        }
                        return false;
                    default:
                        return true;
                }
            }
        }
    }
}
