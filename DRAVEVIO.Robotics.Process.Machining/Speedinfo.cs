/*
 * A named robot speed: TCP speed (mm/s), reorientation speed (deg/s) and the linear and rotating
 * external axis speeds. ToString gives the whole declaration the generator writes into the main
 * module, ending in ";", e.g. PERS speeddata vNC1 := [100,500,5000,1000];. System speeds are the
 * controller's predefined ones, shown and used by name only.
 */
using System;
using System.Globalization;

namespace DRAVEVIO.Robotics.Process.Machining
{
    [Serializable]
    public class Speedinfo
    {
        public string Name = string.Empty;
        public double TCP;
        public double Ori = 500;
        public double Leax = 5000;
        public double Reax = 1000;
        public bool isSystem;

        public Speedinfo()
        {
        }

        public Speedinfo(string name, double tcp, double ori)
        {
            Name = name;
            TCP = tcp;
            Ori = ori;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "PERS speeddata {0} := [{1},{2},{3},{4}];", Name, TCP, Ori, Leax, Reax);
        }
    }
}
