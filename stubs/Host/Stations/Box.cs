// Stand-in for the host program: an axis-aligned box in world coordinates (metres).
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    internal struct Box
    {
        public Vector3 Min;
        public Vector3 Max;

        /// <summary>The smallest box holding all points, grown by margin on every side.</summary>
        public static Box Around(IEnumerable<Vector3> points, double margin)
        {
            Box box = new Box
            {
                Min = new Vector3(double.MaxValue, double.MaxValue, double.MaxValue),
                Max = new Vector3(double.MinValue, double.MinValue, double.MinValue)
            };
            foreach (Vector3 p in points)
            {
                box.Min = new Vector3(System.Math.Min(box.Min.x, p.x), System.Math.Min(box.Min.y, p.y), System.Math.Min(box.Min.z, p.z));
                box.Max = new Vector3(System.Math.Max(box.Max.x, p.x), System.Math.Max(box.Max.y, p.y), System.Math.Max(box.Max.z, p.z));
            }
            Vector3 grow = new Vector3(margin, margin, margin);
            box.Min = box.Min - grow;
            box.Max = box.Max + grow;
            return box;
        }

        /// <summary>True when the boxes overlap or lie no more than margin apart on every axis.</summary>
        public bool Overlaps(Box other, double margin)
        {
            return Min.x - margin <= other.Max.x && other.Min.x - margin <= Max.x
                && Min.y - margin <= other.Max.y && other.Min.y - margin <= Max.y
                && Min.z - margin <= other.Max.z && other.Min.z - margin <= Max.z;
        }
    }
}
