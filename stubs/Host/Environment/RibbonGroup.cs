// Stand-in for the host program: a group of controls on a ribbon tab.
using System.Drawing;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    /// <summary>A group may stand on several tabs at once.</summary>
    public class RibbonGroup
    {
        private Image _image;

        public RibbonGroup(string id, string caption)
        {
            Id = id;
            Caption = caption;
            Controls = new CommandBarControlCollection();
        }

        public string Id { get; private set; }

        public string Caption { get; private set; }

        public Image Image
        {
            get { return _image; }
            set { _image = value; UIEnvironment.OnCommandBarsChanged(); }
        }

        public CommandBarControlCollection Controls { get; private set; }
    }
}
