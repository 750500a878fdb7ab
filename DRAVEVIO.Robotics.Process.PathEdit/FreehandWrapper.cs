/*
 * Places the freehand move group on the add-in's ribbon tab while loaded, and calls OnApply after
 * every freehand move in the graphics view. Load and Unload are guarded by a flag, so repeated
 * calls do nothing. Load shows the group and subscribes to the static AfterFreehand event. Unload
 * unsubscribes, switches freehand mode off and removes the group again. The view is found by
 * scanning the windows for the first document window that holds a GraphicControl.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;

namespace DRAVEVIO.Robotics.Process.PathEdit
{
	public class FreehandWrapper
	{
		private bool _loaded;
        public OnApplyHander OnApply { get; set; }

		public FreehandWrapper()
		{
            _loaded = false;
		}

        public bool IsActive
        {
            get
            {
                GraphicControl graphicControl = SearchDocumentGraphicContorl();
                // False when no document window holds a graphics control. Only the Z and XYZ
                // freehand modes count as active.
                return graphicControl != null && (graphicControl.Picker.FreehandMode == FreehandMode.Z || graphicControl.Picker.FreehandMode == FreehandMode.XYZ);
            }
        }

        public RibbonGroup FreehandRibbonGroup
        {
            get { return UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_HOME].Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND]; }
        }

        public Int32 RefCoordSysIndex
        {
            get 
            {
                // Assumes the first control of the Home tab's Freehand group is a combo box; the
                // cast throws if it is not.
                CommandBarComboBox comboBox = (CommandBarComboBox)FreehandRibbonGroup.Controls[0];
                return comboBox.SelectedIndex;
            }
        }

        public void Load()
        {
            if(!_loaded)
            {
                _loaded = true;
                ShowFreehand();
                GraphicPicker.AfterFreehand += GraphicPicker_AfterFreehand;
            }
        }

        public void Unload()
        {
            if(_loaded)
            {
                GraphicPicker.AfterFreehand -= GraphicPicker_AfterFreehand;

                // Must disable the Graphicpicker to avoid that a mouse click when hovering 
                // the Freehand button will enter the freehandmode.
                // Button.IsChecked = false does not work.
                DisablePicker();
                HideFreehand();
                _loaded = false;
            }
        }

        public void DisablePicker()
        {
            GraphicControl graphicControl = SearchDocumentGraphicContorl();
            if (graphicControl != null)
            {
                graphicControl.Picker.FreehandMode = FreehandMode.None;
            }
        }

        void GraphicPicker_AfterFreehand(object sender, AfterFreehandEventArgs e)
        {
            if (OnApply != null)
            {
                // Called with no arguments, so handlers get no details of the move.
                OnApply();
            }
        }

        private GraphicControl SearchDocumentGraphicContorl()
        {
            foreach (Window window in UIEnvironment.Windows)
            {
                if (window is DocumentWindow && window.Control is GraphicControl)
                {
                    return (GraphicControl)window.Control;
                }
            }
            return null;
        }

        private void ShowFreehand()
        {
            RibbonTab addinTab = UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_CAM_CONVERTER];

            // Adds the group only if the add-in tab has none yet, so calling this twice does not
            // add a second one.
            if (addinTab.Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND] == null)
            {
                RibbonGroup freehandGroup = UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_HOME].Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND];

                // Select "Use current workobject" on the groups refcoordsys control.
                CommandBarComboBox groupComboBox = (CommandBarComboBox)freehandGroup.Controls[0];
                groupComboBox.SelectedIndex = 1;

                addinTab.Groups.Add(freehandGroup);
            }
        }

        private void HideFreehand()
        {
            RibbonTab addinTab = UIEnvironment.RibbonTabs[PathEdit.RIBBON_TAB_ID_CAM_CONVERTER];
            RibbonGroup freehandGroup = addinTab.Groups[PathEdit.RIBBON_GROUP_ID_FREEHAND];
            // Nothing is done when the group is not on the add-in tab.
            if (freehandGroup != null)
            {
                addinTab.Groups.Remove(freehandGroup);
            }
        }
	}
	
}
