/*
 * Drives the browser node for one program group. It keeps the group's position in its robot
 * group's Programlist, the parallel RgData.PathCollectionList and the tree in step. Context-menu
 * commands are routed to the shared RobotGroupRoot for conversion, simulation, path editing and
 * deletion. Previews are switched by walking the child nodes, selected by full type name: Action
 * shows them and LostFocus hides them, so tool-path and robot-path previews can be swapped as a
 * pair. Most commands act only when this node is the browser's selected node, and deletion clears
 * previews before removing data, program and tree node.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.Controllers.FileSystemDomain;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Controllers.Messaging;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.CAMConvert.Graphics;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.MotionControl;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;
using DRAVEVIO.Robotics.CAMConvert.SimulationPublic;
using GUISupport;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeProgramGroup : TreeNodeCAM, IDisposable
    {
        /// <summary>
        /// Guards Dispose so the base class is disposed at most once, whether the call comes
        /// through Dispose() or through the finalizer.
        /// </summary>
        private bool NodeProgramGroup_disposed = false;
        /// <summary>
        /// True only when the group has a predecessor in its parent's Programlist; index 0, or -1
        /// when the group is not in the list, disables moving up.
        /// </summary>
        public bool IsMoveUpEnabled
        {
            get
            {
                RobotGroup rob = _ProgGoup.Parent;
                int indexProg = rob.Programlist.IndexOf(_ProgGoup);
                return indexProg > 0;
            }
        }

        /// <summary>
        /// True when the group is in the list and not last; with three programs, indices 0 and 1
        /// allow moving down, 2 does not, and -1 fails the first test.
        /// </summary>
        public bool IsMoveDownEnabled
        {
            get
            {
                RobotGroup rob = _ProgGoup.Parent;
                int indexProg = rob.Programlist.IndexOf(_ProgGoup);
                return indexProg >= 0 && indexProg < rob.Programlist.Count -1;
            }
        }
        public TreeNodeProgramGroup(string name, int imgindex, ProgramGroup programGroup)
            : base(name, imgindex, programGroup)
        {            
        }

        /// <summary>
        /// The child type is named by its full name string, so this text must stay in step with the
        /// TreeNodeOperationRobotpath class in this namespace.
        /// </summary>
        public override void Action()
        {
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// Selecting the node refreshes the path editor only if it is already open; it passes the
        /// whole group's data and null where operation nodes pass their operation data.
        /// </summary>
        public override void Selection()
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active)
            {
                if (_ProgGoup != null)
                {
                    CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Update(_ProgGoup.GetProgramGroupData(), null, false, true);
                }
            }
        }

        /// <summary>
        /// Losing focus hides both kinds of preview under this group.
        /// </summary>
        public override void LostFocus()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }

        public void HideRobotPathPreview()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// Hides the tool-path previews first so that only the robot paths remain visible.
        /// </summary>
        public void ShowRobotPathPreview()
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
        }

        /// <summary>
        /// The enabled state set here for the move buttons is recomputed in Popup each time the
        /// menu opens, because reordering can change it.
        /// </summary>
        protected override void CreatePopup()
        {
            CommandBarButton btnMoveUp = AddPopupButton(MainClass.BTN_PROGRAMGROUP_MOVE_UP, ResManager.GetString("BTN_PROGRAMGROUP_MOVE_UP"), ppImages.ArrowUp);
            btnMoveUp.ExecuteCommand += new ExecuteCommandEventHandler(btnMoveUp_ExecuteCommand);
            btnMoveUp.DefaultEnabled = IsMoveUpEnabled;

            CommandBarButton btnMoveDown = AddPopupButton(MainClass.BTN_PROGRAMGROUP_MOVE_DOWN, ResManager.GetString("BTN_PROGRAMGROUP_MOVE_DOWN"), ppImages.ArrowDown);
            btnMoveDown.ExecuteCommand += new ExecuteCommandEventHandler(btnMoveDown_ExecuteCommand);
            btnMoveDown.DefaultEnabled = IsMoveDownEnabled;

            CommandBarButton toolPathButton = AddPopupButton(MainClass.BTN_SHOWTOOLPATH_ID, ResManager.GetString("BTN_SHOWTOOLPATH_CAP"),
                ppImages.convert_16);
            toolPathButton.ExecuteCommand += new ExecuteCommandEventHandler(butShowtoolboth_ExecuteCommand);

            CommandBarButton pathEditorButton = AddPopupButton(MainClass.POP_PATHEDITOR_ID, ResManager.GetString("CONTEXT_MENU_EDIT_PATH"),
                ppImages.treenode_toolpath_16);
            pathEditorButton.ExecuteCommand += new ExecuteCommandEventHandler(butPathEditor_ExecuteCommand);

            CommandBarButton simulateButton = AddPopupButton(MainClass.BTN_SIMULATE_GROUP_ID, ResManager.GetString("POP_SIMULATE_CAP"),
                ppImages.simulation_16);
            simulateButton.ExecuteCommand += new ExecuteCommandEventHandler(but2_ExecuteCommand);

            CommandBarButton convertButton = AddPopupButton(MainClass.BTN_CONVERT_GROUP_ID, ResManager.GetString("BTN_CONVERT_GROUP_CAP"), ppImages.convert_16);
            convertButton.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);

            CommandBarButton deleteButton = AddPopupButton(MainClass.BTN_DELETE_CURRENT_PROGRAMME_ID, ResManager.GetString("BTN_DELETE_CURRENT_PROGRAM_CAP"),
                ppImages.treenode_toolpath_16);
            deleteButton.ExecuteCommand += new ExecuteCommandEventHandler(butdeleteprogram_ExecuteCommand);
        }

        /// <summary>
        /// Finds the move buttons by the Id given in CreatePopup and re-evaluates them before
        /// showing the menu, since moving this group or a sibling changes which directions are
        /// allowed.
        /// </summary>
        public override void Popup(Point pt)
        {
            if ( _popup != null)
            {
                foreach (CommandBarButton subButton in _popup.Controls)
                {
                    if (subButton.Id == MainClass.BTN_PROGRAMGROUP_MOVE_UP) subButton.DefaultEnabled = IsMoveUpEnabled;
                    else if (subButton.Id == MainClass.BTN_PROGRAMGROUP_MOVE_DOWN) subButton.DefaultEnabled = IsMoveDownEnabled;
                }
            }
            base.Popup(pt);
        }

        /// <summary>
        /// Swaps the group with its predecessor in Programlist and, at the same indices, in
        /// RgData.PathCollectionList, so the two lists stay aligned entry for entry; at index 2,
        /// the entries at 1 and 2 trade places in both lists.
        /// </summary>
        private void btnMoveUp_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            RobotGroup rob = _ProgGoup.Parent;
            int indexProg = rob.Programlist.IndexOf(_ProgGoup);
            if (indexProg > 0)
            {
                ProgramGroup previousProgram = rob.Programlist[indexProg - 1];
                rob.Programlist[indexProg - 1] = _ProgGoup;
                rob.Programlist[indexProg] = previousProgram;
                ProgramGroupData previousData = rob.RgData.PathCollectionList[indexProg - 1];
                rob.RgData.PathCollectionList[indexProg - 1] = rob.RgData.PathCollectionList[indexProg];
                rob.RgData.PathCollectionList[indexProg] = previousData;

                // The tree is reordered to match: the selected node is removed and reinserted one
                // position up, then reselected. This acts on the browser's current selection, not
                // on this node directly.
                TreeNode selNode, parentNode;
                selNode = MainClass.Browser.GetSelectedNode();
                parentNode = selNode.Parent;
                int index = parentNode.Nodes.IndexOf(selNode);
                parentNode.Nodes.RemoveAt(index);
                parentNode.Nodes.Insert(index - 1, selNode);
                MainClass.Browser.SelectNode(selNode);
            }
        }

        /// <summary>
        /// Mirror of moving up: the group trades places with the next entry in both lists, so at
        /// index 1 of four the entries at 1 and 2 swap.
        /// </summary>
        private void btnMoveDown_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            RobotGroup rob = _ProgGoup.Parent;
            int indexProg = rob.Programlist.IndexOf(_ProgGoup);
            if (indexProg >= 0 & indexProg < rob.Programlist.Count - 1)
            {
                ProgramGroup nextProgram = rob.Programlist[indexProg + 1];
                rob.Programlist[indexProg + 1] = _ProgGoup;
                rob.Programlist[indexProg] = nextProgram;
                ProgramGroupData nextData = rob.RgData.PathCollectionList[indexProg + 1];
                rob.RgData.PathCollectionList[indexProg + 1] = rob.RgData.PathCollectionList[indexProg];
                rob.RgData.PathCollectionList[indexProg] = nextData;

                // Here the following sibling is moved in front of the selected node. NextNode is
                // read before RemoveAt, because afterwards it would no longer be that sibling; the
                // selected node itself never leaves the tree.
                TreeNode selNode, parentNode, nextNode;
                selNode = MainClass.Browser.GetSelectedNode();
                parentNode = selNode.Parent;
                int index = parentNode.Nodes.IndexOf(selNode);
                nextNode = selNode.NextNode;
                parentNode.Nodes.RemoveAt(index + 1);
                parentNode.Nodes.Insert(index, nextNode);
                MainClass.Browser.SelectNode(selNode);
            }
        }
        /// <summary>
        /// Switches this group's children from robot-path preview to tool-path preview.
        /// </summary>
        private void butShowtoolboth_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TravelChildrenLostFocus(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
            TravelChildrenAction(this, "DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
        }

        /// <summary>
        /// Converts the group only if this node is the one selected in the browser; the same check
        /// guards the other commands below.
        /// </summary>
        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup == this)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.Convert(_ProgGoup);
            }
        }
        private void but2_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup == this)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.Simulation(_ProgGoup);

            }
        }

        private void reinterpolationButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup == this)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.ReinterpolationPath(_ProgGoup);

            }
        }

        /// <summary>
        /// Lets a keyboard shortcut run the delete command; it passes no sender or event arguments,
        /// which the handler does not read.
        /// </summary>
        public void butdeleteprogram_KeyCommand()
        {
            butdeleteprogram_ExecuteCommand(null, null);
        }



        /// <summary>
        /// Deletes only after the user answers Yes to the confirmation.
        /// </summary>
        private void butdeleteprogram_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup == this)
            {
                if (MessageBox.Show(ResManager.GetString("TXT_WARNING_CONFIRM_ITEMS_DELETE"), "CAM Converter", MessageBoxButtons.YesNo, MessageBoxIcon.None, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                {
                    _programGroup_delete();
                }
            }
        }

		private void butPathEditor_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			if (MainClass.Browser.GetSelectedNode() as TreeNodeProgramGroup == this)
			{
				if (_ProgGoup != null)
				{
					CAMConvertMainDatas.Instance.RobotGroupRoot.ShowPathEditor(_ProgGoup, null);
				}
			}
		}
        /// <summary>
        /// Previews are cleared first, then the program data is removed from RgData, then the
        /// program from RobotGroupRoot, and last the tree node.
        /// </summary>
        private void _programGroup_delete()
        {
            Clear();
            CAMConvertMainDatas.Instance.RobotGroupRoot.RgData.DeleteCurrent_ProgramData(_ProgGoup.programdata);
            CAMConvertMainDatas.Instance.RobotGroupRoot.DeleteCurrent_Program(_ProgGoup);
            MainClass.Browser._tree_deleteNode(this);

            // When no programs remain, the path editor's targets view is closed.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Programlist.Count == 0)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.CloseTargetsView();
            }


        }
        /// <summary>
        /// Deletes without asking; the operation node calls this when the last operation of the
        /// group is removed.
        /// </summary>
        public void ProgramGroup_Delete()
        {
            _programGroup_delete();
        }

        #region 析构相关

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Disposes the base only on the first call; later calls leave the flag set and do nothing
        /// else.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!NodeProgramGroup_disposed)
            {
                base.Dispose(disposing);
            }
            NodeProgramGroup_disposed = true;
        }

        /// <summary>
        /// The finalizer passes false, following the standard dispose pattern.
        /// </summary>
        ~TreeNodeProgramGroup()
        {
            Dispose(false);
        }
        #endregion
    }
}
