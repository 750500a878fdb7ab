/*
 * Shared helpers of the add-in. ClearAllTGC removes every temporary graphic the add-in has drawn
 * in the station (the browser's tool and robot path previews and GraphicDraw's point cloud,
 * frame markers and lines), so that nothing of the add-in stays in the graphics after it closes.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public static class Helper
    {
        public static void ClearAllTGC()
        {
            if (MainClass.Browser != null)
            {
                MainClass.Browser.ClearPreviews();
            }
            GraphicDraw.Instance.DeletePointCloud();
            GraphicDraw.Instance.DeletePrewviewAxisPoints();
            GraphicDraw.Instance.DeletePrewviewDotLine();
        }
    }
}
