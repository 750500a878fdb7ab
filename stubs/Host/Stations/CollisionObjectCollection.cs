// Stand-in for the host program: one group of a collision set. It only refers to the objects; they
// stay where they are in the station.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class CollisionObjectCollection : IEnumerable<GraphicComponent>
    {
        private readonly List<GraphicComponent> _objects = new List<GraphicComponent>();

        internal CollisionObjectCollection()
        {
        }

        public int Count
        {
            get { return _objects.Count; }
        }

        public GraphicComponent this[int index]
        {
            get { return _objects[index]; }
        }

        public void Add(GraphicComponent component)
        {
            if (!_objects.Contains(component))
            {
                _objects.Add(component);
            }
        }

        public bool Remove(GraphicComponent component)
        {
            return _objects.Remove(component);
        }

        public IEnumerator<GraphicComponent> GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
