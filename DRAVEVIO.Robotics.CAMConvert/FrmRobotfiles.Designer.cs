using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmRobotfiles : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox m_cmbCNClib;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox m_cmbTemplate;
        private System.Windows.Forms.Button m_BtnDetail;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button m_btnOK;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_cmbCNClib = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_cmbTemplate = new System.Windows.Forms.ComboBox();
            this.m_BtnDetail = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_cmbCNClib
            // 
            this.m_cmbCNClib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbCNClib.FormattingEnabled = true;
            this.m_cmbCNClib.Location = new System.Drawing.Point(127, 23);
            this.m_cmbCNClib.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_cmbCNClib.Name = "m_cmbCNClib";
            this.m_cmbCNClib.Size = new System.Drawing.Size(182, 21);
            this.m_cmbCNClib.TabIndex = 7;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 26);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 6;
            this.label2.Text = "CNC Rule library";
            // 
            // m_cmbTemplate
            // 
            this.m_cmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbTemplate.FormattingEnabled = true;
            this.m_cmbTemplate.Location = new System.Drawing.Point(127, 65);
            this.m_cmbTemplate.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_cmbTemplate.Name = "m_cmbTemplate";
            this.m_cmbTemplate.Size = new System.Drawing.Size(182, 21);
            this.m_cmbTemplate.TabIndex = 10;
            // 
            // m_BtnDetail
            // 
            this.m_BtnDetail.Location = new System.Drawing.Point(157, 105);
            this.m_BtnDetail.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_BtnDetail.Name = "m_BtnDetail";
            this.m_BtnDetail.Size = new System.Drawing.Size(74, 25);
            this.m_BtnDetail.TabIndex = 9;
            this.m_BtnDetail.Text = "Details";
            this.m_BtnDetail.UseVisualStyleBackColor = true;
            this.m_BtnDetail.Click += new System.EventHandler(this.m_BtnDetail_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 67);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(92, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Export Rule library";
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(235, 105);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(74, 25);
            this.m_btnOK.TabIndex = 11;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // FrmRobotfiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(334, 141);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.m_cmbTemplate);
            this.Controls.Add(this.m_BtnDetail);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_cmbCNClib);
            this.Controls.Add(this.label2);
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "FrmRobotfiles";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
