/*
 * Browser node for tool setup. It follows either one program group's Tooling or, when no group is
 * given, the robot group's ToolSetup, and each status change there sets the icon through
 * SetStatus. The menu command opens the tool setup dialog.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Controllers;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeProgramTooling : TreeNodeCAM
    {
        public TreeNodeProgramTooling(string name, int imgindex, ProgramGroup programGroup)
            : base(name, imgindex, programGroup)
        {
            // With no program group, the node follows the root's ToolSetup instead of a group's
            // Tooling.
            if (_ProgGoup != null)
            {
                _ProgGoup.Property.Tooling.Attach(new UpdateHandle(this.SetStatus));
            }
            else
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ToolSetup.Attach(new UpdateHandle(this.SetStatus));
            }
        }

        protected override void CreatePopup()
        {
            CommandBarButton editButton = AddPopupButton(MainClass.BTN_TOOLSETUP_ID, ResManager.GetString("CONTEXT_MENU_EDIT"),
                ppImages.toolsetup_16);
            editButton.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        #region Private Functions

        
        /// <summary>
        /// The clicked button is passed on to ShowToolSetup; a call whose sender is not a
        /// CommandBarButton does nothing.
        /// </summary>
        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CommandBarButton button = sender as CommandBarButton;
            if (button == null)
            {
                return;
            }

            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowToolSetup(button);
        }

        /// <summary>
        /// Right shows icon 4 and None shows icon 3; other statuses keep the current icon.
        /// </summary>
        protected override void SetImageIndex(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.Right:
                    ImageIndex = 4;
                    break;
                case NodeStatus.None:
                    ImageIndex = 3;
                    break;
            }
        }
        #endregion
    }
}
