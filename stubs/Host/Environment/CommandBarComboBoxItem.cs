// Stand-in for the host program: one entry of a command bar combo box.
namespace DRAVEVIO.Robotics.RobotStudio.Environment
{
    public class CommandBarComboBoxItem
    {
        public CommandBarComboBoxItem(string text)
        {
            Text = text;
        }

        public string Text { get; private set; }

        public override string ToString()
        {
            return Text;
        }
    }
}
