/*
 * Asks before an export overwrites the program modules already in the export folder. Yes lets the
 * export continue and write over them; No, or closing the window, leaves the folder as it is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Shown modally, the caller reads the answer from the result of the button pressed.
    /// AcceptButton is Yes, so Enter confirms the overwrite, and CancelButton is No, so Escape
    /// answers No.
    /// </summary>
    public class FrmCheckFolder : Form
    {
        private Label _warningLabel;
        private Label _continueLabel;
        private Button _yesButton;
        private Button _noButton;

        public FrmCheckFolder()
        {
            // The texts are set only after InitializeComponent, because the labels and buttons
            // exist only once it has run; each is looked up by key in ResManager.
            InitializeComponent();
            this.Text = ResManager.GetString("EXPORT_CHECKFORDER_TITLE");
            _warningLabel.Text = ResManager.GetString("EXPORT_CHECKFORDER_WORNING");
            _continueLabel.Text = ResManager.GetString("EXPORT_CHECKFORDER_CONTINUE");
            _yesButton.Text = ResManager.GetString("BUTTON_YES");
            _noButton.Text = ResManager.GetString("BUTTON_NO");
        }

        /// <summary>
        /// The layout is fixed: both labels are 320 px wide, and the buttons sit at the lower
        /// right.
        /// </summary>
        private void InitializeComponent()
        {
            this._warningLabel = new Label();
            this._continueLabel = new Label();
            this._yesButton = new Button();
            this._noButton = new Button();
            this.SuspendLayout();
            // 
            // _warningLabel
            // 
            this._warningLabel.Location = new Point(12, 12);
            this._warningLabel.Name = "_warningLabel";
            this._warningLabel.Size = new Size(320, 40);
            this._warningLabel.TabIndex = 0;
            // 
            // _continueLabel
            // 
            this._continueLabel.Location = new Point(12, 56);
            this._continueLabel.Name = "_continueLabel";
            this._continueLabel.Size = new Size(320, 20);
            this._continueLabel.TabIndex = 1;
            // 
            // _yesButton
            // 
            this._yesButton.DialogResult = DialogResult.Yes;
            this._yesButton.Location = new Point(176, 86);
            this._yesButton.Name = "_yesButton";
            this._yesButton.Size = new Size(75, 23);
            this._yesButton.TabIndex = 2;
            // 
            // _noButton
            // 
            this._noButton.DialogResult = DialogResult.No;
            this._noButton.Location = new Point(257, 86);
            this._noButton.Name = "_noButton";
            this._noButton.Size = new Size(75, 23);
            this._noButton.TabIndex = 3;
            // 
            // FrmCheckFolder
            // 
            this.AcceptButton = this._yesButton;
            this.CancelButton = this._noButton;
            this.ClientSize = new Size(344, 121);
            this.Controls.Add(this._warningLabel);
            this.Controls.Add(this._continueLabel);
            this.Controls.Add(this._yesButton);
            this.Controls.Add(this._noButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCheckFolder";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}
