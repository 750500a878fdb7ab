// Stand-in for the host program: the output log that the main window's output pane lists.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class Logger
    {
        private static readonly List<LogMessage> _messages = new List<LogMessage>();

        /// <summary>Raised for every message added, after it is stored.</summary>
        public static event Action<LogMessage> MessageAdded;

        /// <summary>Every message added since the start, oldest first.</summary>
        public static IList<LogMessage> Messages
        {
            get { return _messages.AsReadOnly(); }
        }

        public static void AddMessage(string text)
        {
            AddMessage(new LogMessage(text, LogMessageSeverity.Information));
        }

        public static void AddMessage(LogMessage message)
        {
            _messages.Add(message);
            Action<LogMessage> handler = MessageAdded;
            if (handler != null)
            {
                handler(message);
            }
        }
    }
}
