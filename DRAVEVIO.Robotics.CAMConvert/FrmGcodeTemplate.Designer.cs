namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmGcodeTemplate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cmbCNClib = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cmbCNClib
            // 
            this.m_cmbCNClib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbCNClib.FormattingEnabled = true;
            this.m_cmbCNClib.Location = new System.Drawing.Point(192, 45);
            this.m_cmbCNClib.Name = "m_cmbCNClib";
            this.m_cmbCNClib.Size = new System.Drawing.Size(242, 24);
            this.m_cmbCNClib.TabIndex = 9;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(50, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(112, 17);
            this.label2.TabIndex = 8;
            this.label2.Text = "CNC Rule library";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(426, 102);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(92, 28);
            this.button1.TabIndex = 10;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FrmGcodeTemplate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(530, 142);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_cmbCNClib);
            this.Controls.Add(this.label2);
            this.Name = "FrmGcodeTemplate";
            this.Text = "Gcode template";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox m_cmbCNClib;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button button1;
    }
}
