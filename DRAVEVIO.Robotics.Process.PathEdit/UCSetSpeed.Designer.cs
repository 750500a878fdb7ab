namespace DRAVEVIO.Robotics.Process.PathEdit
{
    partial class UCSetSpeed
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._closeButton = new System.Windows.Forms.Button();
            this._applyButton = new System.Windows.Forms.Button();
            this._methodCombo = new System.Windows.Forms.ComboBox();
            this._methodLabel = new System.Windows.Forms.Label();
            this._gradientTable = new System.Windows.Forms.TableLayoutPanel();
            this._minSpeedText = new System.Windows.Forms.NumericUpDown();
            this._maxSpeedText = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this._fixedTable = new System.Windows.Forms.TableLayoutPanel();
            this._fixedSpeedText = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._gradientTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._minSpeedText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxSpeedText)).BeginInit();
            this._fixedTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fixedSpeedText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _closeButton
            // 
            this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._closeButton.Location = new System.Drawing.Point(249, 212);
            this._closeButton.Name = "_closeButton";
            this._closeButton.Size = new System.Drawing.Size(75, 23);
            this._closeButton.TabIndex = 5;
            this._closeButton.Text = "Close";
            this._closeButton.UseVisualStyleBackColor = true;
            this._closeButton.Click += new System.EventHandler(this._closeButton_Click);
            // 
            // _applyButton
            // 
            this._applyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._applyButton.Location = new System.Drawing.Point(166, 212);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(75, 23);
            this._applyButton.TabIndex = 6;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this._applyButton_Click);
            // 
            // _methodCombo
            // 
            this._methodCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._methodCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._methodCombo.FormattingEnabled = true;
            this._methodCombo.Items.AddRange(new object[] {
            "Fixed",
            "Gradient"});
            this._methodCombo.Location = new System.Drawing.Point(11, 36);
            this._methodCombo.Name = "_methodCombo";
            this._methodCombo.Size = new System.Drawing.Size(313, 21);
            this._methodCombo.TabIndex = 7;
            this._methodCombo.SelectedIndexChanged += new System.EventHandler(this._methodCombo_SelectedIndexChanged);
            // 
            // _methodLabel
            // 
            this._methodLabel.AutoSize = true;
            this._methodLabel.Location = new System.Drawing.Point(11, 14);
            this._methodLabel.Name = "_methodLabel";
            this._methodLabel.Size = new System.Drawing.Size(43, 13);
            this._methodLabel.TabIndex = 8;
            this._methodLabel.Text = "Method";
            // 
            // _gradientTable
            // 
            this._gradientTable.ColumnCount = 2;
            this._gradientTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._gradientTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._gradientTable.Controls.Add(this._minSpeedText, 0, 1);
            this._gradientTable.Controls.Add(this._maxSpeedText, 1, 1);
            this._gradientTable.Controls.Add(this.label1, 0, 0);
            this._gradientTable.Controls.Add(this.label2, 1, 0);
            this._gradientTable.Location = new System.Drawing.Point(9, 153);
            this._gradientTable.Name = "_gradientTable";
            this._gradientTable.RowCount = 2;
            this._gradientTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this._gradientTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this._gradientTable.Size = new System.Drawing.Size(316, 50);
            this._gradientTable.TabIndex = 9;
            // 
            // _minSpeedText
            // 
            this._minSpeedText.BackColor = System.Drawing.Color.PaleGreen;
            this._minSpeedText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._minSpeedText.Location = new System.Drawing.Point(3, 23);
            this._minSpeedText.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this._minSpeedText.Minimum = new decimal(new int[] {
            10000000,
            0,
            0,
            -2147483648});
            this._minSpeedText.Name = "_minSpeedText";
            this._minSpeedText.Size = new System.Drawing.Size(152, 20);
            this._minSpeedText.TabIndex = 0;
            this._minSpeedText.ValueChanged += new System.EventHandler(this._speedNum_ValueChanged);
            // 
            // _maxSpeedText
            // 
            this._maxSpeedText.BackColor = System.Drawing.Color.PaleGreen;
            this._maxSpeedText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._maxSpeedText.Location = new System.Drawing.Point(161, 23);
            this._maxSpeedText.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this._maxSpeedText.Minimum = new decimal(new int[] {
            10000000,
            0,
            0,
            -2147483648});
            this._maxSpeedText.Name = "_maxSpeedText";
            this._maxSpeedText.Size = new System.Drawing.Size(152, 20);
            this._maxSpeedText.TabIndex = 1;
            this._maxSpeedText.ValueChanged += new System.EventHandler(this._speedNum_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(3, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(152, 20);
            this.label1.TabIndex = 2;
            this.label1.Text = "Minimum Speed";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(161, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(152, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = "Maximum Speed";
            // 
            // _fixedTable
            // 
            this._fixedTable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._fixedTable.ColumnCount = 1;
            this._fixedTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._fixedTable.Controls.Add(this._fixedSpeedText, 0, 1);
            this._fixedTable.Controls.Add(this.label3, 0, 0);
            this._fixedTable.Location = new System.Drawing.Point(9, 153);
            this._fixedTable.Name = "_fixedTable";
            this._fixedTable.RowCount = 2;
            this._fixedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this._fixedTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this._fixedTable.Size = new System.Drawing.Size(316, 50);
            this._fixedTable.TabIndex = 10;
            // 
            // _fixedSpeedText
            // 
            this._fixedSpeedText.BackColor = System.Drawing.Color.PaleGreen;
            this._fixedSpeedText.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fixedSpeedText.Location = new System.Drawing.Point(3, 23);
            this._fixedSpeedText.Maximum = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this._fixedSpeedText.Minimum = new decimal(new int[] {
            10000000,
            0,
            0,
            -2147483648});
            this._fixedSpeedText.Name = "_fixedSpeedText";
            this._fixedSpeedText.Size = new System.Drawing.Size(310, 20);
            this._fixedSpeedText.TabIndex = 0;
            this._fixedSpeedText.ValueChanged += new System.EventHandler(this._speedNum_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(3, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(310, 20);
            this.label3.TabIndex = 1;
            this.label3.Text = "Speed";
            // 
            // _pictureBox
            // 
            this._pictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._pictureBox.Image = Resources.speed_fixed;
            this._pictureBox.InitialImage = null;
            this._pictureBox.Location = new System.Drawing.Point(11, 70);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(313, 66);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBox.TabIndex = 0;
            this._pictureBox.TabStop = false;
            // 
            // UCSetSpeed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._methodLabel);
            this.Controls.Add(this._methodCombo);
            this.Controls.Add(this._applyButton);
            this.Controls.Add(this._closeButton);
            this.Controls.Add(this._pictureBox);
            this.Controls.Add(this._gradientTable);
            this.Controls.Add(this._fixedTable);
            this.Name = "UCSetSpeed";
            this.Size = new System.Drawing.Size(335, 245);
            this._gradientTable.ResumeLayout(false);
            this._gradientTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._minSpeedText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._maxSpeedText)).EndInit();
            this._fixedTable.ResumeLayout(false);
            this._fixedTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._fixedSpeedText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox _pictureBox;
        private System.Windows.Forms.Button _closeButton;
        private System.Windows.Forms.Button _applyButton;
        private System.Windows.Forms.ComboBox _methodCombo;
        private System.Windows.Forms.Label _methodLabel;
        private System.Windows.Forms.TableLayoutPanel _gradientTable;
        private System.Windows.Forms.NumericUpDown _minSpeedText;
        private System.Windows.Forms.NumericUpDown _maxSpeedText;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel _fixedTable;
        private System.Windows.Forms.NumericUpDown _fixedSpeedText;
        private System.Windows.Forms.Label label3;
    }
}
