// Stand-in for the host program: a combo box choosing the reference frame of a RefCoordSys.
using System;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.RobotStudio.Stations.Forms
{
    public class ReferenceComboBox : ComboBox
    {
        private RefCoordSys _refCoordSys;
        private bool _filling;

        public ReferenceComboBox()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            RefCoordSys = new RefCoordSys();
        }

        /// <summary>The frames shown; choosing an entry makes it RefCoordSys.Current.</summary>
        public RefCoordSys RefCoordSys
        {
            get { return _refCoordSys; }
            set
            {
                if (_refCoordSys != null)
                {
                    _refCoordSys.CurrentChanged -= RefCoordSys_CurrentChanged;
                }
                _refCoordSys = value;
                _filling = true;
                Items.Clear();
                if (_refCoordSys != null)
                {
                    foreach (RefCoordSysItem item in _refCoordSys.Items)
                    {
                        Items.Add(item);
                    }
                    SelectedItem = _refCoordSys.Current;
                    _refCoordSys.CurrentChanged += RefCoordSys_CurrentChanged;
                }
                _filling = false;
            }
        }

        private void RefCoordSys_CurrentChanged(object sender, EventArgs e)
        {
            _filling = true;
            SelectedItem = _refCoordSys.Current;
            _filling = false;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            if (!_filling && _refCoordSys != null && SelectedItem != null)
            {
                _refCoordSys.Current = (RefCoordSysItem)SelectedItem;
            }
            base.OnSelectedIndexChanged(e);
        }
    }
}
