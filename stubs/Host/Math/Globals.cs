// Stand-in for the host program's math library: shared helpers on plain numbers.
namespace DRAVEVIO.Robotics.Math
{
    public static class Globals
    {
        /// <summary>Absolute tolerance of the AlmostEquals comparisons.</summary>
        internal const double Epsilon = 1e-6;

        public static bool AlmostEquals(this double a, double b)
        {
            return System.Math.Abs(a - b) <= Epsilon;
        }

        public static double DegToRad(double degrees)
        {
            return degrees * System.Math.PI / 180.0;
        }
    }
}
