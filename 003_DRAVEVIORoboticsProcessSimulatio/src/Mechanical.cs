/*
 * The namespace the program group's tree node imports for the mechanisms of the simulation. The
 * node uses none of its types (the simulation's robot and axes are driven by RobotCollisionDetector
 * and QuickSimulator in DRAVEVIO.Robotics.Process.Simulation), so it is declared for the import
 * alone.
 */
namespace DRAVEVIO.Robotics.Process.Simulation.Mechanical
{
}
