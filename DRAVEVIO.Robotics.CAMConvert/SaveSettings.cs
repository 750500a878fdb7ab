/*
 * Called by the target configuration panel when the user applies it, with the edited settings;
 * the robot group, program group or operation that opened the panel takes them over and marks
 * what depends on them out of date.
 */
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void SaveSettings(ref TargetConfigSetting config);
}
