/*
 * Imports a CAD model into the station with the host's own geometry import, and finds the
 * station's graphics view (the document window holding the graphic control), giving it the focus
 * so that parts can be picked and dragged in it right away.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public static class ImportCADHelper
    {
        /// <summary>
        /// Runs the host's "FileImportGeometry" command, which asks for a file and adds it to the
        /// station as a part, then returns the focus to the graphics view.
        /// </summary>
        public static void ImportCADWithRS()
        {
            CommandBarButton importButton = CommandBarButton.FromID("FileImportGeometry");
            importButton.Execute();
            SearchDocumentGraphicContorl();
        }

        /// <summary>
        /// Returns the graphic control of the first document window, focused, or null when no
        /// graphics view is open.
        /// </summary>
        public static GraphicControl SearchDocumentGraphicContorl()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is DocumentWindow && window.Control is GraphicControl)
                {
                    GraphicControl control = (GraphicControl)window.Control;
                    if (control.CanFocus)
                    {
                        control.Focus();
                    }
                    return control;
                }
            }
            return null;
        }
    }
}
