// Stand-in for the host program: a command button of the ribbon, a popup or a tool bar.
using System.Collections.Generic;
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>
    /// Every new button registers its id, so FromID finds it; a later button with the same id takes
    /// the id over. Execute raises ExecuteCommand with the id. IsEnabled and IsChecked follow
    /// DefaultEnabled and DefaultChecked.
    /// </summary>
    public class CommandBarButton : CommandBarControl
    {
        private static readonly Dictionary<string, CommandBarButton> _buttons = new Dictionary<string, CommandBarButton>();

        private Image _image;
        private Image _largeImage;
        private bool _defaultEnabled = true;
        private bool _defaultChecked;

        public CommandBarButton(string id)
            : this(id, id)
        {
        }

        public CommandBarButton(string id, string caption)
            : base(caption)
        {
            Id = id;
            _buttons[id] = this;
        }

        /// <summary>The button last made with this id, or null.</summary>
        public static CommandBarButton FromID(string id)
        {
            CommandBarButton button;
            return _buttons.TryGetValue(id, out button) ? button : null;
        }

        public event ExecuteCommandEventHandler ExecuteCommand;

        public string Id { get; private set; }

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

        public bool DefaultEnabled
        {
            get { return _defaultEnabled; }
            set { _defaultEnabled = value; Changed(); }
        }

        public bool DefaultChecked
        {
            get { return _defaultChecked; }
            set { _defaultChecked = value; Changed(); }
        }

        public bool IsEnabled
        {
            get { return _defaultEnabled; }
        }

        public bool IsChecked
        {
            get { return _defaultChecked; }
        }

        /// <summary>Runs the command: raises ExecuteCommand with this button's id.</summary>
        public void Execute()
        {
            ExecuteCommandEventHandler handler = ExecuteCommand;
            if (handler != null)
            {
                handler(this, new ExecuteCommandEventArgs(Id));
            }
        }
    }
}
