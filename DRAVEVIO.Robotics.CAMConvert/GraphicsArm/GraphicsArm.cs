/*
 * The namespace the browser's tree node files import for the robot arm graphics. The arm's
 * previews are drawn by RobotPathPreview and GraphicDraw in DRAVEVIO.Robotics.CAMConvert, so the
 * namespace holds no types of its own.
 */
namespace DRAVEVIO.Robotics.CAMConvert.GraphicsArm
{
}
