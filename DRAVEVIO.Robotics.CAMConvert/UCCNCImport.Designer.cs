using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio.Controllers;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using Tooling = DRAVEVIO.Robotics.Process.Motion.Tooling;
using DRAVEVIO.Robotics.RobotStudio.Controllers.RapidDomain;
using System.Xml.Serialization;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// æ“ä½œæ–‡ä»¶ç›¸å…³æŽ§ä»¶
    /// </summary>
    public partial class UCCNCImport : UserControl
    {
        #region å­?æŽ§ä»¶
        /// <summary>
        /// Designer generated code.
        /// </summary>
        private IContainer components = null;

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
        /// Designer generated code.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cmbCNClib = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_btnImportGCodeFile = new System.Windows.Forms.Button();
            this.m_txtImportedFile = new System.Windows.Forms.TextBox();
            this._minPointLabel = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cmbCNClib);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.m_btnImportGCodeFile);
            this.groupBox1.Controls.Add(this.m_txtImportedFile);
            this.groupBox1.Controls.Add(this._minPointLabel);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Location = new System.Drawing.Point(2, 2);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(434, 269);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Import CNC code";
            // 
            // m_cmbCNClib
            // 
            this.m_cmbCNClib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbCNClib.FormattingEnabled = true;
            this.m_cmbCNClib.Location = new System.Drawing.Point(215, 37);
            this.m_cmbCNClib.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbCNClib.Name = "m_cmbCNClib";
            this.m_cmbCNClib.Size = new System.Drawing.Size(182, 21);
            this.m_cmbCNClib.TabIndex = 13;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 37);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(84, 13);
            this.label2.TabIndex = 12;
            this.label2.Text = "CNC Rule library";
            // 
            // m_btnImportGCodeFile
            // 
            this.m_btnImportGCodeFile.Location = new System.Drawing.Point(387, 86);
            this.m_btnImportGCodeFile.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnImportGCodeFile.Name = "m_btnImportGCodeFile";
            this.m_btnImportGCodeFile.Size = new System.Drawing.Size(27, 19);
            this.m_btnImportGCodeFile.TabIndex = 6;
            this.m_btnImportGCodeFile.Text = "...";
            this.m_btnImportGCodeFile.UseVisualStyleBackColor = true;
            this.m_btnImportGCodeFile.Click += new System.EventHandler(this.m_btnImportGCodeFile_Click);
            // 
            // m_txtImportedFile
            // 
            this.m_txtImportedFile.Location = new System.Drawing.Point(215, 87);
            this.m_txtImportedFile.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtImportedFile.Name = "m_txtImportedFile";
            this.m_txtImportedFile.Size = new System.Drawing.Size(162, 20);
            this.m_txtImportedFile.TabIndex = 3;
            // 
            // _minPointLabel
            // 
            this._minPointLabel.AutoSize = true;
            this._minPointLabel.Location = new System.Drawing.Point(6, 134);
            this._minPointLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._minPointLabel.Name = "_minPointLabel";
            this._minPointLabel.Size = new System.Drawing.Size(202, 13);
            this._minPointLabel.TabIndex = 2;
            this._minPointLabel.Text = "Minimum points number in each operation";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 89);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(104, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Import CNC code file";
            // 
            // UCCNCImport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCCNCImport";
            this.Size = new System.Drawing.Size(438, 283);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox groupBox1;
        #endregion å­?æŽ§ä»¶
        private System.Windows.Forms.Button m_btnImportGCodeFile;
        private System.Windows.Forms.TextBox m_txtImportedFile;
        private System.Windows.Forms.Label _minPointLabel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox m_cmbCNClib;
        private System.Windows.Forms.Label label2;
    }
}
