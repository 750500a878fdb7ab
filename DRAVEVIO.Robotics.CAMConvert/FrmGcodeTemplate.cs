/*
 * Lets the user pick one CNC code template from the XML files in the configured import folder, and
 * saves the chosen file name to the shared converter settings. The constructor localizes the
 * captions. InitGcode then fills the drop-down list with the files that pass the library check and
 * preselects the saved name. The OK click writes the current choice back and closes the form.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Machining;
namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmGcodeTemplate : Form
    {
        public FrmGcodeTemplate()
        {
            InitializeComponent();
            BuildControls();
            InitGcode();
        }
        private void BuildControls()
        {
            this.label2.Text = ResManager.GetString("GCODE_TEMPLATE_LIB");
            this.button1.Text = ResManager.GetString("BUTTON_OK");
            this.Text = ResManager.GetString("GCODE_TEMPLATE_TITLE");
        }
        private void InitGcode()
        {
            string  templatePath = UICAMConverterSettings.Instance.ImportTemplatePath;
            // The folder is created when it is missing, so the GetFiles call below does not throw;
            // a new folder just yields an empty list and the warning.
            if (!Directory.Exists(templatePath))
            {
                Directory.CreateDirectory(templatePath);
            }
            string curfilename = UICAMConverterSettings.Instance.FilePathName;
            // load gcode template
            string[] xmlTemplatefiles = Directory.GetFiles(templatePath, "*.xml");
            this.m_cmbCNClib.Items.Clear();
            if (xmlTemplatefiles.Length > 0)
            {
                foreach (string item in xmlTemplatefiles)
                {
                    // Only XML files accepted by the CNC library check are offered; other files in
                    // the folder are left out without notice.
                    if (GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(item))
                    {
                        // The list holds bare file names, the text after the last backslash, so a
                        // path ending in templates\lathe.xml shows as lathe.xml.
                        string fn = item.Substring(item.LastIndexOf('\\') + 1);
                        this.m_cmbCNClib.Items.Add(fn);
                    }
                }
            }
            string ss;
            // With no usable template the user is warned and the list stays empty with nothing
            // selected.
            if (this.m_cmbCNClib.Items.Count == 0)
            {
                ss = string.Format(ResManager.GetString("TXT_WARNING_NO_IMPORT_TEMPLATE"), UICAMConverterSettings.Instance.ImportTemplatePath);
                MessageBox.Show(ss, "No CNC code template file");
                return;
            }
            // The first file is the default; the loop below replaces it with the saved template
            // name when an exact, case-sensitive match is listed.
            this.m_cmbCNClib.SelectedIndex = 0;
            if (this.m_cmbCNClib.Items.Count > 0)
            {
                for (int i = 0; i < this.m_cmbCNClib.Items.Count; i++)
                {
                    if (this.m_cmbCNClib.Items[i].ToString() == UICAMConverterSettings.Instance.GCodeTemplateFileName)
                    {
                        this.m_cmbCNClib.SelectedIndex = i;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// save the selected template file
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button1_Click(object sender, EventArgs e)
        {
            // Stores only the file name shown in the list, not the full path.
            UICAMConverterSettings.Instance.GCodeTemplateFileName = this.m_cmbCNClib.Text;
            this.Close();
        }
    }
}
