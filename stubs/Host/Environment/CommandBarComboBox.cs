// Stand-in for the host program: a combo box on a ribbon group or tool bar.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarComboBox : CommandBarControl
    {
        private int _selectedIndex = -1;
        private int _width = 100;

        public CommandBarComboBox(string caption)
            : base(caption)
        {
            Items = new HostCollection<CommandBarComboBoxItem>();
        }

        public HostCollection<CommandBarComboBoxItem> Items { get; private set; }

        public int Width
        {
            get { return _width; }
            set { _width = value; Changed(); }
        }

        /// <summary>-1 when nothing is chosen. A change raises SelectionChanged.</summary>
        public int SelectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                if (value < -1 || value >= Items.Count)
                {
                    throw new ArgumentOutOfRangeException("value");
                }
                if (value == _selectedIndex)
                {
                    return;
                }
                _selectedIndex = value;
                Changed();
                EventHandler handler = SelectionChanged;
                if (handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler SelectionChanged;
    }
}
