/*
 * One tick of a UCGraph axis: the value at which it stands and the label written beside it. The
 * first and last ticks of an axis set the range the graph shows.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public class AxisScale
    {
        public double Value;
        public string Label;

        public AxisScale(double value, string label)
        {
            Value = value;
            Label = label;
        }
    }
}
