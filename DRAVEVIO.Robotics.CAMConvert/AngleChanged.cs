/*
 * Raised by UCPolygon when the user picks a new angle on the polygon, with that angle in degrees.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    public delegate void AngleChanged(double angle);
}
