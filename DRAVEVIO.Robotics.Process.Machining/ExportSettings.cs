/*
 * Holds the settings for exporting robot programs and the extension methods that reset them to
 * defaults (UpdateValues/updateValues) and copy them (Clone). ExportSettings groups three parts:
 * rule-library instruction counts, base options, and user options. Its constructor resets the base
 * and user parts, but the rule counts stay zero until UpdateValues is called with an
 * ExportRuleLibrary. ExportUserLocalAtts holds the per-export counters and names separately, and
 * ExportSettings.Clone does not copy it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Math;
using System.Windows.Forms;

namespace DRAVEVIO.Robotics.Process.Machining
{
	/// <summary>
	/// Each settings part gets a reset method and a copy method, and ExportSettings chains them
	/// over its parts.
	/// </summary>
	public static class ExportSettingsHelper
	{
		#region attributes related methods
		
		#region ExportRuleLibraryAtts related methods

		/// <summary>
		/// Overwrites all ten counts by asking the library how many template instructions each
		/// e_CNCBehavior has, so every earlier value is replaced.
		/// </summary>
		public static void UpdateValues(this ExportRuleLibraryAtts settings, ExportRuleLibrary _ruleLibrary)
		{
			settings._FileHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.FILEHEAD);
			settings._SplitMainFileHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.SPLITMAINFILEHEAD);
			settings._ProHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROHEAD);
			settings._ProCodeHead_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROCODEHEAD);
			settings._SplitMainProbody_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.SPLITMAINPROBODY);
			settings._ProCodeEnd_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROCODEEND);
			settings._ProEnd_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.PROEND);
			settings._FileEnd_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.FILEEND);
			settings._AxisAct_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.AXISACT);
			settings._AxisDeact_Num = _ruleLibrary.GetInstructionNum(e_CNCBehavior.AXISDEACT);
		}

		/// <summary>
		/// All fields are ints, so the copy shares nothing with the source.
		/// </summary>
		public static ExportRuleLibraryAtts Clone(this ExportRuleLibraryAtts settings)
		{
			return new ExportRuleLibraryAtts
			{
				_FileHead_Num = settings._FileHead_Num,
				_SplitMainFileHead_Num = settings._SplitMainFileHead_Num,
				_ProHead_Num = settings._ProHead_Num,
				_ProCodeHead_Num = settings._ProCodeHead_Num,
				_SplitMainProbody_Num = settings._SplitMainProbody_Num,
				_ProCodeEnd_Num = settings._ProCodeEnd_Num,
				_ProEnd_Num = settings._ProEnd_Num,
				_FileEnd_Num = settings._FileEnd_Num,
				_AxisAct_Num = settings._AxisAct_Num,
				_AxisDeact_Num = settings._AxisDeact_Num
			};
		}

		#endregion

		#region ExportBaseAtts related methods

		/// <summary>
		/// Puts new empty axis lists in place instead of clearing the old ones, so any list already
		/// handed out keeps its contents. Clearing _wobj makes Write_Wobj write nothing until a
		/// work object is set.
		/// </summary>
		public static void UpdateValues(this ExportBaseAtts settings)
		{
			settings.DefaultTemplateFileName = "Default_Export_Rules_Library.xml";
			settings.AxisNameList = new List<string>();
			settings.AxisIndexList = new List<int>();
			settings.RobotName = "R_12";
			settings.strLineSpace = "  ";
			settings._fileFord = string.Empty;
			settings.TemplateFold = string.Empty;
			settings._wobj = null;
			settings._strdefaultSpeed = "customized_speeddata";
		}

		/// <summary>
		/// The axis lists are copied element by element, so adding to the clone's list leaves the
		/// source unchanged. The fields marked NonSerialized are copied here too, even though
		/// serialization drops them.
		/// </summary>
		public static ExportBaseAtts Clone(this ExportBaseAtts settings)
		{
			ExportBaseAtts newClone = new ExportBaseAtts();
			newClone.DefaultTemplateFileName = settings.DefaultTemplateFileName;
			newClone.AxisNameList = new List<string>();
			foreach (string axisName in settings.AxisNameList)
			{
				newClone.AxisNameList.Add(axisName);
			}
			newClone.AxisIndexList = new List<int>();
			foreach(int axisindex in settings.AxisIndexList)
			{
				newClone.AxisIndexList.Add(axisindex);
			}
			newClone.RobotName = settings.RobotName;
			newClone.strLineSpace = settings.strLineSpace;
			newClone._fileFord = settings._fileFord;
			newClone.TemplateFold = settings.TemplateFold;
			newClone._strdefaultSpeed = settings._strdefaultSpeed;
			newClone._wobj = settings._wobj;
			return newClone;
		}

		#endregion

		#region ExportUserDefinedAtts related methods

		/// <summary>
		/// ModuleName, RoutineName and the sub names are not set here, so on a new object they stay
		/// null until the caller fills them. BuildKeyWords calls ToString on them.
		/// </summary>
		public static void updateValues(this ExportUserDefinedAtts settings)
		{
			settings.Max = 0;
			settings.MaxType = 0;
			settings.Split = true;
			settings.ShowToolAndWork = true;
			settings.UseSpeed = false;
			settings.MaxLineCountInSubFile = -1;
			// Builds the default zone that Write_Zone declares in the program.
			Zoneinfo defaultZone = new Zoneinfo();
			defaultZone.Name = "customized_zone";
			defaultZone.PathTcpPath = 1.0;
			defaultZone.PathOrientation = 15.0;
			defaultZone.PathExiAxis = 15.0;
			defaultZone.Orientation = 1.5;
			defaultZone.LinearAxis = 15.0;
			defaultZone.RotatingAxis = 1.5;
			settings.ZONE = defaultZone;
			// Zone holds the name that move instructions use for the zone, and it must match the
			// name declared by ZONE, so both come from the same object.
			settings.Zone = defaultZone.Name;
		}

		/// <summary>
		/// Changes only the split limits and module and routine names, so zone, speed and
		/// ShowToolAndWork keep their current values.
		/// </summary>
		public static void updateValuesforVCSimulation(this ExportUserDefinedAtts settings, string moduleName, string routineName)
		{
			settings.Split = true;
			settings.MaxType = 0;
			settings.Max = 1500;
			settings.ModuleName = moduleName;
			settings.RoutineName = routineName;
			settings.SubModuleName = "mVC_sim_m";
			settings.SubRoutineName = "mVC_sim_r";
			settings.UseSpeed = false;		
		}

		public static ExportUserDefinedAtts Clone(this ExportUserDefinedAtts settings)
		{
			// FileFord is read through its getter, so a source with no directory set gives the
			// clone an explicit "HOME/" + ModuleName value. For example, with ModuleName "M1" the
			// clone stores "HOME/M1" and no longer follows later changes to its own ModuleName.
			return new ExportUserDefinedAtts
			{
				Max = settings.Max,
				MaxType = settings.MaxType,
				Split = settings.Split,
				Zone = settings.Zone,
				ShowToolAndWork = settings.ShowToolAndWork,
				UseSpeed = settings.UseSpeed,
				ModuleName = settings.ModuleName,
				RoutineName = settings.RoutineName,
				SubModuleName = settings.SubModuleName,
				SubRoutineName = settings.SubRoutineName,
				Speed = settings.Speed,
				MaxLineCountInSubFile = settings.MaxLineCountInSubFile,
				ZONE = settings.ZONE,
				FileFord = settings.FileFord
			};
		}
		#endregion

		#region ExportUserLocalAtts related methods

		/// <summary>
		/// Resets the per-export counters and names to zero or empty. SpeedSuffixNumber starts at
		/// 1, not 0.
		/// </summary>
		public static void updateValues(this ExportUserLocalAtts settings)
		{
			settings._strCurSpeed = string.Empty;
			settings._SplitNum = 0;
			settings._SplitCount = 0;
			settings._Linecount = 0;
			settings._operationNum = 0;
			settings._curoperation = 0;
			settings.strTool = string.Empty;
			settings.CurrentSubModuleName = string.Empty;
			settings.CurrentSubRoutineName = string.Empty;
			settings.SpeedSuffixNumber = 1;
			settings.lineNumEachB = 0;
			settings._fullNum = 0;
			settings.FirstOperation = false;
			settings.EndOperation = false;
		}

		public static ExportUserLocalAtts Clone(this ExportUserLocalAtts settings)
		{
			return new ExportUserLocalAtts
			{
				_strCurSpeed = settings._strCurSpeed,
				_SplitNum = settings._SplitNum,
				_SplitCount = settings._SplitCount,
				_Linecount = settings._Linecount,
				_operationNum = settings._operationNum,
				_curoperation = settings._curoperation,
				strTool = settings.strTool,
				CurrentSubModuleName = settings.CurrentSubModuleName,
				CurrentSubRoutineName = settings.CurrentSubRoutineName,
				SpeedSuffixNumber = settings.SpeedSuffixNumber,
				lineNumEachB = settings.lineNumEachB,
				_fullNum = settings._fullNum,
				FirstOperation = settings.FirstOperation,
				EndOperation = settings.EndOperation
			};
		}

		#endregion

		#endregion

		#region settings related methods

		/// <summary>
		/// Resets only the base and user parts. The rule-library counts need the overload that
		/// takes an ExportRuleLibrary.
		/// </summary>
		public static void UpdateValues(this ExportSettings settings)
		{
			UpdateValues(settings.exportBaseAtts);			
			updateValues(settings.exportUserDefinedAtts);			
		}

		public static void UpdateValues(this ExportSettings settings, ExportRuleLibrary ruleLibrary)
		{
			UpdateValues(settings.exportRuleLibraryAtts, ruleLibrary);
		}

		/// <summary>
		/// Copies each part through its own Clone, so the base axis lists are independent. No
		/// ExportUserLocalAtts is involved.
		/// </summary>
		public static ExportSettings Clone(this ExportSettings settings)
		{
			return new ExportSettings
			{
				exportRuleLibraryAtts = Clone(settings.exportRuleLibraryAtts),
				exportBaseAtts = Clone(settings.exportBaseAtts),
				exportUserDefinedAtts = Clone(settings.exportUserDefinedAtts)
			};
		}

		#endregion
	}
	
	#region tools for export settings

	#region single attributes class
    /// <summary>
    /// Instruction counts per export behavior, filled from a rule library by UpdateValues.
    /// </summary>
    [Serializable]
	public class ExportRuleLibraryAtts
	{
		public int _FileHead_Num;
		public int _SplitMainFileHead_Num;
		public int _ProHead_Num;
		public int _ProCodeHead_Num;
		public int _SplitMainProbody_Num;
		public int _ProCodeEnd_Num;
		public int _ProEnd_Num;
		public int _FileEnd_Num;
		public int _AxisAct_Num;
		public int _AxisDeact_Num;
	}

    [Serializable]
	public class ExportBaseAtts
	{
		public string strLineSpace;
		public string DefaultTemplateFileName;
		public List<string> AxisNameList;
		public List<int> AxisIndexList;
		public string RobotName;
		public string _fileFord;
        /// <summary>
        /// NonSerialized fields come back null after binary deserialization, whatever value they
        /// had before it.
        /// </summary>
        [NonSerialized]
		public string TemplateFold;
        [NonSerialized]
		public WorkObjectInfo _wobj;
		public string _strdefaultSpeed;
	}

    [Serializable]
	public class ExportUserDefinedAtts
	{
		public int Max;
		public int MaxType;
		public bool Split;
		public string Zone;
		public bool ShowToolAndWork;
		public bool UseSpeed;
		public string ModuleName;
		public string RoutineName;
		public string SubModuleName;
		public string SubRoutineName;
		public Speedinfo Speed;
		public Zoneinfo ZONE;
		public int MaxLineCountInSubFile;
        /// <summary>
        /// Because it is not serialized, a deserialized object falls back to the default path in
        /// FileFord.
        /// </summary>
        [NonSerialized]
        private string _relativeDir;
        public string FileFord
        {
            get
            {
                // An empty or null directory gives "HOME/" plus ModuleName, so the getter never
                // returns an empty string.
                if (string.IsNullOrEmpty(_relativeDir))
                {
                    return @"HOME/" + ModuleName;
                }
                else
                    return _relativeDir;
            }
            set
            {
                _relativeDir = value;
            }
        }
	}

    //locally defined, invisible to user attributes
    [Serializable]
    public class ExportUserLocalAtts
    {
        public string _strCurSpeed;
        public int _SplitNum;
        public int _SplitCount;
        public int _fullNum;
        public int _Linecount;
        public int _operationNum;
        public int _curoperation;
        public string strTool;
        public string CurrentSubModuleName;
        public string CurrentSubRoutineName;
        public int SpeedSuffixNumber;
        public double lineNumEachB;

        public bool FirstOperation;
        public bool EndOperation;

        /// <summary>
        /// Running the reset here leaves CurrentSubModuleName and CurrentSubRoutineName empty
        /// rather than null, so BuildKeyWords can call ToString on them right after construction.
        /// </summary>
        public ExportUserLocalAtts()
        {
            this.updateValues();
        }
    }

    #endregion

    #region whole settings class

    [Serializable]
    public class ExportSettings
    {
        /// <summary>
        /// Field initializers run before the constructor body, so UpdateValues finds all three
        /// parts already created.
        /// </summary>
        public ExportRuleLibraryAtts exportRuleLibraryAtts = new ExportRuleLibraryAtts();
        public ExportBaseAtts exportBaseAtts = new ExportBaseAtts();
        public ExportUserDefinedAtts exportUserDefinedAtts = new ExportUserDefinedAtts();
        public ExportSettings()
        {
            this.UpdateValues();
        }
    }

    #endregion

	#endregion
}
