// Stand-in for the host program: a window of the main window (tool window or document window).
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public abstract class Window
    {
        private string _caption;
        private Control _control;

        protected Window(string id, string caption, Control control)
        {
            Id = id;
            _caption = caption;
            _control = control;
        }

        public string Id { get; private set; }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; OnLayoutChanged(); }
        }

        /// <summary>The control the window shows.</summary>
        public Control Control
        {
            get { return _control; }
            set { _control = value; OnLayoutChanged(); }
        }

        public string HelpId { get; set; }

        /// <summary>Raised when the main window must show this window anew.</summary>
        internal event EventHandler LayoutChanged;

        protected void OnLayoutChanged()
        {
            EventHandler handler = LayoutChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            UIEnvironment.OnWindowsChanged();
        }
    }
}
