/*
 * The track's interpolation settings as the conversion reads them: the mode, the track offset
 * (the fixed value for FIXED, the distance kept from the projection for DISTANCE), the offsets of
 * the first and last targets and the return threshold for PROJECTION. All lengths in mm.
 */
namespace DRAVEVIO.Robotics.Process.Motion
{
    public class LinearTrackInterpolater : ExAxisInterpolater
    {
        public LinearTrackInterpolationMode Mode { get; set; }

        public double TrackOffset { get; set; }

        public double FirstTargetOffset { get; set; }

        public double LastTargetOffset { get; set; }

        /// <summary>
        /// Runs of the path whose X length is at most this value are short runs.
        /// </summary>
        public double ReturnValve { get; set; }
    }
}
