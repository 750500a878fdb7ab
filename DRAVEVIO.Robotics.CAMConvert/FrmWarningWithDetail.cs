/*
 * Warning dialog with a title, a message and read-only detail text; the Detail button grows or
 * shrinks the window to show or hide the detail box.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmWarningWithDetail : Form
    {
        private bool _showDetailWindow;

        public FrmWarningWithDetail(string title, string warnMsg, string detailInfo)
        {
            this.InitializeComponent();
            this.Text = title;
            this.m_warnMsg.Text = warnMsg;
            this.richTextBox1.Text = detailInfo;
        }


        private void m_btnOK_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void m_btnDetail_Click(object sender, EventArgs e)
        {
            // _showDetailWindow starts false, so the first click expands the window to 320 pixels
            // high and the next click returns it to 163. The width stays 476 and the window keeps
            // its position.
            if (!_showDetailWindow)
            {
                this.SetBounds(this.Location.X, this.Location.Y, 476, 320);
                _showDetailWindow = true;
                m_btnDetail.Text = "Hide Detail";
            }
            else
            {
                this.SetBounds(this.Location.X, this.Location.Y, 476, 163);
                _showDetailWindow = false;
                m_btnDetail.Text = "Show Detail";
            }
        }

    }
}
