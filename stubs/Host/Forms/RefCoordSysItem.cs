// Stand-in for the host program: a reference frame one can choose for positions and orientations.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public abstract class RefCoordSysItem
    {
        protected RefCoordSysItem(string text)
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
