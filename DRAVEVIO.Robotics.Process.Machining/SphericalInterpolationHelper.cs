/*
 * Replaces a target's orientation with one built from a fixed base frame, so that from the input
 * only the tool z direction and the position are kept, giving steady x and y axes along a path.
 * The base frame is tilted onto the target z by the shortest rotation; in NoZRotation mode it is
 * first turned about its z by the XY-plane azimuth of the target z. The last frame built for a
 * non-vertical z is kept and reused when z is vertical, so results depend on the order of calls
 * and on earlier calls. Frames are flipped in y and z before adjustment and back after.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    using System;
    using System.Collections.Generic;
    using DRAVEVIO.Robotics.Math;

    public class SphericalInterpolationHelper
    {
        // Enum.
        public enum eSphericalInterpType
        {
            /// <summary>
            /// WithZRotation tilts the base frame straight onto the tool z; NoZRotation first turns
            /// it about z by the azimuth of the tool z.
            /// </summary>
            WithZRotation,
            NoZRotation
        }

        // Enum.
        private enum eUserValueType
        {
            /// <summary>
            /// Only TCP is ever assigned, in the constructor, and TCP makes both convert methods
            /// flip the y and z axes.
            /// </summary>
            RCS,
            TCP
        }

        // Struct for storing information about the angle of the z-vector of the tool.
        private struct QuadrantInfo
        {
            /// <summary>
            /// Index is the quadrant 0 to 3 counted counterclockwise from +X and Angle the offset
            /// inside it in radians, so Angle + Index·π/2 is the azimuth.
            /// </summary>
            public int Index;
            public double Angle;
        }

        // Variables.
        private DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eSphericalInterpType _type;
        private DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eSphericalInterpType _preType;
        private DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eUserValueType _userValueType;
        /// <summary>
        /// Last adjusted frame whose z was not vertical; reused when a vertical z cannot define a
        /// rotation of its own.
        /// </summary>
        private Matrix4 _matPreviousTarget = Matrix4.Identity;
        /// <summary>
        /// True when the last adjusted target stored its frame in _matPreviousTarget; cleared by
        /// vertical targets.
        /// </summary>
        private bool _bSetPreviousTarget;
        /// <summary>
        /// Base frames for the current type; the adjust methods read only entry 0.
        /// </summary>
        private List<Matrix4> _listBaseMatrix = new List<Matrix4>();


        /// <summary>
        /// The constructor of the class.
        /// </summary>
        public SphericalInterpolationHelper()
        {
            this._type = DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eSphericalInterpType.WithZRotation;
            this._preType = this._type;
            this._userValueType = DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eUserValueType.TCP;
            // Forced build so entry 0 exists before any adjustment.
            this.BuildBaseMatrixList(true);
        }

        /// <summary>
        /// Set the spherical interpolation type.
        /// NoZRotation: There is no TCP rotation around tool z-axis.
        /// WithZRotation: There is TCP rotation around tool z-axis.
        /// </summary>
        public void SetInterpConfiguration(DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eSphericalInterpType type)
        {
            this._type = type;
        }

        /// <summary>
        /// Apply spherical interpolation to the TCP.
        /// </summary>
        public void ApplyInterpolation(ref Matrix4 mat, double rotatedAng, bool bAdjustFirstPoint)
        {
            // Rebuilds the base frames only if the type changed since the last build.
            this.BuildBaseMatrixList(false);
            // Flip into internal axes, adjust, flip back, so the caller gets a frame in the same
            // convention it passed in.
            this.ConvertUserTypeToInternalType(ref mat);
            mat = this.GetAdjustedMatrix(mat);
            this.ConvertInternalTypeToUserType(ref mat);
            // rotatedAng turns the result about its own z axis through its origin, leaving z and
            // position unchanged.
            if (rotatedAng != 0)
                mat.Rotate(mat.Translation, new Vector3(mat.z), rotatedAng);
            if (bAdjustFirstPoint && !_bSetPreviousTarget)
                pvAdjustFirstPoint(ref mat, rotatedAng);
        }

        /// <summary>
        /// Apply spherical interpolation to the TCP.
        /// </summary>
        public void ApplyInterpolation(ref List<Matrix4> listMat, double rotatedAng)
        {
            // Matrices are processed in order, carrying _matPreviousTarget from each one to the
            // next.
            bool bAdjustFirstPoint = false;
            this.BuildBaseMatrixList(false);
            for (int i = 0; i < listMat.Count; i++)
            {
                bAdjustFirstPoint = false;
                // The check runs before element 1 is adjusted, so it sees the state left by
                // element 0: if element 0 stored no frame, element 0 is redone from element 1's
                // frame once element 1 has stored one.
                if (i == 1 && !_bSetPreviousTarget)
                    bAdjustFirstPoint = true;
                Matrix4 mat = listMat[i];
                this.ConvertUserTypeToInternalType(ref mat);
                mat = this.GetAdjustedMatrix(mat);
                this.ConvertInternalTypeToUserType(ref mat);
                if (rotatedAng != 0)
                    mat.Rotate(mat.Translation, new Vector3(mat.z), rotatedAng);
                listMat[i] = mat;
                if (bAdjustFirstPoint)
                    pvAdjustFirstPoint(ref listMat, rotatedAng);
            }
        }

        /// <summary>
        /// Returns early when not forced, the list is filled and the type is unchanged; otherwise
        /// refills the list for the current type and records that type.
        /// </summary>
        private void BuildBaseMatrixList(bool force)
        {
            if (!force && (this._listBaseMatrix.Count > 0) && (this._preType == this._type))
                return;
            this._listBaseMatrix.Clear();
            this._preType = this._type;
            if (this._type == DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eSphericalInterpType.WithZRotation)
            {                            
                var zUpFrame = new DRAVEVIO.Robotics.Math.Matrix4(DRAVEVIO.Robotics.Math.Vector3.XVector, DRAVEVIO.Robotics.Math.Vector3.YVector, DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.ZVector);
                this._listBaseMatrix.Add(zUpFrame);
                var zAlongXFrame = new DRAVEVIO.Robotics.Math.Matrix4(-DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.YVector, DRAVEVIO.Robotics.Math.Vector3.XVector, DRAVEVIO.Robotics.Math.Vector3.XVector);
                this._listBaseMatrix.Add(zAlongXFrame);
                var zAlongYFrame = new DRAVEVIO.Robotics.Math.Matrix4(DRAVEVIO.Robotics.Math.Vector3.XVector, -DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.YVector, DRAVEVIO.Robotics.Math.Vector3.YVector);
                this._listBaseMatrix.Add(zAlongYFrame);
                var zAlongNegXFrame = new DRAVEVIO.Robotics.Math.Matrix4(DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.YVector, -DRAVEVIO.Robotics.Math.Vector3.XVector, -DRAVEVIO.Robotics.Math.Vector3.XVector);
                this._listBaseMatrix.Add(zAlongNegXFrame);
                var zAlongNegYFrame = new DRAVEVIO.Robotics.Math.Matrix4(DRAVEVIO.Robotics.Math.Vector3.XVector, DRAVEVIO.Robotics.Math.Vector3.ZVector, -DRAVEVIO.Robotics.Math.Vector3.YVector, -DRAVEVIO.Robotics.Math.Vector3.YVector);
                this._listBaseMatrix.Add(zAlongNegYFrame);
            }
            else
            {                
                var zUpFrame = new DRAVEVIO.Robotics.Math.Matrix4(DRAVEVIO.Robotics.Math.Vector3.XVector, DRAVEVIO.Robotics.Math.Vector3.YVector, DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.ZVector);
                this._listBaseMatrix.Add(zUpFrame);
                var sideFrame = new DRAVEVIO.Robotics.Math.Matrix4(-DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.YVector, DRAVEVIO.Robotics.Math.Vector3.XVector, DRAVEVIO.Robotics.Math.Vector3.XVector); 
                this._listBaseMatrix.Add(sideFrame);
                sideFrame = new DRAVEVIO.Robotics.Math.Matrix4(-DRAVEVIO.Robotics.Math.Vector3.ZVector, -DRAVEVIO.Robotics.Math.Vector3.XVector, DRAVEVIO.Robotics.Math.Vector3.YVector, DRAVEVIO.Robotics.Math.Vector3.YVector); 
                this._listBaseMatrix.Add(sideFrame);
                sideFrame = new DRAVEVIO.Robotics.Math.Matrix4(-DRAVEVIO.Robotics.Math.Vector3.ZVector, -DRAVEVIO.Robotics.Math.Vector3.YVector, -DRAVEVIO.Robotics.Math.Vector3.XVector, -DRAVEVIO.Robotics.Math.Vector3.XVector); 
                this._listBaseMatrix.Add(sideFrame);
                sideFrame = new DRAVEVIO.Robotics.Math.Matrix4(-DRAVEVIO.Robotics.Math.Vector3.ZVector, DRAVEVIO.Robotics.Math.Vector3.XVector, -DRAVEVIO.Robotics.Math.Vector3.YVector, -DRAVEVIO.Robotics.Math.Vector3.YVector);    
                this._listBaseMatrix.Add(sideFrame);
            }
        }

        /// <summary>
        /// Negating the y and z axes turns the frame half a turn about its x axis, so the tool z is
        /// reversed; doing it twice restores the input.
        /// </summary>
        private void ConvertUserTypeToInternalType(ref Matrix4 mat)
        {
            if (this._userValueType == DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eUserValueType.TCP)
            {
                mat.y = -mat.y;
                mat.z = -mat.z;
            }
        }

        private void ConvertInternalTypeToUserType(ref Matrix4 mat)
        {
            if (this._userValueType == DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eUserValueType.TCP)
            {
                mat.y = -mat.y;
                mat.z = -mat.z;
            }
        }

        private Matrix4 GetAdjustedMatrix(Matrix4 targetMat)
        {
            Matrix4 mat;
            if (this._type == DRAVEVIO.Robotics.Process.Machining.SphericalInterpolationHelper.eSphericalInterpType.WithZRotation)
                mat = this.AdjustMatrixWithZRotation(targetMat);
            else
                mat = this.AdjustMatrixNoZRotation(targetMat);
            return mat;
        }

        /// <summary>
        /// Three cases by tool z: straight up returns base frame 0 moved to the target and drops
        /// the stored frame; straight down is handled below; any other direction tilts base frame 0
        /// onto it and stores the result.
        /// </summary>
        private Matrix4 AdjustMatrixWithZRotation(Matrix4 targetMat)
        {
            Vector3 targetZVec = targetMat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z);
            targetZVec.Normalize();
            var humanZVec = DRAVEVIO.Robotics.Math.Vector3.ZVector;
            // Default matrix represents humanZVec.
            if (targetZVec.AlmostEquals(humanZVec))
            {
                this._bSetPreviousTarget = false;
                DRAVEVIO.Robotics.Math.Matrix4 defaultMat = this._listBaseMatrix[0];
                defaultMat.Translation = targetMat.Translation;
                return defaultMat;
            }
            var mat = this._listBaseMatrix[0];
            // Tilting +Z onto -Z has no defined axis, since their cross product is zero, so the
            // stored frame is tilted instead and not stored again; with no stored frame the input
            // comes back unchanged.
            if (targetZVec.AlmostEquals(-humanZVec))
            {
                if (!this._bSetPreviousTarget)
                    return targetMat;
                this._bSetPreviousTarget = false;
                mat = this._matPreviousTarget;
            }
            else
            {
                this._bSetPreviousTarget = true;
            }
            mat = this.RotateMatrix(mat, targetZVec);
            mat.Translation = targetMat.Translation;
            if (this._bSetPreviousTarget)
                this._matPreviousTarget = mat;
            return mat;
        }

        /// <summary>
        /// Base frame 0 is first turned about its z by the azimuth of the target z, then tilted
        /// onto the target z, so the tool x axis turns with the tool direction.
        /// </summary>
        private Matrix4 AdjustMatrixNoZRotation(Matrix4 targetMat)
        {
            Matrix4 mat = this._listBaseMatrix[0];
            Vector3 targetZVec = targetMat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z);
            targetZVec.Normalize();
            QuadrantInfo quadInfo;
            // A z with no XY part has no azimuth, so the stored frame is reused, or the input
            // returned unchanged when none is stored.
            if (!this.GetQuadrantInfoInXYPlane(targetZVec, out quadInfo))
            {
                if (!this._bSetPreviousTarget)
                    return targetMat;

                this._bSetPreviousTarget = false;
                mat = this._matPreviousTarget;
            }
            else
            {
                this._bSetPreviousTarget = true;
                // Example: target z along (-1, 1, c) gives Index 1 and Angle π/4, so the turn is
                // π/4 + π/2 = 3π/4, the azimuth of (-1, 1).
                double rotatedAng = quadInfo.Angle + quadInfo.Index * Math.PI / 2.0;
                mat.Rotate(mat.Translation, mat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z), rotatedAng);
            }
            mat = this.RotateMatrix(mat, targetZVec);
            mat.Translation = targetMat.Translation;
            if (this._bSetPreviousTarget)
                this._matPreviousTarget = mat;
            return mat;
        }

        /// <summary>
        /// Tilts mat about the axis through the origin given by the cross product of its z and
        /// destZVec, by the angle acos of their dot product; destZVec must be unit length, which
        /// every caller ensures by normalizing, and callers reset the translation afterward.
        /// </summary>
        private Matrix4 RotateMatrix(Matrix4 mat, Vector3 destZVec)
        {
            Vector3 origZVec = mat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z);
            origZVec.Normalize();
            Vector3 cross = origZVec.Cross(destZVec);
            cross.Normalize();
            double angle = Math.Acos(origZVec.Dot(destZVec));
            var zVec = destZVec;
            zVec.Normalize();
            mat.Rotate(DRAVEVIO.Robotics.Math.Vector3.ZeroVector, cross, angle);
            return mat;
        }

        /// <summary>
        /// Projects vec onto the XY plane and returns false when that projection is near zero,
        /// meaning vec is vertical.
        /// </summary>
        private bool GetQuadrantInfoInXYPlane(Vector3 vec, out QuadrantInfo quadInfo)
        {
            quadInfo = default(QuadrantInfo);
            vec.z = 0.0;
            if (vec.AlmostEquals(Vector3.ZeroVector))
                return false;
            vec.Normalize();
            if (vec.AlmostEquals(Vector3.ZeroVector))
                return false;
            // On an axis the angle is 0 and the index comes from the sign: +X 0, +Y 1, -X 2, -Y 3.
            if (Globals.AlmostEquals(vec.x, 0.0))
            {
                quadInfo.Index = vec.y > 0.0 ? 1 : 3;
                quadInfo.Angle = 0.0;
            }
            else if (Globals.AlmostEquals(vec.y, 0.0))
            {
                quadInfo.Index = vec.x > 0.0 ? 0 : 2;
                quadInfo.Angle = 0.0;
            }
            else
            {
                Vector3 targetAxisVec;
                // Off the axes the reference is the axis the quadrant starts from counterclockwise
                // (+X, +Y, -X, -Y) and Angle is measured from it: (1, 1) gives Index 0 and π/4,
                // and (1, -1) gives Index 3 with reference -Y and π/4, azimuth 7π/4.
                if (vec.x * vec.y > 0.0)
                {
                    if (vec.x > 0.0)
                    {
                        quadInfo.Index = 0;
                        targetAxisVec = Vector3.XVector;
                    }
                    else
                    {
                        quadInfo.Index = 2;
                        targetAxisVec = -Vector3.XVector;
                    }
                }
                else if (vec.x > 0.0)
                {
                    quadInfo.Index = 3;
                    targetAxisVec = -Vector3.YVector;
                }
                else
                {
                    quadInfo.Index = 1;
                    targetAxisVec = Vector3.YVector;
                }
                quadInfo.Angle = Math.Acos(targetAxisVec.Dot(vec));
            }
            return true;
        }

        /// <summary>
        /// Rebuilds Mat from the stored frame tilted onto Mat's own z, keeping Mat's position and
        /// reapplying rotatedAng; does nothing when no frame is stored.
        /// </summary>
        private void pvAdjustFirstPoint(ref Matrix4 Mat, double rotatedAng)
        {
            if (!this._bSetPreviousTarget)
                return;

            Matrix4 currMat = Mat;
            this.ConvertUserTypeToInternalType(ref currMat);
            Vector3 targetZVec = currMat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z);
            targetZVec.Normalize();
            currMat = this.RotateMatrix(this._matPreviousTarget, targetZVec);
            currMat.Translation = Mat.Translation;
            this.ConvertInternalTypeToUserType(ref currMat);
            if (rotatedAng != 0.0)
                currMat.Rotate(currMat.Translation, new Vector3(currMat.z), rotatedAng);
            Mat = currMat;
        }

        /// <summary>
        /// Redoes element 0 from the frame stored by element 1, so the first target's x and y axes
        /// line up with its neighbour's; its z direction and position are kept.
        /// </summary>
        private void pvAdjustFirstPoint(ref List<Matrix4> listMat, double rotatedAng)
        {
            if (!this._bSetPreviousTarget)
                return;

            Matrix4 currMat = listMat[0];
            // listMat[0] is already in user convention with rotatedAng applied; flipping back
            // recovers the internal z, which that turn about z did not change.
            this.ConvertUserTypeToInternalType(ref currMat);
            Vector3 targetZVec = currMat.GetAxisVector(DRAVEVIO.Robotics.Math.Axis.Z);
            targetZVec.Normalize();
            currMat = this.RotateMatrix(this._matPreviousTarget, targetZVec);
            currMat.Translation = listMat[0].Translation;
            this.ConvertInternalTypeToUserType(ref currMat);
            if (rotatedAng != 0.0)
                currMat.Rotate(currMat.Translation, new Vector3(currMat.z), rotatedAng);
            listMat[0] = currMat;
        }
    }
}
