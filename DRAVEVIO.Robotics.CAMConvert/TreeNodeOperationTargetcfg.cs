/*
 * Browser node for an operation's target configuration settings. It subscribes to the operation's
 * TargetconfigSettings, so each status change calls SetStatus, which picks the icon. Its single
 * menu command opens those settings for this operation.
 */
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeOperationTargetcfg : TreeNodeCAM
    {
        public TreeNodeOperationTargetcfg(string name, int imgindex, Operation operation)
            : base(name, imgindex, operation)
        {
            // Attaching SetStatus here keeps the icon in step with later status changes.
            _Opera.Property.TargetconfigSettings.Attach(new UpdateHandle(this.SetStatus));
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
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowTargetConfigSettings(_Opera);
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
