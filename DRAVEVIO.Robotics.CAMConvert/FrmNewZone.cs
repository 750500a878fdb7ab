/*
 * Runs a dialog that creates a new named zone or edits an existing one, and checks the name and
 * six numeric values before it closes with OK. The constructor picks the mode: a null zone means
 * create, with a generated default name, and a non-null zone fills the boxes and locks the name.
 * The click handler validates every field and sets DialogResult only when all pass. The caller
 * then reads the values back through GetZone, which parses the same boxes again.
 */
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Controllers;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Xml.Serialization;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using System.Text;
using Microsoft.Win32;
using DRAVEVIO.Robotics.Process.PathEdit;


namespace DRAVEVIO.Robotics.CAMConvert
{
	public class FrmNewZone : Form
    {
        /// <summary>
        /// Names of the zones that already exist; only its count and the duplicate-name check in
        /// create mode use it.
        /// </summary>
        private List<string> _list;
        /// <summary>
        /// Null while creating; when editing it is the caller's object, and GetZone overwrites that
        /// object's fields in place.
        /// </summary>
        private Zoneinfo _zone;
		private System.ComponentModel.IContainer components;
		private Label label1;
		private Label label2;
		private Label label3;
		private Label label4;
		private Label label5;
		private Label label6;
		private Label label7;
		private TextBox _zoneName;
		private TextBox m_textTCPpath;
		private TextBox m_textPOrientation;
		private TextBox m_textRAxis;
		private TextBox m_textPExi;
		private TextBox m_textLAxis;
		private TextBox m_textOrientation;
		private Button button1;
        /// <summary>
        /// InitializeComponent must run before BuildControls and before the boxes are filled,
        /// because both touch controls that it creates.
        /// </summary>
        public FrmNewZone(List<string> list, Zoneinfo zone)
		{
			this.InitializeComponent();
            this.BuildControls();
            this._list = list;
            this._zone = zone;
            if (this._zone != null)
            {
                // The name box is disabled in edit mode, so the duplicate check in the click
                // handler is skipped for edits.
                this._zoneName.Enabled = false;
                this._zoneName.Text = zone.Name;

                this.m_textTCPpath.Text = _zone.PathTcpPath.ToString();
                this.m_textPOrientation.Text = _zone.PathOrientation.ToString();
                this.m_textPExi.Text = _zone.PathExiAxis.ToString();
                this.m_textOrientation.Text = _zone.Orientation.ToString();
                this.m_textLAxis.Text = _zone.LinearAxis.ToString();
                this.m_textRAxis.Text = _zone.RotatingAxis.ToString();
            }
            else
            {
                // The default name takes the count of existing zones, so with two existing zones
                // it is UDZONE2; if that name is already taken, the duplicate check stops OK.
                this._zoneName.Text = "UDZONE" + list.Count.ToString();
            }
		}

        /// <summary>
        /// Replaces the fixed captions of the name label, the OK button and the window title with
        /// localized strings; the six value labels keep their fixed text.
        /// </summary>
        private void BuildControls()
        {
            this.label7.Text = ResManager.GetString("EXPORT_ZONE_NAME");
            this.button1.Text = ResManager.GetString("BUTTON_OK");
            this.Text = ResManager.GetString("EXPORT_ZONE_TITLE");
        }

        /// <summary>
        /// Uses double.Parse, which throws on text that does not parse. It relies on the click
        /// handler having checked every box with TryParse under the same current culture before the
        /// dialog closed with OK.
        /// </summary>
        public Zoneinfo GetZone()
        {
            if (this._zone == null)
            {
                this._zone = new Zoneinfo();
            }
            this._zone.Name = this._zoneName.Text;
            this._zone.PathTcpPath = double.Parse(this.m_textTCPpath.Text);
            this._zone.PathOrientation = double.Parse(this.m_textPOrientation.Text);
            this._zone.PathExiAxis = double.Parse(this.m_textPExi.Text);
            this._zone.Orientation = double.Parse(this.m_textOrientation.Text);
            this._zone.LinearAxis = double.Parse(this.m_textLAxis.Text);
            this._zone.RotatingAxis = double.Parse(this.m_textRAxis.Text);

            return this._zone;
        }
       
