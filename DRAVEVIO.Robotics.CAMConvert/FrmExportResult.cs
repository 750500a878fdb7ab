/*
 * Shows an export report as read-only text, with a button that opens the export directory; the
 * second constructor supplies the message, the directory and the localized captions.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmExportResult : Form
    {
        private string _exportDir;

        public FrmExportResult()
        {
            InitializeComponent();
        }

        public FrmExportResult(string message, string dir)
        {
            InitializeComponent();
            _exportDir = dir;
            _textBox.Text = message;
            _textBox.ReadOnly = true;
            this.Text = ResManager.GetString("EXPORT_RESULT_TITLE");
            _groupBox.Text = ResManager.GetString("EXPORT_RESULT_GROUP_TEXT");
            _openDirLocationButton.Text = ResManager.GetString("EXPORT_OPEN_LOCATION");
        }

        private void _openDirLocationButton_Click(object sender, EventArgs e)
        {
            // Process.Start on a folder path opens that folder through the Windows shell.
            System.Diagnostics.Process.Start(_exportDir);
        }
    }
}
