/*
 * Edits one named speed made of TCP, orientation, Leax and Reax values, both to create a new speed
 * and to change an existing one. The caller passes the names already in use and either null or the
 * speed to edit. button1_Click validates the fields and closes with DialogResult.OK, after which
 * the caller reads the result through GetSpeed. Names are always stored with the prefix label's
 * text in front of the typed part.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class FrmNewSpeed : Form
    {
        private List<string> _list;
        private Speedinfo _speed;
        public FrmNewSpeed(List<string> list, Speedinfo speed)
        {
            InitializeComponent();
            BuildControls();
            _list = list;
            _speed = speed;
            // When editing, the name box is disabled so the name cannot change, and the prefix is
            // stripped for display; for example, a stored vNC_UDSPEED2 shows as UDSPEED2.
            if (_speed != null)
            {
                this.m_textName.Enabled = false;
                this.m_textName.Text = _speed.Name.ToString().Replace(this.m_labvNC.Text, "");
                this.m_textTCP.Text = _speed.TCP.ToString();
                this.m_textOri.Text = _speed.Ori.ToString();
                this.m_textLeax.Text = _speed.Leax.ToString();
                this.m_textReax.Text = _speed.Reax.ToString();
            }
            else
            {
                // A new speed gets a default name from the count of existing names; for example,
                // three names give UDSPEED3, and a clash with an existing name is then caught by
                // the duplicate check.
                this.m_textName.Text = "UDSPEED" + list.Count.ToString();
            }
        }
        private void BuildControls()
        {
            this.label1.Text = ResManager.GetString("EXPORT_SPEED_NAME");
            this.button1.Text = ResManager.GetString("BUTTON_OK");
            this.Text = ResManager.GetString("EXPORT_SPEED_TITLE");
        }
        /// <summary>
        /// Get speedinfo
        /// </summary>
        public Speedinfo GetSpeed()
        {
            // A Speedinfo is created only for a new speed; when editing, the object passed in is
            // updated in place and returned. Double.Parse throws on bad text, so call this only
            // after button1_Click has accepted the input.
            if (_speed == null)
                _speed = new Speedinfo();
            _speed.Name = this.m_labvNC.Text + this.m_textName.Text;;
            _speed.TCP = Double.Parse(this.m_textTCP.Text);
            _speed.Ori = Double.Parse(this.m_textOri.Text);
            _speed.Leax = Double.Parse(this.m_textLeax.Text);
            _speed.Reax = Double.Parse(this.m_textReax.Text);
            return _speed;
        }
        /// <summary>
        /// input errors check
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            string errormsg;
            // The name is checked with its prefix, exactly as it will be stored; any non-empty
            // message from the checker is replaced by one fixed localized error.
            errormsg = SyntaxChecker.Check(InputType.MouldName, this.m_labvNC.Text + this.m_textName.Text);
            if (errormsg != string.Empty)
            {
                errormsg = ResManager.GetString("EXPORT_SPEED_NAME_ERROR");
                MessageBox.Show(errormsg);
                return;
            }

            // Duplicates are rejected only when creating, since an edited speed keeps its own
            // name, which is already in the list.
            if ((_speed == null) && _list.Contains(this.m_labvNC.Text + this.m_textName.Text))
            {
                errormsg = errormsg = ResManager.GetString("EXPORT_SPEED_NAME_SAME");
                MessageBox.Show(errormsg);
                return;
            }
            double d=0;
            // Each speed must parse as a double and be greater than zero, so zero and negative
            // values are rejected; checking stops at the first failing field.
            if (!double.TryParse(this.m_textTCP.Text,out d) || d.CompareTo(0) <= 0)
            {
                errormsg = errormsg = ResManager.GetString("EXPORT_SPEED_TCP_ERROR");
                MessageBox.Show(errormsg);
                return;
            }
            if (!double.TryParse(this.m_textOri.Text, out d) || d.CompareTo(0) <= 0)
            {
                errormsg = errormsg = ResManager.GetString("EXPORT_SPEED_ORI_ERROR");
                MessageBox.Show(errormsg);
                return;
            }
            if (!double.TryParse(this.m_textLeax.Text, out d) || d.CompareTo(0) <= 0)
            {
                errormsg = errormsg = ResManager.GetString("EXPORT_SPEED_LEAX_ERROR");
                MessageBox.Show(errormsg);
                return;
            }
            if (!double.TryParse(this.m_textReax.Text, out d) || d.CompareTo(0) <= 0)
            {
                errormsg = errormsg = ResManager.GetString("EXPORT_SPEED_REAX_ERROR");
                MessageBox.Show(errormsg);
                return;
            }
            // Only full success sets OK; the Cancel button, set as the form's CancelButton, closes
            // without it.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

    }
}
