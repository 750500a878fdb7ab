/*
 * Asked by the tool builder before it deletes a cutter and its tool data: true when the named
 * tool data is still used by a program, which stops the delete.
 */
namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public delegate bool TooldataInUseChecker(string tooldataname);
}
