/*
 * The namespace the browser's tree node base and calibration point node import. The nodes use
 * none of its types, so the namespace is declared for the import alone.
 */
namespace DRAVEVIO.Robotics.Process.Administration
{
}
