/*
 * The kinematic description of a four- or five-axis CNC machine, as a post-processor file gives
 * it: the machine type, the pivot (gauge) distance and the two rotary axes, each with its name
 * (A, B or C), its axis vector and principal plane, its centre offset, its sense of rotation and
 * whether it turns the head or the table. Kin5AxisHelper reads these from a .pui file; the
 * machine parameter page edits them. GetToolDirection turns the two rotary axis values of a CNC
 * line into the tool direction in the part frame.
 */
using System;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class Kin5AxisCNCM
    {
        public enum RotoaryAxisPlane
        {
            XY,
            YZ,
            ZX,
            OTHER
        }

        public enum RotoaryAxisType
        {
            Head,
            Table,
            None
        }

        /// <summary>
        /// Numbered from 1, so a leader letter gives 1 + (letter - 'A').
        /// </summary>
        public enum RotoaryAxisName
        {
            None = 0,
            A = 1,
            B = 2,
            C = 3
        }

        /// <summary>
        /// Standard is a right-hand turn about the axis vector, Reverse the opposite.
        /// </summary>
        public enum AxisRotation
        {
            Standard = 0,
            Reverse = 1
        }

        /// <summary>
        /// AC_Head_Table is the default of the machine parameters: a head turning about A on a
        /// table turning about C, the common head/table five-axis layout.
        /// </summary>
        public enum MachineType
        {
            AC_Head_Table = 0,
            _5_Axis_Head_Table = AC_Head_Table,
            _5_Axis_Dual_Head,
            _5_Axis_Dual_Table,
            _4_Axis_Head,
            _4_Axis_Table
        }

        [Serializable]
        public class RotaryAxis
        {
            public Vector3 axis_center_offset;
            public Vector3 axis_vector;
            public RotoaryAxisName axis_name;
            public AxisRotation axis_rotation;
            public RotoaryAxisType axis_type;
            public RotoaryAxisPlane axis_plane;
        }

        [Serializable]
        public class Kin5AxisData
        {
            public MachineType Type;
            public double pivot_distance;
            public RotaryAxis Axis4 = new RotaryAxis();
            public RotaryAxis Axis5 = new RotaryAxis();
        }

        /// <summary>
        /// Tool direction (from the spindle toward the tool tip, part frame) for the rotary values
        /// a4Deg and a5Deg in degrees. At zero the tool points along -Z. A head axis turns the tool
        /// itself; a table axis turns the part, so the tool turns the opposite way relative to it.
        /// The fifth axis is carried by the fourth when both are on the head (and the fourth by
        /// the fifth when both are on the table), as on the usual machines.
        /// </summary>
        public static Vector3 GetToolDirection(Kin5AxisData data, double a4Deg, double a5Deg)
        {
            Vector3 dir = -Vector3.ZVector;
            // Innermost rotation first: on the head the fifth axis sits on the fourth, on the table
            // the fourth sits on the fifth.
            if (data.Axis5.axis_type == RotoaryAxisType.Head)
            {
                dir = Turn(dir, data.Axis5, a5Deg);
            }
            if (data.Axis4.axis_type == RotoaryAxisType.Head)
            {
                dir = Turn(dir, data.Axis4, a4Deg);
            }
            if (data.Axis4.axis_type == RotoaryAxisType.Table)
            {
                dir = Turn(dir, data.Axis4, -a4Deg);
            }
            if (data.Axis5.axis_type == RotoaryAxisType.Table)
            {
                dir = Turn(dir, data.Axis5, -a5Deg);
            }
            dir.Normalize();
            return dir;
        }

        private static Vector3 Turn(Vector3 v, RotaryAxis axis, double deg)
        {
            Vector3 k = axis.axis_vector;
            if (k.Length() < 1E-9)
            {
                return v;
            }
            k.Normalize();
            double rad = Globals.DegToRad(deg);
            if (axis.axis_rotation == AxisRotation.Reverse)
            {
                rad = -rad;
            }
            return MathHelper.Rotate(v, k, rad);
        }
    }
}
