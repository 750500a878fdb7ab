/*
 * Browser node for an operation's robot path. It draws the robot instructions as a preview,
 * rebuilding the drawing only when none exists or the operation data marks it stale. Losing focus
 * hides the preview rather than discarding it. Its menu toggles the path between a user-edited
 * (locked) status and out of date, and status changes from Robotpath set the icon.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Controllers.Discovery;
using DRAVEVIO.Robotics.IRC5;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.CAMConvert.GraphicsArm;
using DRAVEVIO.Robotics.Controllers.ConfigurationDomain;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Motion;
using System.Drawing;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.Process.ToolBuilder;
using DRAVEVIO.Robotics.Controllers.DynamicsDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeOperationRobotpath : TreeNodeCAM
    {
        /// <summary>
        /// Created by Action and released by Clear; null means nothing has been drawn.
        /// </summary>
        private RobotPathPreview _preview;
        #region Services
        #region Constructors

        public TreeNodeOperationRobotpath(string name, int imgindex, Operation operation)
            : base(name, imgindex, operation)
        {
            _Opera.Robotpath.Attach(new UpdateHandle(SetStatus));
        }
        #endregion
        public bool IsPreviewVisible
        {
            get
            {
                return _preview != null && _preview.IsVisible;
            }
        }
        /// <summary>
        /// A missing or empty robot path leaves any existing preview untouched. Otherwise the
        /// preview is rebuilt when it is absent or RobotPathPreviewOutofData is set, with the old
        /// one cleared first. The flag is then reset, so the next call only shows the cached
        /// drawing.
        /// </summary>
        public override void Action()
        {
            List<RobotInstructionNode> robotPath = CAMConvertMainDatas.Instance.RobotGroupRoot.GetRobotPath(_Opera);
            if (robotPath != null && 0 < robotPath.Count)
            {
                if ((_preview == null) || _Opera.theOperationData.RobotPathPreviewOutofData)
                {
                    if (_preview != null)
                    {
                        _preview.Clear();
                    }
                    _preview = new RobotPathPreview();
                    _preview.Draw(robotPath);
                    _preview.Attach();

                    if (_Opera.theOperationData.RobotPathPreviewOutofData)
                    {
                        _Opera.theOperationData.RobotPathPreviewOutofData = false;
                    }
                }
                _preview.Show();
            }
        }

        /// <summary>
        /// Refreshes the path editor only if it is open, passing the parent group's data together
        /// with this operation's data.
        /// </summary>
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

        public override void LostFocus()
        {
            if (_preview != null)
            {
                _preview.Hide();
            }
        }
        #endregion

        /// <summary>
        /// Clears the drawn preview and drops it, so the next Action draws a fresh one.
        /// </summary>
        public override void Clear()
        {
            if (_preview != null)
            {
                _preview.Clear();
                _preview = null;
            }
        }
        /// <summary>
        /// The caption offers the opposite of the current state: a user-edited path offers unlock,
        /// and any other status offers lock.
        /// </summary>
        protected override void CreatePopup()
        {
            string caption;
            if (_Opera.Robotpath.Status == NodeStatus.UserEdited)
                caption = ResManager.GetString("BTN_UNLOCK_CAP");
            else
                caption = ResManager.GetString("BTN_LOCK_CAP");

            CommandBarButton lockButton = AddPopupButton(MainClass.BTN_UNLOCK_ID, caption,
                ppImages.treenode_unlock);
            lockButton.ExecuteCommand += new ExecuteCommandEventHandler(but1_ExecuteCommand);
        }


        /// <summary>
        /// Toggles the status: UserEdited becomes OutOfTime, and anything else becomes UserEdited.
        /// The caption and image are switched to offer the reverse action next time, and an
        /// existing path editor is told about the new lock status.
        /// </summary>
        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CommandBarButton btn = sender as CommandBarButton;
            if (_Opera.Robotpath.Status == NodeStatus.UserEdited)
            {
                btn.Caption = ResManager.GetString("BTN_LOCK_CAP");
                btn.Image = ppImages.treenode_unlock;
                _Opera.Robotpath.Status = NodeStatus.OutOfTime;
            }
            else
            {
                btn.Caption = ResManager.GetString("BTN_UNLOCK_CAP");
                btn.Image = ppImages.treenode_lock;
                _Opera.Robotpath.Status = NodeStatus.UserEdited;
            }
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit != null)
            {
                CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.UpdateForLockStatus();
            }
        }

        #region Private Functions

        /// <summary>
        /// Maps the status to an image index: Right 8, UserEdited 9, Wrong 6, OutOfTime 7, None 5.
        /// Any other status keeps the current icon.
        /// </summary>
        protected override void SetImageIndex(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.Right:
                    ImageIndex = 8;
                    break;
                case NodeStatus.UserEdited:
                    ImageIndex = 9;
                    break;
                case NodeStatus.Wrong:
                    ImageIndex = 6;
                    break;
                case NodeStatus.OutOfTime:
                    ImageIndex = 7;
                    break;
                case NodeStatus.None:
                    ImageIndex = 5;
                    break;
            }
        }

        #endregion
    }
}
