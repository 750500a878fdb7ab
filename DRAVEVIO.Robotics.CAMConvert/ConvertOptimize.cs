/*
 * Collects the station's path data and conversion settings, wraps them into a
 * TargetConfigOptimizer and shows them in a docked target configuration panel, or opens the modal
 * path optimisation dialog. Each entry point first checks that a station is open. The target
 * configuration panel is keyed by its tag: reopening it replaces the existing tool window. Closing
 * it hides the window through a handler that unsubscribes itself.
 */
namespace DRAVEVIO.Robotics.CAMConvert
{
    using DRAVEVIO.Robotics.Process.Machining;
    using DRAVEVIO.Robotics.Process.UIControls;
    using DRAVEVIO.Robotics.RobotStudio.Stations;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    internal class ConvertOptimize
    {
        /// <summary>
        /// Shows a warning when no station is open; otherwise opens FrmConvertOptimize modally on
        /// the shared UIItems optimize settings and the given program groups, so the optimizeSettings argument
        /// is not passed to the dialog.
        /// </summary>
        public static void ShowConvertOptimize(Optimize optimizeSettings, List<ProgramGroup> list)
        {
            if (!DRAVEVIO.Robotics.Process.Machining.StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
            }
            else
            {
                using (FrmConvertOptimize optimize = new FrmConvertOptimize(UIItems.Instance.optimize, list))
                {
                    optimize.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Runs when the panel's close button is pressed: it reaches the UCTargetConfig as the
        /// button's grandparent, detaches itself and hides the tool window whose id is the panel's
        /// StrID. If the sender is not a Button or the grandparent is not a UCTargetConfig, the id
        /// stays empty and nothing is hidden.
        /// </summary>
        private static void TargetConfigSettings_CloseEvent(object sender, EventArgs e)
        {
            string strToolID = string.Empty;
            if (sender is Button)
            {
                Button btn = sender as Button;
                UCTargetConfig ucTargetConfig = btn.Parent.Parent as UCTargetConfig;
                if (ucTargetConfig != null)
                {
                    strToolID = ucTargetConfig.StrID;
                    ucTargetConfig.CloseEvent -= new EventHandler(TargetConfigSettings_CloseEvent);
                }
            }

            if (strToolID != string.Empty)
            {
                ToolWindowManager.Hide(strToolID);
            }
        }

        /// <summary>
        /// Builds a target configuration panel for a robot group, program group or operation and
        /// docks it on the right under the id and caption tag; any other type gets a default panel.
        /// </summary>
        public static void ShowTargetConfig(string tag, TargetConfigSetting setting, TargetConfigSetting parentSetting, bool hideFirst, SaveSettings savehandle, PathGroupType type, object pathGroup)
        {
            if (!DRAVEVIO.Robotics.Process.Machining.StationEntity.CheckStation())
            {
                MessageBox.Show(ResManager.GetString("TXT_WARNING_PLEASE_OPEN_STATION_FIRST"));
                return;
            }
            
            TargetConfigOptimizer optimizer;
            UCTargetConfig ucTargetConfig = null;
            switch (type)
            {
                case PathGroupType.RobotGroup:
                    {
                        RobotGroup robotGroup = (RobotGroup)pathGroup;
                        // The setting templates are refreshed with the external axes configured
                        // for this group before the panel is built, so the panel starts from the
                        // group's current axis list.
                        setting.UpdateExAxis(robotGroup.GetConvertSettings()._robotConfigSettings.ExAxisList);
                        optimizer = new TargetConfigOptimizer(robotGroup.RgData.PathCollectionList, robotGroup.GetConvertSettings()._childs, PathGroupType.RobotGroup, 0);
                        ucTargetConfig = new UCTargetConfig(robotGroup.GetConvertSettings(), setting, hideFirst, robotGroup.GetToolPath(), optimizer, savehandle);
                    }
                    break;
                case PathGroupType.ProgramGroup:
                    {
                        ProgramGroup programGroup = (ProgramGroup)pathGroup;
                        setting.UpdateExAxis(programGroup.GetConvertSettings()._robotConfigSettings.ExAxisList);
                        // For program groups and operations, parentSetting takes the parent's external
                        // axes, so the panel can compare the item's settings with those it
                        // inherits.
                        parentSetting.UpdateExAxis(programGroup.Parent.GetConvertSettings()._robotConfigSettings.ExAxisList);
                        List<ProgramGroupData> pgList = new List<ProgramGroupData>();
                        pgList.Add(programGroup.GetProgramGroupData());
                        List<PathConvertSettings> settingsList = new List<PathConvertSettings>();
                        settingsList.Add(programGroup.GetConvertSettings());
                        optimizer = new TargetConfigOptimizer(pgList, settingsList, PathGroupType.ProgramGroup, 0);
                        ucTargetConfig = new UCTargetConfig(programGroup.GetConvertSettings(), setting, parentSetting, hideFirst, programGroup.GetToolPath(), optimizer, savehandle);
                    }
                    break;
                case PathGroupType.Operation:
                    {
                        Operation operation = (Operation)pathGroup;
                        setting.UpdateExAxis(operation.GetConvertSettings()._robotConfigSettings.ExAxisList);
                        parentSetting.UpdateExAxis(operation.Parent.GetConvertSettings()._robotConfigSettings.ExAxisList);
                        List<ProgramGroupData> pgList = new List<ProgramGroupData>();
                        // A single operation is wrapped in a new ProgramGroupData, and its
                        // settings become the only child of a new PathConvertSettings. The
                        // optimizer then gets the same nested shape, a list of groups holding
                        // children, that it gets for a program group.
                        ProgramGroupData pgData = new ProgramGroupData();
                        pgData.OperationDataList.Add(operation.GetOperationData());
                        pgList.Add(pgData);
                        List<PathConvertSettings> settingsList = new List<PathConvertSettings>();
                        PathConvertSettings opConvertSettings = new PathConvertSettings();
                        opConvertSettings._childs.Add(operation.GetConvertSettings());
                        settingsList.Add(opConvertSettings);
                        optimizer = new TargetConfigOptimizer(pgList, settingsList, PathGroupType.Operation, 0);
                        ucTargetConfig = new UCTargetConfig(operation.GetConvertSettings(), setting, parentSetting, hideFirst, operation.GetToolPath(), optimizer, savehandle);
                    }
                    break;
                default:
                    ucTargetConfig = new UCTargetConfig();
                    break;
            }

            if (ucTargetConfig != null)
            {
                ucTargetConfig.StrID = tag;
                // The close handler is attached here and removed in
                // TargetConfigSettings_CloseEvent, so every panel holds one subscription while it
                // is open.
                ucTargetConfig.CloseEvent += new EventHandler(TargetConfigSettings_CloseEvent);
            }

            // An existing tool window with the same tag is removed before the new one is added, so
            // each tag has at most one docked panel.
            if (ToolWindowManager.SearchToolWindow(tag) != null)
            {
                ToolWindowManager.Remove(tag);
            }

            ToolWindowManager.Add(tag, tag, ucTargetConfig, DockStyle.Right, MainClass.THIS_ADDIN_ID);
        }
    }
}
