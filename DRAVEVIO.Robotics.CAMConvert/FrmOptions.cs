/*
 * Options dialog that shows one settings page at a time. Picking an item in the list on the left
 * creates a fresh page with the shared options object and puts it in the content panel. OK asks
 * only the page currently shown to save into those options, then closes; Cancel closes without
 * saving. Because each selection builds a new page, edits on a page left before pressing OK are
 * not saved by this dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{   
    public partial class FrmOptions : Form
    {
        #region private fields
        /// <summary>
        /// Supplies the Options object handed to every page and to Save.
        /// </summary>
        private UICAMConverterSettings _settings;
        private UserControl _contentControl;
        #endregion

        #region constructor
        public FrmOptions(UICAMConverterSettings settings)
        {
            InitializeComponent();

            this.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.POP_OPTIONS_CAP;

            // Indexes follow the item order set in the designer, which the switch in the selection
            // handler also relies on.
            _listView.Groups[0].Header = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.General;            
            _listView.Items[0].Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.OptionImport;
            _listView.Items[1].Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.OptionSpeedInfo;
            _listView.Items[2].Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.OptionSpeedInfoSettings;
            _listView.Items[3].Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.OptionPathEditor;       
            _listView.Items[4].Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.OptionTargetConfiguration;

            _okButton.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.BUTTON_OK;
            _cancelButton.Text = DRAVEVIO.Robotics.CAMConvert.Resources.ppText.BUTTON_CANCEL;

            // Must be set before the first item is selected, because the selection handler reads
            // _settings.Options to build the page.
            _settings = settings;
            _listView.Items[0].Selected = true;
        }
        #endregion

        #region public proprity
        public UserControl ContentControl
        {
            get { return _contentControl; }
            set
            {
                // Assigning the same control again does nothing; a new one is sized to the panel
                // and replaces whatever the panel held.
                if (_contentControl != value)
                {
                    _contentControl = value;
                    _contentControl.Location = new Point(0, 0);
                    _contentControl.Name = "_contentControl";
                    _contentControl.Size = _contentPanel.Size;
                    
                    // Layout is suspended on both panel and form so that clearing and adding do
                    // not each trigger layout.
                    _contentPanel.SuspendLayout();
                    this.SuspendLayout();
                    Control[] removed = new Control[_contentPanel.Controls.Count];
                    _contentPanel.Controls.CopyTo(removed, 0);
                            _contentPanel.Controls.Clear();
                    foreach (Control c in removed)
                    {
                        if (c != _contentControl) c.Dispose();
                    }
                    _contentPanel.Controls.Add(_contentControl);
                    _contentPanel.ResumeLayout(false);                    
                    this.ResumeLayout(false);
                }
            }
        }
        #endregion

        #region private event handler
        private void _cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            // Pages must implement IUCContentOption; any other content throws instead of closing.
            if (ContentControl is DRAVEVIO.Robotics.CAMConvert.Options.IUCContentOption)
            {
                (ContentControl as DRAVEVIO.Robotics.CAMConvert.Options.IUCContentOption).Save(_settings.Options);
            }
            else
            {
                throw new NotImplementedException(string.Format("{0} not implements IUCContentOption", ContentControl.Name));
            }

            Close();
        }

        private void _listView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared, so the handler acts only when
            // exactly one item is selected.
            if (_listView.SelectedItems.Count == 1)
            {
                switch (_listView.SelectedIndices[0])
                {
                    case 0:
                        ContentControl = new Options.UCImportOptions(_settings.Options);
                        break;

                    case 1:
                        ContentControl = new Options.UCSpeedInfoBasic(_settings.Options);
                        break;

                    case 2:
                        ContentControl = new Options.UCSpeedInfoSettings(_settings.Options);
                        break;

                    case 3:
                        ContentControl = new Options.UCPathEditorOption(_settings.Options);
                        break;

                    case 4:
                        ContentControl = new Options.UCTargetConfiguration(_settings.Options);
                        break;

                    default:
                        break;
                }
            }
        }
        #endregion
    }
}
