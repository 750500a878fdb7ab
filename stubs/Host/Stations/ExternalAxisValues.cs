// Stand-in for the host program: the six external axis values of a robot target; 9E9 marks an
// unused axis.
namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class ExternalAxisValues
    {
        public const double Unused = 9E9;

        public double Eax_a { get; set; } = Unused;

        public double Eax_b { get; set; } = Unused;

        public double Eax_c { get; set; } = Unused;

        public double Eax_d { get; set; } = Unused;

        public double Eax_e { get; set; } = Unused;

        public double Eax_f { get; set; } = Unused;

        internal ExternalAxisValues Clone()
        {
            return (ExternalAxisValues)MemberwiseClone();
        }
    }
}
