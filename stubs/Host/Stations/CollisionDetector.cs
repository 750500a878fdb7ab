// Stand-in for the host program: collision detection between station objects. The test is
// plain: two objects collide when an axis-aligned world box of one overlaps (or comes within the
// margin of) a box of the other; a robot has one box a posed link, a part the box of its posed
// geometry.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public enum CollisionType
    {
        None,
        Collision
    }

    public static class CollisionDetector
    {
        private static readonly Dictionary<CollisionSet, List<KeyValuePair<GraphicComponent, GraphicComponent>>> Results =
            new Dictionary<CollisionSet, List<KeyValuePair<GraphicComponent, GraphicComponent>>>();

        /// <summary>When true, the host checks the collision sets as objects move.</summary>
        public static bool AutoCheck { get; set; }

        /// <summary>Collision when any box of the first object lies within margin (m) of a box of the second.</summary>
        public static CollisionType CheckCollision(GraphicComponent first, GraphicComponent second, double margin)
        {
            List<Box> secondBoxes = new List<Box>(second.GetWorldBoxes());
            foreach (Box a in first.GetWorldBoxes())
            {
                foreach (Box b in secondBoxes)
                {
                    if (a.Overlaps(b, margin))
                    {
                        return CollisionType.Collision;
                    }
                }
            }
            return CollisionType.None;
        }

        /// <summary>Tests every pair across the set's two groups and keeps the colliding pairs.</summary>
        internal static IList<KeyValuePair<GraphicComponent, GraphicComponent>> CheckCollisionSet(CollisionSet set)
        {
            List<KeyValuePair<GraphicComponent, GraphicComponent>> pairs = new List<KeyValuePair<GraphicComponent, GraphicComponent>>();
            foreach (GraphicComponent a in set.FirstGroup)
            {
                foreach (GraphicComponent b in set.SecondGroup)
                {
                    if (CheckCollision(a, b, 0) == CollisionType.Collision)
                    {
                        pairs.Add(new KeyValuePair<GraphicComponent, GraphicComponent>(a, b));
                    }
                }
            }
            Results[set] = pairs;
            return pairs.AsReadOnly();
        }

        /// <summary>With AutoCheck on, checks every collision set of the station the object is in.</summary>
        internal static void AutoCheckAfterMove(ProjectObject moved)
        {
            Station station = moved.ContainingProjectOf as Station;
            if (!AutoCheck || station == null)
            {
                return;
            }
            foreach (CollisionSet set in station.CollisionSets)
            {
                CheckCollisionSet(set);
            }
        }

        /// <summary>The colliding pairs found by the last check of the set since its reset.</summary>
        internal static IList<KeyValuePair<GraphicComponent, GraphicComponent>> GetCollisions(CollisionSet set)
        {
            List<KeyValuePair<GraphicComponent, GraphicComponent>> pairs;
            return Results.TryGetValue(set, out pairs) ? pairs.AsReadOnly() : new List<KeyValuePair<GraphicComponent, GraphicComponent>>().AsReadOnly();
        }

        /// <summary>Forgets the colliding pairs found for the set.</summary>
        public static void ResetCollisions(CollisionSet set)
        {
            Results.Remove(set);
        }
    }
}
