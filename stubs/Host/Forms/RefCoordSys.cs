// Stand-in for the host program: the reference frames one can choose and the one chosen.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class RefCoordSys
    {
        private readonly List<RefCoordSysItem> _items;
        private RefCoordSysItem _current;

        /// <summary>World, Local, UCS and Parent; World is chosen.</summary>
        public RefCoordSys()
        {
            _items = new List<RefCoordSysItem> { new WorldRefCoordSys(), new LocalRefCoordSys(), new UcsRefCoordSys(), new ParentRefCoordSys() };
            _current = _items[0];
        }

        public IList<RefCoordSysItem> Items
        {
            get { return _items.AsReadOnly(); }
        }

        /// <summary>The frame chosen; one of Items.</summary>
        public RefCoordSysItem Current
        {
            get { return _current; }
            set
            {
                if (!_items.Contains(value))
                {
                    throw new ArgumentException("Not one of the frames", "value");
                }
                if (value == _current)
                {
                    return;
                }
                _current = value;
                EventHandler handler = CurrentChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler CurrentChanged;
    }
}
