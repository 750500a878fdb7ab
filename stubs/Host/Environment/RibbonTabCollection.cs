// Stand-in for the host program: the tabs of the ribbon, left to right.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonTabCollection : HostCollection<RibbonTab>
    {
        /// <summary>The tab with this id, or null when there is none.</summary>
        public RibbonTab this[string id]
        {
            get
            {
                foreach (RibbonTab tab in this)
                {
                    if (tab.Id == id)
                    {
                        return tab;
                    }
                }
                return null;
            }
        }
    }
}
