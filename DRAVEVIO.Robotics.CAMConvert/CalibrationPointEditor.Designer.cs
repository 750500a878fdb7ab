namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class CalibrationPointEditor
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
            this._btnApply = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this._gbname = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._gbPosition = new System.Windows.Forms.GroupBox();
            this._pickPosition = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._gbname.SuspendLayout();
            this._gbPosition.SuspendLayout();
            this.SuspendLayout();
            // 
            // _btnApply
            // 
            this._btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnApply.Enabled = false;
            this._btnApply.Location = new System.Drawing.Point(116, 118);
            this._btnApply.Name = "_btnApply";
            this._btnApply.Size = new System.Drawing.Size(75, 24);
            this._btnApply.TabIndex = 3;
            this._btnApply.Text = "Apply";
            this._btnApply.UseVisualStyleBackColor = true;
            this._btnApply.Click += new System.EventHandler(this._btnApply_Click);
            // 
            // _btnClose
            // 
            this._btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._btnClose.Location = new System.Drawing.Point(197, 118);
            this._btnClose.Name = "_btnClose";
            this._btnClose.Size = new System.Drawing.Size(75, 24);
            this._btnClose.TabIndex = 4;
            this._btnClose.Text = "Close";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _gbname
            // 
            this._gbname.Controls.Add(this._tbName);
            this._gbname.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbname.Location = new System.Drawing.Point(0, 0);
            this._gbname.Name = "_gbname";
            this._gbname.Size = new System.Drawing.Size(275, 44);
            this._gbname.TabIndex = 1;
            this._gbname.TabStop = false;
            this._gbname.Text = "Name";
            // 
            // _tbName
            // 
            this._tbName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tbName.Enabled = false;
            this._tbName.Location = new System.Drawing.Point(3, 16);
            this._tbName.Name = "_tbName";
            this._tbName.Size = new System.Drawing.Size(269, 20);
            this._tbName.TabIndex = 1;
            // 
            // _gbPosition
            // 
            this._gbPosition.Controls.Add(this._pickPosition);
            this._gbPosition.Dock = System.Windows.Forms.DockStyle.Top;
            this._gbPosition.Location = new System.Drawing.Point(0, 44);
            this._gbPosition.Name = "_gbPosition";
            this._gbPosition.Size = new System.Drawing.Size(275, 68);
            this._gbPosition.TabIndex = 2;
            this._gbPosition.TabStop = false;
            // 
            // _pickPosition
            // 
            this._pickPosition.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pickPosition.ErrorProviderControl = null;
            this._pickPosition.ExpressionErrorString = "Bad Expression";
            this._pickPosition.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pickPosition.LabelText = "Position";
            this._pickPosition.Location = new System.Drawing.Point(3, 16);
            this._pickPosition.MaxValueErrorString = "Value exceeds maximum";
            this._pickPosition.MinValueErrorString = "Value is below minimum";
            this._pickPosition.Name = "_pickPosition";
            this._pickPosition.NumTextBoxes = 3;
            this._pickPosition.ReadOnly = false;
            this._pickPosition.RefCoordSys = null;
            this._pickPosition.ShowLabel = true;
            this._pickPosition.Size = new System.Drawing.Size(269, 34);
            this._pickPosition.TabIndex = 1;
            this._pickPosition.Text = "Position";
            this._pickPosition.VerticalLayout = false;
            this._pickPosition.ValueChanged += new System.EventHandler(this.EnableApply);
            // 
            // CalibrationPointEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnApply);
            this.Controls.Add(this._gbPosition);
            this.Controls.Add(this._gbname);
            this.Name = kCalibrationPointEditorId;
            this.Size = new System.Drawing.Size(275, 149);
            this._gbname.ResumeLayout(false);
            this._gbname.PerformLayout();
            this._gbPosition.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox _gbname;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.GroupBox _gbPosition;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.Button _btnApply;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _pickPosition;
    }
}
