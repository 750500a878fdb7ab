using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Controllers;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio.Permission;
using DRAVEVIO.Robotics.RobotStudio.PermNames;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class CreateCalibEditor : UserControl, IToolWindowCtrl
    {
        public const String kCalibrationCreateEditorId = "CalibrationCreateEditorId";
        private List<RsWorkObject> _wobjAL;

        public CreateCalibEditor()
        {
            InitializeComponent();

            // strings from resx
            _gbName.Text = Resources.ppText.Name;
            _positonZone.Text = Resources.ppText.PointPosition;
            _gbwobjs.Text = Resources.ppText.Workobjects;
            _btnCreate.Text = Resources.ppText.Create;
            _btnClose.Text = Resources.ppText.Close;
            Init();
        }

        private void Init()
        {
            _tbName.Text = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection.GetValidRapidName("Calib", "_", 1);
            _pt1.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt2.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt3.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt4.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt5.Value = new DRAVEVIO.Robotics.Math.Vector3(0, 0, 0);
            _pt1.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + " 1";
            _pt2.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + " 2";
            _pt3.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + " 3";
            _pt4.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + " 4";
            _pt5.LabelText = ResManager.GetString("PREFIX_CALIBRATION_POINT") + " 5";
            _wobjAL = new List<RsWorkObject>();
            FillList();
            _btnCreate.Enabled = false;
        }

        #region Event

        private void _btnCreate_Click(object sender, EventArgs e)
        {
            CCCalibrationCollection calibCollection = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection as CCCalibrationCollection;
            if (!calibCollection.IsValidRapidName(_tbName.Text))
            {
                MessageBox.Show(ResManager.GetString("MSG_INVALID_RAPID_NAME"),
                                ResManager.GetString("PP_APPNAME"),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                _btnCreate.Enabled = false;
                return;
            }

            try
            {
                StationEntity.GetWorkObject(Station.ActiveStation.ActiveTask, "wobj0");
                CCCalibration c = new CCCalibration(_tbName.Text);
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.CalibrationCollection.Add(c);

                PositionControl[] pos = new PositionControl[] { _pt1, _pt2, _pt3, _pt4, _pt5 };

                for (int k = 0; k < 5; k++)
                {
                    c.CalibPoints[k] = new CCCalibPoint(calibCollection.GetValidRapidName("CalibPoint", "_", 1));
                    c.CalibPoints[k].Position = pos[k].Value;
                }

                foreach (int index in _wobjList.CheckedIndices)
                {
                    c.WorkObject = _wobjAL[index];
                    break;
                }

                TreeNodeCalibration newNode = TreeNodeCalibration.Create(c);
                MainClass.Browser.CalibListNode.Nodes.Add(newNode);
            }
            catch (Exception ex)
            {
                Logger.AddMessage(new LogMessage("Create calibration failed: " + ex.ToString(), LogMessageSeverity.Error));
            }

            Init();
        }

        private void EnableCreate(object sender, EventArgs e)
        {
            if (_wobjList.CheckedItems.Count > 0)
            {
                _btnCreate.Enabled = true;
                return;
            }
            _btnCreate.Enabled = false;
        }

        private Part FindAttachedPartForWobj(RsWorkObject rw)
        {
            AttachmentCollection atts = Station.ActiveStation.Attachments as AttachmentCollection;
            foreach (Attachment att in atts)
            {
                if ((null != att.AttachmentParent) && (null != att.AttachmentChild))
                {
                    ProjectObject parent = att.AttachmentParent as ProjectObject;
                    if (att.AttachmentChild.Equals(rw) && (null != parent) && parent is Part)
                        return (parent as Part);
                }
            }

            return null;
        }

        #region Control

        private void FillList()
        {
            _wobjList.Items.Clear();
            _wobjAL.Clear();
            List<RsWorkObject> wobjList = StationEntity.GetAllWorkObjects(Station.ActiveStation.ActiveTask) as List<RsWorkObject>;
            foreach (RsWorkObject wobj in wobjList)
            {
                if (wobj.Name.ToLower() != "wobj0")
                {
                    Part p = FindAttachedPartForWobj(wobj);
                    if (null != p)
                    {
                        _wobjList.Items.Add(wobj.Name + "( Attacheded to:" + p.Name + "; )");
                    }
                    else
                    {
                        _wobjList.Items.Add(wobj.Name);
                    }
                    _wobjAL.Add(wobj);
                }
            }
        }

        private void HighLightUi(PositionControl pc)
        {
            pc.BackColor = System.Drawing.Color.DarkRed;
        }

        private void UnHightUI(PositionControl pc)
        {
            pc.ResetBackColor();
            pc.ResetForeColor();
        }
        #endregion Control

        #region Enter/Leave event to refresh label
        private void pt1Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt1Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt2Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt2Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt3Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt3Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt4Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt4Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }

        private void pt5Enter(object sender, EventArgs e)
        {
            HighLightUi(sender as PositionControl);
        }

        private void pt5Leave(object sender, EventArgs e)
        {
            UnHightUI(sender as PositionControl);
        }
        #endregion Enter/Leave

        private void _btnClose_Click(object sender, EventArgs e)
        {
            DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.Windows.Remove(
                ToolWindowManager.SearchToolWindow(kCalibrationCreateEditorId));
        }

        #endregion Event

        #region Implementation of IToolWindowCtrl

        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
        }

        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.Windows.Remove(tw);
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateCalibEditor));
            this._gbName = new System.Windows.Forms.GroupBox();
            this._tbName = new System.Windows.Forms.TextBox();
            this._btnCreate = new System.Windows.Forms.Button();
            this._btnClose = new System.Windows.Forms.Button();
            this._positonZone = new System.Windows.Forms.GroupBox();
            this._pt5 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt4 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt3 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt2 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._pt1 = new DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl();
            this._gbwobjs = new System.Windows.Forms.GroupBox();
            this._wobjList = new System.Windows.Forms.CheckedListBox();
            this._gbName.SuspendLayout();
            this._positonZone.SuspendLayout();
            this._gbwobjs.SuspendLayout();
            this.SuspendLayout();
            // 
            // _gbName
            // 
            this._gbName.Controls.Add(this._tbName);
            resources.ApplyResources(this._gbName, "_gbName");
            this._gbName.Name = "_gbName";
            this._gbName.TabStop = false;
            // 
            // _tbName
            // 
            resources.ApplyResources(this._tbName, "_tbName");
            this._tbName.Name = "_tbName";
            // 
            // _btnCreate
            // 
            resources.ApplyResources(this._btnCreate, "_btnCreate");
            this._btnCreate.Name = "_btnCreate";
            this._btnCreate.UseVisualStyleBackColor = true;
            this._btnCreate.Click += new System.EventHandler(this._btnCreate_Click);
            // 
            // _btnClose
            // 
            resources.ApplyResources(this._btnClose, "_btnClose");
            this._btnClose.Name = "_btnClose";
            this._btnClose.UseVisualStyleBackColor = true;
            this._btnClose.Click += new System.EventHandler(this._btnClose_Click);
            // 
            // _positonZone
            // 
            this._positonZone.Controls.Add(this._pt5);
            this._positonZone.Controls.Add(this._pt4);
            this._positonZone.Controls.Add(this._pt3);
            this._positonZone.Controls.Add(this._pt2);
            this._positonZone.Controls.Add(this._pt1);
            resources.ApplyResources(this._positonZone, "_positonZone");
            this._positonZone.Name = "_positonZone";
            this._positonZone.TabStop = false;
            // 
            // _pt5
            // 
            resources.ApplyResources(this._pt5, "_pt5");
            this._pt5.ErrorProviderControl = null;
            this._pt5.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt5.Name = "_pt5";
            this._pt5.NumTextBoxes = 3;
            this._pt5.ReadOnly = false;
            this._pt5.RefCoordSys = null;
            this._pt5.ShowLabel = true;
            this._pt5.VerticalLayout = false;
            this._pt5.Enter += new System.EventHandler(this.pt5Enter);
            this._pt5.Leave += new System.EventHandler(this.pt5Leave);
            // 
            // _pt4
            // 
            resources.ApplyResources(this._pt4, "_pt4");
            this._pt4.ErrorProviderControl = null;
            this._pt4.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt4.Name = "_pt4";
            this._pt4.NumTextBoxes = 3;
            this._pt4.ReadOnly = false;
            this._pt4.RefCoordSys = null;
            this._pt4.ShowLabel = true;
            this._pt4.VerticalLayout = false;
            this._pt4.Enter += new System.EventHandler(this.pt4Enter);
            this._pt4.Leave += new System.EventHandler(this.pt4Leave);
            // 
            // _pt3
            // 
            resources.ApplyResources(this._pt3, "_pt3");
            this._pt3.ErrorProviderControl = null;
            this._pt3.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt3.Name = "_pt3";
            this._pt3.NumTextBoxes = 3;
            this._pt3.ReadOnly = false;
            this._pt3.RefCoordSys = null;
            this._pt3.ShowLabel = true;
            this._pt3.VerticalLayout = false;
            this._pt3.Enter += new System.EventHandler(this.pt3Enter);
            this._pt3.Leave += new System.EventHandler(this.pt3Leave);
            // 
            // _pt2
            // 
            resources.ApplyResources(this._pt2, "_pt2");
            this._pt2.ErrorProviderControl = null;
            this._pt2.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt2.Name = "_pt2";
            this._pt2.NumTextBoxes = 3;
            this._pt2.ReadOnly = false;
            this._pt2.RefCoordSys = null;
            this._pt2.ShowLabel = true;
            this._pt2.VerticalLayout = false;
            this._pt2.Enter += new System.EventHandler(this.pt2Enter);
            this._pt2.Leave += new System.EventHandler(this.pt2Leave);
            // 
            // _pt1
            // 
            resources.ApplyResources(this._pt1, "_pt1");
            this._pt1.ErrorProviderControl = null;
            this._pt1.LabelQuantity = DRAVEVIO.Robotics.RobotStudio.BuiltinQuantity.Length;
            this._pt1.Name = "_pt1";
            this._pt1.NumTextBoxes = 3;
            this._pt1.ReadOnly = false;
            this._pt1.RefCoordSys = null;
            this._pt1.ShowLabel = true;
            this._pt1.VerticalLayout = false;
            this._pt1.Enter += new System.EventHandler(this.pt1Enter);
            this._pt1.Leave += new System.EventHandler(this.pt1Leave);
            // 
            // _gbwobjs
            // 
            resources.ApplyResources(this._gbwobjs, "_gbwobjs");
            this._gbwobjs.Controls.Add(this._wobjList);
            this._gbwobjs.Name = "_gbwobjs";
            this._gbwobjs.TabStop = false;
            // 
            // _wobjList
            // 
            resources.ApplyResources(this._wobjList, "_wobjList");
            this._wobjList.CheckOnClick = true;
            this._wobjList.FormattingEnabled = true;
            this._wobjList.Name = "_wobjList";
            this._wobjList.SelectedIndexChanged += new System.EventHandler(this.EnableCreate);
            // 
            // CreateCalibEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScrollMinSize = this.Size;
            this.Controls.Add(this._btnClose);
            this.Controls.Add(this._btnCreate);
            this.Controls.Add(this._gbwobjs);
            this.Controls.Add(this._positonZone);
            this.Controls.Add(this._gbName);
            this.Name = "CreateCalibEditor";
            this._gbName.ResumeLayout(false);
            this._gbName.PerformLayout();
            this._positonZone.ResumeLayout(false);
            this._gbwobjs.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox _gbName;
        private System.Windows.Forms.TextBox _tbName;
        private System.Windows.Forms.Button _btnClose;
        private System.Windows.Forms.GroupBox _positonZone;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _pt3;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _pt2;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _pt1;
        private System.Windows.Forms.CheckedListBox _wobjList;
        private System.Windows.Forms.GroupBox _gbwobjs;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _pt4;
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl _pt5;
        public System.Windows.Forms.Button _btnCreate;

        #endregion
    }
}
