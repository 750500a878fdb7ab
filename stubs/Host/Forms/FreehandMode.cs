// Stand-in for the host program: how a drag in the 3D view moves the selected objects.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public enum FreehandMode
    {
        /// <summary>A drag selects; nothing moves.</summary>
        None,
        /// <summary>An up or down drag moves the selected objects along the world z axis.</summary>
        Z,
        /// <summary>A drag moves the selected objects in the view's plane (world x and y).</summary>
        XYZ
    }
}
