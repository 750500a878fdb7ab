namespace DRAVEVIO.Robotics.CAMConvert {
  partial class UCImportCAD {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing) {
      if (disposing && (components != null)) {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this._buttonLoad = new System.Windows.Forms.Button();
      this._offsetEditor = new DRAVEVIO.Robotics.Process.UIControls.OffsetEditor();
      this.SuspendLayout();
      // 
      // _buttonLoad
      // 
      this._buttonLoad.Location = new System.Drawing.Point(30, 20);
      this._buttonLoad.Name = "_buttonLoad";
      this._buttonLoad.Size = new System.Drawing.Size(265, 29);
      this._buttonLoad.TabIndex = 2;
      this._buttonLoad.Text = "Load CAD Model";
      this._buttonLoad.UseVisualStyleBackColor = true;
      this._buttonLoad.Click += new System.EventHandler(this._buttonLoad_Click);
      // 
      // _offsetEditor
      // 
      this._offsetEditor.Location = new System.Drawing.Point(30, 76);
      this._offsetEditor.Name = "_offsetEditor";
      this._offsetEditor.Size = new System.Drawing.Size(279, 99);
      this._offsetEditor.TabIndex = 3;
      // 
      // UCImportCAD
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._offsetEditor);
      this.Controls.Add(this._buttonLoad);
      this.Name = "UCImportCAD";
      this.Size = new System.Drawing.Size(325, 192);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.Button _buttonLoad;
    private DRAVEVIO.Robotics.Process.UIControls.OffsetEditor _offsetEditor;
  }
}
