// Stand-in for the host program: one message of the output pane.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class LogMessage
    {
        public LogMessage(string text, LogMessageSeverity severity)
            : this(text, string.Empty, severity)
        {
        }

        public LogMessage(string text, string category, LogMessageSeverity severity)
        {
            Text = text;
            Category = category;
            Severity = severity;
            Time = DateTime.Now;
        }

        public string Text { get; private set; }
        public string Category { get; private set; }
        public LogMessageSeverity Severity { get; private set; }
        public DateTime Time { get; private set; }
    }
}
