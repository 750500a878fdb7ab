/*
 * The outcome of solving or checking a robot target. The parts of the program name several of the
 * values in more than one way; those names are aliases of one value, so a target solved by Kin
 * reads as solved whichever name a caller compares with. Kin itself returns NONE, OutsideReachError,
 * OutofRangeError and SingularError, the three kinds that ConfigurationResult tallies; CheckMoveCircle
 * returns MathErrors for an arc that has no circle.
 */
namespace DRAVEVIO.Robotics.Process.Motion
{
    public enum MotionErrorType
    {
        /// <summary>
        /// Solved, no error.
        /// </summary>
        NONE = 0,
        None = NONE,
        NoError = NONE,
        NOT_ERROR = NONE,

        /// <summary>
        /// The wrist centre lies beyond the arm's reach in the asked configuration.
        /// </summary>
        OutsideReachError = 1,
        OutsideReach = OutsideReachError,

        /// <summary>
        /// A joint needed for the pose lies outside its limits. The target optimizer shows
        /// AxisInRange under the caption "Out of Range".
        /// </summary>
        OutofRangeError = 2,
        OutOfRange = OutofRangeError,
        AxisInRange = OutofRangeError,

        /// <summary>
        /// The pose is at a singularity: the wrist centre on axis 1, or axes 4 and 6 in line.
        /// </summary>
        SingularError = 3,
        Singularity = SingularError,

        /// <summary>
        /// A joint beyond its limit; the reachability check of the conversion sets it for a target
        /// whose wrist centre axes 1 to 3 cannot reach.
        /// </summary>
        JOINT_LIMIT = 4,
        JointOutOfRange = JOINT_LIMIT,

        NotReachable = 5,
        Unreachable = NotReachable,

        /// <summary>
        /// Axes 4 and 6 turn by half a turn between two targets.
        /// </summary>
        WristFlip = 6,

        /// <summary>
        /// A joint turns too far between two targets. The target optimizer shows
        /// SupervisionError under the caption "Large Joint Change".
        /// </summary>
        LargeJointChange = 7,
        SupervisionError = LargeJointChange,

        /// <summary>
        /// The three points of an arc give no certain circle.
        /// </summary>
        Circle_Unknown = 8,

        /// <summary>
        /// Coincident or collinear arc points.
        /// </summary>
        MathErrors = 9,

        Collision = 10,
        OutOfWorkingArea = 11,
        Invalid = 12,
        Other = 13,
        NoApproachingSolution = 14,
        NoCalibration = 15,
        NoInversedSolution = 16,
        NoSolution = 17,
        TooManyPrimarySolutions = 18,
        UnknownMotionType = 19,
        NullDuctInformation = 20,
        ExceptionOccurred = 21,
        PathMaxConfigErr = 22,
        PathMinConfigErr = 23,
        PathOutOfRangeErr = 24
    }
}
