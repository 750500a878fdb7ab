namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmAbout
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

        private void InitializeComponent()
        {
            this.m_label3 = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_versionLabel = new System.Windows.Forms.Label();
            this.m_licenseDate = new System.Windows.Forms.Label();
            this.m_camConverterVersion = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_label3
            // 
            this.m_label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_label3.Location = new System.Drawing.Point(15, 97);
            this.m_label3.Name = "m_label3";
            this.m_label3.Size = new System.Drawing.Size(351, 13);
            this.m_label3.TabIndex = 2;
            this.m_label3.Text = "Copyright @ Example Corp 2014";
            this.m_label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(146, 125);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(75, 23);
            this.m_btnOK.TabIndex = 3;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_versionLabel
            // 
            this.m_versionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_versionLabel.Location = new System.Drawing.Point(12, 18);
            this.m_versionLabel.Name = "m_versionLabel";
            this.m_versionLabel.Size = new System.Drawing.Size(354, 13);
            this.m_versionLabel.TabIndex = 4;
            this.m_versionLabel.Text = "label1";
            this.m_versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_licenseDate
            // 
            this.m_licenseDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_licenseDate.Location = new System.Drawing.Point(12, 70);
            this.m_licenseDate.Name = "m_licenseDate";
            this.m_licenseDate.Size = new System.Drawing.Size(354, 13);
            this.m_licenseDate.TabIndex = 5;
            this.m_licenseDate.Text = "label1";
            this.m_licenseDate.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // m_camConverterVersion
            // 
            this.m_camConverterVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_camConverterVersion.Location = new System.Drawing.Point(12, 44);
            this.m_camConverterVersion.Name = "m_camConverterVersion";
            this.m_camConverterVersion.Size = new System.Drawing.Size(354, 13);
            this.m_camConverterVersion.TabIndex = 6;
            this.m_camConverterVersion.Text = "CAMConverter";
            this.m_camConverterVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FrmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 163);
            this.Controls.Add(this.m_camConverterVersion);
            this.Controls.Add(this.m_licenseDate);
            this.Controls.Add(this.m_versionLabel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_label3);
            this.Name = "FrmAbout";
            this.Text = "About Machining PowerPac(Technical Preview)";
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Label m_label3;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Label m_versionLabel;
        private System.Windows.Forms.Label m_licenseDate;
        private System.Windows.Forms.Label m_camConverterVersion;
    }
}
