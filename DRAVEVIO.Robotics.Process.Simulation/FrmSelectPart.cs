/*
 * Lists the active station's graphic components that are not in a given exclusion list, previews
 * the selected one in 3D, and on OK appends it to the caller's list box. The caller must call Init
 * after construction to fill the list; until then it is empty. Cancel closes without changing the
 * caller's list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Process.Preview3D;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// select part to be added to the collision set
    /// </summary>
    public partial class FrmSelectPart : Form
    {
        /// <summary>
        /// The caller's list box and its Remove button, both changed directly by OK.
        /// </summary>
        ListBox _list;
        Button _btn;

        public FrmSelectPart(ListBox list, Button btn)
        {
            InitializeComponent();

            m_3dPart.ActivateControl();

            _list = list;
            _btn = btn;
        }

        // called by the outside
        public void Init(List<GraphicComponent> listExcludeComponents)
        {
            List<GraphicComponent> availableParts = GetAvailableParts(listExcludeComponents);
            foreach (GraphicComponent comp in availableParts)
            {
                m_listPart.Items.Add(new GraphicComponentItem(comp));
            }
        }

        List<GraphicComponent> GetAvailableParts(List<GraphicComponent> listExcludeComponents)
        {
            List<GraphicComponent> availableParts = new List<GraphicComponent>();

            // Takes every graphic component of the active project as a Station and keeps those
            // that Contains does not find in the exclusion list.
            Station station = Project.ActiveProject as Station;
            foreach (GraphicComponent comp in station.GraphicComponents)
            {
                if (!listExcludeComponents.Contains(comp))
                {
                    availableParts.Add(comp);
                }
            }

            return availableParts;
        }

        // called by the outside
        public List<GraphicComponent> GetSelectedComponents()
        {
            List<GraphicComponent> selectedComponents = new List<GraphicComponent>();

            // The list uses the default single selection, so the result holds zero or one
            // component.
            GraphicComponentItem item = m_listPart.SelectedItem as GraphicComponentItem;
            if (item != null)
                selectedComponents.Add(item.Component);

            return selectedComponents;
        }

        private void m_listPart_SelectedIndexChanged(object sender, EventArgs e)
        {
            GraphicComponentItem item = m_listPart.SelectedItem as GraphicComponentItem;
            if (null == item)
            {
                m_3dPart.GraphicCtrl.RootObject = null;
                return;
            }
            item.ShowInGraphicCtrl(m_3dPart.GraphicCtrl);
        }


        #region ========== Handle UI click ==========

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            List<GraphicComponent> selectedComponents = GetSelectedComponents();
            foreach (GraphicComponent comp in selectedComponents)
            {
                _list.Items.Add(new GraphicComponentItem(comp));
            }

            // Selecting the new last item makes the caller's list preview it and allows its Remove
            // button to be enabled. With nothing picked, the caller's list is left as it is.
            if (selectedComponents.Count > 0)
            {
                _list.SelectedIndex = _list.Items.Count - 1;
                _btn.Enabled = (_list.Items.Count > 0 && _list.SelectedItem != null);
            }
            Close();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion
    }
}
