namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmProgressBar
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
            this.m_progressBar = new System.Windows.Forms.ProgressBar();
            this.m_progressLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_progressBar
            // 
            this.m_progressBar.Location = new System.Drawing.Point(26, 17);
            this.m_progressBar.Name = "m_progressBar";
            this.m_progressBar.Size = new System.Drawing.Size(348, 23);
            this.m_progressBar.TabIndex = 1;
            // 
            // m_progressLabel
            // 
            this.m_progressLabel.AutoSize = true;
            this.m_progressLabel.Location = new System.Drawing.Point(181, 23);
            this.m_progressLabel.Name = "m_progressLabel";
            this.m_progressLabel.Size = new System.Drawing.Size(35, 13);
            this.m_progressLabel.TabIndex = 3;
            this.m_progressLabel.Text = "label1";
            this.m_progressLabel.Visible = false;
            // 
            // FrmProgressBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(405, 57);
            this.ControlBox = false;
            this.Controls.Add(this.m_progressLabel);
            this.Controls.Add(this.m_progressBar);
            this.Name = "FrmProgressBar";
            this.Text = "In Progress";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ProgressBar m_progressBar;
        private System.Windows.Forms.Label m_progressLabel;
    }
}
