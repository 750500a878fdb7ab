/*
 * One milling cutter of the cutter library: its name, its type and shape in mm (diameter, corner
 * radius and the length from the flange to the tip, which is also the tool data's TCP offset
 * along the flange z axis), and where it is mounted (the tool data it belongs to and the name of
 * its geometry in the station). The type fixes the corner radius of flat (none) and ball end
 * mills (the cutter's radius). Its geometry is written as an STL file for the station to load.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    [Serializable]
    public class Cutter
    {
        public string Name;
        public CutterType Type;
        public double Diameter;
        public double CornerRadius;
        public double Length;
        public CutterMountInfo MountInfo;

        public Cutter()
        {
            MountInfo = new CutterMountInfo();
        }

        public Cutter(string name, string toolDataName, CutterType type, double diameter, double cornerRadius, double length)
        {
            Name = name;
            Length = length;
            MountInfo = new CutterMountInfo(toolDataName);
            SetShape(type, diameter, cornerRadius);
        }

        /// <summary>
        /// Sets type, diameter and corner radius; the corner radius counts only for a bull nose
        /// cutter, and must then be less than the cutter's radius.
        /// </summary>
        public void SetShape(CutterType type, double diameter, double cornerRadius)
        {
            if (type == CutterType.BullNose && cornerRadius >= diameter / 2.0)
            {
                throw new ArgumentException(string.Format("The corner radius of a bull nose cutter must be less than its radius, {0} mm.", diameter / 2.0));
            }
            Type = type;
            Diameter = diameter;
            switch (type)
            {
                case CutterType.FlatEnd:
                    CornerRadius = 0;
                    break;
                case CutterType.BallEnd:
                    CornerRadius = diameter / 2.0;
                    break;
                default:
                    CornerRadius = cornerRadius;
                    break;
            }
        }

        public string ToolDataName
        {
            get { return MountInfo.ToolDataName; }
        }

        /// <summary>
        /// Writes the cutter's shape as an STL text file in mm, the tool centre point at the origin
        /// and the cutter reaching back along -z over its length: its outline (tip, rounded corner
        /// of the corner radius, side, back) turned about the z axis in Segments steps.
        /// </summary>
        public void WriteGeometryFile(string fileName)
        {
            const int Segments = 16;
            const int CornerSteps = 4;
            double r = Diameter / 2.0;
            double rc = System.Math.Min(CornerRadius, r);
            // the outline as (radius, z) from the tip's centre to the back's centre
            List<double[]> outline = new List<double[]>();
            outline.Add(new double[] { 0, 0 });
            for (int k = 0; k <= CornerSteps; k++)
            {
                double a = System.Math.PI / 2 * k / CornerSteps;
                outline.Add(new double[] { r - rc + rc * System.Math.Sin(a), -rc + rc * System.Math.Cos(a) });
            }
            outline.Add(new double[] { r, -Length });
            outline.Add(new double[] { 0, -Length });

            StringBuilder stl = new StringBuilder();
            stl.AppendLine("solid " + Name);
            for (int i = 0; i < Segments; i++)
            {
                double a0 = 2 * System.Math.PI * i / Segments;
                double a1 = 2 * System.Math.PI * (i + 1) / Segments;
                for (int j = 0; j + 1 < outline.Count; j++)
                {
                    double[] p = outline[j];
                    double[] q = outline[j + 1];
                    if (p[0] == q[0] && p[1] == q[1])
                    {
                        continue;
                    }
                    if (p[0] > 0)
                    {
                        AppendFacet(stl, p[0] * System.Math.Cos(a0), p[0] * System.Math.Sin(a0), p[1], p[0] * System.Math.Cos(a1), p[0] * System.Math.Sin(a1), p[1], q[0] * System.Math.Cos(a1), q[0] * System.Math.Sin(a1), q[1]);
                    }
                    if (q[0] > 0)
                    {
                        AppendFacet(stl, p[0] * System.Math.Cos(a0), p[0] * System.Math.Sin(a0), p[1], q[0] * System.Math.Cos(a1), q[0] * System.Math.Sin(a1), q[1], q[0] * System.Math.Cos(a0), q[0] * System.Math.Sin(a0), q[1]);
                    }
                }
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
