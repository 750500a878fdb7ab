/*
 * Converts the tool paths of the given program groups into robot paths on a background worker and
 * then shows the per-target results in a list. The second constructor loads the optimization
 * settings into disabled controls, wires the worker and immediately starts the run, which lists
 * the operations that will be skipped and blocks on a modal progress dialog. The worker converts
 * only operations whose robot path is not made yet, Wrong or OutOfTime, merges their counts into
 * one shared result and returns the skipped operations. The completion handler then marks each
 * converted path Right or Wrong, refreshes the path editor and fills the result list. A one-second
 * timer closes the progress dialog afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing;

using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Environment;

using DRAVEVIO.Robotics.Process.WorkEnvelope;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.Simulation; 


namespace DRAVEVIO.Robotics.CAMConvert
{
    public class FrmConvertOptimize : Form
    {
        /// <summary>
        /// Settings object whose flags and joint ranges are copied into the controls on load and
        /// written back from them when OK is clicked.
        /// </summary>
        public Optimize _ConvertOptimize;
        private System.ComponentModel.BackgroundWorker _bWorker;

        /// <summary>
        /// Program groups to convert; the worker, the completion handler and the result table all
        /// walk this same list.
        /// </summary>
        List<ProgramGroup> _list;
        /// <summary>
        /// Running total of all converted operations' counts, merged on the worker thread and read
        /// in the completion handler once the worker has finished.
        /// </summary>
        ConfigurationResult _result;
        FrmProgressBar _progressBar;

        /// <summary>
        /// Builds only the controls: no worker, list or result is set up, so none of the conversion
        /// methods can run from a form made this way.
        /// </summary>
        public FrmConvertOptimize()
        {
            InitializeComponent();
            BuildControls();
        }

        /// <summary>
        /// The order matters: controls must exist before their texts are set, and the settings are
        /// loaded before everything is disabled. The worker is created before the last call because
        /// that call starts it and does not return until the progress dialog closes.
        /// </summary>
        public FrmConvertOptimize(Optimize convert, List<ProgramGroup> list)
        {
            InitializeComponent();
            this.BuildControls();
            this.InitWithOptimize(convert);
            this.SetControls();
            _progressBar = new FrmProgressBar(ResManager.GetString("PROGRESSBAR_TITLE_CONVERT"));

            _list = list;
            _result = new ConfigurationResult();

            _bWorker = new System.ComponentModel.BackgroundWorker();
            _bWorker.WorkerSupportsCancellation = true;
            _bWorker.WorkerReportsProgress = true;

            _bWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_bWorker_DoWork);
            _bWorker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(_bWorker_RunWorkerCompleted);
            _bWorker.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(_bWorker_ProgressChanged);

           
            // Runs the conversion inside the constructor. The progress dialog is shown modally
            // here, so the form's creator gets control back only after the whole run and the
            // result display are done.
            m_BtnCovert_Click(); 
          
        }

        /// <summary>
        /// Runs on the worker thread and hands the list of skipped operations to the completion
        /// handler through e.Result.
        /// </summary>
        public void _bWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            System.ComponentModel.BackgroundWorker worker = null;
            if (sender is System.ComponentModel.BackgroundWorker)
            {
                worker = sender as System.ComponentModel.BackgroundWorker;
            }
            else
            {
                return;
            }

			// Pushes the external axis list from the robot configuration into the robot group
			// before any operation is converted.
			CAMConvertMainDatas.Instance.RobotGroupRoot.UpdateExtAxisData(CAMConvertMainDatas.Instance.RobotGroupRoot.Property.RobotConfig.Robotconfig.ExAxisList);

            List<Operation> oprList = ConvertTargetInfo2RobotInstructionNode(_list, ref _result);
            
           e.Result = oprList ;
        }

        /// <summary>
        /// Runs on the UI thread after the worker ends. Operations that the worker skipped keep
        /// their status and are left out of the updates below.
        /// </summary>
        public void _bWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CAMConvertLogger.WriteToLog(e.Error.ToString(), DebugLevel.General);
                CloseProgressDialogLater();
                return;
            }
            List<Operation> skipOprList = e.Result as List<Operation>;
            string returnMsg = "Converation finished.";
 					
            CAMConvertLogger.WriteToLog(returnMsg, DebugLevel.General);

            foreach (ProgramGroup pg in _list)
            {
                List<Operation> oprList = pg.Operationlist;
                foreach (Operation opr in oprList)
                {
                    if (!skipOprList.Contains(opr))
                    {
                        // An operation counts as solved only if every target got a configuration;
                        // for example, with Count 120 and HasConfig 118 the path is marked Wrong.
                        if (opr.ConvertResult.HasConfig == opr.ConvertResult.Count)
                        {
                            opr.Robotpath.Status = NodeStatus.Right;
                        }
                        else
                        {
                            opr.Robotpath.Status = NodeStatus.Wrong;
                        }
                        // Refreshes the path editor only when it is open and is currently showing
                        // this operation, so its view picks up the new robot path.
                        if (CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Active &&
                            CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.DoesOperationInEditor(pg.GetProgramGroupData(),
                            opr.GetOperationData()))
                        {
                            CAMConvertMainDatas.Instance.RobotGroupRoot.PathEdit.Update(pg.GetProgramGroupData(), opr.GetOperationData(),
                                true, false);
                        }
                    }
                }
            }
		
			CloseProgressDialogLater();
			
            ConfigurationResult result = _result;
			ShowConfigResult(result, _list, skipOprList);			
        }

		/// <summary>
		/// Closes the progress dialog one second later rather than right away. Its modal loop
		/// is what keeps the constructor waiting, so the result table is filled while the
		/// dialog is still open.
		/// </summary>
		void CloseProgressDialogLater()
		{
			System.Windows.Forms.Timer mTimer = new System.Windows.Forms.Timer();
			mTimer.Interval = 1000;
			mTimer.Tick += new EventHandler(_closeProgressDialog);
			mTimer.Start();
		}

		/// <summary>
		/// Stops the timer first so that it fires only once, then closes the progress dialog; this
		/// ends the modal wait in the convert method.
		/// </summary>
		void _closeProgressDialog(object obj, EventArgs args)
		{
			System.Windows.Forms.Timer mTimer = obj as Timer;
			mTimer.Stop();

			_progressBar.Close();
		}

        /// <summary>
        /// The value reported is a running count of processed targets, not a percentage; the bar's
        /// maximum is set to the total target count, so it fills when every target has been
        /// counted.
        /// </summary>
        public void _bWorker_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            _progressBar.SetBar(e.ProgressPercentage);
        }

        #region Build controls

        /// <summary>
        /// Replaces the designer texts with resource strings and adds the six result columns that
        /// each row built in the result display fills in.
        /// </summary>
        private void BuildControls()
        {
            this.groupBox2.Text = ResManager.GetString("CONVERT_TARGET_CONFIG_OPTI");
            this.m_BtnDisplay.Text = ResManager.GetString("CONVERT_DISPLAY_UNSOLVED_TARGETS");
            this.m_BtnUndo.Text = ResManager.GetString("CONVERT_UNDO");
            this.m_BtnOptimize.Text = ResManager.GetString("CONVERT_OPTIMIZE");
            this.groupBox4.Text = ResManager.GetString("CONVERT_ADVANCED");
            this.label7.Text = ResManager.GetString("CONVERT_POSITIONER1");
            this.label6.Text = ResManager.GetString("CONVERT_JOINT6");
            this.label5.Text = ResManager.GetString("CONVERT_JOINT5");
            this.label4.Text = ResManager.GetString("CONVERT_JOINT4");
            this.label3.Text = ResManager.GetString("CONVERT_JOINT3");
            this.label2.Text = ResManager.GetString("CONVERT_JOINT2");
            this.label1.Text = ResManager.GetString("CONVERT_JOINT1");
            this.groupBox3.Text = ResManager.GetString("CONVERT_BASIC");
            this.m_CekOut.Text = ResManager.GetString("CONVERT_OUTOFREACH");
            this.m_CekJoint.Text = ResManager.GetString("CONVERT_JOINTLIMIT");
            this.m_CekOver.Text = ResManager.GetString("CONVERT_OVERTRAVEL");
            this.m_CekWri.Text = ResManager.GetString("CONVERT_WRISTFLIP");
            this.m_CekSin.Text = ResManager.GetString("CONVERT_SINGULARITY");
            this.groupBox5.Text = ResManager.GetString("CONVERT_CALCULATION");
            this.m_BtnOk.Text = ResManager.GetString("BUTTON_OK");
            this.Text = ResManager.GetString("CONVERT_TITLE");

            // A width of -2 makes the ListView size those columns to fit their header text; the
            // first column has a fixed 120-pixel width for names.
            this.m_resultList.Columns.Add(" ", 120, System.Windows.Forms.HorizontalAlignment.Left);
            this.m_resultList.Columns.Add(ResManager.GetString("CONVERT_RESULT_TOTAL"), -2, System.Windows.Forms.HorizontalAlignment.Left);
            this.m_resultList.Columns.Add(ResManager.GetString("CONVERT_RESULT_OUTREACH"), -2, System.Windows.Forms.HorizontalAlignment.Left);
            this.m_resultList.Columns.Add(ResManager.GetString("CONVERT_RESULT_JOINTERROR"), -2, System.Windows.Forms.HorizontalAlignment.Left);
            this.m_resultList.Columns.Add(ResManager.GetString("CONVERT_RESULT_SOLVED"), -2, System.Windows.Forms.HorizontalAlignment.Left);
            this.m_resultList.Columns.Add(ResManager.GetString("CONVERT_RESULT_DYNAMICERROR"), -2, System.Windows.Forms.HorizontalAlignment.Left);
        }

        /// <summary>
        /// Every optimization control is made read-only; the group holding them is also hidden in
        /// the designer, so only the result list is visible.
        /// </summary>
        private void SetControls()
        {
            m_BtnOptimize.Enabled = false;
            m_BtnUndo.Enabled = false;
            m_BtnDisplay.Enabled = false;

            m_CekSin.Enabled = false;
            m_CekWri.Enabled = false;
            m_CekOver.Enabled = false;
            m_CekJoint.Enabled = false;
            m_CekOut.Enabled = false;

          
            m_NumJ1Min.Enabled = false;
            m_NumJ2Min.Enabled = false;
            m_NumJ3Min.Enabled = false;
            m_NumJ4Min.Enabled = false;
            m_NumJ5Min.Enabled = false;
            m_NumJ6Min.Enabled = false;
            m_NumP1Min.Enabled = false;

            m_NumJ1Max.Enabled = false;
            m_NumJ2Max.Enabled = false;
            m_NumJ3Max.Enabled = false;
            m_NumJ4Max.Enabled = false;
            m_NumJ5Max.Enabled = false;
            m_NumJ6Max.Enabled = false;
            m_NumP1Max.Enabled = false;

            m_CekJ1.Enabled = false;
            m_CekJ2.Enabled = false;
            m_CekJ3.Enabled = false;
            m_CekJ4.Enabled = false;
            m_CekJ5.Enabled = false;
            m_CekJ6.Enabled = false;
            m_CekP1.Enabled = false;
        }

        /// <summary>
        /// Copies the settings into the controls. Each joint and positioner bound is cast to
        /// decimal and must lie within the NumericUpDown range of -180 to 180, or setting Value
        /// throws.
        /// </summary>
        private void InitWithOptimize(Optimize convert)
        {
            _ConvertOptimize = convert;
            m_CekSin.Checked = (_ConvertOptimize._Singularity);
            m_CekWri.Checked = (_ConvertOptimize._wristFlip);
            m_CekOver.Checked = (_ConvertOptimize._OverTravel);
            m_CekJoint.Checked = (_ConvertOptimize._JointLimit);	
            m_CekOut.Checked = (_ConvertOptimize._OutofReach);

            m_NumJ1Min.Value = (decimal)_ConvertOptimize._Joint1Min;
            m_NumJ1Max.Value = (decimal)_ConvertOptimize._Joint1Max;
            m_CekJ1.Checked = (_ConvertOptimize._Joint1);	
            m_NumJ2Min.Value = (decimal)_ConvertOptimize._Joint2Min;
            m_NumJ2Max.Value = (decimal)_ConvertOptimize._Joint2Max;
            m_CekJ2.Checked = (_ConvertOptimize._Joint2);	
            m_NumJ3Min.Value = (decimal)_ConvertOptimize._Joint3Min;
            m_NumJ3Max.Value = (decimal)_ConvertOptimize._Joint3Max;
            m_CekJ3.Checked = (_ConvertOptimize._Joint3);	
            m_NumJ4Min.Value = (decimal)_ConvertOptimize._Joint4Min;
            m_NumJ4Max.Value = (decimal)_ConvertOptimize._Joint4Max;
            m_CekJ4.Checked = (_ConvertOptimize._Joint4);	
            m_NumJ5Min.Value = (decimal)_ConvertOptimize._Joint5Min;
            m_NumJ5Max.Value = (decimal)_ConvertOptimize._Joint5Max;
            m_CekJ5.Checked = (_ConvertOptimize._Joint5);	
            m_NumJ6Min.Value = (decimal)_ConvertOptimize._Joint6Min;
            m_NumJ6Max.Value = (decimal)_ConvertOptimize._Joint6Max;
            m_CekJ6.Checked = (_ConvertOptimize._Joint6);
            m_NumP1Min.Value = (decimal)_ConvertOptimize._Positioner1Min;
            m_NumP1Max.Value = (decimal)_ConvertOptimize._Positioner1Max;
            m_CekP1.Checked = (_ConvertOptimize._Positioner1);

        }
        #endregion

        //methods with events
        #region Events

        private void m_BtnOk_Click(object sender, EventArgs e)
        {

            // Writes every control back into the settings object; because the controls are
            // disabled, this stores the values that were loaded, converted back to double.
            if (null != _ConvertOptimize)
            {
                _ConvertOptimize._Singularity = m_CekSin.Checked;
                _ConvertOptimize._wristFlip = m_CekWri.Checked;
                _ConvertOptimize._OverTravel = m_CekOver.Checked;
                _ConvertOptimize._JointLimit = m_CekJoint.Checked;
                _ConvertOptimize._OutofReach = m_CekOut.Checked;
            
                _ConvertOptimize._Joint1Min = (double)m_NumJ1Min.Value;
                _ConvertOptimize._Joint1Max = (double)m_NumJ1Max.Value;
                _ConvertOptimize._Joint1 = m_CekJ1.Checked;
                _ConvertOptimize._Joint2Min = (double)m_NumJ2Min.Value;
                _ConvertOptimize._Joint2Max = (double)m_NumJ2Max.Value;
                _ConvertOptimize._Joint2 = m_CekJ2.Checked;
                _ConvertOptimize._Joint3Min = (double)m_NumJ3Min.Value;
                _ConvertOptimize._Joint3Max = (double)m_NumJ3Max.Value;
                _ConvertOptimize._Joint3 = m_CekJ3.Checked;
                _ConvertOptimize._Joint4Min = (double)m_NumJ4Min.Value;
                _ConvertOptimize._Joint4Max = (double)m_NumJ4Max.Value;
                _ConvertOptimize._Joint4 = m_CekJ4.Checked;
                _ConvertOptimize._Joint5Min = (double)m_NumJ5Min.Value;
                _ConvertOptimize._Joint5Max = (double)m_NumJ5Max.Value;
                _ConvertOptimize._Joint5 = m_CekJ5.Checked;
                _ConvertOptimize._Joint6Min = (double)m_NumJ6Min.Value;
                _ConvertOptimize._Joint6Max = (double)m_NumJ6Max.Value;
                _ConvertOptimize._Joint6 = m_CekJ6.Checked;
                _ConvertOptimize._Positioner1Min = (double)m_NumP1Min.Value;
                _ConvertOptimize._Positioner1Max = (double)m_NumP1Max.Value;
                _ConvertOptimize._Positioner1 = m_CekP1.Checked;
            }

            this.Close();
        }

       
        #endregion
 
  

        #region utility functions

        /// <summary>
        /// convert TargetInfo to RobotInstuctionNode
        /// </summary>
        /// <param name="list">the list of ProgramGroup </param>
        /// <param name="result">convert result</param>
        private List<Operation> ConvertTargetInfo2RobotInstructionNode(List<ProgramGroup> list, ref ConfigurationResult result)
        {
            // Targets processed so far, used as the progress value. Skipped operations also add
            // their targets, so the count reaches the total set as the bar maximum.
            int finishedTarget_Count = 0;
            List<Operation> skipOprList = new List<Operation>();
            foreach (ProgramGroup pg in list)
            {
				List<Operation> oprList = pg.Operationlist;
                foreach (Operation opr in oprList)
                {
                    // Only operations whose robot path is not made yet (None), Wrong or OutOfTime
                    // are converted. Any other status makes the operation count as skipped, which
                    // matches the list shown in the warning before the run.
                    if (opr.Robotpath.Status != NodeStatus.None &&
                        opr.Robotpath.Status != NodeStatus.Wrong && 
                        opr.Robotpath.Status != NodeStatus.OutOfTime)
                    {
                        skipOprList.Add(opr);
                        finishedTarget_Count += opr.GetToolPath().Count;

                        _bWorker.ReportProgress(finishedTarget_Count);
                        continue;
                    }

                    ConfigurationResult optimizeResult = new ConfigurationResult();
                    String pgName = null;
                    // Needs a group name with at least two space-separated words. For example,
                    // "Group 3" gives "Group3", which is then put in front of the operation name
                    // in the log.
                    pgName = pg.Name.Split(' ')[0] + pg.Name.Split(' ')[1];

                    String message = "Start to convert " + pgName + opr.Name ;
					CAMConvertLogger.WriteToLog(message, DebugLevel.General);

                    List<TargetInfo> targetList = opr.GetToolPath();
					List<RobotInstructionNode> robotPathPreview = null;
                    // A return value of 0 means the conversion produced a path. Only then is the
                    // operation's result replaced, its path stored and its counts merged.
                    // Otherwise the operation keeps its previous ConvertResult, and the completion
                    // handler and result table read that.
                    if (0 == ConvertCalculator.ConvertTargetInfo2RobotPathNode(
                                    targetList, opr.GetConvertSettings(), out robotPathPreview, ref optimizeResult))
                    {
						opr.ConvertResult = optimizeResult;

                        String returnMsg = "Converation finished.";
                        CAMConvertLogger.WriteToLog(returnMsg, DebugLevel.General);

                        string strResult = string.Empty;
                        strResult += "Total:     " + optimizeResult.Count.ToString() + "\n";
                        strResult += "OutReach:  "+ optimizeResult.OutsideReach.ToString() + "\n";
                        strResult += "JointError:" + optimizeResult.OutOfRange_Singularity.ToString() + "\n";
                        strResult += "Solved:    " + optimizeResult.HasConfig.ToString();
                        
                        CAMConvertLogger.WriteToLog(strResult, DebugLevel.General);		
				
						// The path is corrected before it is stored on the operation data and
						// before speeds are updated from the convert settings.
						MotionOptimize.CorrectCircleUncertain(robotPathPreview);
						opr.theOperationData.RobotPath = robotPathPreview;
                        // Marks the stored robot path preview as out of date.
                        opr.theOperationData.RobotPathPreviewOutofData = true;

                        UICAMConverterSettings.Instance.Options.UpdateSpeed(robotPathPreview, opr.GetConvertSettings());
						
						result.Merge(optimizeResult);
                    }

                    // Reached by both successful and failed conversions, so progress always
                    // advances by the operation's full target count.
                    finishedTarget_Count += opr.GetToolPath().Count;
                    _bWorker.ReportProgress(finishedTarget_Count);

                }
                // Runs once per group, after all its operations, and only when the group's program
                // data has tool path entries.
                if(pg.programdata.ToolPath.Count > 0)
                {
                    AngleContinuityInProgramGroup.AngleContinuity(pg.programdata, pg.GetConvertSettings()._robotConfigSettings);
                }
            }
            return skipOprList;
        }


        #endregion

        /// <summary>
        /// Prepares and starts a run: it logs the group numbers, counts all targets for the bar
        /// maximum, warns about operations that will be skipped, then starts the worker and blocks
        /// on the progress dialog.
        /// </summary>
        private void m_BtnCovert_Click()
        {
            List<ProgramGroup> programgrouplist = _list;

            string startMsg = "Start to Convert ProgramGroup ";
            foreach (ProgramGroup pg in programgrouplist)
            {
                string name = pg.Name;
                // Takes the second space-separated word of the group name as its number; a name
                // like "Group 2" gives 2.
                name = name.Split(' ')[1];

                int index = 0;
                if( !int.TryParse(name, out index))
                {
                    // If any group name does not end in a number, the method returns before the
                    // worker starts, so nothing is converted and no progress dialog is shown.
                    return;
                }
                startMsg += index.ToString() + " ";
            }
            CAMConvertLogger.WriteToLog(startMsg, DebugLevel.General);		

			//progressing
            int totalTargetCount = 0;
            foreach (ProgramGroup pg in programgrouplist)
            {
                List<Operation> oprList = pg.Operationlist;
                foreach (Operation opr in oprList)
                {
                    totalTargetCount += opr.GetToolPath().Count();
                }
            }

            // Builds the warning text: one dashed line and the group name before each group's
            // first skipped operation, then each skipped operation indented by four spaces.
            bool hasoperationalertflag = false;
            string operationalertstr = string.Empty;
            string operationalert = "    ";
            bool operationalertfirstentryflag = false;

            foreach (ProgramGroup pg in programgrouplist)
            {
                operationalertfirstentryflag = false;
                List<Operation> oprList = pg.Operationlist;
                foreach (Operation opr in oprList)
                {
                    // Uses the same status test as the worker, so the warning lists exactly the
                    // operations the worker will skip.
                    if( opr.Robotpath.Status != NodeStatus.None &&
                        opr.Robotpath.Status != NodeStatus.Wrong &&
                        opr.Robotpath.Status != NodeStatus.OutOfTime )
                    {
                        hasoperationalertflag = true;
                        if (false == operationalertfirstentryflag)
                        {
                            operationalertstr = operationalertstr + "-------------------------------------\n";
                            operationalertstr = operationalertstr + pg.Name + "\n";
                            operationalertfirstentryflag = true;
                        }
                        operationalertstr = operationalertstr + operationalert + opr.Name + "\n";
                    }
                }
            }
            if(hasoperationalertflag)
            {
                FrmWarningWithDetail frm = new FrmWarningWithDetail(
                    ResManager.GetString("CONVERT_WARNING_TITLE"), ResManager.GetString("CONVERT_WARNING_NOT_CONVERT"), operationalertstr);
                frm.ShowDialog();
            }

            // The worker is started before the bar maximum is set and the dialog is shown.
            // Progress and completion events are handled on the UI thread, inside the dialog's
            // modal loop.
            _bWorker.RunWorkerAsync();
            _progressBar.SetBarMax(totalTargetCount);            
            _progressBar.ShowDialog();
        }

       

        #region Result display

		/// <summary>
		/// Adds a row of dashes in all six columns, used to separate program groups in the result
		/// list.
		/// </summary>
		private void _insertSplitFlag()
		{
			ListViewItem item = new ListViewItem("----------------------");
			item.SubItems.Add("----------------------");
			item.SubItems.Add("----------------------");
			item.SubItems.Add("----------------------");
			item.SubItems.Add("----------------------");
			item.SubItems.Add("----------------------");
			m_resultList.Items.Add(item);
		}

		/// <summary>
		/// Adds one row with a name and five count columns, in the same order as the headers added
		/// when the controls are built.
		/// </summary>
		private void _insertItem(string name, string total, string outReach, 
			                    string outRange, string solved, string dynamicError)
		{
			ListViewItem item = new ListViewItem(name);
			item.SubItems.Add(total);
			item.SubItems.Add(outReach);
			item.SubItems.Add(outRange);
			item.SubItems.Add(solved);
			item.SubItems.Add(dynamicError);
			m_resultList.Items.Add(item);
		}

		/// <summary>
		/// Fills the result list top-down. The first row is the merged summary; then, for each
		/// group, a separator row, the group's summed row and one row per converted operation.
		/// Skipped operations are left out of both the group sums and the per-operation rows.
		/// </summary>
		private void ShowConfigResult(ConfigurationResult result, List<ProgramGroup> list, List<Operation> skipOprList)
		{
			_insertItem("Summary", result.Count.ToString(), result.OutsideReach.ToString(), result.OutOfRange_Singularity.ToString(),
					result.HasConfig.ToString(), result.DynamicError.ToString());	
			foreach (ProgramGroup pg in list)
			{
				// insert a separator row
				_insertSplitFlag();

				int total = 0, outreach = 0, outrange = 0, solved = 0, dynError = 0;
				foreach (Operation opr in pg.Operationlist)
				{
					if(!skipOprList.Contains(opr))
					{
						// Group totals are summed from each operation's stored result. An
						// operation whose conversion failed still contributes whatever
						// ConvertResult it already held.
						total += opr.ConvertResult.Count;
						outreach += opr.ConvertResult.OutsideReach;
						outrange += opr.ConvertResult.OutOfRange_Singularity;
						solved += opr.ConvertResult.HasConfig;
						dynError += opr.ConvertResult.DynamicError;
					}
				}
				_insertItem(pg.Name, total.ToString(), outreach.ToString(), outrange.ToString(),
					solved.ToString(), dynError.ToString());

				foreach (Operation opr in pg.Operationlist)
				{
					if (!skipOprList.Contains(opr))
					{
                        // Refreshes the operation's node in the browser tree before its row is
                        // added.
                        MainClass.Browser.UpdateOperationNode(opr, false);
						string oprName = opr.Name;
						string total1 = opr.ConvertResult.Count.ToString();
						string outreach1 = opr.ConvertResult.OutsideReach.ToString();
						string outrange1 = opr.ConvertResult.OutOfRange_Singularity.ToString();
						string solved1 = opr.ConvertResult.HasConfig.ToString();
						string dynError1 = opr.ConvertResult.DynamicError.ToString();
						_insertItem(oprName, total1, outreach1, outrange1, solved1, dynError1);
					}
				}
			}
		}
		#endregion

        /// <summary>
        /// When the dialog closes, the selected browser node is run again. A robot node has its
        /// tool path hidden first.
        /// </summary>
        private void FrmConvertOptimize_FormClosed(object sender, FormClosedEventArgs e)
        {
            TreeNodeCAM tn = MainClass.Browser.GetSelectedNode() as TreeNodeCAM;
            if (null != tn)
            {
                if (tn is TreeNodeRobot)
                {
                    (tn as TreeNodeRobot).HideToolPath();
                }              
                tn.Action();
            }			
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer container; it is disposed with the form only when it has been created.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button m_BtnDisplay;
        private System.Windows.Forms.Button m_BtnUndo;
        private System.Windows.Forms.Button m_BtnOptimize;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.CheckBox m_CekP1;
        private System.Windows.Forms.CheckBox m_CekJ6;
        private System.Windows.Forms.CheckBox m_CekJ5;
        private System.Windows.Forms.CheckBox m_CekJ4;
        private System.Windows.Forms.CheckBox m_CekJ3;
        private System.Windows.Forms.CheckBox m_CekJ2;
        private System.Windows.Forms.CheckBox m_CekJ1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown m_NumP1Max;
        private System.Windows.Forms.NumericUpDown m_NumJ6Max;
        private System.Windows.Forms.NumericUpDown m_NumJ5Max;
        private System.Windows.Forms.NumericUpDown m_NumJ4Max;
        private System.Windows.Forms.NumericUpDown m_NumJ3Max;
        private System.Windows.Forms.NumericUpDown m_NumJ2Max;
        private System.Windows.Forms.NumericUpDown m_NumJ1Max;
        private System.Windows.Forms.NumericUpDown m_NumP1Min;
        private System.Windows.Forms.NumericUpDown m_NumJ6Min;
        private System.Windows.Forms.NumericUpDown m_NumJ5Min;
        private System.Windows.Forms.NumericUpDown m_NumJ4Min;
        private System.Windows.Forms.NumericUpDown m_NumJ3Min;
        private System.Windows.Forms.NumericUpDown m_NumJ2Min;
        private System.Windows.Forms.NumericUpDown m_NumJ1Min;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox m_CekOut;
        private System.Windows.Forms.CheckBox m_CekJoint;
        private System.Windows.Forms.CheckBox m_CekOver;
        private System.Windows.Forms.CheckBox m_CekWri;
        private System.Windows.Forms.CheckBox m_CekSin;
        private System.Windows.Forms.Button m_BtnOk;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListView m_resultList;

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then lets the base form
        /// release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the designer controls. Every joint and positioner field accepts
        /// -180 to 180 with two decimals. The result list fills the form, while the optimization
        /// group stays hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.m_BtnDisplay = new System.Windows.Forms.Button();
            this.m_BtnUndo = new System.Windows.Forms.Button();
            this.m_BtnOptimize = new System.Windows.Forms.Button();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.m_BtnOk = new System.Windows.Forms.Button();
            this.m_CekP1 = new System.Windows.Forms.CheckBox();
            this.m_CekJ6 = new System.Windows.Forms.CheckBox();
            this.m_CekJ5 = new System.Windows.Forms.CheckBox();
            this.m_CekJ4 = new System.Windows.Forms.CheckBox();
            this.m_CekJ3 = new System.Windows.Forms.CheckBox();
            this.m_CekJ2 = new System.Windows.Forms.CheckBox();
            this.m_CekJ1 = new System.Windows.Forms.CheckBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.m_NumP1Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ6Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ5Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ4Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ3Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ2Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ1Max = new System.Windows.Forms.NumericUpDown();
            this.m_NumP1Min = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ6Min = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ5Min = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ4Min = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ3Min = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ2Min = new System.Windows.Forms.NumericUpDown();
            this.m_NumJ1Min = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.m_CekOut = new System.Windows.Forms.CheckBox();
            this.m_CekJoint = new System.Windows.Forms.CheckBox();
            this.m_CekOver = new System.Windows.Forms.CheckBox();
            this.m_CekWri = new System.Windows.Forms.CheckBox();
            this.m_CekSin = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.m_resultList = new System.Windows.Forms.ListView();
            this.groupBox2.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumP1Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ6Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ5Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ4Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ3Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ2Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ1Max)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumP1Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ6Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ5Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ4Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ3Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ2Min)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ1Min)).BeginInit();
            this.groupBox3.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.m_BtnDisplay);
            this.groupBox2.Controls.Add(this.m_BtnUndo);
            this.groupBox2.Controls.Add(this.m_BtnOptimize);
            this.groupBox2.Controls.Add(this.groupBox4);
            this.groupBox2.Controls.Add(this.groupBox3);
            this.groupBox2.Location = new System.Drawing.Point(9, 10);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(438, 211);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Target Configuration optimization";
            this.groupBox2.Visible = false;
            // 
            // m_BtnDisplay
            // 
            this.m_BtnDisplay.Location = new System.Drawing.Point(423, 24);
            this.m_BtnDisplay.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnDisplay.Name = "m_BtnDisplay";
            this.m_BtnDisplay.Size = new System.Drawing.Size(148, 30);
            this.m_BtnDisplay.TabIndex = 4;
            this.m_BtnDisplay.Text = "Display Unsolved Targets";
            this.m_BtnDisplay.UseVisualStyleBackColor = true;
            // 
            // m_BtnUndo
            // 
            this.m_BtnUndo.Location = new System.Drawing.Point(223, 24);
            this.m_BtnUndo.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnUndo.Name = "m_BtnUndo";
            this.m_BtnUndo.Size = new System.Drawing.Size(164, 30);
            this.m_BtnUndo.TabIndex = 3;
            this.m_BtnUndo.Text = "Undo";
            this.m_BtnUndo.UseVisualStyleBackColor = true;
            // 
            // m_BtnOptimize
            // 
            this.m_BtnOptimize.Location = new System.Drawing.Point(14, 24);
            this.m_BtnOptimize.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnOptimize.Name = "m_BtnOptimize";
            this.m_BtnOptimize.Size = new System.Drawing.Size(159, 30);
            this.m_BtnOptimize.TabIndex = 2;
            this.m_BtnOptimize.Text = "Optimize";
            this.m_BtnOptimize.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.m_BtnOk);
            this.groupBox4.Controls.Add(this.m_CekP1);
            this.groupBox4.Controls.Add(this.m_CekJ6);
            this.groupBox4.Controls.Add(this.m_CekJ5);
            this.groupBox4.Controls.Add(this.m_CekJ4);
            this.groupBox4.Controls.Add(this.m_CekJ3);
            this.groupBox4.Controls.Add(this.m_CekJ2);
            this.groupBox4.Controls.Add(this.m_CekJ1);
            this.groupBox4.Controls.Add(this.label14);
            this.groupBox4.Controls.Add(this.label13);
            this.groupBox4.Controls.Add(this.label12);
            this.groupBox4.Controls.Add(this.label11);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.label9);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.m_NumP1Max);
            this.groupBox4.Controls.Add(this.m_NumJ6Max);
            this.groupBox4.Controls.Add(this.m_NumJ5Max);
            this.groupBox4.Controls.Add(this.m_NumJ4Max);
            this.groupBox4.Controls.Add(this.m_NumJ3Max);
            this.groupBox4.Controls.Add(this.m_NumJ2Max);
            this.groupBox4.Controls.Add(this.m_NumJ1Max);
            this.groupBox4.Controls.Add(this.m_NumP1Min);
            this.groupBox4.Controls.Add(this.m_NumJ6Min);
            this.groupBox4.Controls.Add(this.m_NumJ5Min);
            this.groupBox4.Controls.Add(this.m_NumJ4Min);
            this.groupBox4.Controls.Add(this.m_NumJ3Min);
            this.groupBox4.Controls.Add(this.m_NumJ2Min);
            this.groupBox4.Controls.Add(this.m_NumJ1Min);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label6);
            this.groupBox4.Controls.Add(this.label5);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.label2);
            this.groupBox4.Controls.Add(this.label1);
            this.groupBox4.Location = new System.Drawing.Point(238, 61);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox4.Size = new System.Drawing.Size(363, 145);
            this.groupBox4.TabIndex = 1;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Advanced";
            // 
            // m_BtnOk
            // 
            this.m_BtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_BtnOk.AutoSize = true;
            this.m_BtnOk.Location = new System.Drawing.Point(4, 72);
            this.m_BtnOk.Margin = new System.Windows.Forms.Padding(2);
            this.m_BtnOk.Name = "m_BtnOk";
            this.m_BtnOk.Size = new System.Drawing.Size(75, 28);
            this.m_BtnOk.TabIndex = 3;
            this.m_BtnOk.Text = "OK";
            this.m_BtnOk.UseVisualStyleBackColor = true;
            this.m_BtnOk.Click += new System.EventHandler(this.m_BtnOk_Click);
            // 
            // m_CekP1
            // 
            this.m_CekP1.AutoSize = true;
            this.m_CekP1.Location = new System.Drawing.Point(295, 118);
            this.m_CekP1.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekP1.Name = "m_CekP1";
            this.m_CekP1.Size = new System.Drawing.Size(15, 14);
            this.m_CekP1.TabIndex = 34;
            this.m_CekP1.UseVisualStyleBackColor = true;
            // 
            // m_CekJ6
            // 
            this.m_CekJ6.AutoSize = true;
            this.m_CekJ6.Location = new System.Drawing.Point(295, 102);
            this.m_CekJ6.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJ6.Name = "m_CekJ6";
            this.m_CekJ6.Size = new System.Drawing.Size(15, 14);
            this.m_CekJ6.TabIndex = 33;
            this.m_CekJ6.UseVisualStyleBackColor = true;
            // 
            // m_CekJ5
            // 
            this.m_CekJ5.AutoSize = true;
            this.m_CekJ5.Location = new System.Drawing.Point(295, 85);
            this.m_CekJ5.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJ5.Name = "m_CekJ5";
            this.m_CekJ5.Size = new System.Drawing.Size(15, 14);
            this.m_CekJ5.TabIndex = 32;
            this.m_CekJ5.UseVisualStyleBackColor = true;
            // 
            // m_CekJ4
            // 
            this.m_CekJ4.AutoSize = true;
            this.m_CekJ4.Location = new System.Drawing.Point(295, 69);
            this.m_CekJ4.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJ4.Name = "m_CekJ4";
            this.m_CekJ4.Size = new System.Drawing.Size(15, 14);
            this.m_CekJ4.TabIndex = 31;
            this.m_CekJ4.UseVisualStyleBackColor = true;
            // 
            // m_CekJ3
            // 
            this.m_CekJ3.AutoSize = true;
            this.m_CekJ3.Location = new System.Drawing.Point(295, 53);
            this.m_CekJ3.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJ3.Name = "m_CekJ3";
            this.m_CekJ3.Size = new System.Drawing.Size(15, 14);
            this.m_CekJ3.TabIndex = 30;
            this.m_CekJ3.UseVisualStyleBackColor = true;
            // 
            // m_CekJ2
            // 
            this.m_CekJ2.AutoSize = true;
            this.m_CekJ2.Location = new System.Drawing.Point(295, 37);
            this.m_CekJ2.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJ2.Name = "m_CekJ2";
            this.m_CekJ2.Size = new System.Drawing.Size(15, 14);
            this.m_CekJ2.TabIndex = 29;
            this.m_CekJ2.UseVisualStyleBackColor = true;
            // 
            // m_CekJ1
            // 
            this.m_CekJ1.AutoSize = true;
            this.m_CekJ1.Location = new System.Drawing.Point(295, 20);
            this.m_CekJ1.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJ1.Name = "m_CekJ1";
            this.m_CekJ1.Size = new System.Drawing.Size(15, 14);
            this.m_CekJ1.TabIndex = 28;
            this.m_CekJ1.UseVisualStyleBackColor = true;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(164, 118);
            this.label14.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(25, 13);
            this.label14.TabIndex = 27;
            this.label14.Text = "------";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(164, 102);
            this.label13.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(25, 13);
            this.label13.TabIndex = 26;
            this.label13.Text = "------";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(164, 85);
            this.label12.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(25, 13);
            this.label12.TabIndex = 25;
            this.label12.Text = "------";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(164, 69);
            this.label11.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(25, 13);
            this.label11.TabIndex = 24;
            this.label11.Text = "------";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(164, 53);
            this.label10.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(25, 13);
            this.label10.TabIndex = 23;
            this.label10.Text = "------";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(164, 37);
            this.label9.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(25, 13);
            this.label9.TabIndex = 22;
            this.label9.Text = "------";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(164, 20);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(25, 13);
            this.label8.TabIndex = 21;
            this.label8.Text = "------";
            // 
            // m_NumP1Max
            // 
            this.m_NumP1Max.DecimalPlaces = 2;
            this.m_NumP1Max.Location = new System.Drawing.Point(211, 118);
            this.m_NumP1Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumP1Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumP1Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumP1Max.Name = "m_NumP1Max";
            this.m_NumP1Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumP1Max.TabIndex = 20;
            // 
            // m_NumJ6Max
            // 
            this.m_NumJ6Max.DecimalPlaces = 2;
            this.m_NumJ6Max.Location = new System.Drawing.Point(211, 102);
            this.m_NumJ6Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ6Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ6Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ6Max.Name = "m_NumJ6Max";
            this.m_NumJ6Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ6Max.TabIndex = 19;
            // 
            // m_NumJ5Max
            // 
            this.m_NumJ5Max.DecimalPlaces = 2;
            this.m_NumJ5Max.Location = new System.Drawing.Point(211, 85);
            this.m_NumJ5Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ5Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ5Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ5Max.Name = "m_NumJ5Max";
            this.m_NumJ5Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ5Max.TabIndex = 18;
            // 
            // m_NumJ4Max
            // 
            this.m_NumJ4Max.DecimalPlaces = 2;
            this.m_NumJ4Max.Location = new System.Drawing.Point(211, 69);
            this.m_NumJ4Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ4Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ4Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ4Max.Name = "m_NumJ4Max";
            this.m_NumJ4Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ4Max.TabIndex = 17;
            // 
            // m_NumJ3Max
            // 
            this.m_NumJ3Max.DecimalPlaces = 2;
            this.m_NumJ3Max.Location = new System.Drawing.Point(211, 53);
            this.m_NumJ3Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ3Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ3Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ3Max.Name = "m_NumJ3Max";
            this.m_NumJ3Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ3Max.TabIndex = 16;
            // 
            // m_NumJ2Max
            // 
            this.m_NumJ2Max.DecimalPlaces = 2;
            this.m_NumJ2Max.Location = new System.Drawing.Point(211, 37);
            this.m_NumJ2Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ2Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ2Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ2Max.Name = "m_NumJ2Max";
            this.m_NumJ2Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ2Max.TabIndex = 15;
            // 
            // m_NumJ1Max
            // 
            this.m_NumJ1Max.DecimalPlaces = 2;
            this.m_NumJ1Max.Location = new System.Drawing.Point(211, 20);
            this.m_NumJ1Max.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ1Max.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ1Max.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ1Max.Name = "m_NumJ1Max";
            this.m_NumJ1Max.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ1Max.TabIndex = 14;
            // 
            // m_NumP1Min
            // 
            this.m_NumP1Min.DecimalPlaces = 2;
            this.m_NumP1Min.Location = new System.Drawing.Point(95, 118);
            this.m_NumP1Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumP1Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumP1Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumP1Min.Name = "m_NumP1Min";
            this.m_NumP1Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumP1Min.TabIndex = 13;
            // 
            // m_NumJ6Min
            // 
            this.m_NumJ6Min.DecimalPlaces = 2;
            this.m_NumJ6Min.Location = new System.Drawing.Point(95, 102);
            this.m_NumJ6Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ6Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ6Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ6Min.Name = "m_NumJ6Min";
            this.m_NumJ6Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ6Min.TabIndex = 12;
            // 
            // m_NumJ5Min
            // 
            this.m_NumJ5Min.DecimalPlaces = 2;
            this.m_NumJ5Min.Location = new System.Drawing.Point(95, 85);
            this.m_NumJ5Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ5Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ5Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ5Min.Name = "m_NumJ5Min";
            this.m_NumJ5Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ5Min.TabIndex = 11;
            // 
            // m_NumJ4Min
            // 
            this.m_NumJ4Min.DecimalPlaces = 2;
            this.m_NumJ4Min.Location = new System.Drawing.Point(95, 69);
            this.m_NumJ4Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ4Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ4Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ4Min.Name = "m_NumJ4Min";
            this.m_NumJ4Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ4Min.TabIndex = 10;
            // 
            // m_NumJ3Min
            // 
            this.m_NumJ3Min.DecimalPlaces = 2;
            this.m_NumJ3Min.Location = new System.Drawing.Point(95, 53);
            this.m_NumJ3Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ3Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ3Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ3Min.Name = "m_NumJ3Min";
            this.m_NumJ3Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ3Min.TabIndex = 9;
            // 
            // m_NumJ2Min
            // 
            this.m_NumJ2Min.DecimalPlaces = 2;
            this.m_NumJ2Min.Location = new System.Drawing.Point(95, 37);
            this.m_NumJ2Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ2Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ2Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ2Min.Name = "m_NumJ2Min";
            this.m_NumJ2Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ2Min.TabIndex = 8;
            // 
            // m_NumJ1Min
            // 
            this.m_NumJ1Min.DecimalPlaces = 2;
            this.m_NumJ1Min.Location = new System.Drawing.Point(95, 20);
            this.m_NumJ1Min.Margin = new System.Windows.Forms.Padding(2);
            this.m_NumJ1Min.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.m_NumJ1Min.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.m_NumJ1Min.Name = "m_NumJ1Min";
            this.m_NumJ1Min.Size = new System.Drawing.Size(53, 20);
            this.m_NumJ1Min.TabIndex = 7;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(17, 118);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(59, 13);
            this.label7.TabIndex = 6;
            this.label7.Text = "Positioner1";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(17, 102);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 5;
            this.label6.Text = "Joint6";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(17, 85);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 4;
            this.label5.Text = "Joint5";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(17, 69);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(35, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Joint4";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(17, 53);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Joint3";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(17, 37);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(35, 13);
            this.label2.TabIndex = 1;
            this.label2.Text = "Joint2";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(17, 20);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Joint1";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.m_CekOut);
            this.groupBox3.Controls.Add(this.m_CekJoint);
            this.groupBox3.Controls.Add(this.m_CekOver);
            this.groupBox3.Controls.Add(this.m_CekWri);
            this.groupBox3.Controls.Add(this.m_CekSin);
            this.groupBox3.Location = new System.Drawing.Point(7, 61);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox3.Size = new System.Drawing.Size(212, 145);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Basic";
            // 
            // m_CekOut
            // 
            this.m_CekOut.AutoSize = true;
            this.m_CekOut.Location = new System.Drawing.Point(20, 117);
            this.m_CekOut.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekOut.Name = "m_CekOut";
            this.m_CekOut.Size = new System.Drawing.Size(90, 17);
            this.m_CekOut.TabIndex = 4;
            this.m_CekOut.Text = "Out of Reach";
            this.m_CekOut.UseVisualStyleBackColor = true;
            // 
            // m_CekJoint
            // 
            this.m_CekJoint.AutoSize = true;
            this.m_CekJoint.Location = new System.Drawing.Point(20, 94);
            this.m_CekJoint.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekJoint.Name = "m_CekJoint";
            this.m_CekJoint.Size = new System.Drawing.Size(72, 17);
            this.m_CekJoint.TabIndex = 3;
            this.m_CekJoint.Text = "Joint Limit";
            this.m_CekJoint.UseVisualStyleBackColor = true;
            // 
            // m_CekOver
            // 
            this.m_CekOver.AutoSize = true;
            this.m_CekOver.Location = new System.Drawing.Point(20, 72);
            this.m_CekOver.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekOver.Name = "m_CekOver";
            this.m_CekOver.Size = new System.Drawing.Size(82, 17);
            this.m_CekOver.TabIndex = 2;
            this.m_CekOver.Text = "Over Travel";
            this.m_CekOver.UseVisualStyleBackColor = true;
            // 
            // m_CekWri
            // 
            this.m_CekWri.AutoSize = true;
            this.m_CekWri.Location = new System.Drawing.Point(20, 49);
            this.m_CekWri.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekWri.Name = "m_CekWri";
            this.m_CekWri.Size = new System.Drawing.Size(66, 17);
            this.m_CekWri.TabIndex = 1;
            this.m_CekWri.Text = "wrist Flip";
            this.m_CekWri.UseVisualStyleBackColor = true;
            // 
            // m_CekSin
            // 
            this.m_CekSin.AutoSize = true;
            this.m_CekSin.Location = new System.Drawing.Point(20, 26);
            this.m_CekSin.Margin = new System.Windows.Forms.Padding(2);
            this.m_CekSin.Name = "m_CekSin";
            this.m_CekSin.Size = new System.Drawing.Size(74, 17);
            this.m_CekSin.TabIndex = 0;
            this.m_CekSin.Text = "Singularity";
            this.m_CekSin.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.m_resultList);
            this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox5.Location = new System.Drawing.Point(0, 0);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox5.Size = new System.Drawing.Size(517, 245);
            this.groupBox5.TabIndex = 2;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Calculation Result";
            // 
            // m_resultList
            // 
            this.m_resultList.BackColor = System.Drawing.SystemColors.Control;
            this.m_resultList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_resultList.FullRowSelect = true;
            this.m_resultList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_resultList.Location = new System.Drawing.Point(2, 15);
            this.m_resultList.MultiSelect = false;
            this.m_resultList.Name = "m_resultList";
            this.m_resultList.Size = new System.Drawing.Size(513, 228);
            this.m_resultList.TabIndex = 0;
            this.m_resultList.UseCompatibleStateImageBehavior = false;
            this.m_resultList.View = System.Windows.Forms.View.Details;
            // 
            // FrmConvertOptimize
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(517, 245);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.groupBox2);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "FrmConvertOptimize";
            this.Text = "Convert";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmConvertOptimize_FormClosed);
            this.groupBox2.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumP1Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ6Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ5Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ4Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ3Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ2Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ1Max)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumP1Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ6Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ5Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ4Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ3Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ2Min)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumJ1Min)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
