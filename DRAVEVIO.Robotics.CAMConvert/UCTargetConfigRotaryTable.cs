/*
 * Edits a rotary-table axis setting through a mode drop-down, a slider and a number box, and
 * previews the chosen angle on the cell's first external axis. SetControl stores a clone of the
 * caller's setting, CheckPMSettings loads that working copy into the controls, and
 * OutputRotaryTableSetting writes the edits back into a caller-supplied object. Each mode (fixed,
 * position, orientation) keeps its own value, so switching modes first saves the box value into
 * the old mode's slot. The slider and the box mirror each other, and two flags stop each one's
 * update from echoing back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public partial class UCTargetConfigRotaryTable : UserControl
    {
        /// <summary>
        /// Working copy edited by this control; it stays null until SetControl gets a non-null
        /// setting, and every method then returns early.
        /// </summary>
        PositionerInterpolationSetting ActivePositioner;
        public SetDatas ResetHandle;
        /// <summary>
        /// Set while one control is being updated from the other; the handler that sees it skips
        /// its own work and clears it.
        /// </summary>
        private bool _blockTrackBarEvent = false;
        private bool _blockNumericUpDownEvent = false;
        public UCTargetConfigRotaryTable()
        {
            InitializeComponent();
            BuildControls();
        }
        private void BuildControls()
        {
            m_comType.Items.Clear();
            m_comType.Items.AddRange(new object[]{ResManager.GetString("TARGETCONFIG_POSITIONER_FIXED"),
                                                                      ResManager.GetString("TARGETCONFIG_POSITIONER_POSITION"),
                                                                      ResManager.GetString("TARGETCONFIG_POSITIONER_ORIENTATION")});
            label5.Text = ResManager.GetString("TARGETCONFIG_POSITIONER_TOTARYTYPE");
        }
        public void SetControl(PositionerInterpolationSetting settings)
        {
            if (settings == null) return;
            // Cloning keeps edits away from the caller's object until OutputRotaryTableSetting is
            // called.
            ActivePositioner = settings.Clone() as PositionerInterpolationSetting;
            
        }
        public void CheckPMSettings()
        {
            if (ActivePositioner == null) return;
            Image[] images = {ppImages.rotarytable_motiondecomp_fixangle,
                                            ppImages.rotarytable_motiondecomp_fixaxisdir,
                                            ppImages.rotarytable_motiondecomp_fixproject,
                                            ppImages.linearaxis_motiondecom_fixoffset,
                                            ppImages.linearaxis_motiondecom_fixproject
                                  };

            ActivePositioner.formateCurrent();
            // Setting the box raises ValueChanged only when the value changes, which moves the
            // slider; the preview is refreshed once the mode is set.
            m_numValue.Value = (decimal)ActivePositioner.CurrentValue;
            m_comType.SelectedIndex = ActivePositioner.type;
            resetPreview();

            if (m_comType.SelectedIndex == 0)
                m_ValueText.Text = ResManager.GetString("TARGETCONFIG_POSITIONER_INDEX");
            else
                m_ValueText.Text = ResManager.GetString("TARGETCONFIG_POSITIONER_TOOL");
            // Only the first three images can be chosen, because the drop-down holds three
            // entries.
            m_PicPositioner.Image = images[m_comType.SelectedIndex];
        }

        #region events
        public void OutputRotaryTableSetting(PositionerInterpolationSetting settings)
        {
            if (ActivePositioner == null || settings == null) return;
            settings.type = m_comType.SelectedIndex;
            // All three values are copied first, so the modes not selected keep their stored
            // values.
            settings.FixedValue = ActivePositioner.FixedValue;
            settings.PositionValue = ActivePositioner.PositionValue;
            settings.orientationValue = ActivePositioner.orientationValue;
            // Example: with position mode and 30 in the box, PositionValue and CurrentValue become
            // 30, and the other two values come from the working copy.
            if (settings.type == 0)
                settings.FixedValue = (double)m_numValue.Value;
            else if (settings.type == 1)
                settings.PositionValue = (double)m_numValue.Value;
            else if (settings.type == 2)
                settings.orientationValue = (double)m_numValue.Value;

            settings.CurrentValue = (double)m_numValue.Value;
        }
        private void m_comType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ActivePositioner == null) return;
            PositionerInterpolationSetting p_current = ActivePositioner;
            // The branch uses the old type, so the box value is saved before the new mode's value
            // is loaded.
            if (p_current.type == 0)
                p_current.FixedValue = (double)m_numValue.Value;
            else if (p_current.type == 1)
                p_current.PositionValue = (double)m_numValue.Value;
            else if (p_current.type == 2)
                p_current.orientationValue = (double)m_numValue.Value;
            p_current.type = m_comType.SelectedIndex;
            CheckPMSettings();
        }
        private void m_barAngle_Scroll(object sender, EventArgs e)
        {
            if (_blockTrackBarEvent)
            {
                _blockTrackBarEvent = false;
                return;
            }

            _blockNumericUpDownEvent = true;
            m_numValue.Value = m_barAngle.Value;
            _blockNumericUpDownEvent = false;
            resetPreview();
        }
        private void m_numValue_ValueChanged(object sender, EventArgs e)
        {
            if (_blockNumericUpDownEvent)
            {
                _blockNumericUpDownEvent = false;
                return;
            }

            _blockTrackBarEvent = true;
            // The cast drops the fraction to fit the integer slider, so 12.75 moves the slider to
            // 12.
            m_barAngle.Value = (int)m_numValue.Value;
            _blockTrackBarEvent = false;
            resetPreview();
        }
        private void resetPreview()
        {
            // Only fixed mode previews the entered angle; the other modes show the table at zero.
            if (m_comType.SelectedIndex == 0)
                SyncTableAxis(m_numValue.Value);
            else
                SyncTableAxis(0);
        }
        #endregion

        private void SyncTableAxis(decimal angleDegree)
        {
            // Only first axis
            RsMechanicalUnit rotaryTable =
                CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList[StationSetting.kRotaryTable];

            double[] jointValues = rotaryTable.Mechanism.GetJointValues();
            // Joint values are in radians, so 90 degrees becomes π/2 (about 1.5708); the other
            // joints keep their values.
            jointValues[0] = (double)angleDegree * System.Math.PI / 180;
            rotaryTable.Mechanism.SetJointValues(jointValues, false);
        }
    }
}
