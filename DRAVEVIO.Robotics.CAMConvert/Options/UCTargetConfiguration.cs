/*
 * Target configuration options page: the height, in mm, of the layer in which the target
 * configuration panel draws its external axis preview.
 */
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    public class UCTargetConfiguration : UserControl, IUCContentOption
    {
        private GroupBox _previewGroup;
        private Label _heightLabel;
        private NumericUpDown _heightNum;

        public UCTargetConfiguration(CCOptions options)
        {
            InitializeComponent();
            _previewGroup.Text = ResManager.GetString("ExAxisPreviewSettings");
            _heightLabel.Text = ResManager.GetString("TheHeightOfTargetPresentationLayer");

            decimal height = (decimal)options.ExAxisPreviewHeight;
            // NumericUpDown throws when Value is set outside Minimum..Maximum (±100000 here), so a
            // stored height out of that range is clamped first: 250000 shows as 100000.
            _heightNum.Value = System.Math.Min(_heightNum.Maximum, System.Math.Max(_heightNum.Minimum, height));
        }

        public void Save(CCOptions options)
        {
            // Writes back the shown value, so a height clamped on load is stored clamped once this
            // page is saved.
            options.ExAxisPreviewHeight = (double)_heightNum.Value;
        }

        private void InitializeComponent()
        {
            this._previewGroup = new GroupBox();
            this._heightLabel = new Label();
            this._heightNum = new NumericUpDown();
            this._previewGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._heightNum)).BeginInit();
            this.SuspendLayout();
            // 
            // _previewGroup
            // 
            this._previewGroup.Controls.Add(this._heightLabel);
            this._previewGroup.Controls.Add(this._heightNum);
            this._previewGroup.Location = new Point(3, 3);
            this._previewGroup.Name = "_previewGroup";
            this._previewGroup.Size = new Size(300, 60);
            this._previewGroup.TabIndex = 0;
            this._previewGroup.TabStop = false;
            // 
            // _heightLabel
            // 
            this._heightLabel.Location = new Point(10, 24);
            this._heightLabel.Name = "_heightLabel";
            this._heightLabel.Size = new Size(190, 20);
            this._heightLabel.TabIndex = 0;
            // 
            // _heightNum
            // 
            this._heightNum.DecimalPlaces = 1;
            this._heightNum.Location = new Point(206, 22);
            this._heightNum.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this._heightNum.Minimum = new decimal(new int[] { 100000, 0, 0, int.MinValue });
            this._heightNum.Name = "_heightNum";
            this._heightNum.Size = new Size(85, 20);
            this._heightNum.TabIndex = 1;
            // 
            // UCTargetConfiguration
            // 
            this.Controls.Add(this._previewGroup);
            this.Name = "UCTargetConfiguration";
            this.Size = new Size(320, 300);
            this._previewGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._heightNum)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
