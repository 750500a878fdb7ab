/*
 * Drives the tool's own set-position window in place of a custom dialog. Show runs the command
 * with ID ToolSetPosition, finds the window among UIEnvironment.Windows by that help ID, and hooks
 * the Apply and Close buttons in its button row. Apply is detected when its button turns disabled
 * and Close by its click, and these raise the caller's OnApply or OnClose delegates. The Position,
 * Orientation and ReferenceCoordSys getters read the window's child controls directly, so Show or
 * OnRibbonActivate must have found the window first. Caption, Visible and Dock do nothing while no
 * window is known.
 */
using System;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
    /// <summary> A wrapper class for set position tool window </summary>
    public class SetPositionToolWrapper
    {
        /// <summary> OnApply delegate </summary>
        public OnApplyHander OnApply { get; set; }
        /// <summary> OnCancel delegate </summary>
        public OnCancelHander OnClose { get; set; }
        public SetPositionToolWrapper()
        {

        }

        public string Caption
        {
            get
            {
                if (_window == null)
                {
                    return null;
                }
                return _window.Caption;
            }
            set
            {
                if (_window != null)
                {
                    _window.Caption = value;
                }
            }
        }

        /// <summary> Get position in RS UI </summary>
        public Vector3 Position
        {
            get
            {
                // The PositionControl is searched for by full type name on every read, so the
                // value is whatever the window shows at that moment.
                PositionControl pc = PathEdit.FindControl(
                    _window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.PositionControl") as PositionControl;
                return pc.Value;
            }

        }

        /// <summary> Get Orientation in RS UI.
        /// Note: it is Euler angle in Degree instead of quaternion or Matri </summary>
        public Vector3 Orientation
        {
            get
            {
                OrientationControl oc = PathEdit.FindControl(
                     _window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.OrientationControl") as OrientationControl;
                return oc.Value;
            }
        }

        /// <summary> Get Reference Coordinate System in RS UI </summary>
        public RefCoordSys ReferenceCoordSys
        {
            get
            {
                ReferenceComboBox rc = PathEdit.FindControl(
                    _window.Control, "DRAVEVIO.Robotics.RobotStudio.Stations.Forms.ReferenceComboBox") as ReferenceComboBox;
                return rc.RefCoordSys;
            }
        }

        /// <summary>
        /// Looks up the window and hooks its buttons again; opening it is left to Show.
        /// </summary>
        public void OnRibbonActivate()
        {
            _window = FindSetPositionWindow();
            HandlePositionWindowEvents(true);
        }

        public void OnRibbonDeActivate()
        {
            // Hides the window and unhooks its buttons but keeps the reference, so a later Show
            // or Visible setter acts on the same window; Show hooks the buttons again.
            if (_window != null)
            {
                HandlePositionWindowEvents(false);
                _window.Visible = false;
            }
        }

        void closeButton_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
            {
                OnClose();
            }
        }

        void setPositionToolControl_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter raises OnApply only when a delegate is set; all other keys are ignored.
            if (e.KeyCode == Keys.Enter && OnApply != null)
            {
                OnApply();
            }
        }

        private void HandleButtonClick(Control buttonRow, bool isAdd)
        {
            foreach (Control control in buttonRow.Controls)
            {
                Button button = control as Button;
                if (button != null)
                {
                    // Buttons are recognised by their text, in English with the mnemonic ampersand
                    // or in Chinese, so other UI languages hook nothing. Each handler is removed
                    // before it may be added again, which stops repeated calls from attaching it
                    // twice and lets isAdd false simply unhook it.
                    if (button.Text == "&Apply" || button.Text == "应用")
                    {
                        button.EnabledChanged -= applyButton_EnabledChanged;
                        if (isAdd)
                        {
                            button.EnabledChanged += applyButton_EnabledChanged;
                        }
                    }
                    else if (button.Text == "&Close" || button.Text == "关闭")
                    {
                        button.Click -= closeButton_Click;
                        if (isAdd)
                        {
                            button.Click += closeButton_Click;
                        }
                    }
                }
            }
        }
        private void applyButton_EnabledChanged(object sender, EventArgs e)
        {
            Button applyButton = sender as Button;
            // Only the change to disabled raises OnApply; re-enabling the button does nothing.
            if (!applyButton.Enabled && OnApply != null)
            {
                OnApply();
            }
        }

        /// <summary> Hook or unhook the button events of the tool window </summary>
        private void HandlePositionWindowEvents(bool isAdd)
        {
            if (_window != null)
            {
                // When the button row cannot be found, the window's control tree is logged instead
                // and no events are hooked.
                Control buttonRow = PathEdit.FindControl(_window.Control, "DRAVEVIOInternal.ToolWindow.ToolControlHostButtonRow");
                if (buttonRow != null)
                {
                    HandleButtonClick(buttonRow, isAdd);
                }
                else
                {
                    RSHelper.TraverseControl(_window.Control, "");
                }
            }
        }

        public void Show()
        {
            // After the command runs, the window is looked up again by help ID, made visible and
            // its buttons hooked. Because of the unhook-then-hook order, repeated Show calls do
            // not add duplicate handlers.
            DRAVEVIO.Robotics.RobotStudio.Environment.CommandBarButton btn =
                CommandBarButton.FromID(COMMAND_BAR_BUTTON_ID_SET_POSITION);
            btn.Execute();

            _window = FindSetPositionWindow();
            if (!_window.Visible)
            {
                _window.Visible = true;
            }
            HandlePositionWindowEvents(true);
        }

        public bool Visible
        {
            get
            {
                if (_window == null)
                {
                    return false;
                }
                return _window.Visible;
            }
            set
            {
                if (_window != null)
                {
                    _window.Visible = value;
                }
            }
        }

        public void Dock(DockStyle style, ToolWindow referenceWindow)
        {
            if (_window != null)
            {
                _window.Dock(style, referenceWindow);
            }
        }

        private ToolWindow _window;

        /// <summary>
        /// Returns the first tool window whose HelpId equals the command ID, or null.
        /// </summary>
        public ToolWindow FindSetPositionWindow()
        {
            ToolWindow findWindow = null;
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is ToolWindow && window.HelpId == COMMAND_BAR_BUTTON_ID_SET_POSITION)
                {
                    findWindow = window as ToolWindow;
                    break;
                }
            }
            return findWindow;
        }

        public const string COMMAND_BAR_BUTTON_ID_SET_POSITION = "ToolSetPosition";
    }
}
