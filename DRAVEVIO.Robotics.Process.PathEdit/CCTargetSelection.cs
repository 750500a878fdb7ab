/*
 * Holds the selected targets in order and calls the ObjectAdded and ObjectRemoved delegates as
 * targets come and go; the selection class uses these calls to keep its frames in step. Add does
 * not check for duplicates, and Remove calls back even when the target was not in the list.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    public class CCTargetSelection : IEnumerable<RobotTarget>
    {
        private List<RobotTarget> _targets;

        public Action<object, RobotTarget> ObjectAdded;
        public Action<object, RobotTarget> ObjectRemoved;

        public CCTargetSelection()
        {
            _targets = new List<RobotTarget>();
        }

        /// <summary>
        /// Exposes the internal list itself, so changes made through it skip both callbacks.
        /// </summary>
        public List<RobotTarget> List
        {
            get
            {
                return _targets;
            }
        }

        public void Add(RobotTarget t)
        {
            _targets.Add(t);
            if (ObjectAdded != null)
            {
                ObjectAdded(this, t);
            }
        }

        public void Remove(RobotTarget t)
        {
            _targets.Remove(t);
            if (ObjectRemoved != null)
            {
                ObjectRemoved(this, t);
            }
        }

        public void Clear()
        {
            if (ObjectRemoved != null)
            {
                // The callbacks run for every target while the list still holds them; the list is
                // emptied only afterwards.
                foreach (RobotTarget t in _targets)
                {
                    ObjectRemoved(this, t);
                }
            }

            _targets.Clear();
        }

        public int Count
        {
            get
            {
                return _targets.Count;
            }
        }

        #region IEnumerable<DRAVEVIO.Robotics.Process.Machining.RobotTarget> Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<RobotTarget> GetEnumerator()
        {
            return _targets.GetEnumerator();
        }
        #endregion
    }
}
