/*
 * Hosts the add-in's program tree: a UserControl filled by a TreeView that is rebuilt from
 * CAMConvertMainDatas.Instance.RobotGroupRoot. The tree holds a robot group root with its property
 * nodes, then one node per program group and one node per operation. Selection drives previews:
 * before a change the old node's LostFocus runs, and after it the new node's Selection and Action
 * run. Mouse, Delete-key and label-edit events are passed to the node classes, which own popups
 * and deletions. TreeNodeRobot, the root, can show tool paths, hide all previews, or reset the
 * whole group and rebuild.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using System.Drawing;

namespace DRAVEVIO.Robotics.CAMConvert
{	
	/// <summary>
	/// Class of the entire cam tree
	/// </summary>
	public class ProgBrowser: UserControl, IPostTree
	{
		#region Properties
		private System.ComponentModel.IContainer components;
		TreeView _tree;
		/// <summary>
		/// Write-only switch; when false, BeforeSelect and MouseDown do nothing. Clicks then
		/// neither select nodes nor open popups, and the old node's previews are not hidden.
		/// </summary>
		private bool _bAllowMouse = true;
		public bool AllowMouse
		{
			set
			{
				_bAllowMouse = value;
			}
		}

		/// <summary>
		/// Set by UpdateTree to the calibration collection node it builds under the robot
		/// properties, and replaced on every rebuild.
		/// </summary>
		public TreeNodeCalibrationCollection CalibListNode { get; set; }
		#endregion
		/// <summary>
		/// Each value is a position in the ImageList built in the constructor, so the enum order
		/// and the order of the Images.Add calls must match. For example, Calibration is 21 and is
		/// the 22nd image added.
		/// </summary>
		public enum NodeImageIndex{RobotGroup=0,ProgramGroup,Operation,
									  ToolingNone,ToolingRight,
									  RobotPathNone,RobotPathWrong,RobotPathOutoftime,RobotPathRight, RobotPathUseredited, 
									  ToolPath,Property,
									  FilesNone,FilesRight,
									  RobotCfgNone,RobotCfgRight,
									  ExportCfgNone,ExportCfgRight,
									  TargetCfgOutOfTime,TargetCfgRight,TargetCfgInherit,
                                      Calibration, Calibrations, CalibPoint, WorkObject
									  };
		#region Inits
		public ProgBrowser()
		{
			InitializeComponent();
			_tree.BeforeSelect +=new TreeViewCancelEventHandler(_tree_BeforeSelect);
			_tree.MouseDown +=new MouseEventHandler(_tree_MouseDown);
			_tree.LostFocus+=new EventHandler(_tree_LostFocus);
			_tree.GotFocus+=new EventHandler(_tree_GotFocus);
			_tree.AfterLabelEdit += new NodeLabelEditEventHandler(_tree_AfterLabelEdit);
			ImageList imglist = new ImageList();
			imglist.Images.Add(ppImages.treenode_robotgroup_16);
			imglist.Images.Add(ppImages.treenode_programgroup_16);
			imglist.Images.Add(ppImages.treenode_operation_16);
			imglist.Images.Add(ppImages.treenode_tooling_right_16_1);
			imglist.Images.Add(ppImages.treenode_tooling_right_16_2);
			imglist.Images.Add(ppImages.treenode_robotpath_none_16);
			imglist.Images.Add(ppImages.treenode_robotpath_wrong_16);
			imglist.Images.Add(ppImages.treenode_robotpath_outtime_16);
			imglist.Images.Add(ppImages.treenode_robotpath_right_16);
			imglist.Images.Add(ppImages.treenode_robotpath_useredited_16);
			imglist.Images.Add(ppImages.treenode_toolpath_16);
			imglist.Images.Add(ppImages.treenode_property_16);
			imglist.Images.Add(ppImages.treenode_files_none_16);
			imglist.Images.Add(ppImages.treenode_files_right_16_48);
			imglist.Images.Add(ppImages.treenode_robotcfg_right_16);
			imglist.Images.Add(ppImages.treenode_robotcfg_right_16);
			imglist.Images.Add(ppImages.treenode_exportcfg_none_16);
			imglist.Images.Add(ppImages.treenode_exportcfg_right_16);
			imglist.Images.Add(ppImages.treenode_targetcfg_outofdate_16);
			imglist.Images.Add(ppImages.treenode_targetcfg_right_16);
			imglist.Images.Add(ppImages.treenode_targetcfg_inherited_16);
            imglist.Images.Add(ppImages.Calibration);
            imglist.Images.Add(ppImages.Calibrations);
            imglist.Images.Add(ppImages.CalibPoint);
            imglist.Images.Add(ppImages.WorkObject);
			_tree.ImageList =imglist;
			
			// Builds the tree at creation time, so CAMConvertMainDatas.Instance must already hold
			// a RobotGroupRoot.
			UpdateTree();
		}
		#endregion

		#region Node maintain
		/// <summary>
		/// Starts at the selected node and climbs parents until it reaches an operation or program
		/// group node; returns null if nothing is selected or no such node lies above.
		/// </summary>
		public TreeNodeCAM GetGetClosestOperationOrProgramGroup()
		{
			TreeNodeCAM node = (TreeNodeCAM)_tree.SelectedNode;
			return GetClosestOperationOrProgramGroupRecursively(node);			
		}				
		
		public ProgramGroup GetCurrentProgramGroup()
		{
			TreeNodeCAM node = (TreeNodeCAM)_tree.SelectedNode;
			node = GetClosestOperationOrProgramGroupRecursively(node);
			// For an operation node, the program group comes from the operation's Parent rather
			// than from the tree.
			if(node is TreeNodeProgramGroup)
				return node._ProgGoup;
			if(node is TreeNodeOperationGroup)
				return node._Opera.Parent;
			return null;
		}
		public TreeNodeProgramGroup GetCurrentProgramGroupNode()
		{
			TreeNodeCAM node = (TreeNodeCAM)_tree.SelectedNode;
			node = GetClosestOperationOrProgramGroupRecursively(node);
			if(node is TreeNodeProgramGroup)
				return node as TreeNodeProgramGroup;
			// UpdateTree adds operation nodes directly under their program group node, so the tree
			// parent is the group node.
			if(node is TreeNodeOperationGroup)
				return (node.Parent) as TreeNodeProgramGroup;
			return null;
		}

		private TreeNodeCAM GetClosestOperationOrProgramGroupRecursively(TreeNodeCAM node)
		{
			if(node == null)
				return null;
			// Stops at the first match, so a node inside an operation yields the operation, not
			// its program group.
			if(node is TreeNodeOperationGroup || node is TreeNodeProgramGroup )
				return node;
			node = node.Parent as TreeNodeCAM;
			return GetClosestOperationOrProgramGroupRecursively(node);
		}
		public TreeNodeProgramGroup GetFirstProgramGroup()
		{
			if (_tree.Nodes.Count == 0)
				return null;
			foreach (TreeNode node in _tree.Nodes[0].Nodes)
			{
				if(node is TreeNodeProgramGroup)
					return (node as TreeNodeProgramGroup);
			}
			return null;
		}
		public TreeNode GetSelectedNode()
		{
			return _tree.SelectedNode;
		}
		public void SelectNode(TreeNode node)
		{
			_tree.SelectedNode = node;
		}	
		#endregion

		#region Preview
		public void ForceHidePreviewAllRobotPath()
		{
			// LostFocus on the TreeNodeRobot root hides the robot path and tool path previews
			// across the whole tree.
			TreeNodeCAM root = _tree.Nodes[0] as TreeNodeCAM;
			if(root!=null)
				root.LostFocus();
		}
		public void HideSelectedProgramGroupRobotPath()
		{
			TreeNodeProgramGroup programGroupNode = this.GetCurrentProgramGroupNode();
			if(programGroupNode!=null)
				programGroupNode.HideRobotPathPreview();
		}

		public void ShowSelectedProgramGroupRobotPath()
		{
			TreeNodeProgramGroup programGroupNode = this.GetCurrentProgramGroupNode();
			if(programGroupNode!=null)
				programGroupNode.ShowRobotPathPreview();
		}
		/// <summary>
		/// Finds the node by matching its program group first and then the operation itself, and
		/// refreshes its name and text. When preview is set and that node's robot path preview is
		/// showing, it reruns Action to redraw the preview.
		/// </summary>
		public void UpdateOperationNode(Operation operation,bool preview)
		{
			TreeNodeCAM root = _tree.Nodes[0] as TreeNodeCAM;
			if(root!=null)
			{
				foreach (TreeNodeCAM pgn in root.Nodes)
					if(pgn._ProgGoup==operation.Parent && pgn is TreeNodeProgramGroup)
						foreach (TreeNodeCAM opn in pgn.Nodes)
							if(opn is TreeNodeOperationGroup && (opn as TreeNodeOperationGroup)._Opera==operation)
							{
								TreeNodeOperationGroup operationNode = opn as TreeNodeOperationGroup;
								operationNode.UpdateNameAndText();
								if(preview && operationNode.IsRobotPathPreviewVisible)
									opn.Action();
							}
			}
		}	


		public void ForcePreviewAllRobotPath()
		{
			TreeNodeCAM root = _tree.Nodes[0] as TreeNodeCAM;
			if(root!=null)
			{
				// Existing previews are cleared first, then the root's Action redraws every robot
				// path preview.
				root.Clear();
				root.Action();
			}
		}
		public void ClearPreviews()
		{
			if (_tree.Nodes.Count>0) (_tree.Nodes[0] as TreeNodeCAM).Clear();
		}
		#endregion

		#region Tool path
		public void ShowToolPath()
		{
			if (_tree.Nodes.Count>0) 
			{
				// If the root was not already selected, selecting it runs the selection handlers,
				// including the root's Action. TreeNodeRobot.ShowToolPath then hides robot paths
				// and shows tool paths, so only tool paths stay visible.
				this._tree.SelectedNode = this._tree.Nodes[0];
				(_tree.Nodes[0] as TreeNodeRobot).ShowToolPath();
			}
		}
		#endregion

		#region Tree Maintaining
		/// <summary>
		/// Rebuild the tree again
		/// </summary>
		public void UpdateTree()
		{
			RobotGroup data=CAMConvertMainDatas.Instance.RobotGroupRoot;
			RobotGroupData rgData = CAMConvertMainDatas.Instance.RobotGroupRoot.RgData;

			// Selection is cleared and previews removed while the old root is still Nodes[0],
			// because ClearPreviews reaches the previews through it.
			_tree.SelectedNode=null;
			ClearPreviews();
			_tree.Nodes.Clear();
			
			RobotProperty prop = data.Property;

			int i;
			// Builds this shape: robot group root, then properties (templates, station, tool
			// setup, target, export, calibrations) and one node per program group. Each group
			// holds properties (tooling, target) and its operations, and each operation holds
			// properties (target), tool path and robot path.
			TreeNodeRobot rgNode= new TreeNodeRobot(ResManager.GetString("TREENODE_ROBOTGROUP"),(int)NodeImageIndex.RobotGroup);
			_tree.Nodes.Add(rgNode);
			TreeNodeRobotProperty rn_prop =  new TreeNodeRobotProperty(ResManager.GetString("TREENODE_PROPERTIES"),(int)NodeImageIndex.Property);
			rgNode.Nodes.Add(rn_prop);
			TreeNodeRobotFiles rn_prop_files =  new TreeNodeRobotFiles(ResManager.GetString("TREENODE_PROP_TEMPLATES"),(int)NodeImageIndex.FilesNone);
			// SetStatus gives each status node its first icon from the data's current status.
			rn_prop_files.SetStatus(prop.Files.Status);
			rn_prop.Nodes.Add(rn_prop_files);
			TreeNodeRobotRobotcfg rn_prop_robotcfg =  new TreeNodeRobotRobotcfg(ResManager.GetString("TREENODE_PROP_STATION"),(int)NodeImageIndex.RobotCfgNone);
			rn_prop_robotcfg.SetStatus(prop.RobotConfig.Status);
			rn_prop.Nodes.Add(rn_prop_robotcfg);
			TreeNodeProgramTooling rn_prop_toolsetup =  new TreeNodeProgramTooling(ResManager.GetString("TREENODE_PROP_TOOLSETUP"),(int)NodeImageIndex.ToolingNone,null);
			rn_prop_toolsetup.SetStatus(prop.ToolSetup.Status);
			rn_prop.Nodes.Add(rn_prop_toolsetup);
			TreeNodeRobotTargetcfg rn_prop_target=  new TreeNodeRobotTargetcfg(ResManager.GetString("TREENODE_PROP_TARGET"),(int)NodeImageIndex.TargetCfgOutOfTime);
			rn_prop_target.SetStatus(prop.TargetconfigSettings.Status);
			rn_prop.Nodes.Add(rn_prop_target);
			TreeNodeRobotExportcfg rn_prop_exportcfg =  new TreeNodeRobotExportcfg(ResManager.GetString("TREENODE_PROP_EXPORT"),(int)NodeImageIndex.ExportCfgNone);
			rn_prop_exportcfg.SetStatus(prop.ExportConfig.Status);
			rn_prop.Nodes.Add(rn_prop_exportcfg);
			// Create node for the calibration collection
			this.CalibListNode = TreeNodeCalibrationCollection.Create(prop.CalibrationCollection);
			rn_prop.Nodes.Add(this.CalibListNode);
            // Program groups and PathCollectionList entries are paired by index, so
            // PathCollectionList needs at least as many entries as Programlist; for example,
            // program 2 gets PathCollectionList[2].
            for (i=0;i<data.Programlist.Count;i++)
			{
				ProgramGroup pg = data.Programlist[i];
                // Set up ProgramGroupData reference
                pg.programdata = rgData.PathCollectionList[i];
                string strpgname=pg.Name;
                // Copies the program group's name into its path collection entry, reached through
                // the same RgData property as rgData.
                data.RgData.PathCollectionList[i].ProgName = strpgname;
				TreeNodeProgramGroup pgNode= new TreeNodeProgramGroup(strpgname,(int)NodeImageIndex.ProgramGroup,pg);
				rgNode.Nodes.Add(pgNode);
				TreeNodeProgramProperty pgn_prop = new TreeNodeProgramProperty(ResManager.GetString("TREENODE_PROPERTIES"),(int)NodeImageIndex.Property,pg);
				pgNode.Nodes.Add(pgn_prop);
				TreeNodeProgramTooling pgn_prop_tool = new TreeNodeProgramTooling(ResManager.GetString("TREENODE_TOOLING")+": "+pg.GetToolingName(),(int)NodeImageIndex.ToolingNone,pg);
				pgn_prop_tool.SetStatus(pg.Property.Tooling.Status);
				pgn_prop.Nodes.Add(pgn_prop_tool);
				TreeNodeProgramTargetcfg pgn_prop_target = new TreeNodeProgramTargetcfg(ResManager.GetString("TREENODE_PROP_TARGET"),(int)NodeImageIndex.TargetCfgOutOfTime,pg);
				pgn_prop_target.SetStatus(pg.Property.TargetconfigSettings.Status);
				pgn_prop.Nodes.Add(pgn_prop_target);

				for (int j=0;j<pg.Operationlist.Count;j++)
				{
					Operation op = pg.Operationlist[j];
					TreeNodeOperationGroup opn = new TreeNodeOperationGroup((int)NodeImageIndex.Operation,pg,op);
					pgNode.Nodes.Add(opn);
					TreeNodeOperationProperty opn_prop = new TreeNodeOperationProperty(ResManager.GetString("TREENODE_PROPERTIES"),(int)NodeImageIndex.Property,op);
					opn.Nodes.Add(opn_prop);
					TreeNodeOperationTargetcfg opn_prop_target = new TreeNodeOperationTargetcfg(ResManager.GetString("TREENODE_PROP_TARGET"),(int)NodeImageIndex.TargetCfgOutOfTime,op);
					opn_prop_target.SetStatus(op.Property.TargetconfigSettings.Status);
					opn_prop.Nodes.Add(opn_prop_target);
					TreeNodeOperationToolpath opn_tpath =  new TreeNodeOperationToolpath(ResManager.GetString("TREENODE_TOOLPATH"),(int)NodeImageIndex.ToolPath,op);
					opn_tpath.SetStatus(op.ToolPath.Status);
					opn.Nodes.Add(opn_tpath);
					TreeNodeOperationRobotpath opn_rpath =  new TreeNodeOperationRobotpath(ResManager.GetString("TREENODE_ROBOTPATH"),(int)NodeImageIndex.RobotPathNone,op);
					opn_rpath.SetStatus(op.Robotpath.Status);
					opn.Nodes.Add(opn_rpath);
				}
			}
			_tree.ExpandAll();
		}

		/// <summary>
		/// Removes the subtree below Node depth-first, then Node itself; a null node is ignored.
		/// </summary>
		public void _tree_deleteNode(TreeNode Node)
		{
			if(Node == null)return;
			if( Node.Nodes.Count > 0 )
			{
				foreach( TreeNode node in Node.Nodes )
					_tree_deleteNode( node );
				Node.Nodes.Clear();
			}
			Node.Remove();
		}
		#endregion

		#region Events
		private void _tree_BeforeSelect(object sender, TreeViewCancelEventArgs e)
		{
			// Runs before the selection changes, so the old node's LostFocus hides its previews
			// before AfterSelect acts on the new node.
			if(_bAllowMouse)
			{
				TreeNodeCAM node =(TreeNodeCAM)_tree.SelectedNode;
				if(node!=null)node.LostFocus();
			}
		}
		private void _tree_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Every node in this tree is a TreeNodeCAM subclass; Selection runs before Action on
			// the newly selected node.
			TreeNodeCAM node = e.Node as TreeNodeCAM;
			node.Selection();
			node.Action();
		}

		
		private void _tree_MouseDown(object sender, MouseEventArgs e)
		{
			if(_bAllowMouse)
			{
				Cursor.Current = Cursors.WaitCursor;
				TreeNode currNode = _tree.GetNodeAt(e.Location);
				if(currNode != null)
				{
					// Any mouse button selects the clicked node first, so the selection handlers
					// have already run and a right-click popup acts on that node.
					_tree.SelectedNode = currNode;
					TreeNodeCAM node = (TreeNodeCAM)currNode;
					if(e.Button == MouseButtons.Right)
						node.Popup(_tree.PointToScreen(e.Location));
				}
				Cursor.Current = Cursors.Default;
			}
		}

		private void _tree_LostFocus(object sender, EventArgs e)
		{
			if(_tree.SelectedNode != null)
				_tree.SelectedNode.BackColor = Color.LightGray;//This works on xp.
		}

		private void _tree_GotFocus(object sender, EventArgs e)
		{
			if(_tree.SelectedNode != null)
				_tree.SelectedNode.BackColor = _tree.BackColor;
		}	

		protected override void OnResize(System.EventArgs e)
		{
			_tree.Bounds = this.ClientRectangle; 
			base.OnResize(e);
		}
		#endregion

		private void _tree_KeyDown(object sender, KeyEventArgs e)
		{
			// Only the Delete key acts, and only on a program group or operation node; other nodes
			// ignore it.
			if(_tree.SelectedNode==null || e.KeyCode!= Keys.Delete) return;
			TreeNode n =_tree.SelectedNode;
			if(n is TreeNodeProgramGroup)
			{
				TreeNodeProgramGroup pgn = _tree.SelectedNode as TreeNodeProgramGroup;
				pgn.butdeleteprogram_KeyCommand();
			}			
			else if(n is TreeNodeOperationGroup)
			{
				TreeNodeOperationGroup opn = _tree.SelectedNode as TreeNodeOperationGroup;
				opn.butDeleteoperation_KeyCommand();
			}			
		}

		private void _tree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
		{
			// Editing is switched off after every edit, so a label can be edited again only after
			// LabelEdit() re-enables it.
			_tree.LabelEdit = false;
			if (e.Label != null)
			{
                // A calibration node must accept the new name through TryRename, or the old label
                // is kept; other nodes take any non-null label.
                if (e.Node is TreeNodeCalibration && !((TreeNodeCalibration)e.Node).TryRename(e.Label))
                {
                    e.CancelEdit = true;
                    return;
                }
			}
			else
			{
				// A null label means the edit was cancelled or left unchanged, so the text stays
				// as it was.
				e.CancelEdit = true; 
			}
		}

		/// <summary>
		/// Enables label editing for the next edit; AfterLabelEdit turns it off again.
		/// </summary>
		public void LabelEdit()
		{
			_tree.LabelEdit = true;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this._tree = new System.Windows.Forms.TreeView();
			this.SuspendLayout();
			// 
			// _tree
			// 
			this._tree.Dock = System.Windows.Forms.DockStyle.Fill;
			this._tree.Location = new System.Drawing.Point(0, 0);
			this._tree.Name = "_tree";
			this._tree.Size = new System.Drawing.Size(274, 442);
			this._tree.TabIndex = 0;
			this._tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this._tree_AfterSelect);
			this._tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this._tree_KeyDown);
			// 
			// ProgBrowser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._tree);
			this.Name = "ProgBrowser";
			this.Size = new System.Drawing.Size(274, 442);
			this.ResumeLayout(false);

		}
		#endregion		
	}
	
	/// <summary>
	/// Node of the root(robot) of the tree
	/// </summary>
	public class TreeNodeRobot:TreeNodeCAM
	{			
		public TreeNodeRobot(string name,int imgindex):base(name,imgindex)
		{
			
		}
		#region Implement abstract Methods
		
		/// <summary>
		/// Runs Action on every TreeNodeOperationRobotpath below the root. The node type is given
		/// as a full type name string, which must stay in step with that class's namespace and
		/// name.
		/// </summary>
		public override void Action()
		{
			TravelChildrenAction(this,"DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
		}
		public override void LostFocus()
		{
			// Hides both kinds of preview under the root: robot paths and tool paths.
			TravelChildrenLostFocus(this,"DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
			TravelChildrenLostFocus(this,"DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
		}

		protected override void CreatePopup()
		{
			// Three buttons are built here with their handlers; the four added by ID at the end
			// carry no handler in this class.
			CommandBarButton botpath = AddPopupButton(MainClass.BTN_SHOWTOOLPATH_ID,ResManager.GetString("BTN_SHOWTOOLPATH_CAP"),
				ppImages.treenode_toolpath_16);
			botpath.ExecuteCommand +=new ExecuteCommandEventHandler(butShowtoolpath_ExecuteCommand);
			CommandBarButton botdelAll = AddPopupButton(MainClass.BTN_DELETEALLPROGRAME_ID,ResManager.GetString("BTN_DELETEALLPROGRAM_CAP"),
				ppImages.treenode_toolpath_16);
			botdelAll.ExecuteCommand +=new ExecuteCommandEventHandler(butDeleteAll_ExecuteCommand);
			CommandBarButton butclearpathpreview = AddPopupButton(MainClass.BTN_HIDE_PATH_PREVIEW_ID,ResManager.GetString("BTN_HIDE_PATH_PREVIEW_ID"),
				ppImages.treenode_toolpath_16);
			butclearpathpreview.ExecuteCommand+=new ExecuteCommandEventHandler(butHideAllPathPreview_ExecuteCommand);
			AddPopupButtonFromID(MainClass.BTN_CNCCODE_ID);
			AddPopupButtonFromID(MainClass.BTN_CADMODEL_ID);			
			AddPopupButtonFromID(MainClass.BTN_EDITCOLLISIONSET_ID);
			AddPopupButtonFromID(MainClass.BTN_EXPORT_ID);
		}

		private void butHideAllPathPreview_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			this.Clear();
		}



		private void RobotGroup_Delete()
		{
		    // The order matters: previews are cleared while the old tree exists, the data is
		    // reset, and the tree is rebuilt from the reset data before the targets view is
		    // closed.
		    this.Clear();
		    CAMConvertMainDatas.Instance.RobotGroupRoot.Reset();
		    MainClass.Browser.UpdateTree();
		    CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.CloseTargetsView();
		}

		private void butDeleteAll_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			// Deletes only on Yes; Button1, the Yes button, is the default.
			if(MessageBox.Show(ResManager.GetString("TXT_WARNING_CONFIRM_WHOLE_GROUP_DELETE"),
				"CAM Converter",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.None,
				MessageBoxDefaultButton.Button1)==DialogResult.Yes)
			{			    
				RobotGroup_Delete();
			}

		}

		private void butShowtoolpath_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			this.ShowToolPath();
		}

		public void ShowToolPath()
		{
			// Robot path previews are hidden before tool path previews are shown, so only tool
			// paths stay visible.
			TravelChildrenLostFocus(this,"DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationRobotpath");
			TravelChildrenAction(this,"DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
		}

		public void HideToolPath()
		{
			TravelChildrenLostFocus(this,"DRAVEVIO.Robotics.CAMConvert.TreeNodeOperationToolpath");
		}
		#endregion
	}
}
