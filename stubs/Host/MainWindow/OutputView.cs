// Stand-in for the host program: the output pane's list of every Logger message.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    internal class OutputView : ListView
    {
        public OutputView()
        {
            View = View.Details;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.Nonclickable;
            Columns.Add("Time", 70);
            Columns.Add("Severity", 80);
            Columns.Add("Category", 90);
            Columns.Add("Message", 700);
            foreach (LogMessage message in Logger.Messages)
            {
                AddMessage(message);
            }
            Logger.MessageAdded += Logger_MessageAdded;
        }

        protected override void Dispose(bool disposing)
        {
            Logger.MessageAdded -= Logger_MessageAdded;
            base.Dispose(disposing);
        }

        private void Logger_MessageAdded(LogMessage message)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<LogMessage>(AddMessage), message);
            }
            else
            {
                AddMessage(message);
            }
        }

        private void AddMessage(LogMessage message)
        {
            ListViewItem item = new ListViewItem(new[]
            {
                message.Time.ToString("HH:mm:ss"), message.Severity.ToString(), message.Category ?? string.Empty, message.Text ?? string.Empty
            });
            if (message.Severity == LogMessageSeverity.Error)
            {
                item.ForeColor = Color.DarkRed;
            }
            else if (message.Severity == LogMessageSeverity.Warning)
            {
                item.ForeColor = Color.DarkOrange;
            }
            Items.Add(item);
            item.EnsureVisible();
        }
    }
}
