/*
 * Raised by the CNC import wizard after the imported programs have been added to the robot group,
 * just before it closes; the main class then clears the preview and rebuilds the browser.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void AcceptImport();
}
