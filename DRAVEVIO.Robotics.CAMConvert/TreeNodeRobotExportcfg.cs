/*
 * Shows the robot group's export configuration status as an icon and offers one Edit popup command
 * that opens the export settings.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.CAMConvert.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
	/// <summary>
	/// Configuration of robot exporting
	/// </summary>
	public class TreeNodeRobotExportcfg:TreeNodeCAM
	{
		public TreeNodeRobotExportcfg(string name,int imgindex):base(name,imgindex)
		{
			// Registers SetStatus with the export config data so the icon follows its status
			// changes; every new node adds its own handler.
			CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.Attach(new UpdateHandle(this.SetStatus));
		}

		#region Implement abstract Methods

		protected override void CreatePopup()
		{
			CommandBarButton editButton = AddPopupButton(MainClass.BTN_EXPORTSETTINGS_ID,ResManager.GetString("CONTEXT_MENU_EDIT"),ppImages.exportsetting_16);			
			editButton.ExecuteCommand +=new ExecuteCommandEventHandler(but1_ExecuteCommand);
		}

		private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
		{
			CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExportSetting();
		}

		/// <summary>
		/// Only None and Right have icons; any other status leaves the current icon unchanged.
		/// </summary>
		protected override void SetImageIndex(NodeStatus status)
		{
			switch(status)
			{
				case NodeStatus.None:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.ExportCfgNone;
					return;
				}
				case NodeStatus.Right:
				{
					ImageIndex=(int)ProgBrowser.NodeImageIndex.ExportCfgRight;
					return;
				}
			}
		}
		#endregion
	}
}
