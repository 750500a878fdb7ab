// Stand-in for the host program: a label and up to three number boxes editing a Vector3.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    /// <summary>
    /// The boxes show Value times DisplayScale. Typing a number sets Value and raises ValueChanged;
    /// text that is no number leaves Value and shows ExpressionErrorString through
    /// ErrorProviderControl, when one is set. Setting Value to another value raises ValueChanged.
    /// </summary>
    public abstract class VectorControl : UserControl
    {
        private readonly Label _label = new Label();
        private readonly TextBox[] _boxes = new TextBox[3];
        private Vector3 _value;
        private int _numTextBoxes = 3;
        private bool _showLabel = true;
        private bool _verticalLayout;
        private bool _showing;

        protected VectorControl()
        {
            for (int i = 0; i < _boxes.Length; i++)
            {
                _boxes[i] = new TextBox();
            }
            _label.AutoSize = false;
            Controls.Add(_label);
            for (int i = 0; i < _boxes.Length; i++)
            {
                int index = i;
                _boxes[i].TextChanged += delegate { Box_TextChanged(index); };
                Controls.Add(_boxes[i]);
            }
            Size = new Size(240, 40);
            ShowValue();
        }

        public event EventHandler ValueChanged;

        public Vector3 Value
        {
            get { return _value; }
            set
            {
                bool changed = !value.Equals(_value);
                _value = value;
                ShowValue();
                if (changed)
                {
                    OnValueChanged();
                }
            }
        }

        public string LabelText
        {
            get { return _label.Text; }
            set { _label.Text = value; }
        }

        public bool ShowLabel
        {
            get { return _showLabel; }
            set { _showLabel = value; PerformLayout(); }
        }

        public bool VerticalLayout
        {
            get { return _verticalLayout; }
            set { _verticalLayout = value; PerformLayout(); }
        }

        /// <summary>How many of x, y, z are shown (1 to 3).</summary>
        public int NumTextBoxes
        {
            get { return _numTextBoxes; }
            set { _numTextBoxes = System.Math.Max(1, System.Math.Min(3, value)); PerformLayout(); }
        }

        public bool ReadOnly
        {
            get { return _boxes[0].ReadOnly; }
            set
            {
                foreach (TextBox box in _boxes)
                {
                    box.ReadOnly = value;
                }
            }
        }

        public ErrorProvider ErrorProviderControl { get; set; }

        public string ExpressionErrorString { get; set; }

        public string MaxValueErrorString { get; set; }

        public string MinValueErrorString { get; set; }

        /// <summary>The factor from Value to the numbers shown.</summary>
        protected abstract double DisplayScale { get; }

        protected void ShowValue()
        {
            _showing = true;
            for (int i = 0; i < _boxes.Length; i++)
            {
                _boxes[i].Text = (_value[i] * DisplayScale).ToString("0.00", CultureInfo.InvariantCulture);
            }
            _showing = false;
        }

        private void Box_TextChanged(int index)
        {
            if (_showing)
            {
                return;
            }
            double number;
            TextBox box = _boxes[index];
            if (double.TryParse(box.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            {
                ErrorProviderControl?.SetError(box, string.Empty);
                Vector3 value = _value;
                if (index == 0) value.x = number / DisplayScale;
                else if (index == 1) value.y = number / DisplayScale;
                else value.z = number / DisplayScale;
                _value = value;
                OnValueChanged();
            }
            else
            {
                ErrorProviderControl?.SetError(box, ExpressionErrorString);
            }
        }

        protected virtual void OnValueChanged()
        {
            EventHandler handler = ValueChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            int top = 0;
            _label.Visible = _showLabel;
            if (_showLabel)
            {
                _label.SetBounds(0, 0, ClientSize.Width, 15);
                top = 16;
            }
            int height = _boxes[0].PreferredHeight;
            int width = _verticalLayout ? ClientSize.Width : (ClientSize.Width - 4 * (_numTextBoxes - 1)) / _numTextBoxes;
            for (int i = 0; i < _boxes.Length; i++)
            {
                _boxes[i].Visible = i < _numTextBoxes;
                if (_verticalLayout)
                {
                    _boxes[i].SetBounds(0, top + i * (height + 2), width, height);
                }
                else
                {
                    _boxes[i].SetBounds(i * (width + 4), top, width, height);
                }
            }
        }
    }
}
