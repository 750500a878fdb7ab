// Stand-in for the host program: a collision set: the objects of its first group are tested
// against those of its second group.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class CollisionSet : ProjectObject
    {
        public CollisionSet()
        {
            FirstGroup = new CollisionObjectCollection();
            SecondGroup = new CollisionObjectCollection();
        }

        public CollisionObjectCollection FirstGroup { get; }

        public CollisionObjectCollection SecondGroup { get; }

        /// <summary>The station the set was added to, or null.</summary>
        public Project ContainingProject
        {
            get { return ContainingProjectOf; }
        }
    }
}
