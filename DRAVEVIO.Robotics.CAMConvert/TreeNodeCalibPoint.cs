/*
 * A browser tree node for one calibration point. It shows the point's name with image index 23,
 * and its context menu has a single Properties button that opens a docked point editor bound to
 * this node, or reuses that editor if it is already open.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Administration;
using DRAVEVIO.Robotics.RobotStudio.PermNames;
using DRAVEVIO.Robotics.RobotStudio.Permission;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class TreeNodeCalibPoint : TreeNodeCAM
    {
        public CCCalibPoint CalibPoint { get; set; }

        /// <summary>
        /// The base constructor runs CreatePopup before this body, so the Properties button already
        /// exists when CalibPoint is assigned. point must be non-null because its Name is read
        /// first.
        /// </summary>
        public TreeNodeCalibPoint(CCCalibPoint point):base(point.Name, 23)
        {
            CalibPoint = point;
		}

        public override void Action()
        {
        }

        public override void LostFocus()
        {
        }

        protected override void CreatePopup()
        {
            CommandBarButton btnEditPoint = AddPopupButton(MainClass.BTN_CALIBRATION_EDIT_POINT, "Properties", Resources.ppImages.treenode_toolpath_16);
            btnEditPoint.ExecuteCommand += new ExecuteCommandEventHandler(ShowEditor);
        }

        void ShowEditor(object sender, ExecuteCommandEventArgs e)
        {
            // Only one editor window with this id is kept. If it exists, it is rebound to this
            // node and brought to the front rather than created again.
            ToolWindow tw = ToolWindowManager.SearchToolWindow(CalibrationPointEditor.kCalibrationPointEditorId);
            if (null != tw)
            {
                CalibrationPointEditor editor = tw.Control as CalibrationPointEditor;
                editor.UpdateCtrl(this);
                tw.Visible = true;
                tw.ActiveTab = true;
                return;
            }

            // On first use the editor is created docked on the left.
            ToolWindowManager.Add(CalibrationPointEditor.kCalibrationPointEditorId, ResManager.GetString("POP_CALIBRATION_CAP"),
                        new CalibrationPointEditor(this), DockStyle.Left, MainClass.THIS_ADDIN_ID);
        }
        static public TreeNodeCalibPoint Create(CCCalibPoint point)
        {
            return new TreeNodeCalibPoint(point);
        }
    }
}
