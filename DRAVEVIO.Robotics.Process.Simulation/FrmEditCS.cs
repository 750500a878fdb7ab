/*
 * Lets the user edit the two component groups of the station collision set. The constructor loads
 * the set from SimulationGlobal into two list boxes. Add opens FrmSelectPart, which appends the
 * chosen part straight into the given list, and Remove deletes the selected entry. Selecting an
 * entry shows that component in the matching 3D preview. The set itself changes only on OK, when
 * both groups are cleared and refilled from the lists; Cancel just closes and drops the list
 * edits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Preview3D;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.Process.Simulation
{
    /// <summary>
    /// edit the two groups of the station collision set
    /// </summary>
    public partial class FrmEditCS : Form
    {
        /// <summary>
        /// Collision set read at construction; only AcceptCollisionSet writes to it, in place.
        /// </summary>
        CollisionSet _cs;

        public FrmEditCS()
        {
            InitializeComponent();

            // Runs after InitializeComponent because it overwrites the label texts the designer
            // assigns.
            BuildControls();

            m_3dCollisionAView.ActivateControl();
            m_3dCollisionBView.ActivateControl();

            _cs = SimulationGlobal.GetStationCollisionSet();
            initList(_cs);
        }

        void BuildControls()
        {
            label1.Text = "Collision group 1";
            label2.Text = "Collision group 2";
        }

        void initList(CollisionSet cs)
        {
            // List A is filled from FirstGroup and list B from SecondGroup, each in its group's
            // order.
            foreach (GraphicComponent comp in cs.FirstGroup)
            {
                m_listCollisionAList.Items.Add(new GraphicComponentItem(comp));
            }

            foreach (GraphicComponent comp in cs.SecondGroup)
            {
                m_listCollisionBList.Items.Add(new GraphicComponentItem(comp));
            }
        }

        /// <summary>
        /// Collects the components behind a list's items in display order. A null list gives an
        /// empty result, and every item must be a GraphicComponentItem or the foreach cast throws.
        /// </summary>
        List<GraphicComponent> GetComponentsFromListBox(ListBox lbx)
        {
            List<GraphicComponent> listComponents = new List<GraphicComponent>();
            if (lbx != null)
            {
                foreach (GraphicComponentItem item in lbx.Items)
                {
                    if (item != null)
                    {
                        listComponents.Add(item.Component);
                    }
                }
            }
            return listComponents;
        }

        void UpdateRemoveButtonsState()
        {
            m_btnCollisionARemove.Enabled = (m_listCollisionAList.Items.Count > 0 && m_listCollisionAList.SelectedItem != null);
            m_btnCollisionBRemove.Enabled = (m_listCollisionBList.Items.Count > 0 && m_listCollisionBList.SelectedItem != null);
        }

        void ShowAdd(ListBox list, Button RemoveBtn)
        {
            // Parts already in this group are excluded from the picker, so a part cannot be added
            // twice to one group; the other group is not checked, so a part can sit in both.
            List<GraphicComponent> existComps = GetComponentsFromListBox(list);

            FrmSelectPart frm = new FrmSelectPart(list, RemoveBtn);
            frm.Init(existComps);

            // Modal. On OK the picker adds the part to list and sets RemoveBtn itself, so nothing
            // is read back here.
            frm.ShowDialog();
            frm.Dispose();
        }

        void RemoveCollision(ListBox list, Button removeButton)
        {
            // An empty list has nothing to remove, so the button is only disabled.
            if (list.Items.Count == 0)
            {
                removeButton.Enabled = false; 
                return;
            }

            int index = (list.SelectedIndex < 0 ? 0 : list.SelectedIndex); // if nothing is selected by now, default to the first
            list.Items.RemoveAt(index);

            // Keeps a selection at the same position, or at the new last one. With 3 items and
            // index 2 removed, 2 items remain, so index 2 is out of range and becomes 1.
            if (list.Items.Count > 0)
            {
                if (index >= list.Items.Count)
                    index = list.Items.Count - 1;
                list.SelectedIndex = index;
            }
            else  // all deleted, disable buttons
                removeButton.Enabled = false;
        }

        void Updata3DView(ListBox list, UC3DView view)
        {
            // Without a valid selection the preview is cleared.
            if (list.SelectedIndex < 0 || list.SelectedIndex >= list.Items.Count)
            {
                view.GraphicCtrl.RootObject = null;
                return;
            }

            GraphicComponentItem item = list.SelectedItem as GraphicComponentItem;
            if (null == item)
            {
                view.GraphicCtrl.RootObject = null;
                return;
            }
            // The Remove buttons are refreshed only on this path, once a component is shown.
            item.ShowInGraphicCtrl(view.GraphicCtrl);

            UpdateRemoveButtonsState();
        }

        #region ========== Handling UI clicks ==========

        #region //// Collision ////
        private void m_btnCollisionAAdd_Click(object sender, EventArgs e)
        {
            ShowAdd(m_listCollisionAList, m_btnCollisionARemove);
        }

        private void m_btnCollisionARemove_Click(object sender, EventArgs e)
        {
            RemoveCollision(m_listCollisionAList, m_btnCollisionARemove);
        }

        private void m_listCollisionAList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Updata3DView(m_listCollisionAList, m_3dCollisionAView);
        }

        private void m_btnCollisionBAdd_Click(object sender, EventArgs e)
        {
            ShowAdd(m_listCollisionBList, m_btnCollisionBRemove);
        }

        private void m_btnCollisionBRemove_Click(object sender, EventArgs e)
        {
            RemoveCollision(m_listCollisionBList, m_btnCollisionBRemove);
        }

        private void m_listCollisionBList_SelectedIndexChanged(object sender, EventArgs e)
        {
            Updata3DView(m_listCollisionBList, m_3dCollisionBView);
        }
        #endregion

        #endregion

        #region ========== Logic codes in the form ==========

        /// <summary>
        /// Copies list A into FirstGroup and list B into SecondGroup of _cs, and returns that same
        /// instance.
        /// </summary>
        CollisionSet AcceptCollisionSet()
        {
            List<GraphicComponent> componentsA = GetComponentsFromListBox(m_listCollisionAList);
            ResetCollisionGroup(_cs.FirstGroup, componentsA);

            List<GraphicComponent> componentsB = GetComponentsFromListBox(m_listCollisionBList);
            ResetCollisionGroup(_cs.SecondGroup, componentsB);
            return _cs;
        }

        #region collision set
        void ResetCollisionGroup(CollisionObjectCollection group, List<GraphicComponent> listComp)
        {
            // Walks backwards so that each removal only shifts entries already visited. The group
            // ends empty before the list's components are added in order.
            for (int i = group.Count - 1; i >= 0; i--)
            {
                group.Remove(group[i]);
            }

            foreach (GraphicComponent comp in listComp)
            {
                group.Add(comp);
            }
        }
        #endregion
        #endregion

        private void m_btnOK_Click(object sender, EventArgs e)
        {
            AcceptCollisionSet();
            // Must follow AcceptCollisionSet so that SimulationGlobal gets the groups already
            // rewritten.
            SimulationGlobal.ResetCollisionSet(_cs);

            Close();
        }

        private void m_btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
