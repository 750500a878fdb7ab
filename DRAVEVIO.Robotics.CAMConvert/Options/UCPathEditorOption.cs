/*
 * Path editor options page: whether the path editor shows and takes target positions as absolute
 * values or relative to the target (PositionMethod 0 or 1; the path editor is relative only for 1).
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    public class UCPathEditorOption : UserControl, IUCContentOption
    {
        private GroupBox _positionGroup;
        private RadioButton _absoluteRadio;
        private RadioButton _relativeRadio;

        public UCPathEditorOption(CCOptions options)
        {
            InitializeComponent();
            _positionGroup.Text = ResManager.GetString("PositionMode");
            _absoluteRadio.Text = ResManager.GetString("PositionModeAbsolute");
            _relativeRadio.Text = ResManager.GetString("PositionModeRelative");

            // Any PositionMethod other than 1 selects Absolute. A value such as 2 therefore shows
            // as absolute, and Save then writes 0.
            _relativeRadio.Checked = options.PositionMethod == 1;
            // Both radios are set explicitly so that exactly one is checked from the start.
            _absoluteRadio.Checked = !_relativeRadio.Checked;
        }

        /// <summary>
        /// Relative maps to 1 and Absolute to 0, the only two values the page writes.
        /// </summary>
        public void Save(CCOptions options)
        {
            options.PositionMethod = _relativeRadio.Checked ? 1 : 0;
        }

        private void InitializeComponent()
        {
            this._positionGroup = new GroupBox();
            this._absoluteRadio = new RadioButton();
            this._relativeRadio = new RadioButton();
            this._positionGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _positionGroup
            // 
            this._positionGroup.Controls.Add(this._absoluteRadio);
            this._positionGroup.Controls.Add(this._relativeRadio);
            this._positionGroup.Location = new Point(3, 3);
            this._positionGroup.Name = "_positionGroup";
            this._positionGroup.Size = new Size(300, 75);
            this._positionGroup.TabIndex = 0;
            this._positionGroup.TabStop = false;
            // 
            // _absoluteRadio
            // 
            this._absoluteRadio.AutoSize = true;
            this._absoluteRadio.Location = new Point(12, 20);
            this._absoluteRadio.Name = "_absoluteRadio";
            this._absoluteRadio.TabIndex = 0;
            // 
            // _relativeRadio
            // 
            this._relativeRadio.AutoSize = true;
            this._relativeRadio.Location = new Point(12, 45);
            this._relativeRadio.Name = "_relativeRadio";
            this._relativeRadio.TabIndex = 1;
            // 
            // UCPathEditorOption
            // 
            this.Controls.Add(this._positionGroup);
            this.Name = "UCPathEditorOption";
            this.Size = new Size(320, 300);
            this._positionGroup.ResumeLayout(false);
            this._positionGroup.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
