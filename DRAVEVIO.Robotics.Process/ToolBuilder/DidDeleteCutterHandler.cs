/*
 * Raised by the tool builder after it has deleted a cutter and its tool data, with the name of
 * the deleted tool data, so that its users can switch to another tool.
 */
namespace DRAVEVIO.Robotics.Process.ToolBuilder
{
    public delegate void DidDeleteCutterHandler(string toolDataName);
}
