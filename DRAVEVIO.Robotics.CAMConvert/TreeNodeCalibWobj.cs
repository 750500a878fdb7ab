/*
 * Represents a calibration's work object as a leaf tree node named after it, keeping the
 * RsWorkObject in WorkObj; its popup holds one delete button wired to DeleteWobj.
 */
using System;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeCalibWobj : TreeNodeCAM
    {
        public RsWorkObject WorkObj
        {
            get;
            set;
        }

        public TreeNodeCalibWobj(RsWorkObject wobj)
          : base(wobj.Name, (int)ProgBrowser.NodeImageIndex.WorkObject)
        {
            this.WorkObj = wobj;
        }

        public override void Action()
        {
        }

        public override void LostFocus()
        {
        }

        protected override void CreatePopup()
        {
            // The button caption is a fixed string, and its icon is the treenode_toolpath_16
            // image.
            CommandBarButton cmdb = AddPopupButton(MainClass.BTN_CALIBRATION_DELETE_WOBJ, "Delete", Resources.ppImages.treenode_toolpath_16);
            cmdb.ExecuteCommand += new ExecuteCommandEventHandler(DeleteWobj);
        }

        private void DeleteWobj(object sender, ExecuteCommandEventArgs e)
        {
        }
        public void UpdateTreeNode()
        {
        }
    }
}
