/*
 * The shown points of one path, in order, under the path's title.
 */
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// A path of shown points
    /// </summary>
    public class PathNode
    {
        public string Title = string.Empty;
        public List<EditPoint> Points = new List<EditPoint>();
    }
}
