namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmSpeed
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.m_textName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_textTCP = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.m_textOri = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_textLeax = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.m_textReax = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.m_labvNC = new System.Windows.Forms.Label();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name";
            // 
            // m_textName
            // 
            this.m_textName.Location = new System.Drawing.Point(114, 6);
            this.m_textName.Name = "m_textName";
            this.m_textName.Size = new System.Drawing.Size(179, 22);
            this.m_textName.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 54);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 17);
            this.label2.TabIndex = 2;
            this.label2.Text = "v_tcp";
            // 
            // m_textTCP
            // 
            this.m_textTCP.Location = new System.Drawing.Point(76, 51);
            this.m_textTCP.Name = "m_textTCP";
            this.m_textTCP.Size = new System.Drawing.Size(217, 22);
            this.m_textTCP.TabIndex = 3;
            this.m_textTCP.Text = "20";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(136, 233);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 27);
            this.button1.TabIndex = 4;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // m_textOri
            // 
            this.m_textOri.Location = new System.Drawing.Point(76, 97);
            this.m_textOri.Name = "m_textOri";
            this.m_textOri.Size = new System.Drawing.Size(217, 22);
            this.m_textOri.TabIndex = 6;
            this.m_textOri.Text = "500";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 100);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(39, 17);
            this.label3.TabIndex = 5;
            this.label3.Text = "v_ori";
            // 
            // m_textLeax
            // 
            this.m_textLeax.Location = new System.Drawing.Point(76, 144);
            this.m_textLeax.Name = "m_textLeax";
            this.m_textLeax.Size = new System.Drawing.Size(217, 22);
            this.m_textLeax.TabIndex = 8;
            this.m_textLeax.Text = "5000";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 147);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(48, 17);
            this.label4.TabIndex = 7;
            this.label4.Text = "v_leax";
            // 
            // m_textReax
            // 
            this.m_textReax.Location = new System.Drawing.Point(76, 189);
            this.m_textReax.Name = "m_textReax";
            this.m_textReax.Size = new System.Drawing.Size(217, 22);
            this.m_textReax.TabIndex = 10;
            this.m_textReax.Text = "1000";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 192);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(50, 17);
            this.label5.TabIndex = 9;
            this.label5.Text = "v_reax";
            // 
            // m_labvNC
            // 
            this.m_labvNC.AutoSize = true;
            this.m_labvNC.Location = new System.Drawing.Point(73, 9);
            this.m_labvNC.Name = "m_labvNC";
            this.m_labvNC.Size = new System.Drawing.Size(42, 17);
            this.m_labvNC.TabIndex = 11;
            this.m_labvNC.Text = "vNC_";
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(218, 233);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 27);
            this.btn_Cancel.TabIndex = 12;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            // 
            // FrmNewSpeed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(309, 270);
            this.Controls.Add(this.btn_Cancel);
            this.Controls.Add(this.m_labvNC);
            this.Controls.Add(this.m_textReax);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.m_textLeax);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.m_textOri);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_textTCP);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.m_textName);
            this.Controls.Add(this.label1);
            this.Name = "FrmNewSpeed";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.Text = "Speed";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox m_textName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_textTCP;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox m_textOri;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox m_textLeax;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox m_textReax;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label m_labvNC;
        private System.Windows.Forms.Button btn_Cancel;
    }
}
