using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.Process.Preview3D;



namespace DRAVEVIO.Robotics.Process.Simulation
{
    partial class FrmEditCS
    {
        private IContainer components;
        private GroupBox groupBox3;
        private Button m_btnCollisionBRemove;
        private Button m_btnCollisionBAdd;
        private Button m_btnCollisionARemove;
        private Button m_btnCollisionAAdd;
        private Label label2;
        private Label label1;
        private ListBox m_listCollisionBList;
        private ListBox m_listCollisionAList;
        private UC3DView m_3dCollisionBView;
        private UC3DView m_3dCollisionAView;
        private Button m_btnOK;
        private Button m_btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_btnCollisionBRemove = new System.Windows.Forms.Button();
            this.m_btnCollisionBAdd = new System.Windows.Forms.Button();
            this.m_btnCollisionARemove = new System.Windows.Forms.Button();
            this.m_btnCollisionAAdd = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.m_listCollisionBList = new System.Windows.Forms.ListBox();
            this.m_listCollisionAList = new System.Windows.Forms.ListBox();
            this.m_3dCollisionBView = new DRAVEVIO.Robotics.Process.Preview3D.UC3DView();
            this.m_3dCollisionAView = new DRAVEVIO.Robotics.Process.Preview3D.UC3DView();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_btnCollisionBRemove);
            this.groupBox3.Controls.Add(this.m_btnCollisionBAdd);
            this.groupBox3.Controls.Add(this.m_btnCollisionARemove);
            this.groupBox3.Controls.Add(this.m_btnCollisionAAdd);
            this.groupBox3.Controls.Add(this.label2);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Controls.Add(this.m_listCollisionBList);
            this.groupBox3.Controls.Add(this.m_listCollisionAList);
            this.groupBox3.Controls.Add(this.m_3dCollisionBView);
            this.groupBox3.Controls.Add(this.m_3dCollisionAView);
            this.groupBox3.Location = new System.Drawing.Point(9, 10);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(442, 275);
            this.groupBox3.TabIndex = 1;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Collision set";
            // 
            // m_btnCollisionBRemove
            // 
            this.m_btnCollisionBRemove.Image = DRAVEVIO.Robotics.Process.Simulation.Resources.Remove;
            this.m_btnCollisionBRemove.Location = new System.Drawing.Point(378, 38);
            this.m_btnCollisionBRemove.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionBRemove.Name = "m_btnCollisionBRemove";
            this.m_btnCollisionBRemove.Size = new System.Drawing.Size(32, 33);
            this.m_btnCollisionBRemove.TabIndex = 9;
            this.m_btnCollisionBRemove.UseVisualStyleBackColor = true;
            this.m_btnCollisionBRemove.Click += new System.EventHandler(this.m_btnCollisionBRemove_Click);
            // 
            // m_btnCollisionBAdd
            // 
            this.m_btnCollisionBAdd.Image = DRAVEVIO.Robotics.Process.Simulation.Resources.Add;
            this.m_btnCollisionBAdd.Location = new System.Drawing.Point(322, 38);
            this.m_btnCollisionBAdd.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionBAdd.Name = "m_btnCollisionBAdd";
            this.m_btnCollisionBAdd.Size = new System.Drawing.Size(31, 33);
            this.m_btnCollisionBAdd.TabIndex = 8;
            this.m_btnCollisionBAdd.UseVisualStyleBackColor = true;
            this.m_btnCollisionBAdd.Click += new System.EventHandler(this.m_btnCollisionBAdd_Click);
            // 
            // m_btnCollisionARemove
            // 
            this.m_btnCollisionARemove.Image = DRAVEVIO.Robotics.Process.Simulation.Resources.Remove;
            this.m_btnCollisionARemove.Location = new System.Drawing.Point(158, 38);
            this.m_btnCollisionARemove.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionARemove.Name = "m_btnCollisionARemove";
            this.m_btnCollisionARemove.Size = new System.Drawing.Size(32, 33);
            this.m_btnCollisionARemove.TabIndex = 7;
            this.m_btnCollisionARemove.UseVisualStyleBackColor = true;
            this.m_btnCollisionARemove.Click += new System.EventHandler(this.m_btnCollisionARemove_Click);
            // 
            // m_btnCollisionAAdd
            // 
            this.m_btnCollisionAAdd.Image = DRAVEVIO.Robotics.Process.Simulation.Resources.Add;
            this.m_btnCollisionAAdd.Location = new System.Drawing.Point(102, 38);
            this.m_btnCollisionAAdd.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCollisionAAdd.Name = "m_btnCollisionAAdd";
            this.m_btnCollisionAAdd.Size = new System.Drawing.Size(31, 33);
            this.m_btnCollisionAAdd.TabIndex = 6;
            this.m_btnCollisionAAdd.UseVisualStyleBackColor = true;
            this.m_btnCollisionAAdd.Click += new System.EventHandler(this.m_btnCollisionAAdd_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(234, 44);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(50, 13);
            this.label2.TabIndex = 5;
            this.label2.Text = "ObjectsB";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 44);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(50, 13);
            this.label1.TabIndex = 4;
            this.label1.Text = "ObjectsA";
            // 
            // m_listCollisionBList
            // 
            this.m_listCollisionBList.FormattingEnabled = true;
            this.m_listCollisionBList.Location = new System.Drawing.Point(236, 76);
            this.m_listCollisionBList.Margin = new System.Windows.Forms.Padding(2);
            this.m_listCollisionBList.Name = "m_listCollisionBList";
            this.m_listCollisionBList.Size = new System.Drawing.Size(194, 82);
            this.m_listCollisionBList.TabIndex = 3;
            this.m_listCollisionBList.SelectedIndexChanged += new System.EventHandler(this.m_listCollisionBList_SelectedIndexChanged);
            // 
            // m_listCollisionAList
            // 
            this.m_listCollisionAList.FormattingEnabled = true;
            this.m_listCollisionAList.Location = new System.Drawing.Point(12, 76);
            this.m_listCollisionAList.Margin = new System.Windows.Forms.Padding(2);
            this.m_listCollisionAList.Name = "m_listCollisionAList";
            this.m_listCollisionAList.Size = new System.Drawing.Size(195, 82);
            this.m_listCollisionAList.TabIndex = 2;
            this.m_listCollisionAList.SelectedIndexChanged += new System.EventHandler(this.m_listCollisionAList_SelectedIndexChanged);
            // 
            // m_3dCollisionBView
            // 
            this.m_3dCollisionBView.ControlHeaderText = null;
            this.m_3dCollisionBView.ControlVisibleFlag = true;
            this.m_3dCollisionBView.GraphicCtrl = null;
            this.m_3dCollisionBView.HelpTopic = null;
            this.m_3dCollisionBView.LastWindowPosition = new System.Drawing.Point(0, 0);
            this.m_3dCollisionBView.LastWindowSize = new System.Drawing.Size(0, 0);
            this.m_3dCollisionBView.Location = new System.Drawing.Point(236, 162);
            this.m_3dCollisionBView.Margin = new System.Windows.Forms.Padding(2);
            this.m_3dCollisionBView.Name = "m_3dCollisionBView";
            this.m_3dCollisionBView.ParentObject = null;
            this.m_3dCollisionBView.Size = new System.Drawing.Size(194, 107);
            this.m_3dCollisionBView.TabIndex = 1;
            this.m_3dCollisionBView.UcDataChanged = false;
            this.m_3dCollisionBView.UcSizable = true;
            this.m_3dCollisionBView.UndoStepName = null;
            // 
            // m_3dCollisionAView
            // 
            this.m_3dCollisionAView.ControlHeaderText = null;
            this.m_3dCollisionAView.ControlVisibleFlag = true;
            this.m_3dCollisionAView.GraphicCtrl = null;
            this.m_3dCollisionAView.HelpTopic = null;
            this.m_3dCollisionAView.LastWindowPosition = new System.Drawing.Point(0, 0);
            this.m_3dCollisionAView.LastWindowSize = new System.Drawing.Size(0, 0);
            this.m_3dCollisionAView.Location = new System.Drawing.Point(12, 162);
            this.m_3dCollisionAView.Margin = new System.Windows.Forms.Padding(2);
            this.m_3dCollisionAView.Name = "m_3dCollisionAView";
            this.m_3dCollisionAView.ParentObject = null;
            this.m_3dCollisionAView.Size = new System.Drawing.Size(194, 107);
            this.m_3dCollisionAView.TabIndex = 0;
            this.m_3dCollisionAView.UcDataChanged = false;
            this.m_3dCollisionAView.UcSizable = true;
            this.m_3dCollisionAView.UndoStepName = null;
            // 
            // m_btnOK
            // 
            this.m_btnOK.Location = new System.Drawing.Point(283, 299);
            this.m_btnOK.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.Size = new System.Drawing.Size(79, 26);
            this.m_btnOK.TabIndex = 2;
            this.m_btnOK.Text = "OK";
            this.m_btnOK.UseVisualStyleBackColor = true;
            this.m_btnOK.Click += new System.EventHandler(this.m_btnOK_Click);
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new System.Drawing.Point(372, 299);
            this.m_btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.Size = new System.Drawing.Size(79, 26);
            this.m_btnCancel.TabIndex = 3;
            this.m_btnCancel.Text = "Cancel";
            this.m_btnCancel.UseVisualStyleBackColor = true;
            this.m_btnCancel.Click += new System.EventHandler(this.m_btnCancel_Click);
            // 
            // FrmEditCS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(458, 336);
            this.Controls.Add(this.m_btnCancel);
            this.Controls.Add(this.m_btnOK);
            this.Controls.Add(this.groupBox3);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmEditCS";
            this.Text = "Edit Collision Set";
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
