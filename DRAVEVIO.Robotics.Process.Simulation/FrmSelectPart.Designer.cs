using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.Process.Preview3D;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    partial class FrmSelectPart
    {
        private IContainer components;
        private ListBox m_listPart;
        private UC3DView m_3dPart;
        private Button m_btnOK;
        private Button m_btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            m_listPart = new ListBox();
            m_3dPart = new UC3DView();
            m_btnOK = new Button();
            m_btnCancel = new Button();
            SuspendLayout();
            // 
            // m_listPart
            // 
            m_listPart.FormattingEnabled = true;
            m_listPart.Location = new Point(9, 28);
            m_listPart.Margin = new Padding(2, 2, 2, 2);
            m_listPart.Name = "m_listPart";
            m_listPart.Size = new Size(148, 212);
            m_listPart.TabIndex = 0;
            m_listPart.SelectedIndexChanged += m_listPart_SelectedIndexChanged;
            // 
            // m_3dPart
            // 
            m_3dPart.ControlHeaderText = null;
            m_3dPart.ControlVisibleFlag = true;
            m_3dPart.GraphicCtrl = null;
            m_3dPart.HelpTopic = null;
            m_3dPart.LastWindowPosition = new Point(0, 0);
            m_3dPart.LastWindowSize = new Size(0, 0);
            m_3dPart.Location = new Point(206, 28);
            m_3dPart.Margin = new Padding(2, 2, 2, 2);
            m_3dPart.Name = "m_3dPart";
            m_3dPart.ParentObject = null;
            m_3dPart.Size = new Size(162, 211);
            m_3dPart.TabIndex = 1;
            m_3dPart.UcDataChanged = false;
            m_3dPart.UcSizable = true;
            m_3dPart.UndoStepName = null;
            // 
            // m_btnOK
            // 
            m_btnOK.Location = new Point(100, 262);
            m_btnOK.Margin = new Padding(2, 2, 2, 2);
            m_btnOK.Name = "m_btnOK";
            m_btnOK.Size = new Size(56, 21);
            m_btnOK.TabIndex = 2;
            m_btnOK.Text = "OK";
            m_btnOK.UseVisualStyleBackColor = true;
            m_btnOK.Click += m_btnOK_Click;
            // 
            // m_btnCancel
            // 
            m_btnCancel.Location = new Point(206, 262);
            m_btnCancel.Margin = new Padding(2, 2, 2, 2);
            m_btnCancel.Name = "m_btnCancel";
            m_btnCancel.Size = new Size(56, 21);
            m_btnCancel.TabIndex = 3;
            m_btnCancel.Text = "Cancel";
            m_btnCancel.UseVisualStyleBackColor = true;
            m_btnCancel.Click += m_btnCancel_Click;
            // 
            // FrmSelectPart
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(376, 301);
            Controls.Add(m_btnCancel);
            Controls.Add(m_btnOK);
            Controls.Add(m_3dPart);
            Controls.Add(m_listPart);
            Margin = new Padding(2, 2, 2, 2);
            Name = "FrmSelectPart";
            Text = "Select Part";
            ResumeLayout(false);
        }
    }
}
