/*
 * Base of the external-axis interpolaters: each one decides the value of one external axis for the
 * targets of a path. InterpolaterHelper builds a RotaryTableInterpolater for a positioner and a
 * LinearTrackInterpolater for a track, and Mat2Wobj0Factory picks the translator by the subclass.
 */
namespace DRAVEVIO.Robotics.Process.Motion
{
    public abstract class ExAxisInterpolater
    {
    }
}
