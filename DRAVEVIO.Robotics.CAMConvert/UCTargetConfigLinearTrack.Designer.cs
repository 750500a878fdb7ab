namespace DRAVEVIO.Robotics.CAMConvert
{
    partial class UCTargetConfigLinearTrack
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

        private void InitializeComponent()
        {
            this.m_groupRail = new System.Windows.Forms.GroupBox();
            this._strategyCombo = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this._pictureBox = new System.Windows.Forms.PictureBox();
            this._projectionPanel = new System.Windows.Forms.Panel();
            this._swingColorBlock = new System.Windows.Forms.Panel();
            this._infoPictureBox = new System.Windows.Forms.PictureBox();
            this.m_labStartDis = new System.Windows.Forms.Label();
            this._returnValveNum = new System.Windows.Forms.NumericUpDown();
            this.m_labEndDis = new System.Windows.Forms.Label();
            this.m_numEndDis = new System.Windows.Forms.NumericUpDown();
            this._rangeSlider = new DRAVEVIO.Robotics.Process.UIControls.RangeSlider();
            this._returnValveLabel = new System.Windows.Forms.Label();
            this.m_numStartDis = new System.Windows.Forms.NumericUpDown();
            this._offsetPanel = new System.Windows.Forms.Panel();
            this._slider = new DRAVEVIO.Robotics.Process.WorkEnvelope.SliderEx();
            this._offsetNum = new System.Windows.Forms.NumericUpDown();
            this._offsetLabel = new System.Windows.Forms.Label();
            this.m_groupRail.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).BeginInit();
            this._projectionPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._returnValveNum)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numEndDis)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numStartDis)).BeginInit();
            this._offsetPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._offsetNum)).BeginInit();
            this.SuspendLayout();
            // 
            // m_groupRail
            // 
            this.m_groupRail.BackColor = System.Drawing.Color.White;
            this.m_groupRail.Controls.Add(this._strategyCombo);
            this.m_groupRail.Controls.Add(this.label7);
            this.m_groupRail.Controls.Add(this._pictureBox);
            this.m_groupRail.Controls.Add(this._projectionPanel);
            this.m_groupRail.Controls.Add(this._offsetPanel);
            this.m_groupRail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_groupRail.Location = new System.Drawing.Point(0, 0);
            this.m_groupRail.Margin = new System.Windows.Forms.Padding(2);
            this.m_groupRail.Name = "m_groupRail";
            this.m_groupRail.Padding = new System.Windows.Forms.Padding(2);
            this.m_groupRail.Size = new System.Drawing.Size(466, 286);
            this.m_groupRail.TabIndex = 1;
            this.m_groupRail.TabStop = false;
            // 
            // _strategyCombo
            // 
            this._strategyCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._strategyCombo.FormattingEnabled = true;
            this._strategyCombo.Items.AddRange(new object[] {
            "Fixed",
            "Distance",
            "Projection motion"});
            this._strategyCombo.Location = new System.Drawing.Point(5, 40);
            this._strategyCombo.Margin = new System.Windows.Forms.Padding(2);
            this._strategyCombo.Name = "_strategyCombo";
            this._strategyCombo.Size = new System.Drawing.Size(254, 21);
            this._strategyCombo.TabIndex = 2;
            this._strategyCombo.SelectedIndexChanged += new System.EventHandler(this._strategyCombo_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 17);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(137, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Linear track motion strategy";
            // 
            // _pictureBox
            // 
            this._pictureBox.Location = new System.Drawing.Point(279, 40);
            this._pictureBox.Margin = new System.Windows.Forms.Padding(2);
            this._pictureBox.Name = "_pictureBox";
            this._pictureBox.Size = new System.Drawing.Size(176, 148);
            this._pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._pictureBox.TabIndex = 4;
            this._pictureBox.TabStop = false;
            // 
            // _projectionPanel
            // 
            this._projectionPanel.Controls.Add(this._swingColorBlock);
            this._projectionPanel.Controls.Add(this._infoPictureBox);
            this._projectionPanel.Controls.Add(this.m_labStartDis);
            this._projectionPanel.Controls.Add(this._returnValveNum);
            this._projectionPanel.Controls.Add(this.m_labEndDis);
            this._projectionPanel.Controls.Add(this.m_numEndDis);
            this._projectionPanel.Controls.Add(this._rangeSlider);
            this._projectionPanel.Controls.Add(this._returnValveLabel);
            this._projectionPanel.Controls.Add(this.m_numStartDis);
            this._projectionPanel.Location = new System.Drawing.Point(5, 138);
            this._projectionPanel.Name = "_projectionPanel";
            this._projectionPanel.Size = new System.Drawing.Size(258, 143);
            this._projectionPanel.TabIndex = 11;
            // 
            // _swingColorBlock
            // 
            this._swingColorBlock.BackColor = System.Drawing.Color.Orange;
            this._swingColorBlock.Location = new System.Drawing.Point(100, 77);
            this._swingColorBlock.Name = "_swingColorBlock";
            this._swingColorBlock.Size = new System.Drawing.Size(20, 20);
            this._swingColorBlock.TabIndex = 14;
            // 
            // _infoPictureBox
            // 
            this._infoPictureBox.Image = DRAVEVIO.Robotics.CAMConvert.Properties.Resources.info;
            this._infoPictureBox.Location = new System.Drawing.Point(127, 75);
            this._infoPictureBox.Name = "_infoPictureBox";
            this._infoPictureBox.Size = new System.Drawing.Size(24, 24);
            this._infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this._infoPictureBox.TabIndex = 13;
            this._infoPictureBox.TabStop = false;
            this._infoPictureBox.MouseLeave += new System.EventHandler(this._infoPictureBox_MouseLeave);
            this._infoPictureBox.MouseHover += new System.EventHandler(this._infoPictureBox_MouseHover);
            // 
            // m_labStartDis
            // 
            this.m_labStartDis.AutoSize = true;
            this.m_labStartDis.Location = new System.Drawing.Point(1, 11);
            this.m_labStartDis.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_labStartDis.Name = "m_labStartDis";
            this.m_labStartDis.Size = new System.Drawing.Size(179, 13);
            this.m_labStartDis.TabIndex = 5;
            this.m_labStartDis.Text = "Offset distance of the start point(mm)";
            // 
            // _returnValveNum
            // 
            this._returnValveNum.DecimalPlaces = 2;
            this._returnValveNum.Location = new System.Drawing.Point(188, 78);
            this._returnValveNum.Margin = new System.Windows.Forms.Padding(2);
            this._returnValveNum.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this._returnValveNum.Name = "_returnValveNum";
            this._returnValveNum.Size = new System.Drawing.Size(65, 20);
            this._returnValveNum.TabIndex = 10;
            this._returnValveNum.Value = new decimal(new int[] {
            150,
            0,
            0,
            0});
            this._returnValveNum.ValueChanged += new System.EventHandler(this._returnValveNum_ValueChanged);
            // 
            // m_labEndDis
            // 
            this.m_labEndDis.AutoSize = true;
            this.m_labEndDis.Location = new System.Drawing.Point(1, 47);
            this.m_labEndDis.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_labEndDis.Name = "m_labEndDis";
            this.m_labEndDis.Size = new System.Drawing.Size(177, 13);
            this.m_labEndDis.TabIndex = 6;
            this.m_labEndDis.Text = "Offset distance of the end point(mm)";
            // 
            // m_numEndDis
            // 
            this.m_numEndDis.DecimalPlaces = 2;
            this.m_numEndDis.Location = new System.Drawing.Point(188, 44);
            this.m_numEndDis.Margin = new System.Windows.Forms.Padding(2);
            this.m_numEndDis.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.m_numEndDis.Name = "m_numEndDis";
            this.m_numEndDis.Size = new System.Drawing.Size(65, 20);
            this.m_numEndDis.TabIndex = 9;
            this.m_numEndDis.ValueChanged += new System.EventHandler(this.m_numEndDis_ValueChanged);
            // 
            // _rangeSlider
            // 
            this._rangeSlider.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(255)))), ((int)(((byte)(128)))));
            this._rangeSlider.BlockColor = System.Drawing.Color.GhostWhite;
            this._rangeSlider.Location = new System.Drawing.Point(3, 113);
            this._rangeSlider.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this._rangeSlider.MaxLimit = 1000D;
            this._rangeSlider.MaxValue = 400D;
            this._rangeSlider.MinGap = 0D;
            this._rangeSlider.MinLimit = 0D;
            this._rangeSlider.MinValue = 0D;
            this._rangeSlider.Name = "_rangeSlider";
            this._rangeSlider.Precision = 1;
            this._rangeSlider.Size = new System.Drawing.Size(250, 19);
            this._rangeSlider.Symetry = false;
            this._rangeSlider.TabIndex = 12;
            this._rangeSlider.MouseMove += new System.Windows.Forms.MouseEventHandler(this._rangeSlider_MouseMove);
            // 
            // _returnValveLabel
            // 
            this._returnValveLabel.AutoSize = true;
            this._returnValveLabel.Location = new System.Drawing.Point(1, 80);
            this._returnValveLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._returnValveLabel.Name = "_returnValveLabel";
            this._returnValveLabel.Size = new System.Drawing.Size(90, 13);
            this._returnValveLabel.TabIndex = 7;
            this._returnValveLabel.Text = "Return valve(mm)";
            // 
            // m_numStartDis
            // 
            this.m_numStartDis.DecimalPlaces = 2;
            this.m_numStartDis.Location = new System.Drawing.Point(189, 9);
            this.m_numStartDis.Margin = new System.Windows.Forms.Padding(2);
            this.m_numStartDis.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.m_numStartDis.Name = "m_numStartDis";
            this.m_numStartDis.Size = new System.Drawing.Size(65, 20);
            this.m_numStartDis.TabIndex = 8;
            this.m_numStartDis.ValueChanged += new System.EventHandler(this.m_numStartDis_ValueChanged);
            // 
            // _offsetPanel
            // 
            this._offsetPanel.Controls.Add(this._slider);
            this._offsetPanel.Controls.Add(this._offsetNum);
            this._offsetPanel.Controls.Add(this._offsetLabel);
            this._offsetPanel.Location = new System.Drawing.Point(5, 66);
            this._offsetPanel.Name = "_offsetPanel";
            this._offsetPanel.Size = new System.Drawing.Size(258, 63);
            this._offsetPanel.TabIndex = 13;
            // 
            // _slider
            // 
            this._slider.AllowEdit = true;
            this._slider.BackColor = System.Drawing.Color.Transparent;
            this._slider.FineTune = false;
            this._slider.FineTuneDelta = 1D;
            this._slider.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this._slider.InnerMaxLimit = 100D;
            this._slider.InnerMinLimit = 0D;
            this._slider.IsExtAxis = false;
            this._slider.LargeDelta = 10D;
            this._slider.Location = new System.Drawing.Point(3, 36);
            this._slider.Name = "_slider";
            this._slider.OuterMaxLimit = 100D;
            this._slider.OuterMinLimit = 0D;
            this._slider.RubberBandMode = false;
            this._slider.ShowButtons = true;
            this._slider.ShowLimits = true;
            this._slider.ShowSliderValue = true;
            this._slider.Size = new System.Drawing.Size(251, 18);
            this._slider.SmallDelta = 1D;
            this._slider.TabIndex = 1;
            this._slider.Text = "sliderEx1";
            this._slider.Value = 0D;
            this._slider.ValueChanged += new System.EventHandler(this._slider_ValueChanged);
            // 
            // _offsetNum
            // 
            this._offsetNum.Location = new System.Drawing.Point(189, 10);
            this._offsetNum.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this._offsetNum.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this._offsetNum.Name = "_offsetNum";
            this._offsetNum.Size = new System.Drawing.Size(65, 20);
            this._offsetNum.TabIndex = 1;
            this._offsetNum.ValueChanged += new System.EventHandler(this._offsetNum_ValueChanged);
            // 
            // _offsetLabel
            // 
            this._offsetLabel.AutoSize = true;
            this._offsetLabel.Location = new System.Drawing.Point(1, 14);
            this._offsetLabel.Name = "_offsetLabel";
            this._offsetLabel.Size = new System.Drawing.Size(78, 13);
            this._offsetLabel.TabIndex = 0;
            this._offsetLabel.Text = "Offset distance";
            // 
            // UCTargetConfigLinearTrack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_groupRail);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCTargetConfigLinearTrack";
            this.Size = new System.Drawing.Size(466, 286);
            this.m_groupRail.ResumeLayout(false);
            this.m_groupRail.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pictureBox)).EndInit();
            this._projectionPanel.ResumeLayout(false);
            this._projectionPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._infoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._returnValveNum)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numEndDis)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_numStartDis)).EndInit();
            this._offsetPanel.ResumeLayout(false);
            this._offsetPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._offsetNum)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        public System.Windows.Forms.GroupBox m_groupRail;
        private System.Windows.Forms.NumericUpDown _returnValveNum;
        private System.Windows.Forms.NumericUpDown m_numEndDis;
        private System.Windows.Forms.NumericUpDown m_numStartDis;
        private System.Windows.Forms.Label _returnValveLabel;
        private System.Windows.Forms.Label m_labEndDis;
        private System.Windows.Forms.Label m_labStartDis;
        private System.Windows.Forms.PictureBox _pictureBox;
        public System.Windows.Forms.ComboBox _strategyCombo;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel _projectionPanel;
        private DRAVEVIO.Robotics.Process.UIControls.RangeSlider _rangeSlider;
        private System.Windows.Forms.Panel _offsetPanel;
        private System.Windows.Forms.Label _offsetLabel;
        private System.Windows.Forms.NumericUpDown _offsetNum;
        private DRAVEVIO.Robotics.Process.WorkEnvelope.SliderEx _slider;
        private System.Windows.Forms.PictureBox _infoPictureBox;
        private System.Windows.Forms.Panel _swingColorBlock;
    }
}
