// Stand-in for the host program: a part of the station, loaded from a geometry file. Its shape is
// kept as the bounding box of the file's vertices (read in millimetres, kept in metres) in the
// part's own frame; nothing is rendered. Read: STL (text or binary) and OBJ.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Part : GraphicComponent
    {
        private const double FileUnit = 0.001;

        private Part(string sourceFile, Vector3 min, Vector3 max)
        {
            SourceFile = sourceFile;
            LocalMin = min;
            LocalMax = max;
            Frames = new ProjectObjectCollection<Frame>(this);
        }

        /// <summary>The frames the part carries.</summary>
        public ProjectObjectCollection<Frame> Frames { get; }

        /// <summary>The full path of the geometry file the part was loaded from.</summary>
        internal string SourceFile { get; }

        internal Vector3 LocalMin { get; }

        internal Vector3 LocalMax { get; }

        /// <summary>Reads a geometry file into a new part named after the file, at the world origin.</summary>
        public static Part Load(string fileName)
        {
            string path = Path.GetFullPath(fileName);
            List<Vector3> vertices;
            switch (Path.GetExtension(path).ToLowerInvariant())
            {
                case ".stl":
                    vertices = ReadStl(path);
                    break;
                case ".obj":
                    vertices = ReadObj(path);
                    break;
                default:
                    throw new NotSupportedException("Cannot read geometry from " + Path.GetFileName(path) + ": STL and OBJ files are read.");
            }
            if (vertices.Count == 0)
            {
                throw new InvalidDataException(Path.GetFileName(path) + " holds no geometry.");
            }
            Box box = Box.Around(vertices, 0);
            Part part = new Part(path, box.Min, box.Max);
            part.Name = Path.GetFileNameWithoutExtension(path);
            return part;
        }

        /// <summary>The eight corners of the part's box placed by its pose, boxed again in the world.</summary>
        internal override IEnumerable<Box> GetWorldBoxes()
        {
            Matrix4 pose = Transform.GlobalMatrix;
            List<Vector3> corners = new List<Vector3>();
            for (int i = 0; i < 8; i++)
            {
                Vector3 local = new Vector3((i & 1) == 0 ? LocalMin.x : LocalMax.x, (i & 2) == 0 ? LocalMin.y : LocalMax.y, (i & 4) == 0 ? LocalMin.z : LocalMax.z);
                corners.Add(local.TransformPoint(pose, Matrix4.Identity));
            }
            yield return Box.Around(corners, 0);
        }

        private static List<Vector3> ReadStl(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            List<Vector3> vertices = new List<Vector3>();
            // A binary file is 84 header bytes and 50 bytes a triangle; anything else is text.
            if (bytes.Length >= 84)
            {
                uint count = BitConverter.ToUInt32(bytes, 80);
                if (84 + 50L * count == bytes.Length)
                {
                    for (long t = 0; t < count; t++)
                    {
                        int offset = (int)(84 + 50 * t + 12);
                        for (int v = 0; v < 3; v++, offset += 12)
                        {
                            vertices.Add(new Vector3(BitConverter.ToSingle(bytes, offset), BitConverter.ToSingle(bytes, offset + 4), BitConverter.ToSingle(bytes, offset + 8)) * FileUnit);
                        }
                    }
                    return vertices;
                }
            }
            foreach (string line in Encoding.ASCII.GetString(bytes).Split('\n'))
            {
                string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 4 && words[0] == "vertex")
                {
                    vertices.Add(ReadPoint(words));
                }
            }
            return vertices;
        }

        private static List<Vector3> ReadObj(string path)
        {
            List<Vector3> vertices = new List<Vector3>();
            foreach (string line in File.ReadAllLines(path))
            {
                string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (words.Length >= 4 && words[0] == "v")
                {
                    vertices.Add(ReadPoint(words));
                }
            }
            return vertices;
        }

        private static Vector3 ReadPoint(string[] words)
        {
            return new Vector3(
                double.Parse(words[1], CultureInfo.InvariantCulture),
                double.Parse(words[2], CultureInfo.InvariantCulture),
                double.Parse(words[3], CultureInfo.InvariantCulture)) * FileUnit;
        }
    }
}
