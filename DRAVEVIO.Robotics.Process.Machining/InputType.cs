/*
 * The kinds of user input SyntaxChecker checks: a robot-language name (module, routine, speed or
 * zone data) or an export folder path.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public enum InputType
    {
        MouldName,
        ProgramDescription
    }
}
