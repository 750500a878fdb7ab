/*
 * Builds the browser's calibrations folder node. Create labels it from a resource string, stores
 * the calibration collection it shows, and adds one TreeNodeCalibration subtree per calibration.
 * Child nodes reach that collection through the CalibrationCollection property when a calibration
 * is deleted.
 */
using System.Text;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeCalibrationCollection : TreeNodeCAM
    {
        public CCCalibrationCollection CalibrationCollection
        {
            get;
            set;
        }
        public TreeNodeCalibrationCollection(string name, int imgindex)
            : base(name, imgindex)
        {

        }

        /// <summary>
        /// Adds no popup buttons for this folder node.
        /// </summary>
        protected override void CreatePopup()
        {
        }

        private void but1_ExecuteCommand(object sender, ExecuteCommandEventArgs e)
        {
            CAMConvertMainDatas.Instance.RobotGroupRoot.ShowExportSetting();
        }

        protected override void SetImageIndex(NodeStatus status)
        {
            // None and Right choose the image index; other statuses leave it as it is.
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

        public static TreeNodeCalibrationCollection Create(CCCalibrationCollection calibrationCollection)
        {
            TreeNodeCalibrationCollection treeNode = new TreeNodeCalibrationCollection(ResManager.GetString("TREENODE_CALIBRATIONS"), (int)ProgBrowser.NodeImageIndex.Calibrations);
            treeNode.CalibrationCollection = calibrationCollection;
            
            // Child nodes follow the order of the Calibrations sequence.
            foreach(CCCalibration calibration in calibrationCollection.Calibrations)
            {
               TreeNodeCalibration treeNodeCalibration = TreeNodeCalibration.Create(calibration);
               treeNode.Nodes.Add(treeNodeCalibration);
            }
            return treeNode;
        }
    }
}
