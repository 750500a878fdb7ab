using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Define About form
    /// </summary>
    public partial class FrmAbout : Form
    {
        public FrmAbout()
        {
            InitializeComponent();
            this.Text = ResManager.GetString("TXT_ABOUT_DIALOG_TITLE");
            LicenseInformation licenseInformation;
            // License details are looked up for the Machining_PowerPac feature. When the formatted
            // expiry date is empty, the invalid-license text is shown after the prefix instead.
            LicenseValidator.GetLicenseInformation("Machining_PowerPac", out licenseInformation);
            string date = licenseInformation.ExpirationDate.ToShortDateString();
            if (String.IsNullOrEmpty(date))
            {
                date = ResManager.GetString("TXT_LICENSE_INVALID");
            }
            this.m_licenseDate.Text = ResManager.GetString("TXT_LICENSE_VALID_UNTIL") + date;
            System.Reflection.AssemblyName _assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            this.m_versionLabel.Text = ResManager.GetString("TXT_ASSEMBLY_VERSION_PREFIX") + _assemblyName.Version.Major.ToString() + "." + _assemblyName.Version.Minor.ToString();
            this.m_camConverterVersion.Text = ResManager.GetString("TXT_CAM_CONVERTER_VERSION_PREFIX") + String.Format("{0}.{1:00}.{2:0000},{3:0000}", _assemblyName.Version.Major,
                _assemblyName.Version.Minor, _assemblyName.Version.Build, _assemblyName.Version.Revision);
            this.m_label3.Text = AssemblyCopyright;
        }

        public string AssemblyCopyright
        {
            get
            {
                // Get all Copyright attributes on this assembly
                object[] attributes = System.Reflection.Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(System.Reflection.AssemblyCopyrightAttribute), false);
                // If there aren't any Copyright attributes, return an empty string
                if (attributes.Length == 0)
                    return "";
                // If there is a Copyright attribute, return its value
                return ((System.Reflection.AssemblyCopyrightAttribute)attributes[0]).Copyright;
            }
        }
        /// <summary>
        /// Close the dialog.
        /// </summary>
        /// <param name="sender">Object sender</param>
        /// <param name="e">Event arguments</param>
        private void m_btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
