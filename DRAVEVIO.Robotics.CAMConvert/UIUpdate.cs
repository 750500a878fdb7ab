/*
 * Raised by the tool axis page of the target configuration whenever one of its values changes,
 * so that the panel around it redraws its preview.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void UIUpdate();
}
