/*
 * The namespace the program group's tree node imports for the simulation it starts. The program
 * group's simulation is SimulationClient in DRAVEVIO.Robotics.CAMConvert, so the namespace holds
 * no types of its own.
 */
namespace DRAVEVIO.Robotics.CAMConvert.SimulationPublic
{
}
