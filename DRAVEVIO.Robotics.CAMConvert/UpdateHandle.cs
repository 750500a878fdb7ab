/*
 * Callback an Investor raises with the new status whenever its status changes; the browser nodes
 * subscribe their SetStatus to it.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void UpdateHandle(NodeStatus status);
}
