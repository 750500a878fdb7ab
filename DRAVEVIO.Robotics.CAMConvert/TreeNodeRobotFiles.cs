/*
 * Shows the status of the robot group's program and template files as an icon and offers an Edit
 * command that opens the files settings.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.CAMConvert.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
	/// <summary>
	/// Configuration of robot programs and templates
	/// </summary>
	public class TreeNodeRobotFiles:TreeNodeCAM
	{
		public TreeNodeRobotFiles(string name,int imgindex):base(name,imgindex)
		{
			// Attaching SetStatus to the Files data keeps the icon in step whenever that data
			// reports a new status.
			CAMConvertMainDatas.Instance.RobotGroupRoot.Property.Files.Attach(new UpdateHandle(this.SetStatus));
		}
        #region Implement abstract Methods

        protected override void CreatePopup()
        {
            CommandBarButton editButton = AddPopupButton(MainClass.BTN_FILES_ID, ResManager.GetString("CONTEXT_MENU_EDIT"), ppImages.treenode_files_none_16);
            editButton.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowFiles();
        }

        #endregion

        /// <summary>
        /// Maps None to FilesNone and Right to FilesRight. Any other status keeps the icon already
        /// set, e.g. the FilesNone index given at construction.
        /// </summary>
        protected override void SetImageIndex(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.None:
                    {
                        ImageIndex = (int)ProgBrowser.NodeImageIndex.FilesNone;
                        return;
                    }
                case NodeStatus.Right:
                    {
                        ImageIndex = (int)ProgBrowser.NodeImageIndex.FilesRight;
                        return;
                    }
            }
        }
	}
}
