/*
 * Declares the callback delegates used by the simulation and the ErrorType flags. Each ErrorType
 * value is a single bit, so a point's errors combine with | and each bar filters them with &~, as
 * UCTargetBar does. The Inter-prefixed values stand beside the target values for interpolation
 * targets, matching the bar legends.
 */
namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// OnStopHandler
    /// </summary>
	public delegate void OnStopHandler();
	/// <summary>
	/// OnUpdateHandler
	/// </summary>
	public delegate void OnUpdateHandler(EditPoint fromPoint, EditPoint toPoint);
    /// <summary>
    /// CloseHandle
    /// </summary>
    public delegate void CloseHandle();
    /// <summary>
    /// TrackIndexUpdatedHandle
    /// </summary>
    public delegate void TrackIndexUpdatedHandle(int oprIndex, int nodeIndex);
    /// <summary>
    /// SimRunAndPauseHandler, triggered when Simulation Start and Pause.
    /// </summary>
    public delegate void SimRunAndPauseHandler(bool run);
}
namespace DRAVEVIO.Robotics.Process.Simulation
{
	/// <summary>
	/// ErrorType
	/// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// None
        /// </summary>
        None = 0x0000,
        /// <summary>
        /// NoError, the name the target optimisation reads for None
        /// </summary>
        NoError = None,
        /// <summary>
        /// InterCollision
        /// </summary>
        InterCollision = 0x0001,
        /// <summary>
        /// Collision
        /// </summary>
        Collision = 0x000002,
        /// <summary>
        /// InterOther
        /// </summary>
        InterOther = 0x0004,
        /// <summary>
        /// InterLargeJointChange
        /// </summary>
        InterLargeJointChange = 0x0008,
        /// <summary>
        /// InterWristFlip
        /// </summary>
        InterWristFlip = 0x0010,
        /// <summary>
        /// InterSingularity
        /// </summary>
        InterSingularity = 0x0020,
        /// <summary>
        /// Other
        /// </summary>
        Other = 0x0040,
        /// <summary>
        /// LargeJointChange
        /// </summary>
        LargeJointChange = 0x0080,
        /// <summary>
        /// WristFlip
        /// </summary>
        WristFlip = 0x0100,
        /// <summary>
        /// Singularity
        /// </summary>
        Singularity = 0x0200,
        /// <summary>
        /// InterOutOfRange
        /// </summary>
        InterOutOfRange = 0x0400,
        /// <summary>
        /// InterOutsideReach
        /// </summary>
        InterOutsideReach = 0x0800,
        /// <summary>
        /// OutOfRange
        /// </summary>
        OutOfRange = 0x1000,
        /// <summary>
        /// OutsideReach
        /// </summary>
        OutsideReach = 0x2000,
        /// <summary>
        /// Highest bit. UCTargetBar turns an empty filtered result into NotReady to paint grey, and
        /// clears this flag from a merged pixel when any other flag is present.
        /// </summary>
        NotReady = 0x4000,
        /// <summary>
        /// NotSupport, the name the target optimisation reads for NotReady
        /// </summary>
        NotSupport = NotReady

    }
}
