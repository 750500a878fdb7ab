/*
 * Edits one tool path's target configuration (robot configuration, tool axis rules and the
 * external axis slots) in a tabbed tool window, previews it in the 3D view, and saves it back. The
 * constructors store the path's targets and settings, fill the child controls from a
 * TargetConfigSetting, and decide whether the inherit button and the robot configuration tab show.
 * Preview, OK and tab switching all read the current control values through GetCurrentSetting,
 * usually into a clone so the stored setting stays unchanged until OK. OK checks the track offsets
 * against the track's joint limits, writes the controls into _TargetConfig, passes it by ref to
 * the save delegate and raises CloseEvent. Across the file, ExAxisSetting slot 0 holds a
 * positioner setting and slot 1 a track setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.CAMConvert.Resources;

namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// Hosted as a tool window: IToolWindowCtrl disables the main UI while this window is shown and
    /// re-enables it and clears the previews once it is hidden.
    /// </summary>
    public class UCTargetConfig:UserControl, IToolWindowCtrl
    {
        #region events and delegate
        /// <summary>
        /// Backing delegate for CloseEvent; OK and Cancel both invoke it directly.
        /// </summary>
        EventHandler closeHandle;
        public event EventHandler CloseEvent
        {
            add { closeHandle += value; }  //添加:给事件添加处理程序
            remove { closeHandle -= value; } //移除:给事件注销处理程序
        }
        #endregion

        #region obj fields
        /// <summary>
        /// Targets of the path being configured; previews read the first and last entries and skip
        /// or warn when the list is empty.
        /// </summary>
        private List<TargetInfo> _targets;
        /// <summary>
        /// When true, the robot configuration tab is removed and the flag is also passed to
        /// CheckRobotConfig.
        /// </summary>
        private bool _hideFirst;
        /// <summary>
        /// Receives _TargetConfig by ref on OK, so a handler can replace the object the control
        /// holds.
        /// </summary>
        SaveSettings saveHandle;
        private event SaveSettings save
        {
            add { saveHandle += value; }
            remove { saveHandle -= value; }
        }
        private string strID = string.Empty;
        public string StrID
        {
            get { return strID; }
            set { strID = value; }
        }
        #endregion


        PathConvertSettings _convertSettings;
        /// <summary>
        /// True while the parent's settings are shown instead of this path's own; GetCurrentSetting
        /// copies it into Inherit.
        /// </summary>
        bool _inherit;
        /// <summary>
        /// Used to convert the first sample for the robot preview and to score settings for the
        /// polar graphic.
        /// </summary>
        TargetConfigOptimizer _tcOptimizer;
        DRAVEVIO.Robotics.Process.Machining.TargetConfigSetting _parentConfig;
        /// <summary>
        /// The setting being edited; SaveSetting writes the controls into it, and previews only
        /// clone it.
        /// </summary>
        public TargetConfigSetting _TargetConfig;

        #region controls
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button m_BtnPreview;
        private System.Windows.Forms.Button m_BtnOK;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btInherit;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.TabPage _tabAxis;
        private UCTargetConfigToolAxis _toolAxisControl;
        private System.Windows.Forms.TabPage _tabRobotConfig;
        private UCTargetConfigRobot _robotConfigurationControl;
        private System.Windows.Forms.TabControl m_tab;
        private System.Windows.Forms.TabPage _tabExAxis;
        private UCTargetConfigLinearTrack _linearTrackControl;
        private UCTargetConfigRotaryTable _rotaryTableControl;
        #endregion

        /// <summary>
        /// Designer constructor: _convertSettings stays null, so BuildControls skips the track
        /// limits.
        /// </summary>
        public UCTargetConfig()
        {
            InitializeComponent();

            BuildControls();

            _hideFirst = false;
        }

        /// <summary>
        /// Constructor for a path without a parent: the inherit button stays hidden and the page
        /// always shows Config.
        /// </summary>
        public UCTargetConfig(PathConvertSettings convertSettings,
                              TargetConfigSetting Config, bool hide, List<TargetInfo> targets,
                              TargetConfigOptimizer configOptimizer,
                              SaveSettings handle)
        {
            _convertSettings = convertSettings;
            this._targets = targets;
            _hideFirst = hide;

            // The child controls must exist before the reset handler is wired and before
            // BuildControls and InitWithTargetConfig touch them.
            InitializeComponent();
            // A reset of the rotary table redraws the tool axis polygon.
            this._rotaryTableControl.ResetHandle += new SetDatas(_toolAxisControl.UpdatePolygon);

            BuildControls();

            InitWithTargetConfig(Config);


            // Handlers added here run on OK, after the controls have been written into
            // _TargetConfig.
            this.save += handle;
            this._tcOptimizer = configOptimizer;
            // Passes the targets to the shared drawing helper, which the axis previews draw from.
            GraphicDraw.Instance.UpdataList(_targets);
            this.btInherit.Visible = false;
            if (_convertSettings._robotConfigSettings.HasExAxis)
            {
                _tabExAxis.Show();
            }
            else
            {
                m_tab.TabPages.Remove(_tabExAxis);
                LayoutPage(m_tab.SelectedTab);
            }
        }

        /// <summary>
        /// Constructor for a path with a parent: it shows the inherit button and starts in the
        /// state stored in Config.Inherit.
        /// </summary>
        public UCTargetConfig(PathConvertSettings convertSettings,
                              TargetConfigSetting Config, TargetConfigSetting ConfigParent, bool hide, List<TargetInfo> targets,
                              TargetConfigOptimizer configOptimizer, SaveSettings handle)
        {
            _convertSettings = convertSettings;
            this._targets = targets;
            _hideFirst = hide;

            InitializeComponent();
            this._rotaryTableControl.ResetHandle += new SetDatas(_toolAxisControl.UpdatePolygon);

            BuildControls();

            // Loads Config once; the UpdatePage below loads the page again from the parent when
            // inheritance is on.
            InitWithTargetConfig(Config);


            this.save += handle;
            this._tcOptimizer = configOptimizer;
            this._parentConfig = ConfigParent;
            this._inherit = Config.Inherit;
            this.btInherit.Visible = true;
            UpdateBtInheirtText(_inherit);
            // While inheriting, the tool axis and external axis controls are locked so the
            // parent's values stay as shown.
            EnableControls(!_inherit);

            GraphicDraw.Instance.UpdataList(_targets);

            if (_inherit)
                UpdatePage(_parentConfig);
            else
                UpdatePage(_TargetConfig);

            if (_convertSettings._robotConfigSettings.HasExAxis)
            {
                _tabExAxis.Show();
            }
            else
            {
                m_tab.TabPages.Remove(_tabExAxis);
                LayoutPage(m_tab.SelectedTab);
            }
        }

        /// <summary>
        /// The button text names the action the next click takes, not the current state: while
        /// inheriting it offers to switch to the local settings.
        /// </summary>
        private void UpdateBtInheirtText(bool isInherit)
        {
            if (isInherit)
            {
                btInherit.Text = ppText.ActivateLocalSettings; 
            }
            else
            {
                btInherit.Text = ppText.InheritParentSettings;
            }
        }

        /// <summary>
        /// Sets the localized captions and links the track control to the preview and to the
        /// track's joint limits.
        /// </summary>
        private void BuildControls()
        {
            this.m_BtnPreview.Text = ResManager.GetString("TARGETCONFIG_PREVIEW");
            this.m_BtnOK.Text = ResManager.GetString("TARGETCONFIG_OK");
            this.btnCancel.Text = ppText.BUTTON_CANCEL;
            _tabRobotConfig.Text = ResManager.GetString("TARGETCONFIG_ROBOT_CONFIGURATION");
            _tabExAxis.Text = ppText.ExternalAxis;
            _tabAxis.Text = ResManager.GetString("TARGETCONFIG_AXIS_SETTING");
            btInherit.Text = ppText.Inherit;
            
            // Every change in the track control redraws the external axis preview, but only while
            // that tab is selected.
            _linearTrackControl.OnUpdate = OnLinearTrackUpdate;
            // Skipped when there are no convert settings (designer constructor) or no track, so
            // the track control keeps its own limits.
            if (_convertSettings != null && _convertSettings._robotConfigSettings.Track != null)
            {
                Double min, max;
                GetTrackLimits(out min, out max);
                // Joint limits come in the mechanism's units (metres in RobotStudio) and are shown
                // ×1000 as millimetres; for example 2.5 becomes 2500.
                _linearTrackControl.TrackMinimum = min * 1000;
                _linearTrackControl.TrackMaximum = max * 1000;
            }
        }

        #region console
        /// <summary>
        /// Must run after BuildControls: InitPage subscribes to tab selection and fills every page
        /// from Config.
        /// </summary>
        private void InitWithTargetConfig(TargetConfigSetting Config)
        {
            this._TargetConfig = Config;
            InitPage();
        }

        /// <summary>
        /// The robot configuration control is left enabled in both states.
        /// </summary>
        private void EnableControls(bool bEnable)
        {
            _toolAxisControl.Enabled = bEnable;
            _linearTrackControl.Enabled = bEnable;
            _rotaryTableControl.Enabled = bEnable;
        }
        
        #endregion

        #region pages
        /// <summary>
        /// Fills every child control from config, then sizes the tab control to the selected page.
        /// </summary>
        private void UpdatePage(TargetConfigSetting config)
        {
            
            this._robotConfigurationControl.CheckRobotConfig(config.Config, _hideFirst);
            this._toolAxisControl.CheckAxisSettings(config.AxisSettings);
            // Subscribes the tool axis preview to changes in the axis page; repeated calls to
            // UpdatePage keep a single subscription.
            this._toolAxisControl.update -= new UIUpdate(m_UCTargetConfigPage2_update);
            this._toolAxisControl.update += new UIUpdate(m_UCTargetConfigPage2_update);
            // Each external axis section is loaded only when its slot holds a setting of the
            // matching type; otherwise the control keeps its previous values.
            if (config.ExAxisSetting[0] != null && config.ExAxisSetting[0].SettingType == SettingType.Positioner)
            {
                _rotaryTableControl.SetControl(config.ExAxisSetting[0] as PositionerInterpolationSetting);
                
                _rotaryTableControl.CheckPMSettings();
            }
            if (config.ExAxisSetting[1] != null && config.ExAxisSetting[1].SettingType == SettingType.Track)
            {
                _linearTrackControl.SetControl(config.ExAxisSetting[1] as TrackInterpolationSetting);
            }
            // Resizes for the selected tab, which may hide or move the rotary table and track
            // controls.
            LayoutPage(m_tab.SelectedTab);
        }
        /// <summary>
        /// The Selected handler is attached before the first fill, so a later tab switch re-lays
        /// the page and refreshes its preview.
        /// </summary>
        private void InitPage()
        {
            this.m_tab.Selected += new TabControlEventHandler(m_tab_Selected);

            if (_hideFirst)
            {
                // With the first tab removed, the selected tab is the next remaining page when
                // LayoutPage runs.
                m_tab.TabPages.Remove(_tabRobotConfig);
            }
            UpdatePage(_TargetConfig);
        }


        /// <summary>
        /// Called from the axis page's update event and from LayoutPage; drawing is skipped when
        /// there are no targets.
        /// </summary>
        private void m_UCTargetConfigPage2_update()
        {
            if (this._targets.Count > 0)
            {
                PreviewAxisSettings();
            }
        }
        /// <summary>
        /// Sets the tab control height to the selected page's content plus the tab header, keeping
        /// position and width.
        /// </summary>
        private void LayoutPage(TabPage page)
        {
            //计算m_tab.Bounds   由此界面控件计算得出，非固定值
            Point p = this.m_tab.Bounds.Location;
            int width = this.m_tab.Bounds.Width;
            int height = 26;//m_tabAxis的初始高度用来计算应该设置的页高度，26为默认值
            // Robot configuration page: 219 + 26 = 245 pixels with the sizes set in
            // InitializeComponent.
            if (page == _tabRobotConfig)
            {
                this.m_tab.Bounds = new Rectangle(p,
                                                  new System.Drawing.Size(width, this._robotConfigurationControl.Height + height));
            }
            else if (page == _tabExAxis)
            {
                // Shows only the external axis controls whose slot in _TargetConfig has the
                // matching setting type.
                bool rotation = false;
                bool rail = false;
                if (_TargetConfig.ExAxisSetting[0] != null && _TargetConfig.ExAxisSetting[0].SettingType == SettingType.Positioner)
                {
                    rotation = true;
                }
                if (_TargetConfig.ExAxisSetting[1] != null && _TargetConfig.ExAxisSetting[1].SettingType == SettingType.Track)
                {
                    rail = true;
                }
                _rotaryTableControl.Visible = rotation;
                _linearTrackControl.Visible = rail;
                // With both controls shown, the track control sits 1 pixel below the rotary table:
                // -2 + 181 + 1 = 179 + 1 = 180. With the track alone, it takes the rotary table's
                // place.
                if (rail)
                {
                    if (rotation)
                    {
                        _linearTrackControl.Location = new Point(_linearTrackControl.Location.X, _rotaryTableControl.Location.Y + _rotaryTableControl.Height + 1);
                    }
                    else
                    {
                        _linearTrackControl.Location = _rotaryTableControl.Location;
                    }
                }
                // Track only: 230 + 26 = 256. Both controls: 180 + 230 + 26 = 436, so the height
                // also covers the rotary table above the track control.
                int tabHeight = _linearTrackControl.Height + height;
                if(rotation)
                {
                    if(rail)
                    {
                        tabHeight = _linearTrackControl.Location.Y + _linearTrackControl.Height + height;
                    }
                }
                
                this.m_tab.Bounds = new Rectangle(p,
                                                  new System.Drawing.Size(width, tabHeight));
                // Redraws the external axis preview for the tab just shown.
                this.OnLinearTrackUpdate();
            }
            else if (page == _tabAxis)
            {
                // Refreshes the tool axis preview before sizing this page to the tool axis
                // control.
                m_UCTargetConfigPage2_update();
                this.m_tab.Bounds = new Rectangle(p, new System.Drawing.Size(width, this._toolAxisControl.Height + height));
            }
 
        }
        private void m_tab_Selected(object sender, TabControlEventArgs e)
        {
            LayoutPage(e.TabPage);
        }
        #endregion

        #region Preview ,set&save
        /// <summary>
        /// Writes the external axis controls into the given array in place, only for slots whose
        /// setting type matches; other slots are left as they are.
        /// </summary>
        private void SaveExAxisSettings(ExtAxisInterplationSetting[] exAxisSetting)
        {
            if (exAxisSetting[0] != null && exAxisSetting[0].SettingType == SettingType.Positioner)
            {
                _rotaryTableControl.OutputRotaryTableSetting(exAxisSetting[0] as PositionerInterpolationSetting);
            }
            if (exAxisSetting[1] != null && exAxisSetting[1].SettingType == SettingType.Track)
            {
                _linearTrackControl.Save(exAxisSetting[1] as TrackInterpolationSetting);
            }
        }

        /// <summary>
        /// Jumps the robot to the first sample converted with the settings currently on screen,
        /// working on a clone so _TargetConfig is not changed.
        /// </summary>
        private void PreviewRobotConfig()
        {
            TargetConfigSetting tmpSetting = _TargetConfig.Clone();
            GetCurrentSetting(tmpSetting);
            // For this single-pose preview the track is set to single-axis mode at value 0,
            // whatever strategy the control holds.
            if (tmpSetting.ExAxisSetting[1] != null && tmpSetting.ExAxisSetting[1].SettingType == SettingType.Track)
            {
                var lin = tmpSetting.ExAxisSetting[1] as TrackInterpolationSetting;
                lin.mode = DRAVEVIO.Robotics.Process.Motion.LinearTrackInterpolationMode.SingleAxis;
                lin.FixedValue = 0;
                lin.CurrentValue = 0;
            }
            DRAVEVIO.Robotics.Process.Machining.RobotTarget newTarget = _tcOptimizer.ConvertFirstSample(tmpSetting);

            // The jump is skipped when the optimizer returns no target.
            if (newTarget != null)
                RobotJump.RobotJumpTo(newTarget);
        }

        /// <summary>
        /// The axis type combo chooses the preview: 0 follows the path, 1 keeps a fixed tool, 2
        /// rotates about Z; other indexes draw nothing. All use the Z angle field.
        /// </summary>
        private void PreviewAxisSettings()
        {
            if (_toolAxisControl.m_cmbType.SelectedIndex == 0)
            {
                GraphicDraw.Instance.DrawPrewviewFollow((double)_toolAxisControl.m_numAngleZ.Value);

            }
            else if (_toolAxisControl.m_cmbType.SelectedIndex == 1)
            {
                GraphicDraw.Instance.DrawPrewviewFixtool((double)_toolAxisControl.m_numAngleZ.Value);

            }
            else if (_toolAxisControl.m_cmbType.SelectedIndex == 2)
            {
                showZAxisRot();

            }
        }
        /// <summary>
        /// The flag passed to DrawPrewviewAxisAboutZ is false when the second radio button is
        /// checked and true otherwise.
        /// </summary>
        private void showZAxisRot()
        {
            if (_toolAxisControl.m_radSecond.Checked)
            {
                GraphicDraw.Instance.DrawPrewviewAxisAboutZ(false, (double)_toolAxisControl.m_numAngleZ.Value);
            }
            else
            {
                GraphicDraw.Instance.DrawPrewviewAxisAboutZ(true, (double)_toolAxisControl.m_numAngleZ.Value);
            }
        }

        /// <summary>
        /// Reads only joint 0 of the track mechanism, in the mechanism's units; this requires a
        /// track in the convert settings.
        /// </summary>
        public void GetTrackLimits(out double min, out double max)
        {
            double[] mmin, mmax;
            _convertSettings._robotConfigSettings.Track.Mechanism.GetJointLimits(out mmin, out mmax);
            min = mmin[0];
            max = mmax[0];
        }

        /// <summary>
        /// The range includes min and excludes max: with limits -1 and 3, an offset of 3 returns
        /// false and -1 returns true.
        /// </summary>
        public bool IsOffsetInTrackLimits(double offset)
        {
            double min, max;
            GetTrackLimits(out min, out max);
            return (offset >= min) && (offset < max);
        }

        /// <summary>
        /// Both the first and last target offsets are converted from the control's millimetres
        /// (÷1000) and must lie in the limits; for example 2500 becomes 2.5, which passes with
        /// limits -1 and 3.
        /// </summary>
        public bool CheckTrackSetting()
        {
            if(IsOffsetInTrackLimits(_linearTrackControl.FirstTargetOffset / 1000) &&
                IsOffsetInTrackLimits(_linearTrackControl.LastTargetOffset / 1000)
                )
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves only the track joint (index 0) in the station and leaves the other joint values as
        /// read.
        /// </summary>
        void SetOffsetForLinearTrack(double offset)
        {
            double[] values = _convertSettings._robotConfigSettings.Track.Mechanism.GetJointValues();
            values[0] = offset;
            _convertSettings._robotConfigSettings.Track.Mechanism.SetJointValues(values, false);
        }

        /// <summary>
        /// Draws one circle per point, using the identity rotation, so every marker has the same
        /// orientation.
        /// </summary>
        void DrawPoints(List<Vector3> points, double lineWidth, double radius, Color pointColor)
        {
            foreach (var point in points)
            {
                GraphicDraw.Instance.DrawCircle(new Matrix4(point, Matrix4.Identity.Quaternion), radius, lineWidth, pointColor);
            }
        }

        /// <summary>
        /// Draws orange segments between consecutive targets from the first line's start index to
        /// the last line's end index: start 3 and end 7 give segments 3–4, 4–5 and 5–6. Target
        /// positions are divided by 1000 to get drawing units.
        /// </summary>
        void DrawSwingLines(List<KeyMotionLine> lines)
        {
            if (lines != null && lines.Count > 0)
            {
                for (int i = lines[0].StartPoint.TargetIndex + 1; i < lines.Last().EndPoint.TargetIndex; i++)
                {
                    var segmentStart = _targets[i - 1].MatInWobj0.Translation / 1000;
                    var segmentEnd = _targets[i].MatInWobj0.Translation / 1000;
                    GraphicDraw.Instance.DrawLine(segmentStart, segmentEnd, 2, Color.Orange);
                }
            }
        }

        /// <summary>
        /// Converts the given targets with the settings currently on screen (not the saved ones)
        /// and returns one reachability flag per input target, in order.
        /// </summary>
        List<bool> CalcReachability(List<TargetInfo> toolPath)
        {
            List<bool> reach = new List<bool>();
            TargetConfigSetting tcSetting = _TargetConfig.Clone();
            GetCurrentSetting(tcSetting);
            // Reuses the robot configuration settings and tool data, so only the target
            // configuration differs from the saved conversion.
            var cvt = new PathConvertSettings(tcSetting, _convertSettings._robotConfigSettings, _convertSettings.ToolData);
            List<RobotInstructionNode> rps;
            ConfigurationResult configResult = new ConfigurationResult();
            ConvertCalculator.ConvertTargetInfo2RobotPathNode(toolPath,
                                                                 cvt,
                                                                 out rps,
                                                                 ref configResult);
            // Relies on the conversion returning at least one node per input target.
            for (int i = 0; i < toolPath.Count; i++)
            {
                reach.Add(rps[i].Target1.IsReachable);
            }
            return reach;
        }

        /// <summary>
        /// Draws the external axis preview: a dotted direction line for the positioner, then the
        /// track envelope, the carriage positions and their links for the chosen track strategy,
        /// moving the track joint as it goes.
        /// </summary>
        private void PreviewExAxisSetting()
        {
            if (_targets.Count > 0)
            {
                var positionerSetting = _TargetConfig.ExAxisSetting[0];
                // Positioner mode 0 draws nothing; modes 1 and 2 draw a dotted line in the
                // direction of the angle field.
                if (positionerSetting != null && positionerSetting.SettingType == SettingType.Positioner && _rotaryTableControl.m_comType.SelectedIndex != 0)
                {
                    if (_rotaryTableControl.m_comType.SelectedIndex == 2)
                    {
                        // Mode 2: the line starts at the first target, using that target's axes
                        // and its position mapped through the active work object frame.
                        var station = Station.ActiveProject as Station;

                        var activeWobjFrame = station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
                        var toolTip0 = _targets[0];

                        var tooltip0Position = toolTip0.Mat.Translation / 1000;
                        var firstTargetFrame = new Matrix4(toolTip0.Mat.x, toolTip0.Mat.y, toolTip0.Mat.z, new Vector4(tooltip0Position.TransformPoint(activeWobjFrame, Matrix4.Identity), 1));

                        var angleDegrees = (double)_rotaryTableControl.m_numValue.Value;
                        var g1Plane = new Vector3(1, 0, 0);
                        // The angle field is in degrees and turned into a unit direction in the XY
                        // plane: 90 gives (cos 90°, sin 90°, 0) = (0, 1, 0) before the work object
                        // rotation is applied.
                        g1Plane.x = System.Math.Cos(angleDegrees * System.Math.PI / 180);
                        g1Plane.y = System.Math.Sin(angleDegrees * System.Math.PI / 180);
                        var g1Dir = g1Plane.TransformVector(activeWobjFrame, Matrix4.Identity);
                        GraphicDraw.Instance.DrawPrewviewDotLine(firstTargetFrame, g1Dir, 1);
                    }
                    else if (_rotaryTableControl.m_comType.SelectedIndex == 1)
                    {
                        // Mode 1: the line starts at the active work object frame itself.
                        var station = Station.ActiveProject as Station;

                        var positioner = station.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
                        var toolTip0 = _targets[0];

                        var angleDegrees = (double)_rotaryTableControl.m_numValue.Value;
                        var g1Plane = new Vector3(1, 0, 0);
                        g1Plane.x = System.Math.Cos(angleDegrees * System.Math.PI / 180);
                        g1Plane.y = System.Math.Sin(angleDegrees * System.Math.PI / 180);
                        var g1Dir = g1Plane.TransformVector(positioner, Matrix4.Identity);
                        GraphicDraw.Instance.DrawPrewviewDotLine(positioner, g1Dir, 1);
                    }
                }
                var trackSetting = _TargetConfig.ExAxisSetting[1];
                if (trackSetting != null && trackSetting.SettingType == SettingType.Track)
                {
                    // The preview height in the options is divided by 1000, like the other
                    // millimetre values here.
                    double rz = UICAMConverterSettings.Instance.Options.ExAxisPreviewHeight / 1000;
                    double radius = 0.1;
                    double lineWidth = 4;
                    Vector3 focus = Vector3.ZeroVector;
                    var activeWobjFrame = Station.ActiveStation.ActiveTask.ActiveWorkObject.ObjectFrame.GlobalMatrix;
                    var sliderBase = _convertSettings._robotConfigSettings.Track.BaseFrame.GlobalMatrix;
                    List<Vector3> points;
                    // The envelope points come from the targets projected against the slider base
                    // at height rz; all of them start light green.
                    LinearTrackHelper.GetEnvelopLine(sliderBase, _targets, rz, out points);
                    List<Color> colors = new List<Color>();
                    foreach (var point in points)
                    {
                        colors.Add(Color.LightGreen);
                    }
                    // Only the first and last targets are checked for reachability, and their
                    // result colours the first and last envelope points.
                    var targets = new List<TargetInfo>();
                    targets.Add(_targets[0]);
                    targets.Add(_targets.Last());

                    var reach = CalcReachability(targets);
                    if (!reach[0])
                    {
                        colors[0] = Color.Red;
                    }
                    if (!reach.Last())
                    {
                        colors[colors.Count - 1] = Color.Red;
                    }
                    for (int i = 0; i < points.Count; i++)
                    {
                        GraphicDraw.Instance.DrawCircle(new Matrix4(points[i], Matrix4.Identity.Quaternion), radius, lineWidth, colors[i]);
                    }
                    // Strategy 0: a single carriage position at Offset along the slider base x
                    // axis; the z shift of rz minus the base's own z places it at height rz when
                    // the base's z axis is vertical.
                    if (_linearTrackControl._strategyCombo.SelectedIndex == 0)
                    {
                        var align = sliderBase;
                        align.TranslateLocal(_linearTrackControl.Offset / 1000, 0, rz - sliderBase.Translation.z);
                        GraphicDraw.Instance.DrawCircle(align, radius, lineWidth, Color.Black);

                        // Moves the real track joint, so the station shows the robot at the
                        // previewed offset.
                        SetOffsetForLinearTrack(_linearTrackControl.Offset / 1000);

                        focus = align.Translation;

                        foreach (var point in points)
                        {
                            GraphicDraw.Instance.DrawLine(point, align.Translation, lineWidth, Color.Purple);
                        }
                    }
                    else if (_linearTrackControl._strategyCombo.SelectedIndex == 1)
                    {
                        // Strategy 1: each envelope point gets its own carriage position. The
                        // point's x relative to the slider base minus Offset is clamped to the
                        // joint limits: x 4.2 with Offset 500 gives 3.7, and with max 3 it becomes
                        // 3.
                        List<Vector3> alignPoses = new List<Vector3>();
                        foreach (var point in points)
                        {
                            var posePos = point.TransformPoint(Matrix4.Identity, sliderBase);
                            var x = posePos.x - _linearTrackControl.Offset / 1000;
                            double min, max;
                            GetTrackLimits(out min, out max);
                            if (x < min)
                            {
                                x = min;
                            }
                            else if (x > max)
                            {
                                x = max;
                            }
                            var m = sliderBase;
                            m.TranslateLocal(x, 0, rz - sliderBase.Translation.z);

                            alignPoses.Add(m.Translation);
                        }
                        // The track joint goes to the first carriage position, measured from the
                        // slider base's x.
                        SetOffsetForLinearTrack(alignPoses[0].x - sliderBase.Translation.x);

                        DrawPoints(alignPoses, lineWidth, radius, Color.Black);
                        for (int i = 0; i < points.Count; i++)
                        {
                            GraphicDraw.Instance.DrawLine(points[i], alignPoses[i], lineWidth, Color.Purple);
                        }
                    }
                    else if (_linearTrackControl._strategyCombo.SelectedIndex == 2)
                    {
                        // Strategy 2: the carriage moves between the first and last target
                        // offsets; the camera focus is their midpoint.
                        var firstCarriage = sliderBase;
                        firstCarriage.TranslateLocal(_linearTrackControl.FirstTargetOffset / 1000, 0, rz - sliderBase.Translation.z);

                        var lastCarriage = sliderBase;
                        lastCarriage.TranslateLocal(_linearTrackControl.LastTargetOffset / 1000, 0, rz - sliderBase.Translation.z);

                        focus = (firstCarriage.Translation + lastCarriage.Translation) / 2;

                        // Links bend at a y halfway between the carriage line and the mean
                        // envelope y: with firstCarriage.y 0 and mean y 2, midY is 1.
                        var midY = firstCarriage.Translation.y + (points.Average(item => item.y) - firstCarriage.Translation.y) / 2;
                        var midPoints = new List<Vector3>();
                        foreach (var p in points)
                        {
                            midPoints.Add(new Vector3(p.x, midY, rz));
                        }

                        // Carriage markers are spaced equally between the two end positions; the
                        // loop below takes one marker for each envelope point.
                        var alignPoses = LinearTrackHelper.SplitLineEqually(firstCarriage.Translation, lastCarriage.Translation, 4);

                        SetOffsetForLinearTrack(alignPoses[0].x - sliderBase.Translation.x);

                        DrawPoints(alignPoses, lineWidth, radius, Color.Black);
                        for (int i = 0; i < points.Count; i++)
                        {
                            GraphicDraw.Instance.DrawLine(points[i], midPoints[i], lineWidth, Color.Purple);
                            GraphicDraw.Instance.DrawLine(midPoints[i], alignPoses[i], lineWidth, Color.Purple);
                        }

                        var sliderFrame = sliderBase;
                        var wobjFrame = _convertSettings._robotConfigSettings.Wobj0.ObjectFrame.GlobalMatrix;
                        // Both frames are scaled to millimetres, like the target matrices
                        // SimplifyPath reads.
                        TargetInfoHelper.MatM2MM(ref sliderFrame);
                        TargetInfoHelper.MatM2MM(ref wobjFrame);
                        List<Vector3> ydev;
                        var paths = TranslateOriginMat2Wobj0LinearTrack.SimplifyPath(sliderFrame, wobjFrame, _targets, 0, out ydev);
                        List<KeyMotionLine> swingPaths = new List<KeyMotionLine>();
                        // Runs of consecutive segments no longer along x than ReturnValve are
                        // grouped and drawn as swing lines; a longer segment ends the run. With
                        // lengths 5, 3, 50, 2 and a threshold of 10, the run {5, 3} is drawn when
                        // 50 is reached and {2} after the loop.
                        for (int i = 0; i < paths.Count; i++)
                        {
                            var path = paths[i];
                            if (path.LengthInX() <= _linearTrackControl.ReturnValve)
                            {
                                swingPaths.Add(path);
                            }
                            else if(swingPaths.Count > 0)
                            {
                                DrawSwingLines(swingPaths);
                                swingPaths.Clear();
                            }
                        }
                        if (swingPaths.Count > 0)
                        {
                            DrawSwingLines(swingPaths);
                            swingPaths.Clear();
                        }
                    }

                    LookFrom(focus.x, focus.y, 20);
                }
            }
        }

        /// <summary>
        /// Callback from the track control: clears the old previews and redraws the external axis
        /// preview, but only when that tab is on screen.
        /// </summary>
        void OnLinearTrackUpdate()
        {
            if (m_tab.SelectedTab == _tabExAxis)
            {
                PreviewDelete();
                PreviewExAxisSetting();
            }
        }

        /// <summary>
        /// Scores the settings currently on screen with the optimizer and passes the scores, the
        /// order and the sample step to the tool axis polygon.
        /// </summary>
        void UpdatePolarGraphic()
        {
            TargetConfigSetting tmpSetting = _TargetConfig.Clone();
            GetCurrentSetting(tmpSetting);

            double[] score;
            int[] orders;

            _tcOptimizer.CalculateData(tmpSetting, out score, out orders);

            _toolAxisControl.UpdatePolygon(_tcOptimizer.SampleStep, score, orders);
        }

        /// <summary>
        /// Writes the controls into _TargetConfig itself, unlike the previews, which write into
        /// clones.
        /// </summary>
        public void SaveSetting()
        {
            GetCurrentSetting(_TargetConfig);
        }

        /// <summary>
        /// Fills tcSetting's robot configuration, axis settings and external axis slots in place
        /// from the controls and stamps the current inherit state. While inheriting, the controls
        /// show the parent's values, so those are what get written.
        /// </summary>
        public void GetCurrentSetting(TargetConfigSetting tcSetting)
        {
            _robotConfigurationControl.SaveRobotConfig(tcSetting.Config);
            _toolAxisControl.SaveAxisSettings(tcSetting.AxisSettings);
            SaveExAxisSettings(tcSetting.ExAxisSetting);
            tcSetting.Inherit = _inherit;
        }
        #endregion

        #region 按钮相应事件
        /// <summary>
        /// Removes the axis point and dotted line previews; the same two calls run when the window
        /// hides.
        /// </summary>
        void PreviewDelete()
        {
            GraphicDraw.Instance.DeletePrewviewAxisPoints();
            GraphicDraw.Instance.DeletePrewviewDotLine();
        }    

        /// <summary>
        /// Returns the first open window whose control is a GraphicControl, or null when there is
        /// none.
        /// </summary>
        private DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl GetGraphicsControl()
        {
            DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl gc = null;
            foreach (DRAVEVIO.Robotics.RobotStudio.Environment.Window w in DRAVEVIO.Robotics.RobotStudio.Environment.UIEnvironment.Windows)
            { 
                if (w.Control is DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl)
                {
                    gc = (DRAVEVIO.Robotics.RobotStudio.Stations.Forms.GraphicControl)w.Control;
                    break;
                }
            }
            return gc;
        }

        void LookFrom(double x, double y, double z)
        {
        }

        /// <summary>
        /// Clears the old previews and refreshes the drawing helper's target list before any
        /// drawing; an empty target list only shows a warning.
        /// </summary>
        private void m_BtnPreview_Click(object sender, EventArgs e)
        {
            PreviewDelete();
            GraphicDraw.Instance.UpdataList(_targets);
            if (this._targets.Count == 0)
            {
                MessageBox.Show(ResManager.GetString("TARGETCONFIG_NO_TARGET_WARNING"));
                return;
            }

            if (m_tab.SelectedTab == _tabRobotConfig)
                PreviewRobotConfig();
            else if (m_tab.SelectedTab == _tabExAxis)
            {
                PreviewExAxisSetting();
            }
            else if (m_tab.SelectedTab == _tabAxis)
            {
                PreviewRobotConfig();
                PreviewAxisSettings();

                PreviewExAxisSetting();
                UpdatePolarGraphic();
            }
            GraphicDraw.Instance.SetProperViewForTargetSettings();
        }

        /// <summary>
        /// The track limit check runs only when slot 1 of the stored setting is a track; on failure
        /// nothing is saved and the window stays open.
        /// </summary>
        private void m_BtnOK_Click(object sender, EventArgs e)
        {
            if (_TargetConfig.ExAxisSetting[1] != null && _TargetConfig.ExAxisSetting[1].SettingType == SettingType.Track)
            {
                if (!CheckTrackSetting())
                {
                    MessageBox.Show("The offset exceeds the joint limit, please check it!");
                    return;
                }
            }
            // The controls are written into _TargetConfig before the handlers see it.
            SaveSetting();
            if (saveHandle != null)
            {
                saveHandle( ref _TargetConfig);
            }
            closeHandle(sender, e);
        }

        #endregion

        #region interface
        void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw)
        {
            MainClass.EnableUI(false);
        }

        /// <summary>
        /// Removing the window from the environment follows re-enabling the main UI, then the
        /// previews are cleared.
        /// </summary>
        void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw)
        {
            MainClass.EnableUI(true);
            UIEnvironment.Windows.Remove(tw);
            GraphicDraw.Instance.DeletePrewviewAxisPoints();
            GraphicDraw.Instance.DeletePrewviewDotLine();
        }

        #endregion



        /// <summary>
        /// Toggles between the parent's and this path's values: it refills the pages from the
        /// chosen source and locks the editable controls while inheriting. The stored _TargetConfig
        /// is updated only on OK.
        /// </summary>
        private void btInherit_Click(object sender, EventArgs e)
        {
            _inherit = !_inherit;
            UpdateBtInheirtText(_inherit);
            if (_inherit)
                UpdatePage(_parentConfig);
            else
                UpdatePage(_TargetConfig);

            EnableControls(!_inherit);
        }

        /// <summary>
        /// Closes without calling SaveSetting or the save handlers, so _TargetConfig keeps its
        /// values.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            closeHandle(sender, e);
        }

        private void positionControl1_ValueChanged(object sender, EventArgs e)
        {

        }

        #region Component Designer generated code
        /// <summary>
        /// Disposes the designer container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree; the tab control height set here is replaced at run time by
        /// LayoutPage, and the track control's position is replaced when the external axis tab is
        /// laid out.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_BtnPreview = new System.Windows.Forms.Button();
            this.m_BtnOK = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btInherit = new System.Windows.Forms.Button();
            this._tabAxis = new System.Windows.Forms.TabPage();
            this._toolAxisControl = new UCTargetConfigToolAxis();
            this._tabRobotConfig = new System.Windows.Forms.TabPage();
            this._robotConfigurationControl = new UCTargetConfigRobot();
            this.m_tab = new System.Windows.Forms.TabControl();
            this._tabExAxis = new System.Windows.Forms.TabPage();
            this._rotaryTableControl = new UCTargetConfigRotaryTable();
            this._linearTrackControl = new UCTargetConfigLinearTrack();
            this.panel1.SuspendLayout();
            this._tabAxis.SuspendLayout();
            this._tabRobotConfig.SuspendLayout();
            this.m_tab.SuspendLayout();
            this._tabExAxis.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_BtnPreview
            // 
            this.m_BtnPreview.Location = new System.Drawing.Point(7, 4);
            this.m_BtnPreview.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnPreview.Name = "m_BtnPreview";
            this.m_BtnPreview.Size = new System.Drawing.Size(75, 28);
            this.m_BtnPreview.TabIndex = 2;
            this.m_BtnPreview.Text = "Preview";
            this.m_BtnPreview.UseVisualStyleBackColor = true;
            this.m_BtnPreview.Click += new System.EventHandler(this.m_BtnPreview_Click);
            // 
            // m_BtnOK
            // 
            this.m_BtnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnOK.Location = new System.Drawing.Point(311, 4);
            this.m_BtnOK.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnOK.Name = "m_BtnOK";
            this.m_BtnOK.Size = new System.Drawing.Size(75, 28);
            this.m_BtnOK.TabIndex = 3;
            this.m_BtnOK.Text = "OK";
            this.m_BtnOK.UseVisualStyleBackColor = true;
            this.m_BtnOK.Click += new System.EventHandler(this.m_BtnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Controls.Add(this.btInherit);
            this.panel1.Controls.Add(this.m_BtnPreview);
            this.panel1.Controls.Add(this.m_BtnOK);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 346);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(474, 37);
            this.panel1.TabIndex = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(394, 4);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btInherit
            // 
            this.btInherit.Location = new System.Drawing.Point(89, 4);
            this.btInherit.Margin = new System.Windows.Forms.Padding(2);
            this.btInherit.Name = "btInherit";
            this.btInherit.Size = new System.Drawing.Size(127, 28);
            this.btInherit.TabIndex = 4;
            this.btInherit.Text = "Inherit Parent Settings";
            this.btInherit.UseVisualStyleBackColor = true;
            this.btInherit.Click += new System.EventHandler(this.btInherit_Click);
            // 
            // _tabAxis
            // 
            this._tabAxis.Controls.Add(this._toolAxisControl);
            this._tabAxis.Location = new System.Drawing.Point(4, 22);
            this._tabAxis.Margin = new System.Windows.Forms.Padding(2);
            this._tabAxis.Name = "_tabAxis";
            this._tabAxis.Padding = new System.Windows.Forms.Padding(2);
            this._tabAxis.Size = new System.Drawing.Size(402, 320);
            this._tabAxis.TabIndex = 1;
            this._tabAxis.Text = "Axis Settings";
            this._tabAxis.UseVisualStyleBackColor = true;
            // 
            // _toolAxisControl
            // 
            this._toolAxisControl.Location = new System.Drawing.Point(2, -3);
            this._toolAxisControl.Margin = new System.Windows.Forms.Padding(2);
            this._toolAxisControl.Name = "_toolAxisControl";
            this._toolAxisControl.Size = new System.Drawing.Size(466, 323);
            this._toolAxisControl.TabIndex = 0;
            // 
            // _tabRobotConfig
            // 
            this._tabRobotConfig.Controls.Add(this._robotConfigurationControl);
            this._tabRobotConfig.Location = new System.Drawing.Point(4, 22);
            this._tabRobotConfig.Margin = new System.Windows.Forms.Padding(2);
            this._tabRobotConfig.Name = "_tabRobotConfig";
            this._tabRobotConfig.Padding = new System.Windows.Forms.Padding(2);
            this._tabRobotConfig.Size = new System.Drawing.Size(464, 320);
            this._tabRobotConfig.TabIndex = 0;
            this._tabRobotConfig.Text = "Robot Configuration";
            this._tabRobotConfig.UseVisualStyleBackColor = true;
            // 
            // _robotConfigurationControl
            // 
            this._robotConfigurationControl.Location = new System.Drawing.Point(2, -1);
            this._robotConfigurationControl.Margin = new System.Windows.Forms.Padding(2);
            this._robotConfigurationControl.Name = "_robotConfigurationControl";
            this._robotConfigurationControl.Size = new System.Drawing.Size(466, 219);
            this._robotConfigurationControl.TabIndex = 0;
            // 
            // m_tab
            // 
            this.m_tab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tab.Controls.Add(this._tabRobotConfig);
            this.m_tab.Controls.Add(this._tabExAxis);
            this.m_tab.Controls.Add(this._tabAxis);
            this.m_tab.Location = new System.Drawing.Point(2, 0);
            this.m_tab.Margin = new System.Windows.Forms.Padding(2);
            this.m_tab.Name = "m_tab";
            this.m_tab.SelectedIndex = 0;
            this.m_tab.Size = new System.Drawing.Size(472, 346);
            this.m_tab.TabIndex = 1;
            // 
            // _tabExAxis
            // 
            this._tabExAxis.Controls.Add(this._rotaryTableControl);
            this._tabExAxis.Controls.Add(this._linearTrackControl);
            this._tabExAxis.Location = new System.Drawing.Point(4, 22);
            this._tabExAxis.Name = "_tabExAxis";
            this._tabExAxis.Padding = new System.Windows.Forms.Padding(3);
            this._tabExAxis.Size = new System.Drawing.Size(464, 320);
            this._tabExAxis.TabIndex = 2;
            this._tabExAxis.Text = "External Axis";
            this._tabExAxis.UseVisualStyleBackColor = true;
            // 
            // _rotaryTableControl
            // 
            this._rotaryTableControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._rotaryTableControl.Location = new System.Drawing.Point(3, -2);
            this._rotaryTableControl.Margin = new System.Windows.Forms.Padding(2);
            this._rotaryTableControl.Name = "_rotaryTableControl";
            this._rotaryTableControl.Size = new System.Drawing.Size(465, 181);
            this._rotaryTableControl.TabIndex = 3;
            // 
            // _linearTrackControl
            // 
            this._linearTrackControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this._linearTrackControl.Location = new System.Drawing.Point(3, 179);
            this._linearTrackControl.Margin = new System.Windows.Forms.Padding(2);
            this._linearTrackControl.Name = "_linearTrackControl";
            this._linearTrackControl.OnUpdate = null;
            this._linearTrackControl.Size = new System.Drawing.Size(463, 230);
            this._linearTrackControl.TabIndex = 2;
            // 
            // UCTargetConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_tab);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "UCTargetConfig";
            this.Size = new System.Drawing.Size(474, 348);
            this.panel1.ResumeLayout(false);
            this._tabAxis.ResumeLayout(false);
            this._tabRobotConfig.ResumeLayout(false);
            this.m_tab.ResumeLayout(false);
            this._tabExAxis.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
