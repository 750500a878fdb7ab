// Stand-in for the host program: the groups of a ribbon tab.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class RibbonGroupCollection : HostCollection<RibbonGroup>
    {
        /// <summary>The group with this id, or null when the tab has none.</summary>
        public RibbonGroup this[string id]
        {
            get
            {
                foreach (RibbonGroup group in this)
                {
                    if (group.Id == id)
                    {
                        return group;
                    }
                }
                return null;
            }
        }
    }
}
