/*
 * Error flags of a simulated point as the program reads them back into its targets. A point that
 * the robot cannot take without touching the collision set has no usable solution, and the
 * program marks its target as colliding.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// Error flags read back from a simulation
    /// </summary>
    public static class TaskErrorTypeValue
    {
        /// <summary>
        /// Set on a point whose pose collides.
        /// </summary>
        public const ErrorType IKNoSolution = ErrorType.Collision;
    }
}
