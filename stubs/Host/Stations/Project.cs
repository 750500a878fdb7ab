// Stand-in for the host program: the open document. Saving raises Saving, writes the project to
// its file and raises Saved; closing raises Closed.
using System;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class SavingProjectEventArgs : EventArgs
    {
        public SavingProjectEventArgs(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }
    }

    public delegate void SavingProjectEventHandler(object sender, SavingProjectEventArgs e);

    public abstract class Project : ProjectObject
    {
        /// <summary>The open project, or null when none is open.</summary>
        public static Project ActiveProject { get; internal set; }

        public event SavingProjectEventHandler Saving;

        public event EventHandler Saved;

        public event EventHandler Closed;

        /// <summary>True when the project has changes not yet saved.</summary>
        public bool IsDirty { get; set; }

        /// <summary>The file the project was opened from or last saved to; null for a new one.</summary>
        public string FileName { get; internal set; }

        /// <summary>Raises Saving, writes the project to fileName, then raises Saved.</summary>
        internal void Save(string fileName)
        {
            Saving?.Invoke(this, new SavingProjectEventArgs(fileName));
            Write(fileName);
            FileName = fileName;
            IsDirty = false;
            Saved?.Invoke(this, EventArgs.Empty);
        }

        protected abstract void Write(string fileName);

        /// <summary>Closes the project: it is no longer the active one and Closed is raised.</summary>
        internal void Close()
        {
            if (ActiveProject == this)
            {
                ActiveProject = null;
            }
            Closed?.Invoke(this, EventArgs.Empty);
        }
    }
}
