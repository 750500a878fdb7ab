/*
 * One milling cutter of the cutter library: its name, its shape in mm (diameter, corner radius
 * and the length from the flange to the tip, which is also the tool data's TCP offset along the
 * flange z axis), and where it is mounted (the tool data it belongs to and the name of its
 * geometry in the station).
 */
using System;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    [Serializable]
    public class Cutter
    {
        public string Name;
        public double Diameter;
        public double CornerRadius;
        public double Length;
        public CutterMountInfo MountInfo;

        public Cutter()
        {
            MountInfo = new CutterMountInfo();
        }

        public Cutter(string name, string toolDataName, double diameter, double cornerRadius, double length)
        {
            Name = name;
            Diameter = diameter;
            CornerRadius = cornerRadius;
            Length = length;
            MountInfo = new CutterMountInfo(toolDataName);
        }

        public string ToolDataName
        {
            get { return MountInfo.ToolDataName; }
        }
    }
}
