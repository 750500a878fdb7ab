/*
 * Holds the process-wide UI objects for conversion, the RapidGenerator, the Optimize settings and
 * the target configuration, each created lazily on first read through the replaceable Instance.
 * Static helpers work on that shared state: one enables or disables a ribbon control by id, one
 * exports the simulation program group as a virtual-controller RAPID program, and one checks
 * program groups before conversion and lets the user convert all, convert only the valid ones, or
 * stop.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;

using DRAVEVIO.Robotics.RobotStudio.Stations;

using DRAVEVIO.Robotics.RobotStudio.Environment;
using System.Xml.Serialization;
using Tooling = DRAVEVIO.Robotics.Process.Motion.Tooling;
using GUISupport;
using DRAVEVIO.Robotics.RobotStudio.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.Math;
using System.Diagnostics;

namespace DRAVEVIO.Robotics.CAMConvert
{
    [Serializable]
    public class UIItems
    {
        /// <summary>
        /// Created once at type load; the setter allows the whole set of UI objects to be swapped.
        /// </summary>
        private static UIItems instance = new UIItems();
        private RapidGenerator m_generator;
        private Optimize m_optimize;
        private TargetConfigSetting m_Config;

        public RapidGenerator Generator
        {
            get
            {
                try 
	            {	        
                    // The generator is assigned before initGenerator and ResetRobot run, so those
                    // two calls happen only on the first read; any exception from them is caught
                    // and ignored, and the generator is still returned.
                    if (m_generator == null)
                    {
                        m_generator = new RapidGenerator();
                        ExportEntity.initGenerator();
                        ExportEntity.ResetRobot(CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings());
                    }
	            }
	            catch 
	            {
	            }
                return m_generator;
            }
            set { m_generator = value; }
        }
        public Optimize optimize
        {
            get
            {
                if (m_optimize == null)
                {
                    m_optimize = new Optimize();
                }
                return m_optimize;
            }
            set { m_optimize = value; }
        }
        public TargetConfigSetting Config
        {
            get
            {
                if (m_Config == null)
                {
                    m_Config = new TargetConfigSetting();
                }
                return m_Config;
            }
            set { m_Config = value; }
        }

        public static UIItems Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        /// <summary>
        /// Searches only the tab with id tabid; within it, the first plain button, gallery click
        /// button or gallery item with id ID gets DefaultEnabled set, then the method returns.
        /// </summary>
        public static void SetEnableByID(string tabid, string ID, bool enable)
        {
            foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
            {
                if (tab.Id == tabid)
                {
                    foreach (RibbonGroup group in tab.Groups)
                    {
                        foreach (CommandBarControl button in group.Controls)
                        {
                            if (button is CommandBarButton)
                            {
                                CommandBarButton btn = button as CommandBarButton;
                                if (btn.Id == ID)
                                {
                                    btn.DefaultEnabled = enable;
                                    return;
                                }
                            }
                            if (button is CommandBarGalleryPopup)
                            {
                                CommandBarGalleryPopup pop = button as CommandBarGalleryPopup;
                                if (pop.ClickButton.Id == ID)
                                {
                                    pop.ClickButton.DefaultEnabled = enable;
                                    // The popup stays usable as long as one of its controls is
                                    // enabled, so disabling one entry does not disable the whole
                                    // gallery.
                                    pop.Enabled = CommandBarPopupEnableMode.OneControlMustBeEnabled;
                                    return;
                                }
                                else
                                {
                                    foreach (CommandBarButton item in pop.GalleryControls)
                                    {
                                        if (item.Id == ID)
                                        {
                                            item.DefaultEnabled = enable;
                                            pop.Enabled = CommandBarPopupEnableMode.OneControlMustBeEnabled;
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // After the matching tab is searched the method stops, even when no control
                    // matched.
                    return;
                }
            }
        }
        /// <summary>
        /// Exports the simulation program group as a virtual-controller RAPID module; duplicate
        /// names abort with a message, while a missing group or missing program data ends silently.
        /// </summary>
        public static void ExportVCRapid()
        {
            string warning = ExportEntity.CheckDuplicateName(true);
            if (warning != string.Empty)
            {
                MessageBox.Show(warning);
                return;
            }
            ProgramGroup group = CAMConvertMainDatas.Instance.RobotGroupRoot.SimulationProgram;
            if (group == null)
            {
                return;
            }
            ProgramGroupData pro = group.programdata;
            if (pro == null)
            {
                return;
            }
            // The robot is reset with this group's convert settings so the generated program
            // targets the group's own robot setup.
            ExportEntity.ResetRobot(group.GetConvertSettings());
            Instance.Generator.GenerateVCRapid(pro, UICAMConverterSettings.Instance.Options.CustomSpeedList, SimulationGlobal.VCFileFolder, SimulationGlobal.VCModulename, SimulationGlobal.VCEntryPoint);
        }
        /// <summary>
        /// Returns true only when every group passes CheckSettings with no messages and CheckTool;
        /// otherwise the user decides in a warning dialog and the method returns false.
        /// </summary>
        public static bool checksettings(List<ProgramGroup> list)
        {
            List<ProgramGroup> erroperations = new List<ProgramGroup>();
            foreach (ProgramGroup group in list)
            {
                if (group.CheckSettings().Count != 0||!group.CheckTool())
                {
                    erroperations.Add(group);
                }
            }
            if (erroperations.Count == 0)
            {
                return true;
            }
            using (FrmConvertWarning frmWarning = new FrmConvertWarning(erroperations))
            {
                DialogResult re = frmWarning.ShowDialog();
                // Yes converts everything: every group's simulation is cleared and the
                // optimize-and-convert step runs on the full list.
                if (re == DialogResult.Yes)
                {
                    foreach (ProgramGroup item in list)
                    {
                        item.SimulationClear();
                    }
                    ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, list);
                }
                else if (re == DialogResult.No)
                {
                    // No drops the failing groups from the caller's own list before converting the
                    // rest; e.g. three groups with one failing leaves two in the list.
                    foreach (ProgramGroup item in erroperations)
                    {
                        list.Remove(item);
                    }
                    foreach (ProgramGroup item in list)
                    {
                        item.SimulationClear();
                    }
                    ConvertOptimize.ShowConvertOptimize(UIItems.Instance.optimize, list);
                }
                // False is returned whichever button was pressed, because any conversion has
                // already been started here; any other dialog result converts nothing.
                return false;
            }
        }
    }
}
