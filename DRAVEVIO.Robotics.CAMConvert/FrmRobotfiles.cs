/*
 * Dialog for choosing the CNC rule library and the export rule library used for conversion. Both
 * lists are built from XML files in the configured import and export template folders that pass
 * their library checks, preselecting the names currently saved. Details builds both libraries and
 * shows them together; OK writes the two choices back, the CNC one to UICAMConverterSettings and
 * the export one to the RapidGenerator, then closes. Closing any other way leaves the saved
 * choices unchanged.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmRobotfiles : System.Windows.Forms.Form
    {
        public FrmRobotfiles()
        {
            // Controls must exist before BuildControls sets their localized text and the Init
            // methods fill the combos.
            InitializeComponent();
            BuildControls();
            InitExport();
            InitGcode();
        }

        private void BuildControls()
        {
            label2.Text = ResManager.GetString("FILES_GCODE_TEMPLATE_LIB");
            m_BtnDetail.Text = ResManager.GetString("FILES_BUTTON_DETAIL");
            label1.Text = ResManager.GetString("FILES_EXPORT_TEMPLATE_TEXT");
            m_btnOK.Text = ResManager.GetString("BUTTON_OK");
            this.Text = ResManager.GetString("TREENODE_PROP_TEMPLATES");
        }

        /// <summary>
        /// Fills the export list with valid export libraries and preselects the generator's current
        /// template name, falling back to the first entry.
        /// </summary>
        private void InitExport()
        {
            string folder = UICAMConverterSettings.Instance.ExportTemplatePath;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            m_cmbTemplate.Items.Clear();
            string[] files = Directory.GetFiles(folder, "*.xml");
            string name;
            foreach (string file in files)
            {
                // Files in the folder that fail CheckExportLibrary are skipped, so only usable
                // libraries can be chosen.
                if (ExportRuleLibraryBuilder.CheckExportLibrary(file))
                {
                    name = Path.GetFileName(file);
                    m_cmbTemplate.Items.Add(name);
                }
            }
            // If nothing valid is found the user is warned and the combo stays empty with no
            // selection.
            if (m_cmbTemplate.Items.Count == 0)
            {
                MessageBox.Show(string.Format(ResManager.GetString("TXT_WARNING_NO_EXPORT_TEMPLATE"), UICAMConverterSettings.Instance.ExportTemplatePath), "No export template file");
                return;
            }
            m_cmbTemplate.SelectedIndex = 0;
            for (int index = 0; index < m_cmbTemplate.Items.Count; index++)
            {
                // Reading Generator may create the RapidGenerator on first use, which also
                // initializes the export entity and resets the robot.
                if (m_cmbTemplate.Items[index].ToString() == UIItems.Instance.Generator._TemplateFileName)
                {
                    m_cmbTemplate.SelectedIndex = index;
                    return;
                }
            }
        }

        /// <summary>
        /// Same scan as the import page: valid CNC libraries only, preselecting
        /// GCodeTemplateFileName or else the first entry.
        /// </summary>
        public void InitGcode()
        {
            string folder = UICAMConverterSettings.Instance.ImportTemplatePath;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string[] files = Directory.GetFiles(folder, "*.xml");
            m_cmbCNClib.Items.Clear();
            if (files.Length > 0)
            {
                string name;
                foreach (string file in files)
                {
                    if (GcodeRuleLibraryBuilder.CheckCNCCodeLibrary(file))
                    {
                        name = Path.GetFileName(file);
                        m_cmbCNClib.Items.Add(name);
                    }
                }
            }
            if (m_cmbCNClib.Items.Count == 0)
            {
                MessageBox.Show(string.Format(ResManager.GetString("TXT_WARNING_NO_IMPORT_TEMPLATE"), UICAMConverterSettings.Instance.ImportTemplatePath), "No CNC code template file");
                return;
            }
            m_cmbCNClib.SelectedIndex = 0;
            for (int index = 0; index < m_cmbCNClib.Items.Count; index++)
            {
                if (m_cmbCNClib.Items[index].ToString() == UICAMConverterSettings.Instance.GCodeTemplateFileName)
                {
                    m_cmbCNClib.SelectedIndex = index;
                    return;
                }
            }
        }

        private void m_BtnDetail_Click(object sender, EventArgs e)
        {
            // Both libraries are built from their folder plus the selected file name; the details
            // dialog opens only when both builds return an object.
            ExportRuleLibrary exportLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(UICAMConverterSettings.Instance.ExportTemplatePath, m_cmbTemplate.Text);
            GcodeRuleLibrary gcodeLibrary = GcodeRuleLibraryBuilder.BuildInitLibrary(UICAMConverterSettings.Instance.ImportTemplatePath, m_cmbCNClib.Text);
            if (exportLibrary != null && gcodeLibrary != null)
            {
                using (FrmTemplateDetails details = new FrmTemplateDetails(exportLibrary, gcodeLibrary))
                {
                    details.ShowDialog();
                }
            }
        }

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            // Both choices are saved only here, so the rest of the conversion sees them only after
            // OK.
            UICAMConverterSettings.Instance.GCodeTemplateFileName = m_cmbCNClib.Text;
            UIItems.Instance.Generator._TemplateFileName = m_cmbTemplate.Text;
            Close();
        }
    }
}
