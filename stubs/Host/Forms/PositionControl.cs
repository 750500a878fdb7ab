// Stand-in for the host program: edits a position. Value is in metres; a Length label quantity
// shows it in millimetres.
namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class PositionControl : VectorControl
    {
        private BuiltinQuantity _labelQuantity = BuiltinQuantity.Length;

        public PositionControl()
        {
            LabelText = "Position";
        }

        public BuiltinQuantity LabelQuantity
        {
            get { return _labelQuantity; }
            set { _labelQuantity = value; ShowValue(); }
        }

        /// <summary>The frame the position is given in; null for the world.</summary>
        public RefCoordSys RefCoordSys { get; set; }

        protected override double DisplayScale
        {
            get { return _labelQuantity == BuiltinQuantity.Length ? 1000.0 : 1.0; }
        }
    }
}
