// Stand-in for the host program: when a popup is enabled.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public enum CommandBarPopupEnableMode
    {
        /// <summary>Always enabled.</summary>
        Enabled,
        /// <summary>Enabled as the owner sets it: the host leaves it enabled.</summary>
        Manually,
        /// <summary>Only the popup's own click button counts; its list stays closed.</summary>
        ClickButtonOnly,
        /// <summary>Enabled while one of its controls is enabled.</summary>
        OneControlMustBeEnabled
    }
}