        private void button1_Click(object sender, EventArgs e)
        {
            string message;
            // Any non-empty string returned by the name check counts as a rejected name.
            if (SyntaxChecker.Check(InputType.MouldName, this._zoneName.Text) != string.Empty)
            {
                message = ResManager.GetString("EXPORT_ZONE_NAME_ERROR");
                MessageBox.Show(message);
                return;
            }

            // The duplicate check applies only to new zones, and Contains compares names by exact,
            // case-sensitive match.
            if (this._zone == null && this._list.Contains(this._zoneName.Text))
            {
                message = ResManager.GetString("EXPORT_ZONE_NAME_SAME");
                MessageBox.Show(message);
                return;
            }

            // The fields are checked in a fixed order and the first failure shows its own message
            // and leaves the dialog open; val is only a scratch output.
            double val = 0;
            if (!double.TryParse(this.m_textTCPpath.Text, out val))
            {
                message = ResManager.GetString("EXPORT_ZONE_PATHTCP_ERROR");
                MessageBox.Show(message);
                return;
            }

            if (!double.TryParse(this.m_textPOrientation.Text, out val))
            {
                message = ResManager.GetString("EXPORT_ZONE_PATHORI_ERROR");
                MessageBox.Show(message);
                return;
            }

            if (!double.TryParse(this.m_textPExi.Text, out val))
            {
                message = ResManager.GetString("EXPORT_ZONE_PATHEXI_ERROR");
                MessageBox.Show(message);
                return;
            }

            if (!double.TryParse(this.m_textOrientation.Text, out val))
            {
                message = ResManager.GetString("EXPORT_ZONE_ORI_ERROR");
                MessageBox.Show(message);
                return;
            }

            if (!double.TryParse(this.m_textLAxis.Text, out val))
            {
                message = ResManager.GetString("EXPORT_ZONE_LAXIS_ERROR");
                MessageBox.Show(message);
                return;
            }

            if (!double.TryParse(this.m_textRAxis.Text, out val))
            {
                message = ResManager.GetString("EXPORT_ZONE_RAXIS_ERROR");
                MessageBox.Show(message);
                return;
            }

            // Setting DialogResult to OK is the caller's signal that GetZone can parse every box.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the labels, text boxes and OK button, and gives the numeric boxes
        /// starting values for a new zone (20, 30, 30, 3, 30, 3); the constructor overwrites them
        /// in edit mode.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this._zoneName = new System.Windows.Forms.TextBox();
            this.m_textTCPpath = new System.Windows.Forms.TextBox();
            this.m_textPOrientation = new System.Windows.Forms.TextBox();
            this.m_textRAxis = new System.Windows.Forms.TextBox();
            this.m_textPExi = new System.Windows.Forms.TextBox();
            this.m_textLAxis = new System.Windows.Forms.TextBox();
            this.m_textOrientation = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 54);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(57, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "pzone_tcp";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(32, 83);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "pzone_ori";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(32, 115);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "pzone_eax";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(32, 178);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(55, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "zone_leax";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(32, 210);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(56, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "zone_reax";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(32, 146);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(47, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "zone_ori";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(32, 28);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(35, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Name";
            // 
            // _zoneName
            // 
            this._zoneName.Location = new System.Drawing.Point(152, 25);
            this._zoneName.Margin = new System.Windows.Forms.Padding(2);
            this._zoneName.Name = "_zoneName";
            this._zoneName.Size = new System.Drawing.Size(162, 20);
            this._zoneName.TabIndex = 7;
            // 
            // m_textTCPpath
            // 
            this.m_textTCPpath.Location = new System.Drawing.Point(152, 52);
            this.m_textTCPpath.Margin = new System.Windows.Forms.Padding(2);
            this.m_textTCPpath.Name = "m_textTCPpath";
            this.m_textTCPpath.Size = new System.Drawing.Size(162, 20);
            this.m_textTCPpath.TabIndex = 8;
            this.m_textTCPpath.Text = "20";
            // 
            // m_textPOrientation
            // 
            this.m_textPOrientation.Location = new System.Drawing.Point(152, 80);
            this.m_textPOrientation.Margin = new System.Windows.Forms.Padding(2);
            this.m_textPOrientation.Name = "m_textPOrientation";
            this.m_textPOrientation.Size = new System.Drawing.Size(162, 20);
            this.m_textPOrientation.TabIndex = 9;
            this.m_textPOrientation.Text = "30";
            // 
            // m_textRAxis
            // 
            this.m_textRAxis.Location = new System.Drawing.Point(152, 208);
            this.m_textRAxis.Margin = new System.Windows.Forms.Padding(2);
            this.m_textRAxis.Name = "m_textRAxis";
            this.m_textRAxis.Size = new System.Drawing.Size(162, 20);
            this.m_textRAxis.TabIndex = 10;
            this.m_textRAxis.Text = "3";
            // 
            // m_textPExi
            // 
            this.m_textPExi.Location = new System.Drawing.Point(152, 112);
            this.m_textPExi.Margin = new System.Windows.Forms.Padding(2);
            this.m_textPExi.Name = "m_textPExi";
            this.m_textPExi.Size = new System.Drawing.Size(162, 20);
            this.m_textPExi.TabIndex = 11;
            this.m_textPExi.Text = "30";
            // 
            // m_textLAxis
            // 
            this.m_textLAxis.Location = new System.Drawing.Point(152, 176);
            this.m_textLAxis.Margin = new System.Windows.Forms.Padding(2);
            this.m_textLAxis.Name = "m_textLAxis";
            this.m_textLAxis.Size = new System.Drawing.Size(162, 20);
            this.m_textLAxis.TabIndex = 12;
            this.m_textLAxis.Text = "30";
            // 
            // m_textOrientation
            // 
            this.m_textOrientation.Location = new System.Drawing.Point(152, 144);
            this.m_textOrientation.Margin = new System.Windows.Forms.Padding(2);
            this.m_textOrientation.Name = "m_textOrientation";
            this.m_textOrientation.Size = new System.Drawing.Size(162, 20);
            this.m_textOrientation.TabIndex = 13;
            this.m_textOrientation.Text = "3";
            // 
            // button1
            // 
            this.button1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(258, 243);
            this.button1.Margin = new System.Windows.Forms.Padding(2);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(56, 26);
            this.button1.TabIndex = 14;
            this.button1.Text = "OK";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FrmNewZone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(349, 290);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.m_textOrientation);
            this.Controls.Add(this.m_textLAxis);
            this.Controls.Add(this.m_textPExi);
            this.Controls.Add(this.m_textRAxis);
            this.Controls.Add(this.m_textPOrientation);
            this.Controls.Add(this.m_textTCPpath);
            this.Controls.Add(this._zoneName);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmNewZone";
            this.Text = "Zone";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
