/*
 * A name the export will declare, with the kind of data it names ("Tool Data", "Zone Data", ...),
 * for SyntaxChecker.CheckDuplicateName. A value type: callers fill the fields of an unassigned
 * local and add a copy per entry.
 */
namespace DRAVEVIO.Robotics.Process.Machining
{
    public struct NameType
    {
        public string Name;
        public string Type;
    }
}
