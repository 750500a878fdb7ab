namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// SimMode
    /// </summary>
    public enum SimMode
    {
        /// <summary>
        /// SimMode.Quick, quick simulation, without VC or Robot Studio environment
        /// </summary>
        Quick = 0,  
        /// <summary>
        /// SimMode.VC, VC simulation, using Virtual Controller
        /// </summary>
        VC = 1,     
    }
}
