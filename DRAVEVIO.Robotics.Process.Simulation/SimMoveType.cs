namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// SimMoveType
    /// </summary>
    public enum SimMoveType
    {
        /// <summary>
        /// Joint
        /// </summary>
        Joint = 0,
        /// <summary>
        /// Linear
        /// </summary>
        Linear = 1,
        /// <summary>
        /// Circular
        /// </summary>
        Circular = 2,
        /// <summary>
        /// CircularTo
        /// </summary>
        CircularTo = 3
    }
}
