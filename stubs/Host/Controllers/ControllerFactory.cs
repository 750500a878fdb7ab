// Stand-in for the host program: makes controller connections from what a scan found.
namespace DRAVEVIO.Robotics.Controllers
{
    public static class ControllerFactory
    {
        /// <summary>A connection to the controller; null when it no longer runs.</summary>
        public static Controller CreateFrom(Discovery.ControllerInfo info)
        {
            VirtualControllerSystem system = VirtualControllerSystem.Find(info.BaseDirectory.FullName);
            return system == null ? null : new Controller(system);
        }
    }
}
