/*
 * Shows one calibration as a browser tree node, with five calibration-point children and a
 * work-object child built by Create, and a popup offering rename and delete. Renaming goes through
 * the browser's label edit. TryRename accepts a new name only if the robot group's calibration
 * collection finds it a valid RAPID name, and then updates both the node text and the calibration.
 * Deleting removes the calibration from the collection held by the parent collection node, then
 * drops this node from the tree.
 */
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeCalibration : TreeNodeCAM
    {
        private CCCalibration _calibration;

        public TreeNodeCalibration(CCCalibration calibration)
            : base(calibration.Name, (int)ProgBrowser.NodeImageIndex.Calibration)
        {
            _calibration = calibration;
        }


        protected override void CreatePopup()
        {
            CommandBarButton cmdb = AddPopupButton(MainClass.BTN_CALIBRATION_RENAME_CALIBRATION, ResManager.GetString("STRING_RENAME"), null);
            cmdb.ExecuteCommand += new ExecuteCommandEventHandler(renameButton_ExecuteCommand);
            cmdb = AddPopupButton(MainClass.BTN_CALIBRATION_DELETE_CALIBRATION, ResManager.GetString("STRING_DELETE"), null);
            cmdb.ExecuteCommand += new ExecuteCommandEventHandler(deleteButton_ExecuteCommand);
        }

        private void renameButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            // Label editing is switched on for the browser before BeginEdit starts editing this
            // node's text.
            MainClass.Browser.LabelEdit();

            this.BeginEdit();
        }
        private void deleteButton_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            TreeNodeCalibrationCollection calibrationCollectionNode = this.Parent as TreeNodeCalibrationCollection;
            // The calibration leaves the data collection first and the node leaves the tree
            // second, so the data and the tree stay matched.
            calibrationCollectionNode.CalibrationCollection.Remove(this._calibration);
            this.Remove();
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // Only None and Right change the image; any other status keeps the current one.
            switch (status)
            {
                case NodeStatus.None:
                    this.ImageIndex = 16;
                    break;
                case NodeStatus.Right:
                    this.ImageIndex = 17;
                    break;
                default:
                    break;
            }
        }

        public static TreeNodeCalibration Create(CCCalibration calibration)
        {
            TreeNodeCalibration treenode = new TreeNodeCalibration(calibration);

            // Assumes CalibPoints holds at least five entries; only the first five get child
            // nodes, and they come before the work-object node.
            for (int i = 0; i < 5; i++)
            {
                treenode.Nodes.Add(TreeNodeCalibPoint.Create(calibration.CalibPoints[i]));
            }
            TreeNodeCalibWobj treenodeWobj = new TreeNodeCalibWobj(calibration.WorkObject);
            treenode.Nodes.Add(treenodeWobj);

            return treenode;
        }

        public bool TryRename(string name)
        {
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection.IsValidRapidName(name))
            {
                this.Text = name;
                this._calibration.Name = name;
                return true;
            }
            else
            {
                return false;
            }
        }

    }
}
