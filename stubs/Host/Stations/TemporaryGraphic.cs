// Stand-in for the host program: one temporary graphic: what was drawn (its kind, colour, width,
// sizes and points in its own frame) and where (Matrix, in the world). Nothing is rendered.
using System.Drawing;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class TemporaryGraphic
    {
        private readonly TemporaryGraphics _owner;
        private readonly Vector3[] _localPoints;
        private RsWorkObject _attachedTo;
        private Matrix4 _attachedAt;

        internal TemporaryGraphic(TemporaryGraphics owner, string kind, Matrix4 matrix, Vector3[] localPoints, double[] sizes, double width, Color color)
        {
            _owner = owner;
            Kind = kind;
            Matrix = matrix;
            _localPoints = localPoints;
            Sizes = sizes;
            Width = width;
            Color = color;
            Visible = true;
        }

        /// <summary>Line, Sphere, Arrow, Circle, Arc, Box, Frame, Cylinder, Cone or PointCloud.</summary>
        internal string Kind { get; }

        /// <summary>The sizes the call gave (radius, height, tip length, angles ...), in its order.</summary>
        internal double[] Sizes { get; }

        internal double Width { get; }

        internal Color Color { get; }

        /// <summary>The graphic's frame in the world (or in its work object's frame as it was when attached).</summary>
        public Matrix4 Matrix { get; set; }

        public bool Visible { get; set; }

        internal bool IsDeleted { get; private set; }

        /// <summary>The drawn points in world coordinates, following the work object it is attached to.</summary>
        internal Vector3[] GetWorldPoints()
        {
            Matrix4 world = Matrix;
            if (_attachedTo != null)
            {
                world = _attachedTo.ObjectFrame.GlobalMatrix.Multiply(_attachedAt.Inverse()).Multiply(Matrix);
            }
            Vector3[] points = new Vector3[_localPoints.Length];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = _localPoints[i].TransformPoint(world, Matrix4.Identity);
            }
            return points;
        }

        /// <summary>From now on the graphic moves with the work object's object frame.</summary>
        public void Attach(RsWorkObject workObject)
        {
            _attachedTo = workObject;
            _attachedAt = workObject.ObjectFrame.GlobalMatrix;
        }

        /// <summary>Removes the graphic from the station.</summary>
        public void Delete()
        {
            _owner.Remove(this);
            IsDeleted = true;
        }
    }
}
