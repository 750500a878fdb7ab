/*
 * Imports a CAD file as a Part into the active station under a name not yet used there, and keeps
 * an offset editor in step with that part's global transform. Typing in the editor moves the
 * tracked part when it sits directly in the station. Dragging a part in the graphics is reported
 * by the drag monitor and copies the part's matrix back into the editor. The part field is shared
 * by the load, drag and editor handlers. The drag monitor is created when the window is first
 * shown and stopped when it is hidden.
 */
using DRAVEVIO.Robotics.Process.UIControls;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.CAMConvert {
  public partial class UCImportCAD: UserControl,IToolWindowCtrl {

    /// <summary>
    /// Null until the window is first shown.
    /// </summary>
    DraggingMonitor _dragMonitor;
    /// <summary>
    /// The part the editor drives. It is set by a load or a drag, and while it is null editor
    /// changes are ignored.
    /// </summary>
    Part part;
    public UCImportCAD() {
      InitializeComponent();

      _buttonLoad.Text = ResManager.GetString("BTN_IMPORT_CADDODEL");
      _offsetEditor.ValueChanged += new OffsetEditor.OnValueChanged(_offsetEditor_ValueChanged);
      this.SizeChanged += new EventHandler(UCImportCAD_SizeChanged);
    }

    private void _buttonLoad_Click(object sender, EventArgs e) {
      // Runs the host's geometry import command by its id. The host selects the part it added:
      // that part becomes the one the editor drives and the drag monitor watches.
      CommandBarButton file_import_bt = CommandBarButton.FromID("FileImportGeometry");
      file_import_bt.Execute();
      foreach (object obj in Selection.SelectedObjects) {
        if (obj is Part) {
          part = obj as Part;
          _offsetEditor.Offset = part.Transform.GlobalMatrix;
          _dragMonitor.Stop();
          _dragMonitor.MonitoredObject = part.Name;
          _dragMonitor.Start();
        }
      }
      _offsetEditor.EnableNumericUpDowns(true);
      _offsetEditor.EnableNotify = true;
    }

    private void dlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e) {
      _offsetEditor.EnableNotify = false;
      OpenFileDialog dlg = sender as OpenFileDialog;

      try {
        part = Part.Load(dlg.FileName);
        if (part != null) {
          // For example "bracket.step" becomes "bracket", or "bracket_2" if that name is already
          // taken.
          part.Name = GetUniquePartName(System.IO.Path.GetFileNameWithoutExtension(dlg.FileName));

          //set postion
          part.Transform.GlobalMatrix = new DRAVEVIO.Robotics.Math.Matrix4(new DRAVEVIO.Robotics.Math.Vector3(1.5, 0, 0), new DRAVEVIO.Robotics.Math.Quaternion(0, 0, 0));

          // Adds a frame with the identity matrix to the new part before it joins the station.
          Frame frame = new Frame();
          frame.Transform.GlobalMatrix = DRAVEVIO.Robotics.Math.Matrix4.Identity;
          part.Frames.Add(frame);
          Station station = Station.ActiveStation;
          station.GraphicComponents.Add(part);

          // The monitor is stopped, pointed at the new part's name, then restarted, so drags of
          // the new part are reported.
          _dragMonitor.Stop();
          _dragMonitor.MonitoredObject = part.Name;
          _dragMonitor.Start();
          _offsetEditor.EnableNumericUpDowns(true);
        }
      }
      catch (System.Exception ex) {
        // Load or add failures are only logged; notification is still turned back on below.
        Logger.AddMessage(ex.Message);
      }
      _offsetEditor.EnableNotify = true;
    }

    
    /// <summary>
    /// With several parts selected, the last one wins the editor, and the numeric fields are
    /// enabled only if that part sits directly in the station.
    /// </summary>
    private void graphicContorl_MouseClick(object sender, MouseEventArgs e) {
      Station station = Station.ActiveStation;

      var list = Selection.SelectedObjects;
      foreach (object obj in list) {
        if (obj is Part) {
          part = obj as Part;
          _offsetEditor.Offset = part.Transform.GlobalMatrix;

          bool bdragable = IsDraggable(part);
          _offsetEditor.EnableNumericUpDowns(bdragable);
      }
      }
      base.OnMouseEnter(e);
    }
    private void UCImportCAD_SizeChanged(object sender, EventArgs e) {
      // Lays out both controls with 12 px side margins; at a width of 325 they are 301 wide, and
      // the editor starts 10 px below the button's bottom, at y 61.
      int marginh = 12;
      int widthctrl = this.Width - 2 * marginh;
      this._buttonLoad.Bounds = new Rectangle(marginh, 25, widthctrl, 26);
      this._offsetEditor.Bounds = new Rectangle(marginh, this._buttonLoad.Bottom+10, widthctrl, 96);
      this.OnResize(e);
    }

    /// <summary>
    /// Editor changes reach the part only when it is draggable; otherwise the part keeps its
    /// transform.
    /// </summary>
    void _offsetEditor_ValueChanged() {
      if (part == null)
        return;

      Station activestation = Station.ActiveStation;
      bool bdragable = IsDraggable(part);

      if (bdragable) {
        part.Transform.GlobalMatrix = _offsetEditor.Offset;
      }
    }
    /// <summary>
    /// Dragging any Part makes it the tracked part, so later edits move that part.
    /// </summary>
    void _dragMonitor_Dragged(ProjectObject obj) {
      if (obj is Part) {
        part = obj as Part;
        _offsetEditor.Offset = part.Transform.GlobalMatrix;
      }
    }

    void IToolWindowCtrl.AfterHideToolWindow(ToolWindow tw) {
      if (_dragMonitor != null) {
        _dragMonitor.Stop();
      }
      ImportCADHelper.SearchDocumentGraphicContorl();

      ToolWindowManager.Remove(tw);
      
    }

    void IToolWindowCtrl.BeforeShowToolWindow(ToolWindow tw) {
      if (_dragMonitor == null) {
        // Created only once, so repeated shows do not subscribe the Dragged handler again.
        _dragMonitor = new DraggingPartMonitor();
        _dragMonitor.PickerMode = DRAVEVIO.Robotics.RobotStudio.Stations.Forms.SelectionModes.All;
        _dragMonitor.Dragged += new DraggingMonitor.OnDragged(_dragMonitor_Dragged);
        _dragMonitor.Start();

      }
      ImportCADHelper.SearchDocumentGraphicContorl();

    }
    /// <summary>
    /// The counter starts at 1 and is stepped before first use, so suffixes begin at 2: "bracket",
    /// "bracket_2", "bracket_3". The loop ends only when a free name is found.
    /// </summary>
    string GetUniquePartName(string basename, string separator="_", int stepRate=1) {
      int attach_digit = 1;
      string newName = basename;
      while (true) {
        bool exist = IsGcExist(newName);
        if (!exist) {
          break;
        }
        attach_digit += stepRate;
        newName = basename +separator + attach_digit.ToString();
      }
      return newName;
    }
    /// <summary>
    /// Checks only the station's top-level graphic components; a null or empty name counts as free.
    /// </summary>
    bool IsGcExist(string name) {
      if(string.IsNullOrEmpty(name)){
        return false;
      }

      Station station = Station.ActiveStation;
      foreach (GraphicComponent gc in station.GraphicComponents) {
        if (gc.Name == name)
          return true;
      }
      return false;
    }

    /// <summary>
    /// True only when the part's direct parent is the station; any other parent, or none, gives
    /// false.
    /// </summary>
    bool IsDraggable(DRAVEVIO.Robotics.RobotStudio.Stations.Part part) {
      Station parent_station = part.Parent as Station;
      if (parent_station != null)
        return true;
      else
        return false;
    }
  }
}
