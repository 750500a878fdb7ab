/*
 * Records whether each button and gallery in one ribbon tab is enabled, disables them all, and
 * later writes the recorded states back. Backup and restore walk the same tab, groups and controls
 * in the same order, so one flat list of integers is read back purely by position. A restore only
 * lines up if the tab's controls have not changed between the two calls. An empty list makes
 * restore do nothing.
 */
using DRAVEVIO.Robotics.RobotStudio.Environment;
using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.CAMConvert {
  internal class RibbonStateSaver {
    /// <summary>
    /// Each entry is a bool stored as 0 or 1, or a popup mode stored as its integer. A plain button
    /// takes one entry; a gallery takes two plus one per gallery control, so a gallery with three
    /// controls adds five entries.
    /// </summary>
    List<int> _enabledRibbonStatus;
    public RibbonStateSaver() {
      _enabledRibbonStatus = new List<int>();
    }
    public void BackupRibbonState(string tabid) {
      foreach (RibbonTab tab in UIEnvironment.RibbonTabs) {
        if (tab.Id != tabid)
          continue;
        foreach (RibbonGroup group in tab.Groups) {
          foreach (CommandBarControl conbt in group.Controls) {
            try {
              if (conbt is CommandBarButton) {
                var menubt = conbt as CommandBarButton;
                _enabledRibbonStatus.Add(Convert.ToInt32(menubt.IsEnabled));
                menubt.DefaultEnabled = false;
              }
              if (conbt is CommandBarGalleryPopup) {
                var gallerybt = conbt as CommandBarGalleryPopup;
                _enabledRibbonStatus.Add(Convert.ToInt32(gallerybt.ClickButton.IsEnabled));
                // The popup mode is stored as its integer so restore can cast it back to
                // CommandBarPopupEnableMode.
                _enabledRibbonStatus.Add((int)gallerybt.Enabled);
                gallerybt.ClickButton.DefaultEnabled = false;
                gallerybt.Enabled = CommandBarPopupEnableMode.ClickButtonOnly;
                foreach (CommandBarButton cbb in gallerybt.GalleryControls) {
                  _enabledRibbonStatus.Add(Convert.ToInt32(cbb.IsEnabled));
                  cbb.DefaultEnabled = false;
                }
              }
            }
            catch { }
          }
        }
        // Only the first tab whose id matches is recorded; any later tab with the same id is
        // skipped.
        return;
      }
    }

    public void RestoreRibbonState(string tabid) {
      if (_enabledRibbonStatus == null || _enabledRibbonStatus.Count == 0)
        return;

      // Cursor into the saved list, advanced once per value in exactly the sequence the backup
      // wrote them.
      int pos = 0;
      foreach (RibbonTab tab in UIEnvironment.RibbonTabs) {
        if (tab.Id != tabid)
          continue;
        foreach (RibbonGroup group in tab.Groups) {
          foreach (CommandBarControl conbt in group.Controls) {
            try {
              if (conbt is CommandBarButton) {
                var menubt = conbt as CommandBarButton;
                menubt.DefaultEnabled = Convert.ToBoolean(_enabledRibbonStatus[pos++]);
              }
              if (conbt is CommandBarGalleryPopup) {
                var gallerybt = conbt as CommandBarGalleryPopup;
                gallerybt.ClickButton.DefaultEnabled = Convert.ToBoolean(_enabledRibbonStatus[pos++]);
                // Reads the second gallery entry, the saved popup mode, before the per-control
                // entries, matching the backup order.
                gallerybt.Enabled = (CommandBarPopupEnableMode)_enabledRibbonStatus[pos++];
                foreach (CommandBarButton cbb in gallerybt.GalleryControls) {
                  cbb.DefaultEnabled = Convert.ToBoolean(_enabledRibbonStatus[pos++]);
                }
              }
            } catch { }
          }
        }
      }
    }
  }
}
