/*
 * The namespace the program group's tree node imports. The node uses none of its types, so the
 * namespace is declared for the import alone.
 */
namespace DRAVEVIO.Robotics.Process.MotionControl
{
}
