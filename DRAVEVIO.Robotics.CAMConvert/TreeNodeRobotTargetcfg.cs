/*
 * Shows the robot group's target configuration status as an icon and offers an Edit command that
 * opens the target settings.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.CAMConvert.Resources;
namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeRobotTargetcfg:TreeNodeCAM
	{		
		public TreeNodeRobotTargetcfg(string name,int imgindex):base(name,imgindex)
		{			
			// Registers SetStatus with the target settings data so that status changes update the
			// icon.
			CAMConvertMainDatas.Instance.RobotGroupRoot.Property.TargetconfigSettings.Attach(new UpdateHandle(this.SetStatus));
		}
		#region Implement abstract Methods

		protected override void CreatePopup()
		{
			CommandBarButton editButton = AddPopupButton(MainClass.BTN_SETTING_ID,ResManager.GetString("CONTEXT_MENU_EDIT"),ppImages.treenode_property_16);
				
			editButton.ExecuteCommand +=new ExecuteCommandEventHandler(but1_ExecuteCommand);
		}

		private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings();
		}
		/// <summary>
		/// OutOfTime, Right and Inherit have icons here. None or any other status leaves the icon
		/// unchanged, e.g. the OutOfTime index set at construction.
		/// </summary>
		protected override void SetImageIndex(NodeStatus status)
		{
			switch(status)
			{
				case NodeStatus.OutOfTime:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.TargetCfgOutOfTime;
					return;
				}
				case NodeStatus.Right:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.TargetCfgRight;
					return;
				}
				case NodeStatus.Inherit:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.TargetCfgInherit;
					return;
				}
			}
		}
		#endregion  
	}
}
