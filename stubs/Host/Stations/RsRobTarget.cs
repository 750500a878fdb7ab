// Stand-in for the host program: a RAPID robot target. Frame.Matrix is its pose in the work
// object of the station target that shows it (metres, radians).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsRobTarget : RsDataDeclaration
    {
        private ExternalAxisValues _externalAxes = new ExternalAxisValues();

        public RsRobTarget()
        {
            Frame = new Transform(this, () => WorkObject == null ? Matrix4.Identity : WorkObject.ObjectFrame.GlobalMatrix);
        }

        public Transform Frame { get; }

        /// <summary>The work object Frame is given in; set by the station target that shows it.</summary>
        internal RsWorkObject WorkObject { get; set; }

        internal ExternalAxisValues ExternalAxes
        {
            get { return _externalAxes.Clone(); }
        }

        /// <summary>Keeps a copy of the values; when notify is true the target is reported as modified.</summary>
        public void SetExternalAxes(ExternalAxisValues values, bool notify)
        {
            _externalAxes = values.Clone();
            if (notify)
            {
                NotifyModified();
            }
        }
    }
}
