// Stand-in for the host program: the base of everything a ribbon group, popup or tool bar holds.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public abstract class CommandBarControl
    {
        private string _caption;
        private string _helpText;

        protected CommandBarControl(string caption)
        {
            _caption = caption;
        }

        public string Caption
        {
            get { return _caption; }
            set { _caption = value; Changed(); }
        }

        public string HelpText
        {
            get { return _helpText; }
            set { _helpText = value; Changed(); }
        }

        /// <summary>Tells the window that shows this control to show it anew.</summary>
        protected void Changed()
        {
            UIEnvironment.OnCommandBarsChanged();
        }
    }
}
