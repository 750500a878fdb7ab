// Stand-in for the host program: the station's current selection.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class Selection
    {
        private static readonly SelectedObjectCollection _selectedObjects = new SelectedObjectCollection();

        public static SelectedObjectCollection SelectedObjects
        {
            get { return _selectedObjects; }
        }
    }
}
