// Stand-in for the host program: the load of a tool: mass (kg), centre of gravity (m, in the
// tool frame), axes of moment and moments of inertia (kg m^2).
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsLoadData
    {
        public double Mass { get; set; }

        public Vector3 Cog { get; set; }

        public Quaternion Aom { get; set; } = Quaternion.Identity;

        public Vector3 Inertia { get; set; }
    }
}
