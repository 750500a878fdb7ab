/*
 * A named robot zone: the TCP path zone and reorientation zone (mm), the external axis zone (mm),
 * and the tool reorientation (deg) and linear/rotating external axis zones. ToString gives the
 * whole declaration the generator writes into the main module, ending in ";", e.g.
 * PERS zonedata z1 := [FALSE,1,15,15,1.5,15,1.5];.
 */
using System;
using System.Globalization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class Zoneinfo
    {
        public string Name = string.Empty;
        public double PathTcpPath;
        public double PathOrientation;
        public double PathExiAxis;
        public double Orientation;
        public double LinearAxis;
        public double RotatingAxis;

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "PERS zonedata {0} := [FALSE,{1},{2},{3},{4},{5},{6}];",
                Name, PathTcpPath, PathOrientation, PathExiAxis, Orientation, LinearAxis, RotatingAxis);
        }
    }
}
