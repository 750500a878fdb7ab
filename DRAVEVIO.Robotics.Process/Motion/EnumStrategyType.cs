/*
 * How the rotary table turns with the robot, cast from PositionerInterpolationSetting.type: 0 keeps
 * the table at a fixed angle, 1 turns it so that each target's position stays at one angle about the
 * table axis (the TCP stays in one place in front of the robot), 2 turns it so that each target's
 * tool axis keeps one direction about the table axis (the tool's orientation to the work object
 * frame stays the same).
 */
namespace DRAVEVIO.Robotics.Process.Motion
{
    public enum EnumStrategyType
    {
        FixedAngle = 0,
        KeepPosition = 1,
        KeepOrientation = 2
    }
}
