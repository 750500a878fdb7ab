/*
 * Small captioned window whose progress bar the caller drives through SetBarMax and SetBar.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmProgressBar : Form
    {
        public FrmProgressBar(string title)
        {
            InitializeComponent();
            this.Text = title;
        }

        public void SetBar(int per)
        {
            // Value must lie within the bar's Minimum and Maximum, so set the maximum first.
            this.m_progressBar.Value = per;
        }

        public void SetBarMax(int max)
        {
            this.m_progressBar.Maximum = max;
        }
    }
}
