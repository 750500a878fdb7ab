namespace DRAVEVIO.Robotics.CAMConvert.Options
{
    partial class UCImportOptions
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._thcGroup = new System.Windows.Forms.GroupBox();
            this._thcDataGrid = new System.Windows.Forms.DataGridView();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column10 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column11 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._minTargetCountText = new System.Windows.Forms.TextBox();
            this._minTargetCountLabel = new System.Windows.Forms.Label();
            this._mergeCheck = new System.Windows.Forms.CheckBox();
            this._mergeGroup = new System.Windows.Forms.GroupBox();
            this._thcGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._thcDataGrid)).BeginInit();
            this._mergeGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // _THCGroup
            // 
            this._thcGroup.Controls.Add(this._thcDataGrid);
            this._thcGroup.Location = new System.Drawing.Point(4, 88);
            this._thcGroup.Name = "_THCGroup";
            this._thcGroup.Size = new System.Drawing.Size(401, 252);
            this._thcGroup.TabIndex = 5;
            this._thcGroup.TabStop = false;
            this._thcGroup.Text = "Tool height  compensation settings for G43";
            // 
            // _thcDataGrid
            // 
            this._thcDataGrid.AllowUserToDeleteRows = false;
            this._thcDataGrid.AllowUserToResizeColumns = false;
            this._thcDataGrid.AllowUserToResizeRows = false;
            this._thcDataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._thcDataGrid.BackgroundColor = System.Drawing.Color.White;
            this._thcDataGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._thcDataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column4,
            this.Column10,
            this.Column11});
            this._thcDataGrid.Location = new System.Drawing.Point(11, 21);
            this._thcDataGrid.Name = "_thcDataGrid";
            this._thcDataGrid.Size = new System.Drawing.Size(380, 219);
            this._thcDataGrid.TabIndex = 0;
            this._thcDataGrid.RowValidating += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this._thcDataGrid_RowValidating);
            // 
            // Column4
            // 
            this.Column4.HeaderText = "Number";
            this.Column4.Name = "Column4";
            this.Column4.Width = 60;
            // 
            // Column10
            // 
            this.Column10.HeaderText = "Value(mm)";
            this.Column10.Name = "Column10";
            this.Column10.Width = 60;
            // 
            // Column11
            // 
            this.Column11.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column11.HeaderText = "Comment";
            this.Column11.Name = "Column11";
            // 
            // _minTargetCountText
            // 
            this._minTargetCountText.Location = new System.Drawing.Point(310, 47);
            this._minTargetCountText.Name = "_minTargetCountText";
            this._minTargetCountText.Size = new System.Drawing.Size(79, 20);
            this._minTargetCountText.TabIndex = 4;
            // 
            // _minTargetCountLabel
            // 
            this._minTargetCountLabel.AutoSize = true;
            this._minTargetCountLabel.Location = new System.Drawing.Point(6, 50);
            this._minTargetCountLabel.Name = "_minTargetCountLabel";
            this._minTargetCountLabel.Size = new System.Drawing.Size(298, 13);
            this._minTargetCountLabel.TabIndex = 3;
            this._minTargetCountLabel.Text = "Merge 2 operations in case that targets number is smaller than";
            // 
            // _mergeCheck
            // 
            this._mergeCheck.AutoSize = true;
            this._mergeCheck.Location = new System.Drawing.Point(10, 25);
            this._mergeCheck.Name = "_mergeCheck";
            this._mergeCheck.Size = new System.Drawing.Size(232, 17);
            this._mergeCheck.TabIndex = 6;
            this._mergeCheck.Text = "Merge operation during importing CNC code";
            this._mergeCheck.UseVisualStyleBackColor = true;
            // 
            // _mergeGroup
            // 
            this._mergeGroup.Controls.Add(this._mergeCheck);
            this._mergeGroup.Controls.Add(this._minTargetCountLabel);
            this._mergeGroup.Controls.Add(this._minTargetCountText);
            this._mergeGroup.Location = new System.Drawing.Point(4, 3);
            this._mergeGroup.Name = "_mergeGroup";
            this._mergeGroup.Size = new System.Drawing.Size(401, 79);
            this._mergeGroup.TabIndex = 7;
            this._mergeGroup.TabStop = false;
            this._mergeGroup.Text = "Operation Mergement in importing";
            // 
            // UCImportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mergeGroup);
            this.Controls.Add(this._thcGroup);
            this.Name = "UCImportOptions";
            this.Size = new System.Drawing.Size(411, 350);
            this._thcGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._thcDataGrid)).EndInit();
            this._mergeGroup.ResumeLayout(false);
            this._mergeGroup.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.GroupBox _thcGroup;
        private System.Windows.Forms.DataGridView _thcDataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column10;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column11;
        private System.Windows.Forms.TextBox _minTargetCountText;
        private System.Windows.Forms.Label _minTargetCountLabel;
        private System.Windows.Forms.CheckBox _mergeCheck;
        private System.Windows.Forms.GroupBox _mergeGroup;
    }
}
