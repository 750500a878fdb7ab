/*
 * Browser node for one operation inside a program group. Its label shows how many targets are
 * solved out of the total. It shows or hides the previews of its robot-path and tool-path children
 * and refreshes an open path editor on selection. It also deletes the operation, but deleting the
 * last operation of a group removes the whole program group through the parent node instead.
 */
using System;
using System.Windows.Forms;
using System.Text;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.CAMConvert.Graphics;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeOperationGroup : TreeNodeCAM
    {
        #region Public Services

        public TreeNodeOperationGroup(int imageIndex, ProgramGroup programGroup, Operation operation)
            : base(operation.Name, imageIndex, programGroup, operation)
        {
            UpdateNameAndText();
        }
        /// <summary>
        /// Reports whether the first robot-path child's preview is visible; false when there is no
        /// such child.
        /// </summary>
        public bool IsRobotPathPreviewVisible 
        {
            get 
            {
                foreach (TreeNodeCAM child in Nodes)
                {
                    if (child is TreeNodeOperationRobotpath)                    
                        return ((child as TreeNodeOperationRobotpath)).IsPreviewVisible;                    
                }                
                return false;
            }
        }

        /// <summary>
        /// Builds a label such as "Name (12/40 points)". The total is the robot target count when
        /// any targets exist, otherwise the tool-path point count, and the first number is the
        /// solved target count. With 40 targets of which 12 are solved, {3} gives 12 and {1} gives
        /// 40. Text gets the same string so that the tree shows it.
        /// </summary>
        public void UpdateNameAndText()
        {
            int pointCount = 0;
            if (_Opera.theOperationData.RobotTargets.Count > 0)
            {
                pointCount = _Opera.theOperationData.RobotTargets.Count;
            }
            else
                pointCount = _Opera.theOperationData.ToolPath.Count;
            int solved = _Opera.CountSolvedTargetNumber();
            Name = string.Format("{0} ({3}/{1} {2})", _Opera.Name, pointCount, ResManager.GetString("TXT_POINTS"), solved);
            Text = this.Name;
        }

        public override void Action()
        {
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        public override void Selection()
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                if (_Opera != null)
                {
                    CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Update(_Opera.Parent.GetProgramGroupData(), _Opera.theOperationData, false, true);
                }
            }
        }

        /// <summary>
        /// Besides hiding the robot-path preview, this also removes any point cloud drawn by
        /// GraphicDraw.
        /// </summary>
        public override void LostFocus()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            GraphicDraw.Instance.DeletePointCloud();
        }
        #endregion

        protected override void CreatePopup()
        {
            CommandBarButton toolPathButton = AddPopupButton(MainClass.BTN_SHOWTOOLPATH_ID, ResManager.GetString("BTN_SHOWTOOLPATH_CAP"), 
                ppImages.treenode_toolpath_16);
            toolPathButton.ExecuteCommand += new ExecuteCommandEventHandler(butShowtoolpath_ExecuteCommand);

            CommandBarButton pathEditorButton = AddPopupButton(MainClass.POP_PATHEDITOR_ID, ResManager.GetString("CONTEXT_MENU_EDIT_PATH"), 
                ppImages.treenode_toolpath_16);
            pathEditorButton.ExecuteCommand += new ExecuteCommandEventHandler(butPathEditor_ExecuteCommand);

            CommandBarButton deleteButton = AddPopupButton(MainClass.BTN_Deleteoperation_ID, ResManager.GetString("BTN_DELETE_CURRENT_OPERATION_CAP"), ppImages.treenode_toolpath_16);
            deleteButton.ExecuteCommand += new ExecuteCommandEventHandler(butDeleteoperation_ExecuteCommand);
        }

        /// <summary>
        /// Opens the path editor on the parent program group with this operation in focus; both the
        /// operation and its parent must be present.
        /// </summary>
        private void butPathEditor_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeOperationGroup == this)
            {
                if (_Opera != null && _Opera.Parent!=null)
                {
                    CAMConvertMainDatas.Instance.RobotGroupRoot.ShowPathEditor(_Opera.Parent, _Opera);
                }
            }
        }

        /// <summary>
        /// Replaces the robot-path preview with the tool-path preview.
        /// </summary>
        private void butShowtoolpath_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeOperationGroup == this)
            {
                TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
                TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
            }
        }

        /// <summary>
        /// Lets a keyboard shortcut run the delete command, with no sender or event arguments.
        /// </summary>
        public void butDeleteoperation_KeyCommand()
        {
            butDeleteoperation_ExecuteCommand(null, null);
        }

        //删除操作组
        private void butDeleteoperation_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeOperationGroup == this)
            {
                // With several operations: after confirmation, clear the group's simulation and
                // this node's previews, remove the operation data and then the operation, and
                // finally the tree node.
                if (_Opera.Parent.Operationlist.Count > 1)
                {
                    if (MessageBox.Show(ResManager.GetString("TXT_WARNING_CONFIRM_ITEMS_DELETE"), "CAM Converter", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        _ProgGoup.SimulationClear();
                        Clear();
                        _ProgGoup.programdata.DeleteCurrent_OperationData(_Opera.theOperationData);
                        _ProgGoup.DeleteCurrent_Operation(_Opera);
                        MainClass.Browser._tree_deleteNode(this);
                    }
                }
                else if (_Opera.Parent.Operationlist.Count == 1)
                {
                    if (MessageBox.Show(ResManager.GetString("TXT_WARNING_CONFIRM_LAST_OPERATION_DELETE"), "CAM Converter", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                        TreeNodeProgramGroup parentNode = Parent as TreeNodeProgramGroup;
                        parentNode.ProgramGroup_Delete();
                    }
                }
            }
        }
    }
}
