/*
 * Implemented by a control that the add-in shows in a tool window and that wants to hear when
 * the window is about to be shown and after it was hidden. ToolWindowManager makes both calls.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.Process.UIControls
{
    /// <summary>
    /// Show and hide notices of a control hosted in a tool window
    /// </summary>
    public interface IToolWindowCtrl
    {
        /// <summary>
        /// Called before the window holding the control shows.
        /// </summary>
        void BeforeShowToolWindow(ToolWindow tw);

        /// <summary>
        /// Called after the window holding the control was hidden.
        /// </summary>
        void AfterHideToolWindow(ToolWindow tw);
    }
}
