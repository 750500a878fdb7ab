/*
 * Lets the user pick a CNC code file and a CNC rule library from the import template folder, and
 * stores both in the shared UICAMConverterSettings. The constructor fills the library list once;
 * InitPageImport refreshes the file box from the saved path; the browse button (or CNCFileAlert)
 * updates the path and SourceType; SaveData copies options and the chosen library name into
 * settings before conversion. The full path lives only in settings, while the text box shows just
 * the file name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class UCCNCImport : UserControl
    {
        /// <summary>
        /// Upper-case extensions that mark a file as APT; GetFileType upper-cases the input before
        /// comparing, so ".cls" matches too.
        /// </summary>
        private static readonly string[] AptFileExtensions = new string[] { ".APT", ".CLS" };

        /// <summary>
        /// Set only when the browse dialog returns OK; left unchanged if the user cancels.
        /// </summary>
        public SourceFileType SourceType { get; set; }

        public UCCNCImport()
        {
            // InitializeComponent must run first, because BuildControls and InitGcode use the
            // controls it creates.
            InitializeComponent();
            BuildControls();
            InitGcode();
            _minPointLabel.Visible = false;
        }

        /// <summary>
        /// Lists every XML file in the import template folder that passes CheckCNCCodeLibrary and
        /// preselects the one saved as GCodeTemplateFileName, else the first entry.
        /// </summary>
        private void InitGcode()
        {
            string folder = UICAMConverterSettings.Instance.ImportTemplatePath;
            if (!Directory.Exists(folder))
            {
                // Created so GetFiles below does not throw on a fresh install; the list is then
                // simply empty.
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
                        // Shows only the file name, e.g. "C:\T\fanuc.xml" becomes "fanuc.xml",
                        // which is the form the saved name is compared against.
                        name = Path.GetFileName(file);
                        m_cmbCNClib.Items.Add(name);
                    }
                }
            }
            // With no valid library the user is warned and the combo is left with no selection.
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

        private void BuildControls()
        {
            groupBox1.Text = ResManager.GetString("IMPORT_INPUT_CNC_CODE");
            _minPointLabel.Text = ResManager.GetString("IMPORT_INPUT_MIN_POINTS");
            label1.Text = ResManager.GetString("IMPORT_INPUT_CNC_FILE");
        }

        /// <summary>
        /// Refreshes the file box from the saved path; a path whose file no longer exists is
        /// cleared from settings as well, so later steps do not use a stale file.
        /// </summary>
        public void InitPageImport()
        {
            string folder = UICAMConverterSettings.Instance.ImportTemplatePath;
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            string filePath = UICAMConverterSettings.Instance.FilePathName;
            if (!File.Exists(filePath))
            {
                m_txtImportedFile.Text = string.Empty;
                UICAMConverterSettings.Instance.FilePathName = string.Empty;
            }
            else
            {
                m_txtImportedFile.Text = Path.GetFileName(filePath);
            }
            // Read-only so the path can only change through the browse dialog, which keeps the
            // text box and settings in step.
            m_txtImportedFile.ReadOnly = true;
        }

        private void m_btnImportGCodeFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = ResManager.GetString("IMPORT_INPUT_FILTER_CNC_FILE") + " (*.nc;*.cls;*.apt)|*.nc;*.cls;*apt|" + ResManager.GetString("IMPORT_INPUT_FILTER_GCODE_FILE") + "(*.*)|*.*|" + ResManager.GetString("IMPORT_INPUT_FILTER_APT_FILE") + "(*.*)|*.*";
            dialog.Title = ResManager.GetString("IMPORT_INPUT_CNC_FILE");
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Filter 1 decides the type from the extension; filters 2 and 3 force G-code or
                // APT whatever the extension is.
                if (dialog.FilterIndex == 1)
                {
                    SourceType = GetFileType(dialog.FileName);
                }
                else if (dialog.FilterIndex == 2)
                {
                    SourceType = SourceFileType.GCode;
                }
                else if (dialog.FilterIndex == 3)
                {
                    SourceType = SourceFileType.APT;
                }
                UICAMConverterSettings.Instance.FilePathName = dialog.FileName;
                string filePath = UICAMConverterSettings.Instance.FilePathName;
                m_txtImportedFile.Text = Path.GetFileName(filePath);
            }
        }

        /// <summary>
        /// Returns APT for ".apt" or ".cls" in any case, and GCode for anything else, including a
        /// name with no extension; e.g. "part.CLS" gives APT, "part.nc" gives GCode.
        /// </summary>
        private SourceFileType GetFileType(string filename)
        {
            SourceFileType type = SourceFileType.GCode;
            string extension = Path.GetExtension(filename).ToUpper();
            foreach (string aptExtension in AptFileExtensions)
            {
                if (extension.Equals(aptExtension))
                {
                    type = SourceFileType.APT;
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// Copies the merge flag and minimum point count into the static OperationData fields and
        /// saves the selected library name.
        /// </summary>
        public void SaveData()
        {
            OperationData.MergeOperationEnabled = UICAMConverterSettings.Instance.Options.MergeOperationEnabled;
            OperationData.MinPointCount = UICAMConverterSettings.Instance.Options.MinPoints;
            UICAMConverterSettings.Instance.GCodeTemplateFileName = m_cmbCNClib.Text;
        }

        /// <summary>
        /// Returns only the displayed file name; the full path is in
        /// UICAMConverterSettings.Instance.FilePathName.
        /// </summary>
        public string getImportedFile()
        {
            return m_txtImportedFile.Text;
        }

        /// <summary>
        /// Opens the same browse dialog as the button; the handler ignores its sender and event
        /// arguments, so nulls are passed.
        /// </summary>
        public void CNCFileAlert()
        {
            m_btnImportGCodeFile_Click(null, null);
        }
    }
}
