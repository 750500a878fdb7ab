/*
 * Lets the user edit the export settings held in UIItems.Instance.Generator._ExportSettings
 * through a modal form. The constructor first builds the designer layout. It then swaps captions
 * for localized strings and only after that copies the stored settings into the controls. The load
 * must come after BuildControls, because BuildControls clears and refills the limit-type items,
 * and clearing them later would lose the loaded selection. Change handlers keep dependent controls
 * in step. The OK handler runs its checks in a fixed order, stops at the first failure and writes
 * back to the shared settings only when every check passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.CAMConvert;
using DRAVEVIO.Robotics.CAMConvert.Resources;
using DRAVEVIO.Robotics.Process.UIControls;

namespace DRAVEVIO.Robotics.CAMConvert
{
    public class FrmExportSettings : System.Windows.Forms.Form
    {
        private IContainer components = null;
        private ComboBox m_cmbMaxType;
        private TextBox m_txtMax;
        private Label m_labMaxUnit;
        private Button m_settingButton;
        private ComboBox m_cmbZone;
        private Label label6;
        private CheckBox m_cboxSplit;
        private CheckBox m_cboxShowtool;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private GroupBox _splitGroup;
        private CollapsibleGroupBox _groupAdvancedSettings;
        private GroupBox _groupGeneralSettings;
        private GroupBox _folderGroup;
        private TextBox m_txtRoutineName;
        private TextBox m_txtModuleName;
        private Label _mainRoutineNameLabel;
        private Label _mainModuleNameLabel;
        private TextBox m_txtFolder;
        private Label _exportFolderLabel;
        private Button btn_cancel;
        private Button m_btnEditZone;

        /// <summary>
        /// Base export folder read from the stored settings. The module name is appended to it to
        /// form the folder that is shown and created on OK.
        /// </summary>
        private string _HomePath = string.Empty;
        /// <summary>
        /// 初始化FrmExportSettings 窗口的新实例
        /// </summary>
        public FrmExportSettings()
        {
            this.InitializeComponent();
            BuildControls();
            SetControls();
        }

        /// <summary>
        /// Replaces the designer captions with text from ResManager and ppText. It also subscribes
        /// the collapse handler so the buttons follow the advanced group.
        /// </summary>
        private void BuildControls()
        {

            _groupGeneralSettings.Text = ResManager.GetString("EXPORT_SETTING_GROUP");
            _folderGroup.Text = ppText.ExportFolderGroupTitle;
            _mainModuleNameLabel.Text = ppText.ExportMainModuleNameLabel;
            _mainRoutineNameLabel.Text = ppText.ExportMainRoutineNameLabel;
            _exportFolderLabel.Text = ppText.ExportFolder;

            groupBox1.Text = ppText.ExportWobjTooldata;
            m_btnEditZone.Text = ppText.ExportEdit;
            _groupAdvancedSettings.Text = ppText.ExportAdvancedSettings;
            _splitGroup.Text = ppText.ExportSplittingMethod;
            
            m_cboxShowtool.Text = ResManager.GetString("EXPORT_SHOW_TOOL");
            m_cboxSplit.Text = ResManager.GetString("EXPORT_SPLIT_OPERATION");
            // The limit-type items are rebuilt in a fixed order, line count first and size second,
            // because SelectedIndex 0 and 1 are what get stored as MaxType and what select the
            // validator on OK.
            m_cmbMaxType.Items.Clear();
            this.m_cmbMaxType.Items.AddRange(new object[]{
                ResManager.GetString("EXPORT_SPLIT_MAX_LINE"),
                ResManager.GetString("EXPORT_SPLIT_MAX_SIZE")});
            m_settingButton.Text = ResManager.GetString("BUTTON_OK");
            btn_cancel.Text = ppText.BUTTON_CANCEL;
            this.Text = ResManager.GetString("EXPORT_SETTING_DIALOG");
            _groupAdvancedSettings.CollapseChanged += new CollapsibleGroupBox.OnCollapseChanged(collapsibleGroupBox1_CollapseChanged);
            
        }

        /// <summary>
        /// Moves OK and Cancel to 20 pixels below the advanced group and changes the form height by
        /// however far the OK button's bottom moved. With the designer layout, the collapsed group
        /// ends at 273 + 22 = 295, so the buttons move from top 301 to 315. The OK bottom goes from
        /// 322 to 336, and the first call makes the form 14 pixels taller. After that the buttons
        /// always sit at group bottom + 20, so later calls add or remove only the group's change in
        /// height.
        /// </summary>
        void collapsibleGroupBox1_CollapseChanged(CollapsibleGroupBox sender, bool bCollapsed)
        {
            int previousOkBottom = m_settingButton.Bottom;
            m_settingButton.Top = _groupAdvancedSettings.Bottom + 20;
            btn_cancel.Top = _groupAdvancedSettings.Bottom + 20;
            this.Height += m_settingButton.Bottom - previousOkBottom;
        }

        private void SetControls()
        {
            _HomePath = UIItems.Instance.Generator._ExportSettings.exportBaseAtts._fileFord;
            // _HomePath must already be set here, because assigning m_txtModuleName.Text fires
            // m_txtModuleName_TextChanged, which builds the folder path from _HomePath.
            m_txtModuleName.Text = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ModuleName;
            m_txtRoutineName.Text = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.RoutineName;

            m_txtFolder.Text = Path.Combine(_HomePath, m_txtModuleName.Text);

            string fileName = UICAMConverterSettings.Instance.FileNameWithoutExt;
            m_cboxSplit.Checked = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.Split;
            m_cboxShowtool.Checked = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.ShowToolAndWork;

            // The zone combo keeps its designer entries and gets every ZoneList key appended after
            // them.
            foreach (KeyValuePair<string, Zoneinfo> item in CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList)
            {
                m_cmbZone.Items.Add(item.Key);
            }
            ExportUserDefinedAtts export = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts;
            // A non-null ZONE object selects "customized_zone"; otherwise the stored zone name is
            // selected.
            if (export.ZONE != null)
            {
                m_cmbZone.SelectedItem = ExportConfig.CUSTOMIZED_ZONE_NAME;
            }
            else
            {
                m_cmbZone.SelectedItem = export.Zone;
            }
            // When this changes the index it also fires m_cmbMaxType_SelectedIndexChanged, which
            // applies the same label rule as the branch below. A stored MaxType outside -1 to 1
            // makes ComboBox throw ArgumentOutOfRangeException here.
            m_cmbMaxType.SelectedIndex = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.MaxType;

            if (UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.MaxType == 0)
            {

                m_labMaxUnit.Visible = false;

            }
            else
            {
                m_labMaxUnit.Visible = true;
            }

            m_txtMax.Text = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.Max.ToString();

            if (m_cboxSplit.Checked)
            {
                m_cmbMaxType.Enabled = true;
                m_txtMax.Enabled = true;
            }
            else
            {
                m_cmbMaxType.Enabled = false;
                m_txtMax.Enabled = false;
            }
            // On a DropDownList combo, setting Text selects the item with matching text, so the
            // stored Zone name overrides the selection made above whenever it matches an entry.
            m_cmbZone.Text = UIItems.Instance.Generator._ExportSettings.exportUserDefinedAtts.Zone;
        }

        /// <summary>
        /// Index 0 is the line-count limit, which has no unit; index 1 is the size limit, shown
        /// with the "KB" label.
        /// </summary>
        private void m_cmbMaxType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cmbMaxType.SelectedIndex == 0)
            {

                m_labMaxUnit.Visible = false;

            }

            else
            {

                m_labMaxUnit.Visible = true;

            }
        }

        /// <summary>
        /// Collects every name the export will declare, each tagged with its kind, and lets
        /// SyntaxChecker.CheckDuplicateName report any clash. The caller treats an empty string as
        /// no clash. The list covers "Group_", "Path_", the work object, each mapped tool data
        /// name, the typed module and routine names, speed data vCN1 to vCN10, and each zone's
        /// Name.
        /// </summary>
        string CheckDuplicateName()
        {
            List<NameType> nameTypeList = new List<NameType>();
            List<ToolMapping> toolMappings = CAMConvertMainDatas.Instance.ToolSetup.ToolMappingList;
            PathConvertSettings pathConvertSettings = CAMConvertMainDatas.Instance.RobotGroupRoot.GetConvertSettings();
            ExportEntity.AddToNameTypeList(nameTypeList, "Group_", "Group");
            ExportEntity.AddToNameTypeList(nameTypeList, "Path_", "Path");
            ExportEntity.AddToNameTypeList(nameTypeList, pathConvertSettings._robotConfigSettings.WorkObject.Name, "Work Object");
            // NameType must be a value type for its fields to be set on an unassigned local. Each
            // Add therefore stores a copy, and reusing toolData across iterations leaves earlier
            // entries unchanged. A tool data that several CNC tools map to counts once.
            NameType toolData;
            foreach (ToolMapping tool in toolMappings)
            {
                toolData.Name = tool.ToolDataName;
                toolData.Type = "Tool Data";
                if (!nameTypeList.Contains(toolData))
                {
                    nameTypeList.Add(toolData);
                }
            }
            NameType module = new NameType();
            module.Name = m_txtModuleName.Text;
            module.Type = "Main Module Name";
            nameTypeList.Add(module);
            NameType routine = new NameType();
            routine.Name = m_txtRoutineName.Text;
            routine.Type = "Main Routine Name";
            nameTypeList.Add(routine);
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN1", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN2", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN3", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN4", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN5", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN6", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN7", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN8", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN9", "Speed Data");
            ExportEntity.AddToNameTypeList(nameTypeList, "vCN10", "Speed Data");
            foreach (KeyValuePair<string, Zoneinfo> zone in CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList)
            {
                ExportEntity.AddToNameTypeList(nameTypeList, zone.Value.Name, "Zone Data");
            }
            return SyntaxChecker.CheckDuplicateName(nameTypeList);
        }

        /// <summary>
        /// Checks run in this order: the limit value for the chosen limit type, module name syntax,
        /// routine name syntax, clashes with other export names, then ExportEntity.CheckName on
        /// module and routine together. Any failure shows a message and returns, leaving the form
        /// open and nothing saved.
        /// </summary>
        private void m_settingButton_Click(object sender, EventArgs e)
        {
            string error;
            // The limit text is checked even when splitting is off, because it is parsed and
            // stored either way.
            if (m_cmbMaxType.SelectedIndex == 0)
            {

                if (!ExportEntity.m_boxMaxLine_Check(m_txtMax.Text))
                {
                    error = ResManager.GetString("TXT_WARNING_MAX_LINE_ERROR");
                    MessageBox.Show(error);
                    return;
                }

            }
            else
            {

                if (!ExportEntity.m_boxMaxSize_Check(m_txtMax.Text))
                {
                    error = ResManager.GetString("TXT_WARNING_MAX_SIZE_ERROR");
                    MessageBox.Show(error);
                    return;
                }

            }


            // An empty result means the name passed. Otherwise the message reads as the warning
            // text, then "( name ), " and the checker's reason, ending with a period.
            string result = SyntaxChecker.Check(InputType.MouldName, m_txtModuleName.Text);
            if (result != string.Empty)
            {
                error = ResManager.GetString("TXT_WARNING_MODULE_ERROR") + "( " + m_txtModuleName.Text + " ), " + result + ".";
                MessageBox.Show(error);
                return;
            }
            result = SyntaxChecker.Check(InputType.MouldName, m_txtRoutineName.Text);
            if (result != string.Empty)
            {
                error = ResManager.GetString("TXT_WARNING_ROUTINE_ERROR") + "( " + m_txtRoutineName.Text + " ), " + result + ".";
                MessageBox.Show(error);
                return;
            }
            result = CheckDuplicateName();
            if (result != string.Empty)
            {
                error = result;
                MessageBox.Show(error);
                return;
            }
            List<string> names = new List<string>();
            names.Add(m_txtModuleName.Text);
            names.Add(m_txtRoutineName.Text);
            bool bCheck = ExportEntity.CheckName(names);
            if (!bCheck)
            {
                error = ResManager.GetString("TXT_WARNING_NAME_SAME_ERROR");
                MessageBox.Show(error);
                return;
            }
            // Every check has passed at this point. The export node is marked Right and the form
            // values are written into the shared settings object.
            CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.Status = NodeStatus.Right;
            RapidGenerator Generator = UIItems.Instance.Generator;
            // int.Parse depends on the limit check above having accepted this same text.
            Generator._ExportSettings.exportUserDefinedAtts.Max = int.Parse(m_txtMax.Text);
            Generator._ExportSettings.exportUserDefinedAtts.MaxType = m_cmbMaxType.SelectedIndex;
            // A name that is a ZoneList key stores that Zoneinfo and its Name. Any other name,
            // such as a designer entry with no matching key, stores only the text and sets ZONE to
            // null, which SetControls later reads as a plain zone.
            if (CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList.ContainsKey(m_cmbZone.Text))
            {
                Generator._ExportSettings.exportUserDefinedAtts.ZONE = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList[m_cmbZone.Text];
                Generator._ExportSettings.exportUserDefinedAtts.Zone = Generator._ExportSettings.exportUserDefinedAtts.ZONE.Name;
            }
            else
            {
                Generator._ExportSettings.exportUserDefinedAtts.ZONE = null;
                Generator._ExportSettings.exportUserDefinedAtts.Zone = m_cmbZone.Text;
            }
            Generator._ExportSettings.exportUserDefinedAtts.Split = m_cboxSplit.Checked;
            Generator._ExportSettings.exportUserDefinedAtts.ShowToolAndWork = m_cboxShowtool.Checked;
            Generator._ExportSettings.exportUserDefinedAtts.ModuleName = m_txtModuleName.Text;
            Generator._ExportSettings.exportUserDefinedAtts.RoutineName = m_txtRoutineName.Text;
            // The folder is home path plus module name. It is created here if missing, before the
            // settings are handed on.
            if (!Directory.Exists(m_txtFolder.Text))
            {
                Directory.CreateDirectory(m_txtFolder.Text);
            }
            // Called with null only after every setting has been written, and just before the form
            // closes.
            CAMConvertMainDatas.Instance.RobotGroupRoot.UpdateVCSimData(null);
            this.Close();
        }

        /// <summary>
        /// The limit type and value are editable only while splitting is on; SetControls applies
        /// the same rule at load.
        /// </summary>
        private void m_cboxSplit_CheckedChanged(object sender, EventArgs e)
        {
            if (m_cboxSplit.Checked)
            {
                m_cmbMaxType.Enabled = true;
                m_txtMax.Enabled = true;
            }
            else
            {
                m_cmbMaxType.Enabled = false;
                m_txtMax.Enabled = false;
            }
        }

        /// <summary>
        /// Passes every current zone name and the Zoneinfo keyed by the selected text to
        /// FrmNewZone. The ZoneList indexer throws KeyNotFoundException when the text is not a key.
        /// m_cmbZone_SelectedIndexChanged shows this button only while "customized_zone" is
        /// selected.
        /// </summary>
        private void m_btnEditZone_Click(object sender, EventArgs e)
        {
            List<string> zones = new List<string>();
            foreach (string zone in m_cmbZone.Items)
            {
                zones.Add(zone.ToString());
            }
            Zoneinfo zoneinfo = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList[m_cmbZone.Text];
            var zoneList = CAMConvertMainDatas.Instance.RobotGroupRoot.Property.ExportConfig.ZoneList;
            using (FrmNewZone frmNewZone = new FrmNewZone(zones, zoneinfo))
            {
                if (frmNewZone.ShowDialog() == DialogResult.OK)
                {
                    frmNewZone.GetZone();
                }
            }
        }

        /// <summary>
        /// For example, home "C:\Out" with module "MainMod" gives "C:\Out\MainMod", and an empty
        /// module name leaves just the home path.
        /// </summary>
        private void m_txtModuleName_TextChanged(object sender, EventArgs e)
        {

            m_txtFolder.Text = Path.Combine(this._HomePath, m_txtModuleName.Text);
        }

        private void m_cmbZone_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Exact, case-sensitive comparison on the displayed text.
            if (m_cmbZone.Text.Equals(ExportConfig.CUSTOMIZED_ZONE_NAME))
            {
                m_btnEditZone.Visible = true;
            }
            else
            {
                m_btnEditZone.Visible = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_btnEditZone = new System.Windows.Forms.Button();
            this.m_cmbZone = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_cboxShowtool = new System.Windows.Forms.CheckBox();
            this.m_settingButton = new System.Windows.Forms.Button();
            this._groupGeneralSettings = new System.Windows.Forms.GroupBox();
            this._folderGroup = new System.Windows.Forms.GroupBox();
            this.m_txtRoutineName = new System.Windows.Forms.TextBox();
            this.m_txtModuleName = new System.Windows.Forms.TextBox();
            this._mainRoutineNameLabel = new System.Windows.Forms.Label();
            this._mainModuleNameLabel = new System.Windows.Forms.Label();
            this.m_txtFolder = new System.Windows.Forms.TextBox();
            this._exportFolderLabel = new System.Windows.Forms.Label();
            this.btn_cancel = new System.Windows.Forms.Button();
            this._groupAdvancedSettings = new DRAVEVIO.Robotics.Process.UIControls.CollapsibleGroupBox();
            this._splitGroup = new System.Windows.Forms.GroupBox();
            this.m_cmbMaxType = new System.Windows.Forms.ComboBox();
            this.m_txtMax = new System.Windows.Forms.TextBox();
            this.m_cboxSplit = new System.Windows.Forms.CheckBox();
            this.m_labMaxUnit = new System.Windows.Forms.Label();
            this.groupBox2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this._groupGeneralSettings.SuspendLayout();
            this._folderGroup.SuspendLayout();
            this._groupAdvancedSettings.SuspendLayout();
            this._splitGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_btnEditZone);
            this.groupBox2.Controls.Add(this.m_cmbZone);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Location = new System.Drawing.Point(7, 201);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(443, 48);
            this.groupBox2.TabIndex = 31;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Zone";
            // 
            // m_btnEditZone
            // 
            this.m_btnEditZone.Location = new System.Drawing.Point(362, 17);
            this.m_btnEditZone.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnEditZone.Name = "m_btnEditZone";
            this.m_btnEditZone.Size = new System.Drawing.Size(59, 20);
            this.m_btnEditZone.TabIndex = 28;
            this.m_btnEditZone.Text = "Edit";
            this.m_btnEditZone.UseVisualStyleBackColor = true;
            this.m_btnEditZone.Click += new System.EventHandler(this.m_btnEditZone_Click);
            // 
            // m_cmbZone
            // 
            this.m_cmbZone.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbZone.FormattingEnabled = true;
            this.m_cmbZone.Items.AddRange(new object[] {
            "z0",
            "z1",
            "z5",
            "z10",
            "z15",
            "z20",
            "z30",
            "z40",
            "z50",
            "z60",
            "z80",
            "z100",
            "z150",
            "z200"});
            this.m_cmbZone.Location = new System.Drawing.Point(135, 17);
            this.m_cmbZone.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbZone.Name = "m_cmbZone";
            this.m_cmbZone.Size = new System.Drawing.Size(209, 21);
            this.m_cmbZone.TabIndex = 18;
            this.m_cmbZone.SelectedIndexChanged += new System.EventHandler(this.m_cmbZone_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(13, 20);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(32, 13);
            this.label6.TabIndex = 16;
            this.label6.Text = "Zone";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_cboxShowtool);
            this.groupBox1.Location = new System.Drawing.Point(7, 154);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox1.Size = new System.Drawing.Size(443, 41);
            this.groupBox1.TabIndex = 30;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Wobj&&Tooldata";
            // 
            // m_cboxShowtool
            // 
            this.m_cboxShowtool.AutoSize = true;
            this.m_cboxShowtool.Location = new System.Drawing.Point(15, 15);
            this.m_cboxShowtool.Margin = new System.Windows.Forms.Padding(2);
            this.m_cboxShowtool.Name = "m_cboxShowtool";
            this.m_cboxShowtool.Size = new System.Drawing.Size(156, 17);
            this.m_cboxShowtool.TabIndex = 23;
            this.m_cboxShowtool.Text = "Export Tool and workobject";
            this.m_cboxShowtool.UseVisualStyleBackColor = true;
            // 
            // m_settingButton
            // 
            this.m_settingButton.Location = new System.Drawing.Point(320, 301);
            this.m_settingButton.Margin = new System.Windows.Forms.Padding(2);
            this.m_settingButton.Name = "m_settingButton";
            this.m_settingButton.Size = new System.Drawing.Size(64, 21);
            this.m_settingButton.TabIndex = 1;
            this.m_settingButton.Text = "OK";
            this.m_settingButton.UseVisualStyleBackColor = true;
            this.m_settingButton.Click += new System.EventHandler(this.m_settingButton_Click);
            // 
            // _groupGeneralSettings
            // 
            this._groupGeneralSettings.BackColor = System.Drawing.SystemColors.Control;
            this._groupGeneralSettings.Controls.Add(this._folderGroup);
            this._groupGeneralSettings.Controls.Add(this.groupBox2);
            this._groupGeneralSettings.Controls.Add(this.groupBox1);
            this._groupGeneralSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._groupGeneralSettings.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this._groupGeneralSettings.Location = new System.Drawing.Point(9, 10);
            this._groupGeneralSettings.Margin = new System.Windows.Forms.Padding(2);
            this._groupGeneralSettings.Name = "_groupGeneralSettings";
            this._groupGeneralSettings.Padding = new System.Windows.Forms.Padding(2);
            this._groupGeneralSettings.Size = new System.Drawing.Size(454, 259);
            this._groupGeneralSettings.TabIndex = 0;
            this._groupGeneralSettings.TabStop = false;
            this._groupGeneralSettings.Text = "Output File";
            // 
            // _folderGroup
            // 
            this._folderGroup.Controls.Add(this.m_txtRoutineName);
            this._folderGroup.Controls.Add(this.m_txtModuleName);
            this._folderGroup.Controls.Add(this._mainRoutineNameLabel);
            this._folderGroup.Controls.Add(this._mainModuleNameLabel);
            this._folderGroup.Controls.Add(this.m_txtFolder);
            this._folderGroup.Controls.Add(this._exportFolderLabel);
            this._folderGroup.Location = new System.Drawing.Point(7, 17);
            this._folderGroup.Margin = new System.Windows.Forms.Padding(2);
            this._folderGroup.Name = "_folderGroup";
            this._folderGroup.Padding = new System.Windows.Forms.Padding(2);
            this._folderGroup.Size = new System.Drawing.Size(443, 132);
            this._folderGroup.TabIndex = 31;
            this._folderGroup.TabStop = false;
            this._folderGroup.Text = "Folder && Main file name";
            // 
            // m_txtRoutineName
            // 
            this.m_txtRoutineName.Location = new System.Drawing.Point(135, 67);
            this.m_txtRoutineName.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtRoutineName.Name = "m_txtRoutineName";
            this.m_txtRoutineName.Size = new System.Drawing.Size(286, 20);
            this.m_txtRoutineName.TabIndex = 33;
            // 
            // m_txtModuleName
            // 
            this.m_txtModuleName.Location = new System.Drawing.Point(135, 29);
            this.m_txtModuleName.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtModuleName.Name = "m_txtModuleName";
            this.m_txtModuleName.Size = new System.Drawing.Size(286, 20);
            this.m_txtModuleName.TabIndex = 32;
            this.m_txtModuleName.TextChanged += new System.EventHandler(this.m_txtModuleName_TextChanged);
            // 
            // _mainRoutineNameLabel
            // 
            this._mainRoutineNameLabel.AutoSize = true;
            this._mainRoutineNameLabel.Location = new System.Drawing.Point(10, 69);
            this._mainRoutineNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._mainRoutineNameLabel.Name = "_mainRoutineNameLabel";
            this._mainRoutineNameLabel.Size = new System.Drawing.Size(101, 13);
            this._mainRoutineNameLabel.TabIndex = 31;
            this._mainRoutineNameLabel.Text = "Main Routine Name";
            // 
            // _mainModuleNameLabel
            // 
            this._mainModuleNameLabel.AutoSize = true;
            this._mainModuleNameLabel.Location = new System.Drawing.Point(10, 32);
            this._mainModuleNameLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._mainModuleNameLabel.Name = "_mainModuleNameLabel";
            this._mainModuleNameLabel.Size = new System.Drawing.Size(99, 13);
            this._mainModuleNameLabel.TabIndex = 30;
            this._mainModuleNameLabel.Text = "Main Module Name";
            // 
            // m_txtFolder
            // 
            this.m_txtFolder.Location = new System.Drawing.Point(135, 106);
            this.m_txtFolder.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtFolder.Name = "m_txtFolder";
            this.m_txtFolder.ReadOnly = true;
            this.m_txtFolder.Size = new System.Drawing.Size(286, 20);
            this.m_txtFolder.TabIndex = 23;
            // 
            // _exportFolderLabel
            // 
            this._exportFolderLabel.AutoSize = true;
            this._exportFolderLabel.Location = new System.Drawing.Point(10, 106);
            this._exportFolderLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this._exportFolderLabel.Name = "_exportFolderLabel";
            this._exportFolderLabel.Size = new System.Drawing.Size(66, 13);
            this._exportFolderLabel.TabIndex = 29;
            this._exportFolderLabel.Text = "Export folder";
            // 
            // btn_cancel
            // 
            this.btn_cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_cancel.Location = new System.Drawing.Point(398, 301);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(2);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.Size = new System.Drawing.Size(65, 21);
            this.btn_cancel.TabIndex = 30;
            this.btn_cancel.Text = "Cancel";
            this.btn_cancel.UseVisualStyleBackColor = true;
            // 
            // _groupAdvancedSettings
            // 
            this._groupAdvancedSettings.Collapsed = true;
            this._groupAdvancedSettings.CollapseHeight = 22;
            this._groupAdvancedSettings.Controls.Add(this._splitGroup);
            this._groupAdvancedSettings.Location = new System.Drawing.Point(11, 273);
            this._groupAdvancedSettings.Margin = new System.Windows.Forms.Padding(2);
            this._groupAdvancedSettings.Name = "_groupAdvancedSettings";
            this._groupAdvancedSettings.Padding = new System.Windows.Forms.Padding(2);
            this._groupAdvancedSettings.Size = new System.Drawing.Size(454, 22);
            this._groupAdvancedSettings.TabIndex = 29;
            this._groupAdvancedSettings.TabStop = false;
            this._groupAdvancedSettings.Text = "Advanced Settings";
            // 
            // _splitGroup
            // 
            this._splitGroup.Controls.Add(this.m_cmbMaxType);
            this._splitGroup.Controls.Add(this.m_txtMax);
            this._splitGroup.Controls.Add(this.m_cboxSplit);
            this._splitGroup.Controls.Add(this.m_labMaxUnit);
            this._splitGroup.Location = new System.Drawing.Point(4, 23);
            this._splitGroup.Margin = new System.Windows.Forms.Padding(2);
            this._splitGroup.Name = "_splitGroup";
            this._splitGroup.Padding = new System.Windows.Forms.Padding(2);
            this._splitGroup.Size = new System.Drawing.Size(446, 72);
            this._splitGroup.TabIndex = 23;
            this._splitGroup.TabStop = false;
            this._splitGroup.Text = "Splitting Method";
            // 
            // m_cmbMaxType
            // 
            this.m_cmbMaxType.AutoCompleteCustomSource.AddRange(new string[] {
            "Max Line",
            "Max Size"});
            this.m_cmbMaxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cmbMaxType.FormattingEnabled = true;
            this.m_cmbMaxType.Items.AddRange(new object[] {
            "Max Line",
            "Max Size"});
            this.m_cmbMaxType.Location = new System.Drawing.Point(15, 39);
            this.m_cmbMaxType.Margin = new System.Windows.Forms.Padding(2);
            this.m_cmbMaxType.Name = "m_cmbMaxType";
            this.m_cmbMaxType.Size = new System.Drawing.Size(95, 21);
            this.m_cmbMaxType.TabIndex = 14;
            this.m_cmbMaxType.SelectedIndexChanged += new System.EventHandler(this.m_cmbMaxType_SelectedIndexChanged);
            // 
            // m_txtMax
            // 
            this.m_txtMax.Location = new System.Drawing.Point(137, 39);
            this.m_txtMax.Margin = new System.Windows.Forms.Padding(2);
            this.m_txtMax.Name = "m_txtMax";
            this.m_txtMax.Size = new System.Drawing.Size(209, 20);
            this.m_txtMax.TabIndex = 12;
            // 
            // m_cboxSplit
            // 
            this.m_cboxSplit.AutoSize = true;
            this.m_cboxSplit.Location = new System.Drawing.Point(15, 15);
            this.m_cboxSplit.Margin = new System.Windows.Forms.Padding(2);
            this.m_cboxSplit.Name = "m_cboxSplit";
            this.m_cboxSplit.Size = new System.Drawing.Size(179, 17);
            this.m_cboxSplit.TabIndex = 22;
            this.m_cboxSplit.Text = "Auto split huge RAPID operation";
            this.m_cboxSplit.UseVisualStyleBackColor = true;
            this.m_cboxSplit.CheckedChanged += new System.EventHandler(this.m_cboxSplit_CheckedChanged);
            // 
            // m_labMaxUnit
            // 
            this.m_labMaxUnit.AutoSize = true;
            this.m_labMaxUnit.Location = new System.Drawing.Point(370, 43);
            this.m_labMaxUnit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.m_labMaxUnit.Name = "m_labMaxUnit";
            this.m_labMaxUnit.Size = new System.Drawing.Size(21, 13);
            this.m_labMaxUnit.TabIndex = 5;
            this.m_labMaxUnit.Text = "KB";
            // 
            // FrmExportSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_cancel;
            this.ClientSize = new System.Drawing.Size(472, 335);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.m_settingButton);
            this.Controls.Add(this._groupGeneralSettings);
            this.Controls.Add(this._groupAdvancedSettings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmExportSettings";
            this.Text = "Export settings";
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this._groupGeneralSettings.ResumeLayout(false);
            this._folderGroup.ResumeLayout(false);
            this._folderGroup.PerformLayout();
            this._groupAdvancedSettings.ResumeLayout(false);
            this._splitGroup.ResumeLayout(false);
            this._splitGroup.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
