// Stand-in for the host program: the station's temporary graphics. Each draw call keeps what it
// drew as a TemporaryGraphic (world coordinates, metres, radians); nothing is rendered. Circles
// and arcs are kept as points along them.
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class TemporaryGraphics
    {
        private const int SegmentsPerTurn = 72;
        private readonly List<TemporaryGraphic> _graphics = new List<TemporaryGraphic>();

        internal TemporaryGraphics()
        {
        }

        /// <summary>Raised by Update, for a view that shows the graphics.</summary>
        internal event EventHandler Updated;

        /// <summary>The graphics drawn and not yet removed, oldest first.</summary>
        internal IList<TemporaryGraphic> Graphics
        {
            get { return _graphics.AsReadOnly(); }
        }

        public TemporaryGraphic DrawLine(Vector3 start, Vector3 end, double width, Color color)
        {
            return Keep("Line", Matrix4.Identity, new[] { start, end }, new double[0], width, color);
        }

        public TemporaryGraphic DrawSphere(Vector3 center, double radius, Color color)
        {
            return Keep("Sphere", new Matrix4(center), new[] { Vector3.ZeroVector }, new[] { radius }, 0, color);
        }

        /// <summary>An arrow from tail to head, the tip (of tipLength) at the head.</summary>
        public TemporaryGraphic DrawArrow(Vector3 head, Vector3 tail, double tipLength, double width, Color color)
        {
            return Keep("Arrow", Matrix4.Identity, new[] { head, tail }, new[] { tipLength }, width, color);
        }

        /// <summary>A circle about the frame's origin in its XY plane.</summary>
        public TemporaryGraphic DrawCircle(Matrix4 frame, double radius, double width, Color color)
        {
            return Keep("Circle", frame, ArcPoints(radius, 0, 2 * System.Math.PI), new[] { radius }, width, color);
        }

        /// <summary>An arc about the frame's origin in its XY plane, angles from the frame's x axis.</summary>
        public TemporaryGraphic DrawArc(Matrix4 frame, double radius, double startAngle, double endAngle, double width, Color color)
        {
            return Keep("Arc", frame, ArcPoints(radius, startAngle, endAngle), new[] { radius, startAngle, endAngle }, width, color);
        }

        /// <summary>A box from the frame's origin along its +x, +y and +z axes.</summary>
        public TemporaryGraphic DrawBox(Matrix4 corner, Vector3 size, Color color)
        {
            Vector3[] corners = new Vector3[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector3((i & 1) * size.x, ((i >> 1) & 1) * size.y, ((i >> 2) & 1) * size.z);
            }
            return Keep("Box", corner, corners, new[] { size.x, size.y, size.z }, 0, color);
        }

        /// <summary>The frame's origin and the tips of its x, y and z axes of the given length.</summary>
        public TemporaryGraphic DrawFrame(Matrix4 frame, double size, int width)
        {
            Vector3[] points = { Vector3.ZeroVector, Vector3.XVector * size, Vector3.YVector * size, Vector3.ZVector * size };
            return Keep("Frame", frame, points, new[] { size }, width, Color.Empty);
        }

        /// <summary>A cylinder on the frame's XY plane, along its z axis (height may be negative).</summary>
        public TemporaryGraphic DrawCylinder(Matrix4 frame, double radius, double height, Color color)
        {
            return Keep("Cylinder", frame, new[] { Vector3.ZeroVector, Vector3.ZVector * height }, new[] { radius, height }, 0, color);
        }

        /// <summary>A cone with its base on the frame's XY plane and its apex along z.</summary>
        public TemporaryGraphic DrawCone(Matrix4 frame, double radius, double height, Color color)
        {
            return Keep("Cone", frame, new[] { Vector3.ZeroVector, Vector3.ZVector * height }, new[] { radius, height }, 0, color);
        }

        /// <summary>Points given in the frame.</summary>
        public TemporaryGraphic DrawPointCloud(Matrix4 frame, Vector3[] points, Color color, int pointSize)
        {
            return Keep("PointCloud", frame, (Vector3[])points.Clone(), new double[] { pointSize }, 0, color);
        }

        public void Remove(TemporaryGraphic graphic)
        {
            _graphics.Remove(graphic);
        }

        /// <summary>Tells the views that the graphics changed.</summary>
        public void Update()
        {
            Updated?.Invoke(this, EventArgs.Empty);
        }

        private TemporaryGraphic Keep(string kind, Matrix4 matrix, Vector3[] points, double[] sizes, double width, Color color)
        {
            TemporaryGraphic graphic = new TemporaryGraphic(this, kind, matrix, points, sizes, width, color);
            _graphics.Add(graphic);
            return graphic;
        }

        private static Vector3[] ArcPoints(double radius, double startAngle, double endAngle)
        {
            int segments = System.Math.Max(1, (int)System.Math.Ceiling(System.Math.Abs(endAngle - startAngle) / (2 * System.Math.PI) * SegmentsPerTurn));
            Vector3[] points = new Vector3[segments + 1];
            for (int i = 0; i <= segments; i++)
            {
                double angle = startAngle + (endAngle - startAngle) * i / segments;
                points[i] = new Vector3(radius * System.Math.Cos(angle), radius * System.Math.Sin(angle), 0);
            }
            return points;
        }
    }
}
