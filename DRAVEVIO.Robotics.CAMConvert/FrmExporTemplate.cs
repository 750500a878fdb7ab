/*
 * Dialog that lists the valid export template files from the configured folder and stores the
 * chosen file name on the generator. The constructor fills the list at once, so any warning
 * appears while the form is being built, before it is shown. The Details button loads the selected
 * export template together with the configured G-code template and shows both in a details dialog.
 */
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.Robotics;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers.PC;

namespace DRAVEVIO.Robotics.CAMConvert
{
     public class FrmExporTemplate : Form
     {
         private System.ComponentModel.IContainer components;
         private System.Windows.Forms.GroupBox groupBox1;
         private System.Windows.Forms.ComboBox m_CmbTemplate;
         private System.Windows.Forms.Button m_BtnDetail;
         private System.Windows.Forms.Label label1;
         private System.Windows.Forms.Button m_templateButton;

         /// <summary>
         /// Init runs inside the constructor, so its message box can appear before the caller shows
         /// the form.
         /// </summary>
         public FrmExporTemplate()
         {
             InitializeComponent();
             BuildControls();
             Init();
         }

         private void BuildControls()
         {
             this.groupBox1.Text = ResManager.GetString("EXPORT_TEMPLATE_GROUP_TEXT");
             this.m_BtnDetail.Text = ResManager.GetString("EXPORT_TEMPLATE_BUTTON_DETAIL");
             this.label1.Text = ResManager.GetString("EXPORT_TEMPLATE_TEXT");
             this.m_templateButton.Text = ResManager.GetString("BUTTON_OK");
             this.Text = ResManager.GetString("EXPORT_TEMPLATE_TITLE");
         }

         /// <summary>
         /// Creates the template folder if it is missing, so GetFiles does not fail on a new setup.
         /// Only *.xml files that pass CheckExportLibrary are listed.
         /// </summary>
         private void Init()
         {
             string templateFilePath = UICAMConverterSettings.Instance.ExportTemplatePath;

             if (!Directory.Exists(templateFilePath))
             {
                 Directory.CreateDirectory(templateFilePath);
             }

             this.m_CmbTemplate.Items.Clear();

             string[] templateFiles = Directory.GetFiles(templateFilePath, "*.xml");

             foreach (string templateFile in templateFiles)
             {
                 if (ExportRuleLibraryBuilder.CheckExportLibrary(templateFile))
                 {
                     // Keeps the file name alone, so "templates\\mill.xml" is listed as "mill.xml".
                     // The generator stores and compares this bare name.
                     string fileName = Path.GetFileName(templateFile);
                     this.m_CmbTemplate.Items.Add(fileName);
                 }
             }
             if (this.m_CmbTemplate.Items.Count == 0)
             {
                 // With no valid templates the combo is left empty and unselected, and OK will
                 // then store an empty string.
                 MessageBox.Show(string.Format(ResManager.GetString("TXT_WARNING_NO_EXPORT_TEMPLATE"), UICAMConverterSettings.Instance.ExportTemplatePath), @"No export template file");
                 return;
             }
             // Defaults to the first file, then moves the selection to the generator's stored name
             // if that name is still in the list.
             this.m_CmbTemplate.SelectedIndex = 0;
             if (this.m_CmbTemplate.Items.Count > 0)
             {
                 for (int i = 0; i < this.m_CmbTemplate.Items.Count; i++)
                 {
                     if (this.m_CmbTemplate.Items[i].ToString() == UIItems.Instance.Generator._TemplateFileName)
                     {

                         this.m_CmbTemplate.SelectedIndex = i;
                         break;
                     }
                 }
             }
         }

         private void m_templateButton_Click(object sender, System.EventArgs e)
         {
             // Takes the selected file name. The template is not loaded or checked again here.
             UIItems.Instance.Generator._TemplateFileName = this.m_CmbTemplate.Text;
             this.Close();
         }

