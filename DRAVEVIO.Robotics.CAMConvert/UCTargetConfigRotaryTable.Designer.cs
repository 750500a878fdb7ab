namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class UCTargetConfigRotaryTable
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UCTargetConfigRotaryTable));
            this.m_groupRotary = new System.Windows.Forms.GroupBox();
            this.m_comType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_barAngle = new System.Windows.Forms.TrackBar();
            this.m_PicPositioner = new System.Windows.Forms.PictureBox();
            this.m_numValue = new System.Windows.Forms.NumericUpDown();
            this.m_ValueText = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.m_groupRotary.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_barAngle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicPositioner)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).BeginInit();
            this.SuspendLayout();
            // 
            // m_groupRotary
            // 
            this.m_groupRotary.BackColor = System.Drawing.Color.White;
            this.m_groupRotary.Controls.Add(this.m_comType);
            this.m_groupRotary.Controls.Add(this.label2);
            this.m_groupRotary.Controls.Add(this.label1);
            this.m_groupRotary.Controls.Add(this.m_barAngle);
            this.m_groupRotary.Controls.Add(this.m_PicPositioner);
            this.m_groupRotary.Controls.Add(this.m_numValue);
            this.m_groupRotary.Controls.Add(this.m_ValueText);
            this.m_groupRotary.Controls.Add(this.label5);
            resources.ApplyResources(this.m_groupRotary, "m_groupRotary");
            this.m_groupRotary.Name = "m_groupRotary";
            this.m_groupRotary.TabStop = false;
            // 
            // m_comType
            // 
            this.m_comType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_comType.FormattingEnabled = true;
            this.m_comType.Items.AddRange(new object[] {
            resources.GetString("m_comType.Items"),
            resources.GetString("m_comType.Items1"),
            resources.GetString("m_comType.Items2")});
            resources.ApplyResources(this.m_comType, "m_comType");
            this.m_comType.Name = "m_comType";
            this.m_comType.SelectedIndexChanged += new System.EventHandler(this.m_comType_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // m_barAngle
            // 
            this.m_barAngle.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.m_barAngle, "m_barAngle");
            this.m_barAngle.LargeChange = 10;
            this.m_barAngle.Maximum = 180;
            this.m_barAngle.Minimum = -180;
            this.m_barAngle.Name = "m_barAngle";
            this.m_barAngle.TickFrequency = 10;
            this.m_barAngle.Scroll += new System.EventHandler(this.m_barAngle_Scroll);
            // 
            // m_PicPositioner
            // 
            resources.ApplyResources(this.m_PicPositioner, "m_PicPositioner");
            this.m_PicPositioner.Name = "m_PicPositioner";
            this.m_PicPositioner.TabStop = false;
            // 
            // m_numValue
            // 
            this.m_numValue.DecimalPlaces = 2;
            resources.ApplyResources(this.m_numValue, "m_numValue");
            this.m_numValue.Maximum = new decimal(new int[] {
            180,
            0,
            0,
            0});
            this.m_numValue.Minimum = new decimal(new int[] {
            180,
            0,
            0,
            -2147483648});
            this.m_numValue.Name = "m_numValue";
            this.m_numValue.Value = new decimal(new int[] {
            9999,
            0,
            0,
            131072});
            this.m_numValue.ValueChanged += new System.EventHandler(this.m_numValue_ValueChanged);
            // 
            // m_ValueText
            // 
            resources.ApplyResources(this.m_ValueText, "m_ValueText");
            this.m_ValueText.Name = "m_ValueText";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // UCTargetConfigRotaryTable
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_groupRotary);
            this.Name = "UCTargetConfigRotaryTable";
            this.m_groupRotary.ResumeLayout(false);
            this.m_groupRotary.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_barAngle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PicPositioner)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numValue)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.GroupBox m_groupRotary;
        private System.Windows.Forms.PictureBox m_PicPositioner;
        public System.Windows.Forms.NumericUpDown m_numValue;
        public System.Windows.Forms.ComboBox m_comType;
        private System.Windows.Forms.Label m_ValueText;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TrackBar m_barAngle;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
    }
}
