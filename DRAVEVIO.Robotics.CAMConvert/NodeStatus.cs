/*
 * The state a browser node shows for its settings or path: not yet made, right, wrong, out of
 * date after a settings change, edited by hand, or taking its settings from the parent node.
 * Investor carries one and notifies its subscribers when it changes.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public enum NodeStatus
    {
        None,
        Right,
        Wrong,
        OutOfTime,
        UserEdited,
        Inherit
    }
}
