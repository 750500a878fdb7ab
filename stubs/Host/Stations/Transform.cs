// Stand-in for the host program: the pose of a station object. Matrix is the pose in the
// object's parent frame, GlobalMatrix the pose in the world; X..RZ and Translation read Matrix
// (metres, radians, R = Rz*Ry*Rx). Setting either matrix reports the owner as modified.
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class Transform
    {
        private Matrix4 _matrix = Matrix4.Identity;
        private readonly ProjectObject _owner;
        private readonly Func<Matrix4> _parentGlobal;

        /// <param name="owner">The object reported as modified when the pose is set; may be null.</param>
        /// <param name="parentGlobal">The world pose of the parent frame; null means the world.</param>
        internal Transform(ProjectObject owner, Func<Matrix4> parentGlobal)
        {
            _owner = owner;
            _parentGlobal = parentGlobal;
        }

        internal Matrix4 ParentGlobalMatrix
        {
            get { return _parentGlobal == null ? Matrix4.Identity : _parentGlobal(); }
        }

        public Matrix4 Matrix
        {
            get { return _matrix; }
            set
            {
                _matrix = value;
                _owner?.NotifyModified();
            }
        }

        public Matrix4 GlobalMatrix
        {
            get { return ParentGlobalMatrix.Multiply(_matrix); }
            set { Matrix = ParentGlobalMatrix.Inverse().Multiply(value); }
        }

        public Vector3 Translation
        {
            get { return _matrix.Translation; }
        }

        public double X
        {
            get { return _matrix.t.x; }
        }

        public double Y
        {
            get { return _matrix.t.y; }
        }

        public double Z
        {
            get { return _matrix.t.z; }
        }

        public double RX
        {
            get { return _matrix.EulerZYX.x; }
        }

        public double RY
        {
            get { return _matrix.EulerZYX.y; }
        }

        public double RZ
        {
            get { return _matrix.EulerZYX.z; }
        }
    }
}
