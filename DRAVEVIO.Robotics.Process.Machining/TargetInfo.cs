/*
 * One cutter-location target on its way to the robot: the frame from the CNC file (Mat), the
 * same frame in the robot base (MatInWobj0) and in the active work object (MatInActiveWobj), all
 * in mm, with the external axis values, the motion type, the feed and the user-defined codes
 * carried from the CNC line. The matrices are fields so that the converters can pass them by ref.
 * Clone copies everything, lists and arrays included, so a clone can be adjusted freely.
 */
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Motion;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class TargetInfo
    {
        /// <summary>
        /// Number of external axis slots; slot i belongs to logical axis i + 7.
        /// </summary>
        public const int EXAXIS_COUNT = 6;

        public Matrix4 Mat;
        public Matrix4 MatInWobj0;
        public Matrix4 MatInActiveWobj;

        /// <summary>
        /// External axis values, RobotTarget.INVALID_EXAXIS_VALUE (9E9) where unset.
        /// </summary>
        public double[] ExAxisValues = new double[EXAXIS_COUNT];

        public e_MotionType Type;
        public float Federate;
        public MotionErrorType ErrorType;

        public List<UDE> UDElist = new List<UDE>();
        public List<UDEAtt> UDEAttList = new List<UDEAtt>();

        public TargetInfo()
        {
            Mat = Matrix4.Identity;
            MatInWobj0 = Matrix4.Identity;
            MatInActiveWobj = Matrix4.Identity;
            for (int i = 0; i < EXAXIS_COUNT; i++)
            {
                ExAxisValues[i] = RobotTarget.INVALID_EXAXIS_VALUE;
            }
        }

        /// <summary>
        /// The frame starts as the CL frame in all three systems; the converters replace
        /// MatInWobj0 and MatInActiveWobj later. When isInWobj0 is false only Mat is set.
        /// </summary>
        public TargetInfo(Matrix4 mat, bool isInWobj0, e_MotionType type, float feed) : this()
        {
            Mat = mat;
            if (isInWobj0)
            {
                MatInWobj0 = mat;
                MatInActiveWobj = mat;
            }
            Type = type;
            Federate = feed;
        }

        /// <summary>
        /// A null list adds nothing.
        /// </summary>
        public void AddUDEs(List<UDE> udes)
        {
            if (udes != null)
            {
                UDElist.AddRange(udes);
            }
        }

        public void AddUDEAtts(List<UDEAtt> atts)
        {
            if (atts != null)
            {
                UDEAttList.AddRange(atts);
            }
        }

        public TargetInfo Clone()
        {
            TargetInfo t = new TargetInfo();
            t.Mat = Mat;
            t.MatInWobj0 = MatInWobj0;
            t.MatInActiveWobj = MatInActiveWobj;
            t.ExAxisValues = (double[])ExAxisValues.Clone();
            t.Type = Type;
            t.Federate = Federate;
            t.ErrorType = ErrorType;
            foreach (UDE ude in UDElist)
            {
                t.UDElist.Add(ude.Clone());
            }
            foreach (UDEAtt att in UDEAttList)
            {
                t.UDEAttList.Add(att.Clone());
            }
            return t;
        }
    }
}
