/*
 * Browser node for an operation's tool path. Action draws the tool-path targets as a point-cloud
 * preview the first time and afterwards only shows it again. LostFocus hides the preview and Clear
 * discards it. The node's icon follows status changes of the operation's ToolPath.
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
using DRAVEVIO.Robotics.Controllers.DynamicsDomain;
using DRAVEVIO.Robotics.Controllers.MotionDomain;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.CAMConvert.Graphics;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeOperationToolpath : TreeNodeCAM
    {
        private ToolPathPreview _preview;
        #region Services
        #region Constructors

        public TreeNodeOperationToolpath(string name, int imgindex, Operation operation)
            : base(name, imgindex, operation)
        {
            _Opera.ToolPath.Attach(new UpdateHandle(this.SetStatus));
        }
        #endregion

        public override void Action()
        {
            // The tool path is fetched on every call but drawn only when no preview exists yet, so
            // a cached preview reflects the path as it was until Clear is called.
            List<TargetInfo> toolPath = CAMConvertMainDatas.Instance.RobotGroupRoot.GetToolPath(_Opera);
            if (_preview == null)
            {
                _preview = new ToolPathPreview();
                _preview.DrawPointCloud(toolPath);
                _preview.Attach();
            }
            _preview.Show();
        }

        public override void LostFocus()
        {
            if (_preview != null)
            {
                _preview.Hide();
            }
        }
        #endregion

        public override void Clear()
        {
            if (_preview != null)
            {
                _preview.Clear();
                _preview = null;
            }
        }

        #region Private Functions

        /// <summary>
        /// Only None has an icon here (10); other statuses keep the current icon.
        /// </summary>
        protected override void SetImageIndex(NodeStatus status)
        {
            switch (status)
            {
                case NodeStatus.None:
                    ImageIndex = 10;
                    break;
            }
        }

        #endregion
    }
}
