/*
 * Serializable record linking a circle, given by name and integer radius, to the Speedinfo used
 * for it on the rotary table.
 */
using System;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class RotaryTableSpeed
    {
        public string Circle;
        public int Radius;
        public Speedinfo SpeedInfo;

        public RotaryTableSpeed(string circle, int radius, Speedinfo speedInfo)
        {
            Circle = circle;
            Radius = radius;
            SpeedInfo = speedInfo;
        }
    }
}
