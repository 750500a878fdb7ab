// Stand-in for the host program: an ordered collection of station objects owned by one object.
// Adding makes the owner the item's Parent; removing clears it and reports the item as deleted.
// Either marks the station as changed.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class ProjectObjectCollection<T> : IEnumerable<T> where T : ProjectObject
    {
        private readonly List<T> _items = new List<T>();
        private readonly ProjectObject _owner;

        internal ProjectObjectCollection(ProjectObject owner)
        {
            _owner = owner;
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public T this[int index]
        {
            get { return _items[index]; }
        }

        public void Add(T item)
        {
            if (item == null)
            {
                throw new System.ArgumentNullException(nameof(item));
            }
            if (_items.Contains(item))
            {
                return;
            }
            _items.Add(item);
            item.Parent = _owner;
            item.MarkDirty();
        }

        public bool Remove(T item)
        {
            if (!_items.Remove(item))
            {
                return false;
            }
            item.MarkDirty();
            item.Parent = null;
            item.NotifyDeleted();
            return true;
        }

        /// <summary>Empties the collection without reporting deletions (a station being restored from its file).</summary>
        internal void Reset()
        {
            foreach (T item in _items)
            {
                item.Parent = null;
            }
            _items.Clear();
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
