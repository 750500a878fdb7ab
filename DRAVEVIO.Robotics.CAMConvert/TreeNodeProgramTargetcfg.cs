/*
 * Browser node for a program group's target configuration settings. It subscribes to the group's
 * TargetconfigSettings, so each status change calls SetStatus, which picks the node's icon. Its
 * single menu command opens those settings for the group.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeProgramTargetcfg : TreeNodeCAM
    {
        public TreeNodeProgramTargetcfg(string name, int imgindex, ProgramGroup programGroup)
            : base(name, imgindex, programGroup)
        {
            // Attaching SetStatus here keeps the icon in step with later status changes.
            _ProgGoup.Property.TargetconfigSettings.Attach(new UpdateHandle(this.SetStatus));
        }

        protected override void CreatePopup()
        {
            CommandBarButton editButton = AddPopupButton(MainClass.BTN_SETTING_ID, ResManager.GetString("CONTEXT_MENU_EDIT"),
                ppImages.treenode_property_16);
            editButton.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }

        #region Private Functions

        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings(_ProgGoup);
        }

        /// <summary>
        /// Maps the status to an image index: Right 19, OutOfTime 18, Inherit 20. Any other status
        /// leaves the current icon unchanged.
        /// </summary>
        protected override void SetImageIndex(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.Right:
                    ImageIndex = 19;
                    break;
                case NodeStatus.OutOfTime:
                    ImageIndex = 18;
                    break;
                case NodeStatus.Inherit:
                    ImageIndex = 20;
                    break;
            }
        }

        #endregion
    }
}
