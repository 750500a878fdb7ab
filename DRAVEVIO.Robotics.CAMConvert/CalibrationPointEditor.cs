/*
 * Edits one calibration point shown by a tree node. The constructor or UpdateCtrl loads the
 * point's position and the node text into the controls, a position change enables Apply, and Apply
 * writes the values back to the point. A new name is kept only if it has at most 14 characters and
 * passes the collection's RAPID name check; otherwise the old text is put back. The control sits
 * in a tool window registered under kCalibrationPointEditorId, which both Close and hiding remove
 * from the UI environment.
 */
using System;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
	public partial class CalibrationPointEditor : UserControl, IToolWindowCtrl
	{
        //Only for tool window
        public const string kCalibrationPointEditorId = "CalibrationPointEditor";

        private TreeNodeCalibPoint _calibPointNode;

		public CalibrationPointEditor()
		{
			InitializeComponent();
		}
		
		public CalibrationPointEditor(TreeNodeCalibPoint calibPointNode)
		{   
		    _calibPointNode = calibPointNode;

			InitializeComponent();

            _pickPosition.Value = _calibPointNode.CalibPoint.Position;

            _tbName.Text = _calibPointNode.Text;
            // Cleared after loading so the editor opens with Apply disabled, even if setting the
            // position raised ValueChanged.
            _btnApply.Enabled = false;
			
        }
		
		private void _pickPosition_Pick(object sender, EventArgs e)
		{
		}

        private void _btnApply_Click(object sender, EventArgs e)
        {
            // The name is checked only when it differs from the node text, because the validity
            // check also rejects names already in the collection, this point's own name included.
            if (_tbName.Text != _calibPointNode.Text)
            {
                if (_tbName.Text.Length > 14)
                {
                    MessageBox.Show("Name is too long (Max 14 charaters).", ResManager.GetString("APP_NAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _tbName.Text = _calibPointNode.Text;
                    return;
                }

                if (!CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection.IsValidRapidName(_tbName.Text))
                {
                    MessageBox.Show(ResManager.GetString("MSG_INVALID_RAPID_NAME"), ResManager.GetString("APP_NAME"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    _tbName.Text = _calibPointNode.Text;
                    _btnApply.Enabled = true;
                    return;
                }

                _calibPointNode.CalibPoint.Name = _tbName.Text;
            }

            _calibPointNode.CalibPoint.Position = _pickPosition.Value;

            _btnApply.Enabled = false;
        }
        private void EnableApply(object sender, EventArgs e)
        {
            _btnApply.Enabled = true;
        }

        /// <summary>
        /// Lets an open editor switch to another node without being rebuilt, reloading both
        /// controls and disabling Apply as the constructor does.
        /// </summary>
        public void UpdateCtrl(TreeNodeCalibPoint calibPointNode)
        {
            _calibPointNode = calibPointNode;


            _pickPosition.Value = _calibPointNode.CalibPoint.Position;

            _tbName.Text = _calibPointNode.Text;
            _btnApply.Enabled = false;
        }

        #region IToolWindowCtrl Members

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            UIEnvironment.Windows.Remove(tw);
        }

        #endregion

        #region Event Handlers.
        
        private void _btnClose_Click(object sender, EventArgs e)
        {
            UIEnvironment.Windows.Remove(ToolWindowManager.SearchToolWindow(kCalibrationPointEditorId));
        }
		#endregion
    }
}
