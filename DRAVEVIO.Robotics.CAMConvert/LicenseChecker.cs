using DRAVEVIO.Robotics.RobotStudio;
using System;
using System.Diagnostics;
using System.Reflection;

namespace DRAVEVIO.Robotics.CAMConvert {
  class LicenseChecker {
    static bool _LicenseInfoDisplayed = false;
    static string _ExpirationDate = string.Empty;
    const string Feature = "Machining_PowerPac";

    static string _getVersion() {
      string version;
      int major = Assembly.GetExecutingAssembly().GetName().Version.Major;
      version = major.ToString() + "." + Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString();
      return version;
    }

    public static bool IsValidLicense() {
      bool isvalid = false;
      string version = _getVersion();
      try {
        isvalid = IsDebugLicense();
        if(!isvalid)
          isvalid = LicenseValidator.AcquireLicense(Feature, LicenseHoldType.Session);

        if (isvalid && !_LicenseInfoDisplayed) {
          LicenseInformation info = new LicenseInformation();
          LicenseValidator.GetLicenseInformation(Feature, ref info);
          _ExpirationDate = info.ExpirationDate.ToShortDateString();
          Logger.AddMessage(new LogMessage("Found license: " + Feature + ' '+version + " License valid until: " + _ExpirationDate, "License", LogMessageSeverity.Information));
        }else if (!_LicenseInfoDisplayed) {
          Logger.AddMessage(new LogMessage("Not Found license: " + Feature + ' ' + version, "License", LogMessageSeverity.Information));
        }

        _LicenseInfoDisplayed = true;
        return isvalid;
      }
      catch (System.Exception ex) {
        Debug.WriteLine(ex.Message);
        Logger.AddMessage(new LogMessage(ex.Message, "License", LogMessageSeverity.Information));
        return isvalid;
      }
    }

    private static bool IsDebugLicense() {
      bool bvalid = false;
#if DEBUG
      const string ASIAPACIFIC = "ASIAPACIFIC";

      string domain = System.Environment.UserDomainName;
      if (domain.CompareTo(ASIAPACIFIC) == 0) {
        const string username1 = "DEVUSER1";
        const string username2 = "DEVUSER2";
        if (System.Environment.UserName.CompareTo(username1) == 0 || System.Environment.UserName.CompareTo(username2) == 0) {
          bvalid = true;
        }
      }
#endif
      return bvalid;
    }

    public static void ReleaseLicense() {
      try {
        string version = _getVersion();
        LicenseValidator.ReleaseLicense(Feature);
        _ExpirationDate = string.Empty;
        Logger.AddMessage(new LogMessage("LicenseRelease: " + Feature + ' ' + version, "License", LogMessageSeverity.Information));
      }
      catch (System.Exception ex) {
        Logger.AddMessage(new LogMessage(ex.Message, "License", LogMessageSeverity.Information));
      }
    }
  }
}
