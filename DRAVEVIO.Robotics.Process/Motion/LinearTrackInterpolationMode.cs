/*
 * How the linear track's value is chosen for each target. The values follow the order of the track
 * page's strategy combo box, whose index is cast to this enum, and each alias names the same choice
 * as the conversion and the track setting read it:
 *  - FIXED: the track stands still at the fixed value for the whole path. INTERP_TRACK_POSITION_BEST
 *    is the name TrackInterpolationSetting gives it (CurrentValue = FixedValue), and SingleAxis the
 *    name of the single-pose preview, which sets the fixed value 0.
 *  - DISTANCE: the track follows each target's projection on the track axis, kept at the distance
 *    value from it (CurrentValue = DistanceValue). INTERP_TRACK_POSITION is its setting name.
 *  - PROJECTION: the path's X extent is mapped onto the track between the start and end offsets,
 *    with ReturnValve as the threshold for short runs. XOFFSET is the name the conversion gives it.
 */
namespace DRAVEVIO.Robotics.Process.Motion
{
    public enum LinearTrackInterpolationMode
    {
        FIXED = 0,
        INTERP_TRACK_POSITION_BEST = FIXED,
        SingleAxis = FIXED,

        DISTANCE = 1,
        INTERP_TRACK_POSITION = DISTANCE,

        PROJECTION = 2,
        XOFFSET = PROJECTION
    }
}
