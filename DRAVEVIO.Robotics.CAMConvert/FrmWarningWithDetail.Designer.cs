namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmWarningWithDetail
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmWarningWithDetail));
            this.m_btnDetail = new System.Windows.Forms.Button();
            this.richTextBox1 = new System.Windows.Forms.RichTextBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_warnMsg = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_btnDetail
            // 
            resources.ApplyResources(this.m_btnDetail, "m_btnDetail");
            this.m_btnDetail.Name = "m_btnDetail";
            this.m_btnDetail.UseVisualStyleBackColor = true;
            this.m_btnDetail.Click += new System.EventHandler(this.m_btnDetail_Click);
            // 
            // richTextBox1
            // 
            this.richTextBox1.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            resources.ApplyResources(this.richTextBox1, "richTextBox1");
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.ReadOnly = true;
            // 
            // m_btnOK
            // 
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.m_btnOK, "m_btnOK");
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_warnMsg
            // 
            resources.ApplyResources(this.m_warnMsg, "m_warnMsg");
            this.m_warnMsg.Name = "m_warnMsg";
            // 
            // FrmWarningWithDetail
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.CancelButton = this.m_btnOK;
            this.ControlBox = false;
            this.Controls.Add(this.m_warnMsg);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_btnDetail);
            this.Controls.Add(this.richTextBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmWarningWithDetail";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button m_btnDetail;
        private System.Windows.Forms.RichTextBox richTextBox1;
        private System.Windows.Forms.Button m_btnOK;
        private System.Windows.Forms.Label m_warnMsg;
    }
}
