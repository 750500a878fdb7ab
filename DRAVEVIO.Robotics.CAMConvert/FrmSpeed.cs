/*
 * Dialog for creating or editing one named speed: four strictly positive numbers plus a name that
 * is stored with the vNC_ label text in front. The constructor fills the fields from an existing
 * Speedinfo or proposes a new name. The OK handler checks all input before setting
 * DialogResult.OK, and the caller then reads the values through GetSpeed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmSpeed : Form
    {
        List<Speedinfo> _speedList;
        /// <summary>
        /// Null when creating a new speed; otherwise the speed being edited, which also locks the
        /// name field.
        /// </summary>
        Speedinfo _speed;
        public FrmSpeed(List<Speedinfo> speedList, Speedinfo speed)
        {
            InitializeComponent();
            BuildControls();

            _speedList = speedList;
            _speed = speed;

            if (_speed != null)
            {
                m_textName.Enabled = false;
                // The stored name carries the label prefix, so it is removed for display; GetSpeed
                // puts it back.
                m_textName.Text = _speed.Name.ToString().Replace(m_labvNC.Text, "");
                m_textTCP.Text = _speed.TCP.ToString();
                m_textOri.Text = _speed.Ori.ToString();
                m_textLeax.Text = _speed.Leax.ToString();
                m_textReax.Text = _speed.Reax.ToString();
            }
            else
            {
                // The proposed name counts existing entries: with three speeds this gives
                // UDSPEED3, stored as vNC_UDSPEED3.
                m_textName.Text = "UDSPEED" + _speedList.Count.ToString();
            }
        }

        private void BuildControls()
        {
            label1.Text = ResManager.GetString("EXPORT_SPEED_NAME");
            button1.Text = ResManager.GetString("BUTTON_OK");
            this.Text = ResManager.GetString("EXPORT_SPEED_TITLE");
        }

        /// <summary>
        /// Uses Parse rather than TryParse, so call it only after the OK handler has accepted the
        /// input; it creates a Speedinfo when none was given, otherwise overwrites the one being
        /// edited.
        /// </summary>
        public Speedinfo GetSpeed()
        {
            if (_speed == null)
            {
                _speed = new Speedinfo();
            }

            _speed.Name = m_labvNC.Text + m_textName.Text;
            _speed.TCP = Double.Parse(m_textTCP.Text);
            _speed.Ori = Double.Parse(m_textOri.Text);
            _speed.Leax = Double.Parse(m_textLeax.Text);
            _speed.Reax = Double.Parse(m_textReax.Text);

            return _speed;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string s;
            if ((SyntaxChecker.Check(InputType.MouldName, m_labvNC.Text + m_textName.Text) != string.Empty))
            {
                s = ResManager.GetString("EXPORT_SPEED_NAME_ERROR");
                MessageBox.Show(s);
                return;
            }

            // Duplicate names are checked only for new speeds, since an edited speed keeps its
            // locked name and would match itself.
            if (_speed == null)
            {
                if (_speedList.Find(item => item.Name == m_labvNC.Text + m_textName.Text) != null)
                {
                    s = s = ResManager.GetString("EXPORT_SPEED_NAME_SAME");
                    MessageBox.Show(s); return;
                }
            }

            // Each speed must parse and be strictly positive: 0, -5 or text are all rejected, each
            // with the message for its own field.
            double t = 0;
            if (!Double.TryParse(m_textTCP.Text, out t) || t.CompareTo(0) <= 0)
            {
                s = s = ResManager.GetString("EXPORT_SPEED_TCP_ERROR");
                MessageBox.Show(s); return;
            }

            if (!Double.TryParse(m_textOri.Text, out t) || t.CompareTo(0) <= 0)
            {
                s = s = ResManager.GetString("EXPORT_SPEED_ORI_ERROR");
                MessageBox.Show(s); return;
            }

            if (!Double.TryParse(m_textLeax.Text, out t) || t.CompareTo(0) <= 0)
            {
                s = s = ResManager.GetString("EXPORT_SPEED_LEAX_ERROR");
                MessageBox.Show(s); return;
            }

            if (!Double.TryParse(m_textReax.Text, out t) || t.CompareTo(0) <= 0)
            {
                s = s = ResManager.GetString("EXPORT_SPEED_REAX_ERROR");
                MessageBox.Show(s); return;
            }

            DialogResult = DialogResult.OK;

            this.Close();
        }
    }
}
