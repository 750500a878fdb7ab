/*
 * Runs a three-step import wizard in one form by showing one of three user controls at a time:
 * file import, machine parameters, then a parse check with preview. _curStep counts the steps, and
 * ShowCurrentTabPage maps it to a page, so the parameter page is shown only when G-code
 * preprocessing finds axis or sub-coordinate entries. Leaving the import page builds the parser
 * that later pages read back from CAMConvertHandlers.Instance.Parser. Confirming the check page
 * adds the parsed data to the robot program root and raises Accept, and the preview point cloud is
 * removed on going back from the check page and on closing.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DRAVEVIO.Robotics.Process.Machining;
using static DRAVEVIO.Robotics.Process.Machining.Kin5AxisCNCM;
using DRAVEVIO.Robotics.Math;



namespace DRAVEVIO.Robotics.CAMConvert
{
	public class FrmImportCNC : Form
    {
        /// <summary>
        /// Step index 0 to 2 that ShowCurrentTabPage turns into a page; currentPageType records
        /// which page that step actually showed.
        /// </summary>
        private int _curStep = 0;
        private e_PageType currentPageType = e_PageType.PageImport;
        /// <summary>
        /// Result of G-code preprocessing, filled when step 1 is reached and passed to the
        /// parameter page.
        /// </summary>
        private GcodeDigest _gcodeDigest = null;

        private IContainer components = null;
        private Button m_btnBack;
        private Button m_btnNext;
        private UCCNCImport m_UCImport;
        private UCMachineParam m_UCCampara;
        private UCCNCCheck m_UCCheck;
        private Panel panel1;

        public FrmImportCNC()
        {
            InitializeComponent();
            BuildControls();
            // _init runs InitPage, which replaces the back button caption set by BuildControls
            // with the cancel caption.
            _init();
            // Lets the check page hide and re-show the whole dialog.
            this.m_UCCheck.UpdateImportDialogVis += ChangeVis;
        }

        private void ChangeVis( bool vis )
        {
            if (vis)
            {
                this.Show();
            }
            else
            {
                this.Hide();
            }
        }

        private void BuildControls()
        {
            m_btnBack.Text = ResManager.GetString("IMPORT_BUTTON_BACK");
            m_btnNext.Text = ResManager.GetString("IMPORT_BUTTON_NEXT");
            
            this.Text = ResManager.GetString("IMPORT_TITLE");
        }

        private void _init()
        {
            UICAMConverterSettings.Instance.InitOffsetList();

            m_btnNext.Enabled = true;
            InitPage(e_PageType.PageImport);
		}

        /// <summary>
        /// Invoked after the imported data has been added to the program root and before the form
        /// closes.
        /// </summary>
        public AcceptImport Accept;
		//
		// -----------------------  event  -------------------------

        private void m_btnBack_Click(object sender, EventArgs e)
        {
			// first page
            if (currentPageType == e_PageType.PageImport)
            {
                Close();
                return;
            }

            if (currentPageType == e_PageType.PageCheck )
            {
                // Clears the preview drawn for the check page before stepping back.
                GraphicDraw.Instance.DeletePointCloud();
            }

            // If the parameter page was skipped, the check page was step 1, so this returns
            // straight to the import page.
            _curStep--;
            ShowCurrentTabPage();
            UpdateNextBackState();
        }

        private void m_btnNext_Click(object sender, EventArgs e)
        {
            switch (currentPageType)
            {
                case e_PageType.PageCheck:
                    // Commits the parsed data; Accept and Close follow only after it.
                    CAMConvertMainDatas.Instance.RobotGroupRoot.AddList(this.m_UCCheck.GetImportDate());
                    if (this.Accept != null)
                    {
                        this.Accept();
                    }
                    Close();
                    break;
                case e_PageType.PageImport:
                    {
                        string msg = check_error();
                        if (string.IsNullOrWhiteSpace(msg))
                        {
                            CNCCodeParser parser = null;
                            // Stores the import page's choices before the settings are read for
                            // the parser.
                            m_UCImport.SaveData();
                            string templateFolder = UICAMConverterSettings.Instance.ImportTemplatePath;
                            string templateFileName = UICAMConverterSettings.Instance.GCodeTemplateFileName;
                            // Set on the static list before a parser is created, so the new parser
                            // sees the current options.
                            GCodeParser.ToolHeightCompList = UICAMConverterSettings.Instance.Options
                                    .ToolHeightCompList;
                            // Only this branch makes a GCodeParser, which ShowCurrentTabPage
                            // relies on when it casts the stored parser for the same source type.
                            if (m_UCImport.SourceType == SourceFileType.GCode)
                            {
                                parser = new GCodeParser();
                                parser.UpdateCNCRuleLibrary(templateFolder, templateFileName, false);
                            }
                            else
                            {
                                parser = new APTParser();
                            }
                            // The check page receives the parser's output as its listener.
                            parser.Listener = m_UCCheck;
                            // Must be stored before the step advances, because ShowCurrentTabPage
                            // reads it back at step 1.
                            CAMConvertHandlers.Instance.Parser = parser;
                            _curStep++;
                            ShowCurrentTabPage();
                            UpdateNextBackState();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(msg);
                        }
                        break;
                    }
                case e_PageType.PageCampara:
                    {
                        string msg = check_error();
                        if (string.IsNullOrWhiteSpace(msg))
                        {
                            m_UCCampara.SaveData();
                            _curStep++;
                            ShowCurrentTabPage();
                            UpdateNextBackState();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(msg);
                        }
                        break;
                    }
            }
        }

        private string check_error()
        {
            // An empty result means the current page may advance; the check page never returns an
            // error.
            string ret = string.Empty;
			switch (currentPageType)
            {
                case e_PageType.PageImport:
					if (string.IsNullOrWhiteSpace(this.m_UCImport.getImportedFile()))
					{
						ret = ResManager.GetString("TXT_WARNING_SELECT_FILE");
					}
                    break;
                case e_PageType.PageCampara:
					ret = this.m_UCCampara.ValidateParams();
                    break;
                case e_PageType.PageCheck:
                    break;
                default:
                    break;
			}
            return ret;
        }

		private void ShowCurrentTabPage()
		{
			switch (_curStep)
			{
                case 0:
                    InitPage(e_PageType.PageImport);
                    break;
                case 1:
                    if (m_UCImport.SourceType == SourceFileType.GCode)
                    {
                        // Runs on every arrival at step 1, so returning from the parameter or
                        // check page and moving forward again preprocesses the file again.
                        _gcodeDigest = ((GCodeParser)CAMConvertHandlers.Instance.Parser)
                        .PreProcess(UICAMConverterSettings.Instance.FilePathName);
                        // With no axis entries and no sub-coordinates there is nothing to
                        // configure, so step 1 goes straight to the check page.
                        if (_gcodeDigest.AxisList.Count > 0 || _gcodeDigest.SubCoords.Count>0)
                        {
                            InitPage(e_PageType.PageCampara);
                        }
                        else
                        {
                            InitPage(e_PageType.PageCheck);
                        }
                    }
                    else
                    {
                        InitPage(e_PageType.PageCheck);
                    }
                    break;
                case 2:
                    // Step 2 is reached only from the parameter page.
                    InitPage(e_PageType.PageCheck);
                    break;
                default:
                    break;
			}
		} // end function

        /// <summary>
        /// Shows only the requested control, sets the button captions for that page, and runs the
        /// page's own setup.
        /// </summary>
        private void InitPage( e_PageType type )
        {
            currentPageType = type;
            UserControl curPage = null;

            switch (type)
            {
                case e_PageType.PageImport:
                    m_UCImport.Visible = true;
                    m_UCCampara.Visible = false;
                    m_UCCheck.Visible = false;

                    m_btnBack.Visible = true;
                    m_btnBack.Text = ResManager.GetString("BUTTON_CANCEL");
                    m_btnNext.Text = ResManager.GetString("IMPORT_BUTTON_NEXT");

					this.m_UCImport.InitPageImport();
                    curPage = m_UCImport;

                    break;
                case e_PageType.PageCampara:
                    m_UCImport.Visible = false;
                    m_UCCampara.Visible = true;
                    m_UCCheck.Visible = false;

                    m_btnBack.Visible = true;
                    m_btnBack.Text = ResManager.GetString("IMPORT_BUTTON_BACK");
                    m_btnNext.Text = ResManager.GetString("IMPORT_BUTTON_NEXT");

                    this.m_UCCampara.InitPageCampara(_gcodeDigest);
                    curPage = m_UCCampara;

                    break;
                case e_PageType.PageCheck:
                    m_UCImport.Visible = false;
                    m_UCCampara.Visible = false;
                    m_UCCheck.Visible = true;

                    m_btnBack.Visible = true;
                    m_btnBack.Text = ResManager.GetString("IMPORT_BUTTON_BACK");
                    m_btnNext.Text = ResManager.GetString("BUTTON_OK");

                    this.m_UCCheck.InitPageCheck();
                    curPage = m_UCCheck;

                    break;
            }

            if (curPage != null)
            {
                // Fits the form to the page, with 90 pixels more for the button panel and window
                // frame; a 283-pixel page gives a height of 373.
                this.Height = curPage.Height + 90;
            }
        }

        private void UpdateNextBackState()
        {
        }

		public void CNCFileAlert(object sender, EventArgs e)
		{
            m_UCImport.CNCFileAlert();
		}

		private void FrmImportCNC_FormClosed(object sender, FormClosedEventArgs e)
		{
            // Removes the preview on every close, whether by cancel, confirm or the window frame.
            GraphicDraw.Instance.DeletePointCloud();
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The parameter page starts hidden, and the import page starts with the CAMConverter
        /// source type, which selects the G-code path.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_btnBack = new System.Windows.Forms.Button();
            this.m_btnNext = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.m_UCImport = new UCCNCImport();
            this.m_UCCampara = new UCMachineParam();
            this.m_UCCheck = new UCCNCCheck();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_btnBack
            // 
            this.m_btnBack.Location = new System.Drawing.Point(237, 7);
            this.m_btnBack.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnBack.Name = "m_btnBack";
            this.m_btnBack.Size = new System.Drawing.Size(76, 26);
            this.m_btnBack.TabIndex = 0;
            this.m_btnBack.Text = "Back";
            this.m_btnBack.UseVisualStyleBackColor = true;
            this.m_btnBack.Click += new System.EventHandler(this.m_btnBack_Click);
            // 
            // m_btnNext
            // 
            this.m_btnNext.Location = new System.Drawing.Point(345, 7);
            this.m_btnNext.Margin = new System.Windows.Forms.Padding(2);
            this.m_btnNext.Name = "m_btnNext";
            this.m_btnNext.Size = new System.Drawing.Size(76, 26);
            this.m_btnNext.TabIndex = 1;
            this.m_btnNext.Text = "Next";
            this.m_btnNext.UseVisualStyleBackColor = true;
            this.m_btnNext.Click += new System.EventHandler(this.m_btnNext_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_btnBack);
            this.panel1.Controls.Add(this.m_btnNext);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 493);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(439, 43);
            this.panel1.TabIndex = 2;
            // 
            // m_UCImport
            // 
            this.m_UCImport.Location = new System.Drawing.Point(1, 0);
            this.m_UCImport.Margin = new System.Windows.Forms.Padding(2);
            this.m_UCImport.Name = "m_UCImport";
            this.m_UCImport.Size = new System.Drawing.Size(438, 283);
            this.m_UCImport.SourceType = SourceFileType.GCode;
            this.m_UCImport.TabIndex = 0;
            // 
            // m_UCCampara
            // 
            this.m_UCCampara.AutoSize = true;
            this.m_UCCampara.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_UCCampara.Axis4Rotation = default(AxisRotation);
            this.m_UCCampara.Axis5Rotation = default(AxisRotation);
            this.m_UCCampara.Location = new System.Drawing.Point(2, 0);
            this.m_UCCampara.MachineType = default(MachineType);
            this.m_UCCampara.Margin = new System.Windows.Forms.Padding(2);
            this.m_UCCampara.Name = "m_UCCampara";
            this.m_UCCampara.PivotLength = 0D;
            this.m_UCCampara.Size = new System.Drawing.Size(436, 493);
            this.m_UCCampara.TabIndex = 0;
            this.m_UCCampara.Visible = false;
            // 
            // m_UCCheck
            // 
            this.m_UCCheck.Location = new System.Drawing.Point(1, 0);
            this.m_UCCheck.Margin = new System.Windows.Forms.Padding(2);
            this.m_UCCheck.Name = "m_UCCheck";
            this.m_UCCheck.Size = new System.Drawing.Size(438, 283);
            this.m_UCCheck.TabIndex = 0;
            // 
            // FrmImportCNC
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(424, 344);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.m_UCImport);
            this.Controls.Add(this.m_UCCampara);
            this.Controls.Add(this.m_UCCheck);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmImportCNC";
            this.Text = "CNC code";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmImportCNC_FormClosed);
            this.Shown += new System.EventHandler(this.CNCFileAlert);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
