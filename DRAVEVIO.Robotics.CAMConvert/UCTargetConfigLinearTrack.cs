/*
 * Binds a TrackInterpolationSetting to a panel whose combo box picks the track mode. SetControl
 * loads the settings into the widgets, Save writes back only the selected mode's values, and the
 * read-only properties expose the current box values. FIXED and DISTANCE share one offset box and
 * slider but keep separate remembered values. PROJECTION shows start and end boxes tied to a range
 * slider, plus a return threshold box. Slider and box handlers mirror each other under a guard
 * flag, and changes reach the host through OnUpdate. Set TrackMinimum and TrackMaximum before
 * calling SetControl.
 */
using System;
using DRAVEVIO.Robotics.Math;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class UCTargetConfigLinearTrack : UserControl
    {
        /// <summary>
        /// Set while a slider handler copies its value into a numeric box, so that box's
        /// ValueChanged handler does not push the same value back into the slider.
        /// </summary>
        private bool _forbidRecursive = false;
        /// <summary>
        /// The mode handler reads these limits to size the offset slider, so they must be set
        /// before a mode is selected.
        /// </summary>
        private double _trackMin = 0;
        private double _trackMax;
        /// <summary>
        /// FIXED and DISTANCE share the one offset box and slider, so each mode keeps its own value
        /// here and switching modes reloads the box from the matching field.
        /// </summary>
        private double _fixedValue = 0;
        private double _distanceValue = 0;
        /// <summary>
        /// Shared by all instances and filled on first access.
        /// </summary>
        private static List<Image> _imageList;
        private PictureToolTip _pictureToolTip;
        public UCTargetConfigLinearTrack()
        {
            InitializeComponent();
            BuildControls();
        }

        private void BuildControls()
        {
            _returnValveLabel.Text = ResManager.GetString("TARGETCONFIG_TRACK_RETURN_VALVE");
            m_labEndDis.Text = ResManager.GetString("TARGETCONFIG_TRACK_END_OFFSET");
            m_labStartDis.Text = ResManager.GetString("TARGETCONFIG_TRACK_START_OFFSET");
            // The designer's items are replaced by localized text in the same order; that order
            // must match the numeric values of LinearTrackInterpolationMode, because SelectedIndex
            // is cast to that enum and also indexes ImageList.
            _strategyCombo.Items.Clear();
            _strategyCombo.Items.AddRange(new object[]
                {
                    ResManager.GetString("TARGETCONFIG_TRACK_FIXED"),
                    ResManager.GetString("TARGETCONFIG_TRACK_DISTANCE"),
                    ResManager.GetString("TARGETCONFIG_TRACK_MOTION")
                });
            _offsetLabel.Text = ResManager.GetString("TARGETCONFIG_TRACK_OFFSET");
            label7.Text = ResManager.GetString("TARGETCONFIG_TRACK_RAIL");
            // Both panels occupy the same spot, and the mode handler shows one while hiding the
            // other.
            _projectionPanel.Location = _offsetPanel.Location;
            ToolTip tips = new ToolTip();
            tips.SetToolTip(_swingColorBlock, "The swing lines in preview is in orange");
        }

        /// <summary>
        /// Three images represent different track interpolation modes
        /// </summary>
        public static List<Image> ImageList
        {
            get
            {
                if (_imageList == null)
                {
                    _imageList = new List<Image>();
                    _imageList.Add(ppImages.linearaxis_motiondecom_fixoffset);
                    _imageList.Add(ppImages.linearaxis_motiondecom_fixproject);
                    _imageList.Add(ppImages.linearaxis_motiondecom_projection);
                }
                return _imageList;
            }
        }

        /// <summary>
        /// Call-back function for updating linear track task panel
        /// </summary>
        public Action OnUpdate
        {
            get;
            set;
        }
        
        public double TrackMinimum
        {
            set
            {
                _trackMin = value;
                // Start and end boxes and the range slider all share the track limits;
                // NumericUpDown throws if a later Value falls outside these bounds.
                m_numStartDis.Minimum = (decimal)value;
                m_numEndDis.Minimum = (decimal)value;
                _rangeSlider.MinLimit = value;
            }
        }

        public double TrackMaximum
        {
            set
            {
                _trackMax = value;
                m_numStartDis.Maximum = (decimal)value;
                m_numEndDis.Maximum = (decimal)value;
                _rangeSlider.MaxLimit = value;
            }
        }

        /// <summary>
        /// Shows the value of whichever of FIXED or DISTANCE was last displayed, since both modes
        /// share _offsetNum.
        /// </summary>
        public double Offset
        {
            get
            {
                return (double)_offsetNum.Value;
            }
        }

        public double FirstTargetOffset
        {
            get
            {
                return (double)m_numStartDis.Value;
            }
        }

        public double LastTargetOffset
        {
            get
            {
                return (double)m_numEndDis.Value;
            }
        }

        public double ReturnValve
        {
            get
            {
                return (double)_returnValveNum.Value;
            }
        }

        public void SetControl(TrackInterpolationSetting settings)
        {
            if (settings == null)
            {
                return;
            }
            // Stored before the index is set, because the index change handler loads the offset
            // box from these fields; that handler runs only when the index actually changes.
            _fixedValue = settings.FixedValue;
            _distanceValue = settings.DistanceValue;
            bool sameMode = _strategyCombo.SelectedIndex == (int)settings.mode;
            _strategyCombo.SelectedIndex = (int)settings.mode;
            if (sameMode)
            {
                _strategyCombo_SelectedIndexChanged(this, EventArgs.Empty);
            }
            // StartDis and EndDis must lie within the track limits, or NumericUpDown throws
            // ArgumentOutOfRangeException.
            m_numStartDis.Value = (decimal)settings.StartDis;
            m_numEndDis.Value = (decimal)settings.EndDis;
            _returnValveNum.Value = (decimal)settings.ReturnValve;
        }

        public void Save(TrackInterpolationSetting settings)
        {
            if (settings == null)
            {
                return;
            }
            // Other modes' fields in settings keep their old values. CurrentValue becomes the
            // fixed or distance value, or 0 for projection.
            settings.mode = (LinearTrackInterpolationMode)_strategyCombo.SelectedIndex;
            if (settings.mode == LinearTrackInterpolationMode.FIXED)
            {
                settings.FixedValue = (double)_offsetNum.Value;
                settings.CurrentValue = settings.FixedValue;
            }
            else if (settings.mode == LinearTrackInterpolationMode.DISTANCE)
            {
                settings.DistanceValue = (double)_offsetNum.Value;
                settings.CurrentValue = settings.DistanceValue;
            }
            else if (settings.mode == LinearTrackInterpolationMode.PROJECTION)
            {
                settings.StartDis = (double)m_numStartDis.Value;
                settings.EndDis = (double)m_numEndDis.Value;
                settings.ReturnValve = (double)_returnValveNum.Value;
                settings.CurrentValue = 0;
            }
        }

        private void _strategyCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            LinearTrackInterpolationMode mode = (LinearTrackInterpolationMode)_strategyCombo.SelectedIndex;
            switch (mode)
            {
                case LinearTrackInterpolationMode.FIXED:
                    _slider.InnerMinLimit = _trackMin;
                    _slider.OuterMinLimit = _trackMin;
                    _slider.InnerMaxLimit = _trackMax;
                    _slider.OuterMaxLimit = _trackMax;
                    // Setting the box runs _offsetNum_ValueChanged, which moves the slider; the
                    // slider's handler then stores the value in the per-mode field.
                    _offsetNum.Value = (decimal)_fixedValue;
                    _offsetPanel.Visible = true;
                    _slider.Visible = true;
                    _pictureBox.Image = ImageList[_strategyCombo.SelectedIndex];
                    _projectionPanel.Visible = false;
                    _rangeSlider.Visible = false;
                    break;
                case LinearTrackInterpolationMode.DISTANCE:
                    // Distance offsets are centred on zero: a track from 0 to 4000 gives a delta
                    // of 2000 and a slider range of -2000 to 2000.
                    double delta = System.Math.Abs(_trackMax - _trackMin) / 2;
                    _slider.InnerMinLimit = -delta;
                    _slider.OuterMinLimit = -delta;
                    _slider.InnerMaxLimit = delta;
                    _slider.OuterMaxLimit = delta;
                    _offsetNum.Value = (decimal)_distanceValue;
                    _offsetPanel.Visible = true;
                    _slider.Visible = true;
                    _pictureBox.Image = ImageList[_strategyCombo.SelectedIndex];
                    _projectionPanel.Visible = false;
                    _rangeSlider.Visible = false;
                    break;
                case LinearTrackInterpolationMode.PROJECTION:
                    _offsetPanel.Visible = false;
                    _slider.Visible = false;
                    _pictureBox.Image = ImageList[_strategyCombo.SelectedIndex];
                    _projectionPanel.Visible = true;
                    _rangeSlider.Visible = true;
                    break;
            }
            NotifyUpdate();
        }

        /// <summary>
        /// Raised on every mouse move over the range slider, whether or not it is dragged. The
        /// guard stops the boxes' handlers from writing the values back.
        /// </summary>
        private void _rangeSlider_MouseMove(object sender, MouseEventArgs e)
        {
            _forbidRecursive = true;
            this.m_numStartDis.Value = (decimal)_rangeSlider.MinValue;
            this.m_numEndDis.Value = (decimal)_rangeSlider.MaxValue;
            NotifyUpdate();
            _forbidRecursive = false;
        }

        /// <summary>
        /// Moves the range slider and notifies the host unless the range slider set this value.
        /// </summary>
        private void m_numStartDis_ValueChanged(object sender, EventArgs e)
        {
            if (!_forbidRecursive)
            {
                _rangeSlider.MinValue = (double)m_numStartDis.Value;
                NotifyUpdate();
            }
        }

        private void m_numEndDis_ValueChanged(object sender, EventArgs e)
        {
            if (!_forbidRecursive)
            {
                _rangeSlider.MaxValue = (double)m_numEndDis.Value;
                NotifyUpdate();
            }
        }

        private void NotifyUpdate()
        {
            if (OnUpdate != null)
            {
                OnUpdate();
            }
        }

        /// <summary>
        /// The guard keeps _offsetNum_ValueChanged from writing this value back into the slider.
        /// </summary>
        private void _slider_ValueChanged(object sender, EventArgs e)
        {
            _forbidRecursive = true;
            _offsetNum.Value = (decimal)_slider.Value;
            if (_strategyCombo.SelectedIndex == (int)LinearTrackInterpolationMode.FIXED)
            {
                _fixedValue = _slider.Value;
            }
            else if (_strategyCombo.SelectedIndex == (int)LinearTrackInterpolationMode.DISTANCE)
            {
                _distanceValue = _slider.Value;
            }
            NotifyUpdate();
            _forbidRecursive = false;
        }

        /// <summary>
        /// Only the slider is updated here; the per-mode field and OnUpdate are handled in
        /// _slider_ValueChanged.
        /// </summary>
        private void _offsetNum_ValueChanged(object sender, EventArgs e)
        {
            if (!_forbidRecursive)
            {
                _slider.Value = (double)_offsetNum.Value;
            }
        }

        private void _returnValveNum_ValueChanged(object sender, EventArgs e)
        {
            NotifyUpdate();
        }

        /// <summary>
        /// Each hover builds a new tooltip just below the icon; only the latest one is kept for
        /// MouseLeave to close.
        /// </summary>
        private void _infoPictureBox_MouseHover(object sender, EventArgs e)
        {
            _pictureToolTip = new PictureToolTip();
            _pictureToolTip.Image = Properties.Resources.swing;
            _pictureToolTip.Text = "Return Value Description";
            _pictureToolTip.Show();
            Point contextPoint = _infoPictureBox.PointToScreen(new Point(0, 0));
            _pictureToolTip.Location = new Point(contextPoint.X, contextPoint.Y + _infoPictureBox.Height);
        }

        private void _infoPictureBox_MouseLeave(object sender, EventArgs e)
        {
            if (_pictureToolTip != null)
            {
                _pictureToolTip.Close();
            }
        }
    }
}
