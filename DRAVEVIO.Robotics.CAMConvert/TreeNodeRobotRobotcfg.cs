/*
 * Shows the robot station configuration status as an icon and offers an Edit command that opens
 * the station settings.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.CAMConvert.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public class TreeNodeRobotRobotcfg:TreeNodeCAM
	{
		#region Constructors
		public TreeNodeRobotRobotcfg(string name,int imgindex):base(name,imgindex)
		{
			// Registers SetStatus with the robot config data so that status changes update the
			// icon.
			CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Attach(new UpdateHandle(this.SetStatus));
		}
		#endregion

		#region Implement abstract Methods

		protected override void CreatePopup()
		{
			CommandBarButton editButton = AddPopupButton(MainClass.BTN_EDITSTATION_ID,ResManager.GetString("CONTEXT_MENU_EDIT"),ppImages.editstation_16);
			editButton.ExecuteCommand +=new ExecuteCommandEventHandler(but1_ExecuteCommand);
		}

		private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			CAMConvertMainDatas.Instance.RobotGroupRoot.ShowStation();
		}

		/// <summary>
		/// None and Right pick their icons; any other status leaves the icon as it was.
		/// </summary>
		protected override void SetImageIndex(NodeStatus status)
		{
			switch(status)
			{
				case NodeStatus.None:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.RobotCfgNone;
					return;
				}
				case NodeStatus.Right:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.RobotCfgRight;
					return;
				}
			}		
		}
		#endregion  
	}
}
