/*
 * Converts 4x4 pose matrices between metres and millimetres and between coordinate frames. It also
 * builds a tilt-and-spin frame from three angles and turns a frame about its own z axis toward a
 * given direction. Every frame change goes through TransformMatrix: the position goes through
 * TransformPoint and each axis through TransformVector, and the Transform2Wobj0 and
 * Transform2ActiveWobj wrappers only choose the source and target frames. ApplyOffsetAngleXYS
 * multiplies an input pose by the frame that Matrix_from_Trans_XYS builds from an offset and three
 * angles (given in degrees, built in radians). All methods are static and keep no state; the unit conversions change the caller's
 * matrix through ref, and every other method returns a new matrix.
 */
using System;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 坐标系换算模块
    /// </summary>
    public static class TargetInfoHelper
    {
        /// <summary>
        /// 将 Matrix4 中 平移的值 由 m 换算成 mm
        /// </summary>
        /// <param name="mat"></param>
        public static void MatM2MM(ref Matrix4 mat)
        {
            // The axes are normalized after the scale so they leave at unit length and only the
            // translation keeps the factor; for example, a translation of 0.25 m becomes 250 mm.
            mat.Scale(1000.0f);

            mat.x.Normalize();
            mat.y.Normalize();
            mat.z.Normalize();
        }

        /// <summary>
        /// 将 Matrix4 中 平移的值 由 mm 换算成 m
        /// </summary>
        /// <param name="mat"></param>
        public static void MatMM2M(ref Matrix4 mat)
        {
            // Same steps as MatM2MM with the factor reversed: 250 mm becomes 0.25 m, and the three
            // axes are normalized back to unit length.
            mat.Scale(0.001);

            mat.x.Normalize();
            mat.y.Normalize();
            mat.z.Normalize();
        }

        /// <summary>
        /// 对数据进行坐标变换操作 {From * Origin = To * dest }
        /// </summary>
        /// <param name="Matorigin">需要变换的数据</param>
        /// <param name="MatFrom">源坐标系</param>
        /// <param name="MatTo">目标坐标系</param>
        /// <returns>变换后的坐标系</returns>
        public static Matrix4 TransformMatrix(Matrix4 Matorigin, Matrix4 MatFrom, Matrix4 MatTo)
        {
            //{From * Origin = To * dest }

            Matrix4 Ret = Matrix4.Identity;
            // The position and the three axes are transformed separately. The position is packed
            // with w = 1 and each axis with w = 0, and every axis is normalized after the
            // transform so the result has unit axes.
            Vector3 translation = new Vector3 (Matorigin.t);
            Vector3 xDir = new Vector3(Matorigin.x);
            Vector3 yDir = new Vector3(Matorigin.y);
            Vector3 zDir = new Vector3(Matorigin.z);
            Vector4 vecPos = new Vector4(translation.TransformPoint(MatFrom, MatTo), 1);

            xDir = xDir.TransformVector(MatFrom, MatTo);
            xDir.Normalize();
            Vector4 vecXdir = new Vector4(xDir, 0);
            yDir = yDir.TransformVector(MatFrom, MatTo);
            yDir.Normalize();
            Vector4 vecYdir = new Vector4(yDir, 0);
            zDir = zDir.TransformVector(MatFrom, MatTo);
            zDir.Normalize();
            Vector4 vecZdir = new Vector4(zDir, 0);

            // The result columns are the transformed x, y and z axes and the position, so dest
            // satisfies From * Origin = To * dest; with To set to the identity, the pose comes out
            // in world coordinates.
            Ret = new Matrix4(vecXdir, vecYdir, vecZdir, vecPos);

            return Ret;
        }

        /// <summary>
        /// 将数据从活动工件坐标系变换到大地坐标系下
        /// </summary>
        /// <param name="matOrigin">需要变换的数据</param>
        /// <param name="activeWobj">当前活动工件坐标系</param>
        /// <returns>大地坐标系下的数据</returns>
        public static Matrix4 Transform2Wobj0(Matrix4 matOrigin, Matrix4 activeWobj)
        {
            // Uses the identity as the target frame, which gives world coordinates;
            // Transform2ActiveWobj runs the same pair of frames in the other direction.
            return TransformMatrix(matOrigin, activeWobj, Matrix4.Identity);
        }

        /// <summary>
        /// Reads the pose as relative to exAxisBaseFrame and returns it relative to the identity
        /// frame.
        /// </summary>
        public static Matrix4 Transform2Wobj0(Matrix4 matOrigin, Matrix4 exAxisBaseFrame, Matrix4 activeWobj, bool bWobjProgramAble)
        {
            if (bWobjProgramAble)
                return TransformMatrix(matOrigin, exAxisBaseFrame, Matrix4.Identity);
            else
                return TransformMatrix(matOrigin, exAxisBaseFrame, Matrix4.Identity);
        }

        // Target_4正需要将工件坐标系旋转相同的角度
        public static Matrix4 Transform2Wobj04Positioner(Matrix4 matOrigen, Matrix4 matExAxis, Matrix4 activeWobj, double tableAngle)
        {
            activeWobj.Rotate(matExAxis.Translation, new Vector3(matExAxis.z), tableAngle);

            // The pose is read as relative to the rotated activeWobj and returned relative to the
            // identity frame.
            return TransformMatrix(matOrigen, activeWobj, Matrix4.Identity);
        }

        /// <summary>
        /// 将数据从大地坐标系变换到当前活动工件坐标系下
        /// </summary>
        /// <param name="matOrigin">需要变换的数据</param>
        /// <param name="activeWobj">当前活动工件坐标系</param>
        /// <returns>当前活动工件坐标系下的数据</returns>
        public static Matrix4 Transform2ActiveWobj(Matrix4 matOrigin, Matrix4 activeWobj)
        {
            // Uses the identity as the source and activeWobj as the target, so a world pose is
            // re-expressed in the work object; this is the reverse of Transform2Wobj0.
            return TransformMatrix(matOrigin, Matrix4.Identity, activeWobj);
        }

        public static Matrix4 Transform2ActiveWobj4Positioner(Matrix4 matOrigen, Matrix4 matExAxis, Matrix4 activeWobj, double tableAngle)
        {
            activeWobj.Rotate(matExAxis.Translation, new Vector3(matExAxis.z), tableAngle);
            return TransformMatrix(matOrigen, Matrix4.Identity, activeWobj);
        }

        #region From_Trans_XYS

        /// <summary>
        /// 摇摆角变换矩阵结构，并与传入矩阵相乘。
        /// </summary>
        /// <param name="translation">变换位置</param>
        /// <param name="XYZ">转换角度</param>
        /// <returns>经过xyz变换以后的矩阵</returns>
        private static Matrix4 Matrix_from_Trans_XYS(Vector3 translation, Vector3 XYZ)
        {
            // First builds a tilt frame whose z axis is (tan Y, -sin X, cos X), normalized, and
            // then spins that frame about its z axis by angle Z. With all three angles at zero,
            // this z is (0,0,1).
            Vector3 zAxis = new Vector3();

            zAxis.x = System.Math.Tan(XYZ.y);
            zAxis.y = -System.Math.Sin(XYZ.x);
            zAxis.z = System.Math.Cos(XYZ.x);

            zAxis.Normalize();

            Vector3 xAxis;

            // The helper axis (1,0,0) is crossed with z to get y. When z lies within 0.999 of plus
            // or minus x, that cross product would be nearly zero, so the helper is tipped
            // slightly in z to stay non-parallel.
            if (zAxis.x > 0.999)
                xAxis = new Vector3(1, 0, -0.001);
            else if (zAxis.x < -0.999)
                xAxis = new Vector3(1, 0, 0.001);
            else
                xAxis = new Vector3(1, 0, 0);

            xAxis.Normalize();
            
            // y = z × helper and x = y × z give a right-handed orthonormal frame; for z = (0,0,1)
            // and helper (1,0,0), this gives y = (0,1,0) and x = (1,0,0).
            Vector3 yAxis = zAxis.Cross(xAxis);

            yAxis.Normalize();
            xAxis = yAxis.Cross(zAxis);
            xAxis.Normalize();

            Matrix4 tiltFrame = new Matrix4();

            tiltFrame.x = new Vector4(xAxis, 0);
            tiltFrame.y = new Vector4(yAxis, 0);
            tiltFrame.z = new Vector4(zAxis, 0);

            // The second frame is a pure rotation about z by angle Z: x = (cos Z, sin Z, 0) and y
            // = z × x = (-sin Z, cos Z, 0); Z = 0 gives the identity axes.
            xAxis.x = System.Math.Cos(XYZ.z);
            xAxis.y = System.Math.Sin(XYZ.z);
            xAxis.z = 0;
            xAxis.Normalize();

            zAxis = new Vector3(0, 0, 1);
            yAxis = zAxis.Cross(xAxis);
            yAxis.Normalize();

            // The tilt frame is multiplied on the right by the spin frame, so the spin turns about
            // the tilted z axis rather than the world z axis.
            Matrix4 tiltedSpin = tiltFrame.Multiply(new Matrix4()
            {
                x = new Vector4(xAxis, 0),
                y = new Vector4(yAxis, 0),
                z = new Vector4(zAxis, 0)
            });

            // y and z are negated, which is a half turn about x. With all angles at zero, the
            // result therefore has x = (1,0,0), y = (0,-1,0), z = (0,0,-1) and the given
            // translation.
            return new Matrix4(translation)
            {
                x = tiltedSpin.x,
                y = Reverse(tiltedSpin.y),
                z = Reverse(tiltedSpin.z)
            };
        }

        /// <summary>
        /// Negates only the direction part and keeps w, so a direction (w = 0) stays a direction.
        /// </summary>
        private static Vector4 Reverse(Vector4 v)
        {
            return new Vector4(-v.x, -v.y, -v.z, v.w);
        }

        /// <summary>        
        /// 对矩阵进行偏移和角度调整
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="isTCPMat">是否是TCP矩阵</param>
        /// <param name="offset"></param>
        /// <param name="angleXYS">角度，单位：度 (degrees, as the tool-roll settings give them)</param>
        /// <returns></returns>
        public static Matrix4 ApplyOffsetAngleXYS(Matrix4 mat, bool isTCPMat, Vector3 offset, Vector3 angleXYS)
        {
            //如果是TCP矩阵,需要反转步进点的指向.
            Matrix4 tempMatrix = mat;
            // For a TCP matrix, y and z are negated before the multiply. With zero offset and zero
            // angles, this flip and the one inside Matrix_from_Trans_XYS cancel, so the input axes
            // come back unchanged.
            if (isTCPMat)
            {
                tempMatrix.y = Reverse(tempMatrix.y);
                tempMatrix.z = Reverse(tempMatrix.z);
            }
            //获取XYS矩阵
            Matrix4 xysFrame = Matrix_from_Trans_XYS(offset, new Vector3(Globals.DegToRad(angleXYS.x), Globals.DegToRad(angleXYS.y), Globals.DegToRad(angleXYS.z)));

            //矩阵求乘
            // Because the XYS frame is multiplied on the right, the offset and angles are read in
            // the local axes of the input matrix, after any TCP flip.
            return tempMatrix.Multiply(xysFrame);
        }
        #endregion

        /// <summary>
        /// 将矩阵绕z轴转动，朝向指定方向
        /// </summary>
        /// <param name="mat"></param>
        /// <param name="toVec"></param>
        /// <returns></returns>
        public static Matrix4 RotateAround_Z_To_Vector(Matrix4 mat, Vector3 toVec)
        {
            Matrix4 result = mat;
            Vector3 toDir = toVec;
            toDir.Normalize();
            Vector3 curZ = new Vector3(result.z);
            // When toVec is parallel or antiparallel to the current z, the cross product would
            // vanish, so the matrix is returned unchanged.
            if (!curZ.AlmostEquals(toDir) && !curZ.AlmostEquals(-toDir))//叉乘避免平行向量
            {
                // The new y is z × toVec and the new x is y × z, which is the part of toVec
                // perpendicular to z; z and the translation stay as they were. For example, z =
                // (0,0,1) and toVec = (0,1,0) give y = (-1,0,0) and x = (0,1,0).
                Vector3 yAxis = curZ.Cross(toDir); yAxis.Normalize();
                toDir = yAxis.Cross(curZ); toDir.Normalize();
                result.x = new Vector4(toDir, 0);
                result.y = new Vector4(yAxis, 0);
                result.z = new Vector4(curZ, 0);
            }

            return result;
        }
    }
}
