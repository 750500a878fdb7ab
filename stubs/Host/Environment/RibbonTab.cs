// Stand-in for the host program: a tab of the main window's ribbon.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonTab
    {
        public RibbonTab(string id, string caption)
        {
            Id = id;
            Caption = caption;
            Groups = new RibbonGroupCollection();
        }

        public string Id { get; private set; }

        public string Caption { get; private set; }

        public RibbonGroupCollection Groups { get; private set; }
    }
}
