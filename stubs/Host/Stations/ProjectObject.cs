// Stand-in for the host program: the base of every object in a station, with the change
// notification the host raises when an object is edited or deleted.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum ProjectObjectChangeType
    {
        Modified,
        Deleted
    }

    public class ProjectObjectChangedEventArgs : System.EventArgs
    {
        public ProjectObjectChangedEventArgs(ProjectObject changedObject, ProjectObjectChangeType changeType)
        {
            ChangedObject = changedObject;
            ChangeType = changeType;
        }

        public ProjectObject ChangedObject { get; }

        public ProjectObjectChangeType ChangeType { get; }
    }

    public delegate void ProjectObjectChangedEventHandler(object sender, ProjectObjectChangedEventArgs e);

    public abstract class ProjectObject
    {
        private string _name;

        /// <summary>Raised for every object of every station when it is modified or deleted.</summary>
        public static event ProjectObjectChangedEventHandler ProjectObjectChanged;

        public string Name
        {
            get { return _name; }
            set
            {
                if (_name == value)
                {
                    return;
                }
                _name = value;
                NotifyModified();
            }
        }

        /// <summary>The object that holds this one; null until it is added, and again after removal.</summary>
        public ProjectObject Parent { get; internal set; }

        /// <summary>
        /// Named string values kept with the object and written with the station when it is saved.
        /// </summary>
        public Dictionary<string, string> Attributes { get; } = new Dictionary<string, string>();

        /// <summary>The station (or other project) this object belongs to, found through its parents.</summary>
        internal Project ContainingProjectOf
        {
            get
            {
                ProjectObject o = this;
                while (o != null && !(o is Project))
                {
                    o = o.Parent;
                }
                return (Project)o;
            }
        }

        /// <summary>
        /// Raises Modified once the object is part of a station, and marks the station as changed;
        /// loose objects stay quiet.
        /// </summary>
        internal void NotifyModified()
        {
            if (Parent != null || this is Project)
            {
                MarkDirty();
                ProjectObjectChanged?.Invoke(this, new ProjectObjectChangedEventArgs(this, ProjectObjectChangeType.Modified));
            }
        }

        /// <summary>Marks the project the object belongs to as having unsaved changes.</summary>
        internal void MarkDirty()
        {
            Project project = ContainingProjectOf;
            if (project != null)
            {
                project.IsDirty = true;
            }
        }

        /// <summary>Raised by a collection after it has removed the object and cleared its Parent.</summary>
        internal void NotifyDeleted()
        {
            ProjectObjectChanged?.Invoke(this, new ProjectObjectChangedEventArgs(this, ProjectObjectChangeType.Deleted));
        }

        public override string ToString()
        {
            return Name ?? GetType().Name;
        }
    }
}
