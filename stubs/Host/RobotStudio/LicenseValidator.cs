// Stand-in for the host program: its licence service. It holds no licences and refuses every
// request, so an add-in that needs a licence stops at its licence check.
namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class LicenseValidator
    {
        /// <summary>Always refuses.</summary>
        public static bool AcquireLicense(string feature, LicenseHoldType holdType)
        {
            return false;
        }

        /// <summary>
        /// Fills info with what is known of the feature's licence: none is ever held, so it is an
        /// empty record without an expiration date.
        /// </summary>
        public static void GetLicenseInformation(string feature, ref LicenseInformation info)
        {
            info = new LicenseInformation();
        }

        /// <summary>
        /// The out form; holdType names the hold the information is asked for (C# cannot overload
        /// on ref and out alone).
        /// </summary>
        public static void GetLicenseInformation(string feature, out LicenseInformation info, LicenseHoldType holdType = LicenseHoldType.Session)
        {
            info = new LicenseInformation();
        }

        /// <summary>Nothing is ever acquired, so there is nothing to give back.</summary>
        public static void ReleaseLicense(string feature)
        {
        }
    }
}
