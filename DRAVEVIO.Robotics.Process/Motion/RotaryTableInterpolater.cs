/*
 * Chooses the rotary table's angle for each target and turns the target with the table. The table
 * turns about the z axis of its base frame, through the frame's origin; frames and positions are in
 * mm and angles in degrees. Interpolate takes a target as it lies with the table at 0 and gives the
 * angle that the strategy asks for, within the table's range, and the target's pose with the table
 * at that angle. ReverseInterpolate turns a pose back from a given table angle to the table at 0.
 */
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Motion
{
    public class RotaryTableInterpolater : ExAxisInterpolater
    {
        /// <summary>
        /// Below this distance from the table axis (mm), a position or a tool axis has no direction
        /// about the axis, and the start angle is kept.
        /// </summary>
        private const double AxisTolerance = 1e-6;

        private Matrix4 _tableFrame;
        private double _minAngle;
        private double _maxAngle;
        private EnumStrategyType _strategy;

        /// <summary>
        /// exAxisIndex is the table's slot in the targets' external-axis values, which the
        /// translators write; the interpolater itself works on one axis only.
        /// </summary>
        public RotaryTableInterpolater(Matrix4 tableFrame, int exAxisIndex, double minAngle, double maxAngle, EnumStrategyType strategy)
        {
            this._tableFrame = tableFrame;
            this._minAngle = minAngle;
            this._maxAngle = maxAngle;
            this._strategy = strategy;
        }

        /// <summary>
        /// startAngle is the table angle for FixedAngle, the angle about the table axis at which
        /// each target's position is held for KeepPosition, and the one at which its tool axis (z)
        /// points for KeepOrientation. False, with pose and angle unchanged, when the angle cannot
        /// be brought into the table's range.
        /// </summary>
        public bool Interpolate(double startAngle, Matrix4 world, ref Matrix4 pose, ref double angle)
        {
            if (world.IsNaN)
            {
                return false;
            }
            double tableAngle = startAngle;
            if (this._strategy == EnumStrategyType.KeepPosition)
            {
                Vector3 p = world.Translation.TransformPoint(Matrix4.Identity, this._tableFrame);
                if (System.Math.Sqrt(p.x * p.x + p.y * p.y) > AxisTolerance)
                {
                    tableAngle = startAngle - RadToDeg(System.Math.Atan2(p.y, p.x));
                }
            }
            else if (this._strategy == EnumStrategyType.KeepOrientation)
            {
                Vector3 v = world.GetAxisVector(Axis.Z).TransformVector(Matrix4.Identity, this._tableFrame);
                if (System.Math.Sqrt(v.x * v.x + v.y * v.y) > AxisTolerance)
                {
                    tableAngle = startAngle - RadToDeg(System.Math.Atan2(v.y, v.x));
                }
            }
            if (!this.BringIntoRange(ref tableAngle))
            {
                return false;
            }
            pose = this.TurnWithTable(world, tableAngle);
            angle = tableAngle;
            return true;
        }

        /// <summary>
        /// Turns world back by the table angle, giving the pose it had with the table at 0.
        /// </summary>
        public bool ReverseInterpolate(Matrix4 world, ref Matrix4 pose, double angle)
        {
            if (world.IsNaN || double.IsNaN(angle))
            {
                return false;
            }
            pose = this.TurnWithTable(world, -angle);
            return true;
        }

        private Matrix4 TurnWithTable(Matrix4 mat, double angle)
        {
            Matrix4 turned = mat;
            turned.Rotate(this._tableFrame.Translation, this._tableFrame.GetAxisVector(Axis.Z), angle * System.Math.PI / 180.0);
            return turned;
        }

        /// <summary>
        /// Moves the angle by whole turns into [min, max]; false when no turn fits.
        /// </summary>
        private bool BringIntoRange(ref double angle)
        {
            angle -= 360.0 * System.Math.Floor((angle - this._minAngle) / 360.0);
            return angle <= this._maxAngle + 1e-9;
        }

        private static double RadToDeg(double rad)
        {
            return rad * 180.0 / System.Math.PI;
        }
    }
}
