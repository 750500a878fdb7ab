// Stand-in for the host program: lets a view show its model anew once after a burst of changes.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    internal class ViewRefresher
    {
        private readonly Control _view;
        private readonly Action _refresh;
        private bool _pending;

        public ViewRefresher(Control view, Action refresh)
        {
            _view = view;
            _refresh = refresh;
        }

        /// <summary>
        /// Refreshes at once while the view has no window handle yet, else once on the UI thread
        /// after the changes now under way.
        /// </summary>
        public void Request(object sender, EventArgs e)
        {
            if (_view.IsDisposed)
            {
                return;
            }
            if (!_view.IsHandleCreated)
            {
                _refresh();
                return;
            }
            if (_pending)
            {
                return;
            }
            _pending = true;
            _view.BeginInvoke(new MethodInvoker(delegate
            {
                _pending = false;
                if (!_view.IsDisposed)
                {
                    _refresh();
                }
            }));
        }
    }
}
