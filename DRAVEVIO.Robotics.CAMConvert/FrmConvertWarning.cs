/*
 * Lists the program groups that are not ready for converting before a conversion starts: for
 * each group, the nodes whose target configuration is out of date and whether its tool data is
 * missing. Yes converts all the groups anyway, No converts only the groups that are ready, and
 * Cancel converts nothing; UIItems.checksettings acts on the answer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The three buttons carry the results Yes, No and Cancel. Only Cancel is bound to Escape
    /// through CancelButton, and no AcceptButton is set.
    /// </summary>
    public class FrmConvertWarning : Form
    {
        private Label _infoLabel;
        private TextBox _detailText;
        private Button _yesButton;
        private Button _noButton;
        private Button _cancelButton;

        /// <summary>
        /// groups must not be null, since BuildDetails loops over it directly. CheckSettings and
        /// CheckTool run once here, so the text shows the groups as they were when the dialog was
        /// built.
        /// </summary>
        public FrmConvertWarning(List<ProgramGroup> groups)
        {
            InitializeComponent();
            this.Text = ResManager.GetString("CONVERT_WARNING_TITLE");
            _infoLabel.Text = ResManager.GetString("CONVERT_WARNING_INFO");
            _yesButton.Text = ResManager.GetString("BUTTON_YES");
            _noButton.Text = ResManager.GetString("BUTTON_NO");
            _cancelButton.Text = ResManager.GetString("BUTTON_CANCEL");
            _detailText.Text = BuildDetails(groups);
        }

        /// <summary>
        /// One block per group: its name, then the out-of-date settings nodes and the tool
        /// warning, each indented by four spaces.
        /// </summary>
        private static string BuildDetails(List<ProgramGroup> groups)
        {
            // The text is built by concatenation, so an empty list gives an empty box. Example:
            // group G with out-of-date nodes A and B and missing tool data gives four lines: G,
            // then A and B with the out-of-date message, then the tool message, the last three
            // indented. A group that is ready still gets its name line, with nothing under it.
            string text = string.Empty;
            foreach (ProgramGroup group in groups)
            {
                text += group.Name + Environment.NewLine;
                // Each name from CheckSettings is paired with the same message.
                foreach (string name in group.CheckSettings())
                {
                    text += "    " + name + ": " + ResManager.GetString("CONVERT_WARNING_SETTING_OUT") + Environment.NewLine;
                }
                // The tool line is added when CheckTool returns false.
                if (!group.CheckTool())
                {
                    text += "    " + ResManager.GetString("CONVERT_WARNING_TOOL_WRONG") + Environment.NewLine;
                }
            }
            return text;
        }

        private void InitializeComponent()
        {
            this._infoLabel = new Label();
            this._detailText = new TextBox();
            this._yesButton = new Button();
            this._noButton = new Button();
            this._cancelButton = new Button();
            this.SuspendLayout();
            // 
            // _infoLabel
            // 
            this._infoLabel.Location = new Point(12, 9);
            this._infoLabel.Name = "_infoLabel";
            this._infoLabel.Size = new Size(360, 40);
            this._infoLabel.TabIndex = 0;
            // 
            // _detailText
            // 
            this._detailText.Location = new Point(12, 52);
            this._detailText.Multiline = true;
            this._detailText.Name = "_detailText";
            this._detailText.ReadOnly = true;
            this._detailText.ScrollBars = ScrollBars.Vertical;
            this._detailText.Size = new Size(360, 150);
            this._detailText.TabIndex = 1;
            // 
            // _yesButton
            // 
            this._yesButton.DialogResult = DialogResult.Yes;
            this._yesButton.Location = new Point(135, 212);
            this._yesButton.Name = "_yesButton";
            this._yesButton.Size = new Size(75, 23);
            this._yesButton.TabIndex = 2;
            // 
            // _noButton
            // 
            this._noButton.DialogResult = DialogResult.No;
            this._noButton.Location = new Point(216, 212);
            this._noButton.Name = "_noButton";
            this._noButton.Size = new Size(75, 23);
            this._noButton.TabIndex = 3;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = DialogResult.Cancel;
            this._cancelButton.Location = new Point(297, 212);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new Size(75, 23);
            this._cancelButton.TabIndex = 4;
            // 
            // FrmConvertWarning
            // 
            this.CancelButton = this._cancelButton;
            this.ClientSize = new Size(384, 247);
            this.Controls.Add(this._infoLabel);
            this.Controls.Add(this._detailText);
            this.Controls.Add(this._yesButton);
            this.Controls.Add(this._noButton);
            this.Controls.Add(this._cancelButton);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmConvertWarning";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
