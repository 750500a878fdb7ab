// Stand-in for the host program: what the licence service knows of a feature's licence.
using System;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public class LicenseInformation
    {
        /// <summary>DateTime.MinValue while no licence is held.</summary>
        public DateTime ExpirationDate { get; set; }
    }
}
