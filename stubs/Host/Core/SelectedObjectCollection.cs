// Stand-in for the host program: the selected objects, each held once, in the order selected.
using System.Collections;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class SelectedObjectCollection : IEnumerable<object>
    {
        private readonly List<object> _objects = new List<object>();

        /// <summary>Raised after objects left the selection; by then they are no longer in it.</summary>
        public event SelectionEventHandler ObjectRemoved;

        /// <summary>Raised after an object joined the selection (host-internal: its own tool windows follow it).</summary>
        internal event SelectionEventHandler ObjectAdded;

        public int Count
        {
            get { return _objects.Count; }
        }

        /// <summary>Adds the object to the selection, then raises ObjectAdded; an object already selected stays once.</summary>
        public void Add(object obj)
        {
            if (!_objects.Contains(obj))
            {
                _objects.Add(obj);
                ObjectAdded?.Invoke(this, new SelectionEventArgs());
            }
        }

        /// <summary>Empties the selection, then raises ObjectRemoved if anything was selected.</summary>
        public void Clear()
        {
            if (_objects.Count == 0)
            {
                return;
            }
            _objects.Clear();
            ObjectRemoved?.Invoke(this, new SelectionEventArgs());
        }

        public IEnumerator<object> GetEnumerator()
        {
            // A copy, so a handler may change the selection while a caller walks it.
            return new List<object>(_objects).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
