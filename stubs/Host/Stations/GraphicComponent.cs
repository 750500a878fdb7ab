// Stand-in for the host program: an object of the station with a pose and a shape (a robot or a
// part). The shape is only known as axis-aligned boxes in the world, for collision tests.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public abstract class GraphicComponent : ProjectObject
    {
        protected GraphicComponent()
        {
            Transform = new Transform(this, null);
        }

        /// <summary>The component's pose; for a robot, its base frame.</summary>
        public Transform Transform { get; }

        /// <summary>The world boxes that hold the posed shape; none when the shape is unknown.</summary>
        internal abstract IEnumerable<Box> GetWorldBoxes();
    }
}
