/*
 * One milling cutter of the cutter library: its name, its shape in mm (diameter, corner radius
 * and the length from the flange to the tip, which is also the tool data's TCP offset along the
 * flange z axis), and where it is mounted (the tool data it belongs to and the name of its
 * geometry in the station). Its geometry is written as an STL file for the station to load.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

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

        /// <summary>
        /// Writes the cutter's shape as an STL text file in mm: a cylinder of the cutter's
        /// diameter reaching from the tip, the tool centre point at the origin, back along -z
        /// over the cutter's length, faceted into Segments sides.
        /// </summary>
        public void WriteGeometryFile(string fileName)
        {
            const int Segments = 16;
            double r = Diameter / 2.0;
            StringBuilder stl = new StringBuilder();
            stl.AppendLine("solid " + Name);
            for (int i = 0; i < Segments; i++)
            {
                double a0 = 2 * System.Math.PI * i / Segments;
                double a1 = 2 * System.Math.PI * (i + 1) / Segments;
                double[] p0 = { r * System.Math.Cos(a0), r * System.Math.Sin(a0) };
                double[] p1 = { r * System.Math.Cos(a1), r * System.Math.Sin(a1) };
                // side, two triangles
                AppendFacet(stl, p0[0], p0[1], 0, p1[0], p1[1], 0, p1[0], p1[1], -Length);
                AppendFacet(stl, p0[0], p0[1], 0, p1[0], p1[1], -Length, p0[0], p0[1], -Length);
                // tip and back caps
                AppendFacet(stl, 0, 0, 0, p1[0], p1[1], 0, p0[0], p0[1], 0);
                AppendFacet(stl, 0, 0, -Length, p0[0], p0[1], -Length, p1[0], p1[1], -Length);
            }
            stl.AppendLine("endsolid " + Name);
            File.WriteAllText(fileName, stl.ToString());
        }

        private static void AppendFacet(StringBuilder stl, params double[] v)
        {
            stl.AppendLine(" facet normal 0 0 0");
            stl.AppendLine("  outer loop");
            for (int i = 0; i < 9; i += 3)
            {
                stl.AppendLine(string.Format(CultureInfo.InvariantCulture, "   vertex {0} {1} {2}", v[i], v[i + 1], v[i + 2]));
            }
            stl.AppendLine("  endloop");
            stl.AppendLine(" endfacet");
        }
    }
}