         private void m_BtnDetail_Click(object sender, System.EventArgs e)
         {
             // Details needs a G-code template name. Without one it shows the warning and opens
             // nothing.
             if (string.IsNullOrWhiteSpace(UICAMConverterSettings.Instance.GCodeTemplateFileName))
             {
                 MessageBox.Show(string.Format(ResManager.GetString("TXT_WARNING_NO_EXPORT_TEMPLATE"), UICAMConverterSettings.Instance.ExportTemplatePath), @"No export template file");
                 return;
             }
             ExportRuleLibrary exportLibrary = ExportRuleLibraryBuilder.BuildInitLibrary(UICAMConverterSettings.Instance.ExportTemplatePath, this.m_CmbTemplate.Text);
             GcodeRuleLibrary gcodeLibrary = GcodeRuleLibraryBuilder.BuildInitLibrary(UICAMConverterSettings.Instance.ImportTemplatePath, UICAMConverterSettings.Instance.GCodeTemplateFileName);

             // The details dialog opens only when both libraries were built. If either one comes
             // back null, the click does nothing.
             if (exportLibrary != null && gcodeLibrary != null)
             {

                 using (FrmTemplateDetails templateDetailsDialog = new FrmTemplateDetails(exportLibrary, gcodeLibrary))
                 {
                     templateDetailsDialog.ShowDialog();
                 }
             }
         }

         protected override void Dispose(bool disposing)
         {
             if (disposing && (components != null))
             {
                 components.Dispose();
             }
             base.Dispose(disposing);
         }

         #region Windows Form Designer generated code

         private void InitializeComponent()
         {
             this.groupBox1 = new System.Windows.Forms.GroupBox();
             this.m_CmbTemplate = new System.Windows.Forms.ComboBox();
             this.m_BtnDetail = new System.Windows.Forms.Button();
             this.label1 = new System.Windows.Forms.Label();
             this.m_templateButton = new System.Windows.Forms.Button();
             this.groupBox1.SuspendLayout();
             this.SuspendLayout();
             // 
             // groupBox1
             // 
             this.groupBox1.Controls.Add(this.m_CmbTemplate);
             this.groupBox1.Controls.Add(this.m_BtnDetail);
             this.groupBox1.Controls.Add(this.label1);
             this.groupBox1.Location = new System.Drawing.Point(12, 12);
             this.groupBox1.Name = "groupBox1";
             this.groupBox1.Size = new System.Drawing.Size(617, 169);
             this.groupBox1.TabIndex = 0;
             this.groupBox1.TabStop = false;
             this.groupBox1.Text = "Export template library";
             // 
             // m_CmbTemplate
             // 
             this.m_CmbTemplate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
             this.m_CmbTemplate.FormattingEnabled = true;
             this.m_CmbTemplate.Location = new System.Drawing.Point(181, 71);
             this.m_CmbTemplate.Name = "m_CmbTemplate";
             this.m_CmbTemplate.Size = new System.Drawing.Size(240, 24);
             this.m_CmbTemplate.TabIndex = 3;
             // 
             // m_BtnDetail
             // 
             this.m_BtnDetail.Location = new System.Drawing.Point(461, 72);
             this.m_BtnDetail.Name = "m_BtnDetail";
             this.m_BtnDetail.Size = new System.Drawing.Size(75, 23);
             this.m_BtnDetail.TabIndex = 2;
             this.m_BtnDetail.Text = "Details";
             this.m_BtnDetail.UseVisualStyleBackColor = true;
             this.m_BtnDetail.Click += new System.EventHandler(this.m_BtnDetail_Click);
             // 
             // label1
             // 
             this.label1.AutoSize = true;
             this.label1.Location = new System.Drawing.Point(37, 74);
             this.label1.Name = "label1";
             this.label1.Size = new System.Drawing.Size(109, 17);
             this.label1.TabIndex = 1;
             this.label1.Text = "Active Template";
             // 
             // m_templateButton
             // 
             this.m_templateButton.Location = new System.Drawing.Point(536, 187);
             this.m_templateButton.Name = "m_templateButton";
             this.m_templateButton.Size = new System.Drawing.Size(75, 30);
             this.m_templateButton.TabIndex = 1;
             this.m_templateButton.Text = "OK";
             this.m_templateButton.UseVisualStyleBackColor = true;
             this.m_templateButton.Click += new System.EventHandler(this.m_templateButton_Click);
             // 
             // FrmExporTemplate
             // 
             this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
             this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
             this.AutoScroll = true;
             this.ClientSize = new System.Drawing.Size(650, 229);
             this.Controls.Add(this.m_templateButton);
             this.Controls.Add(this.groupBox1);
             this.Name = "FrmExporTemplate";
             this.Text = "Export template";
             this.groupBox1.ResumeLayout(false);
             this.groupBox1.PerformLayout();
             this.ResumeLayout(false);
         }

         #endregion
    }
}
