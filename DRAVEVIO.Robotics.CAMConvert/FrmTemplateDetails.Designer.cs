namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class FrmTemplateDetails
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
            this.m_dataGridView = new System.Windows.Forms.DataGridView();
            this.Cinstruction = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Cparameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Behavior = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rroutine = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Rparameter = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m_labCNCLib = new System.Windows.Forms.Label();
            this.m_labExportLib = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // m_dataGridView
            // 
            this.m_dataGridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.m_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.m_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Cinstruction,
            this.Cparameter,
            this.Behavior,
            this.Rroutine,
            this.Rparameter});
            this.m_dataGridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.m_dataGridView.Location = new System.Drawing.Point(12, 84);
            this.m_dataGridView.Name = "m_dataGridView";
            this.m_dataGridView.RowTemplate.Height = 24;
            this.m_dataGridView.Size = new System.Drawing.Size(604, 265);
            this.m_dataGridView.TabIndex = 0;
            // 
            // Cinstruction
            // 
            this.Cinstruction.HeaderText = "CNC instruction";
            this.Cinstruction.Name = "Cinstruction";
            this.Cinstruction.Width = 119;
            // 
            // Cparameter
            // 
            this.Cparameter.HeaderText = "CNC parameter";
            this.Cparameter.Name = "Cparameter";
            this.Cparameter.Width = 119;
            // 
            // Behavior
            // 
            this.Behavior.HeaderText = "Behavior";
            this.Behavior.Name = "Behavior";
            this.Behavior.Width = 89;
            // 
            // Rroutine
            // 
            this.Rroutine.HeaderText = "Rapid routine";
            this.Rroutine.Name = "Rroutine";
            this.Rroutine.Width = 108;
            // 
            // Rparameter
            // 
            this.Rparameter.HeaderText = "Rapid parameter";
            this.Rparameter.Name = "Rparameter";
            this.Rparameter.Width = 127;
            // 
            // m_labCNCLib
            // 
            this.m_labCNCLib.AutoSize = true;
            this.m_labCNCLib.Location = new System.Drawing.Point(127, 18);
            this.m_labCNCLib.Name = "m_labCNCLib";
            this.m_labCNCLib.Size = new System.Drawing.Size(300, 17);
            this.m_labCNCLib.TabIndex = 1;
            this.m_labCNCLib.Text = "CNC Rule library:3D printer G code rule library";
            // 
            // m_labExportLib
            // 
            this.m_labExportLib.AutoSize = true;
            this.m_labExportLib.Location = new System.Drawing.Point(127, 51);
            this.m_labExportLib.Name = "m_labExportLib";
            this.m_labExportLib.Size = new System.Drawing.Size(281, 17);
            this.m_labExportLib.TabIndex = 2;
            this.m_labExportLib.Text = "Export template library:3D printer templates";
            // 
            // FrmTemplateDetails
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(628, 361);
            this.Controls.Add(this.m_labExportLib);
            this.Controls.Add(this.m_labCNCLib);
            this.Controls.Add(this.m_dataGridView);
            this.Name = "FrmTemplateDetails";
            this.Text = "FrmTemplateDetails";
            ((System.ComponentModel.ISupportInitialize)(this.m_dataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView m_dataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cinstruction;
        private System.Windows.Forms.DataGridViewTextBoxColumn Cparameter;
        private System.Windows.Forms.DataGridViewTextBoxColumn Behavior;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rroutine;
        private System.Windows.Forms.DataGridViewTextBoxColumn Rparameter;
        private System.Windows.Forms.Label m_labCNCLib;
        private System.Windows.Forms.Label m_labExportLib;
    }
}
