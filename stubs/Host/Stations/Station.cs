// Stand-in for the host program: a robot station, the project the add-in works in. It holds the
// robot controllers, the graphic components (robots and parts), the collision sets, the
// temporary graphics, the user coordinate system and the attachments.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Station : Project
    {
        public Station()
        {
            Irc5Controllers = new ProjectObjectCollection<RsIrc5Controller>(this);
            GraphicComponents = new ProjectObjectCollection<GraphicComponent>(this);
            CollisionSets = new ProjectObjectCollection<CollisionSet>(this);
            TemporaryGraphics = new TemporaryGraphics();
            UCS = new Transform(this, null);
            Attachments = new AttachmentCollection();
        }

        /// <summary>The active project when it is a station, else null.</summary>
        public static Station ActiveStation
        {
            get { return ActiveProject as Station; }
        }

        /// <summary>Makes this station the open project.</summary>
        internal void Activate()
        {
            ActiveProject = this;
        }

        /// <summary>The task the user works in; programs and targets go there.</summary>
        public RsTask ActiveTask { get; set; }

        public ProjectObjectCollection<RsIrc5Controller> Irc5Controllers { get; }

        public ProjectObjectCollection<GraphicComponent> GraphicComponents { get; }

        public ProjectObjectCollection<CollisionSet> CollisionSets { get; }

        public TemporaryGraphics TemporaryGraphics { get; }

        /// <summary>The user coordinate system, in the world.</summary>
        public Transform UCS { get; }

        public AttachmentCollection Attachments { get; }

        protected override void Write(string fileName)
        {
            StationFile.Write(this, fileName);
        }
    }
}
