/*
 * Holds the shared state of the conversion: a root object with the robot group, tool setup and
 * five-axis parameters, a holder for the CNC code parser, and the UI settings such as the rule
 * template file, path file name, colours and offset list. Each of these is reached through a
 * static Instance created at type load, and CAMConvertMainDatas and UICAMConverterSettings also
 * let Instance be replaced. Kin5AxisParam copies the axis data of a five-axis machine description
 * and serializes itself through SerializationHelper.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.RobotStudio.Stations.Forms;
using DRAVEVIO.Robotics.Process.Simulation;
using DRAVEVIO.Robotics.RobotStudio.Environment;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.Controllers.IOSystemDomain;
using DRAVEVIO.Robotics.Controllers.RapidDomain;
using DRAVEVIO.Robotics.Process.Machining;
using DRAVEVIO.Robotics.Process.PathEdit;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.WorkEnvelope;
using System.IO;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Serialization;
namespace DRAVEVIO.Robotics.CAMConvert
{
    /// <summary>
    /// The constructor is private; the object comes from the static initialiser or is swapped in
    /// through the Instance setter, and the three root values start as new objects, so their
    /// getters return null only after a setter assigns null.
    /// </summary>
    [Serializable]
    public class CAMConvertMainDatas
    {
        private CAMConvertMainDatas()
        {
        }

        /// <summary>
        /// //作为UI命令生成器所有数据的根
        /// </summary>
        public static CAMConvertMainDatas Instance
        {
            get { return CAMConvertMainDatas.instance; }
            set { CAMConvertMainDatas.instance = value; }
        }
        /// <summary>
        /// 根数据一
        /// </summary>
        public RobotGroup RobotGroupRoot
        {
            get { return _robotGroup; }
            set { _robotGroup = value; }
        }
        /// <summary>
        /// 根数据二
        /// </summary>
        public ToolSetup ToolSetup
        {
            get { return _toolSetup; }
            set { _toolSetup = value; }
        }
        /// <summary>
        /// 根数据三
        /// </summary>
        public Kin5AxisParam Kin5AxisParam
        {
            get { return _kin5AxisParam; }
            set { _kin5AxisParam = value; }
        }

        /// <summary>
        /// Set inline, so a fresh instance already has an empty robot group, a tool setup and
        /// five-axis parameters of type AC_Head_Table.
        /// </summary>
        private RobotGroup _robotGroup = new RobotGroup();
        private ToolSetup _toolSetup = new ToolSetup();
        private Kin5AxisParam _kin5AxisParam = new Kin5AxisParam();

        private static CAMConvertMainDatas instance = new CAMConvertMainDatas();
    }
    /// <summary>
    /// Holder with a private constructor and a read-only Instance; Parser stays null until
    /// something assigns it.
    /// </summary>
    public class CAMConvertHandlers
    {
        /// <summary>
        /// 处理机器代码
        /// </summary>
        public CNCCodeParser Parser
        { get; set; }

        private CAMConvertHandlers()
        {
        }

        public static CAMConvertHandlers Instance
        {
            get { return instance; }
        }

        private static CAMConvertHandlers instance = new CAMConvertHandlers();
    }

    /// <summary>
    /// 该类主要用来绑定ToolPath数据和界面，其意义主要用来使代码变得简洁
    /// </summary>
   [Serializable]
    public class UICAMConverterSettings
    {
        /// <summary>
        /// 默认数控代码模板文件名
        /// </summary>
        public const string DefaultGCodeTemplateFileName = "ISO_GCode_Rules_Library.xml";

        /// <summary>
        /// Created on first read through Options, so that getter never returns null, even after
        /// null has been assigned.
        /// </summary>
        CCOptions _options;
        int _curStep;
        /// <summary>
        /// Null or empty means the default template name; the getter substitutes that name and
        /// stores it.
        /// </summary>
        string _GCodeTemplateFileName;

       public static UICAMConverterSettings Instance
        {
            get { return instance; }
            set { instance = value; }
        }
        public CCOptions Options
        {
            get
            {
                if (_options == null)
                {
                    _options = new CCOptions();
                }
                return _options;
            }
            set { _options = value; }
        }

        public Color ColorNormal
        {
            get { return _colorNormal; }
            set { _colorNormal = value; }
        }

        public Color Colorkey
        {
            get { return _colorKey; }
            set { _colorKey = value; }
        }

        /// <summary>
        /// The setter copies the given items into the existing list instead of replacing it, so
        /// earlier readers keep a valid reference; passing null throws from AddRange.
        /// </summary>
        public List<double[]> ListOffset
        {
            get { return _listOffset; }
            set { _listOffset.Clear(); _listOffset.AddRange(value); }
        }

        /// <summary>
        /// 当前导入的步骤,在下面没有使用到
        /// </summary>
        public int CurStep
        {
            get { return _curStep; }
            set { _curStep = value; }
        }
        /// <summary>
        /// UI导入模板标签名
        /// </summary>
        public string ImportTemplatePath
        {
            // Joins the template folder with a name read from resources; ExportTemplatePath below
            // works the same way.
            get { return Path.Combine(TemplatePath, ResManager.GetString("TXT_IMPORT_TEMPLATE")); }
        }
        /// <summary>
        /// UI导出模板标签名
        /// </summary>
        public string ExportTemplatePath
        {
            get { return Path.Combine(TemplatePath, ResManager.GetString("TXT_EXPORT_TEMPLATE")); }
        }

        /// <summary>
        /// 数控机床模板路径
        /// </summary>
        public string TemplatePath
        {
            // Resolved on every read against the folder of the executing assembly; a rooted value is used as is.
            get { return Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), _TemplatePath); }
            set { _TemplatePath = value; }
        }

        /// <summary>
        /// 指定当前使用的数控代码转换规则模板文件名
        /// </summary>
        public string GCodeTemplateFileName
        {
            get 
            {
                // Covers both null and empty, so assigning either falls back to the default rules
                // file name.
                if (string.IsNullOrEmpty(_GCodeTemplateFileName))
                {
                    _GCodeTemplateFileName = DefaultGCodeTemplateFileName;
                }
                return _GCodeTemplateFileName; 
            }
            set { _GCodeTemplateFileName = value; }
        }

        /// <summary>
        /// 刀路文件全路径文件名
        /// </summary>
        public string FilePathName
        {
            get
            {
                return _filePathName;
            }
            set
            {
                // Setting the full path also updates FileNameWithoutExt; for example a path ending
                // in part01.nc gives part01, and a null path gives null.
                _filePathName = value;
                this.FileNameWithoutExt = Path.GetFileNameWithoutExtension(_filePathName);
            }
        }

        /// <summary>
        /// 刀路文件不包含扩展名的文件名
        /// </summary>
        public string FileNameWithoutExt
        {
            get
            {
                return _fileNameWithoutExt;
            }
            set
            {
                _fileNameWithoutExt = value;
            }
        }

        Color _colorNormal = Color.Black;
        Color _colorKey = Color.Blue;
        List<double[]> _listOffset = new List<double[]>();
        string _TemplatePath = ResManager.GetString("TXT_TEMPLATEPATH");
        string _filePathName = string.Empty;
        string _fileNameWithoutExt = string.Empty;

        /// <summary>
        /// Created at type load; the private constructor leaves every field at its initial value.
        /// </summary>
        static UICAMConverterSettings instance = new UICAMConverterSettings();

        private UICAMConverterSettings()
        {
   
        }

        /// <summary>
        /// Appends six zero offsets of three values each to whatever the list already holds, so
        /// calling it twice leaves twelve entries.
        /// </summary>
        public void InitOffsetList() 
        { 
            ListOffset.Add(new double[3] { 0, 0, 0 });
            ListOffset.Add(new double[3] { 0, 0, 0 });
            ListOffset.Add(new double[3] { 0, 0, 0 });
            ListOffset.Add(new double[3] { 0, 0, 0 });
            ListOffset.Add(new double[3] { 0, 0, 0 });
            ListOffset.Add(new double[3] { 0, 0, 0 });
        }

    }

    /// <summary>
    /// Flat copy of a five-axis machine description: machine type, pivot distance and, for the
    /// fourth and fifth rotary axes, name, plane, rotation direction, axis vector and centre
    /// offset.
    /// </summary>
    [Serializable]
    public class Kin5AxisParam : ISerializable
    {
        // axis4 属性
        public Kin5AxisCNCM.MachineType type;
        public double pivot_distance; /// 重要属性


        public Kin5AxisCNCM.RotoaryAxisName axis4_name;/// 重要属性
        public Kin5AxisCNCM.RotoaryAxisPlane axis4_plane;/// 重要属性
        public Kin5AxisCNCM.AxisRotation axis4_rotation;/// 重要属性
        public Vector3 axis4_vector;/// 重要属性
        public Vector3 axis4_center_offset;/// 重要属性

        // axis5 属性
        public Kin5AxisCNCM.RotoaryAxisName axis5_name;/// 重要属性
        public Kin5AxisCNCM.RotoaryAxisPlane axis5_plane;/// 重要属性
        public Kin5AxisCNCM.AxisRotation axis5_rotation;/// 重要属性
        public Vector3 axis5_vector;/// 重要属性
        public Vector3 axis5_center_offset;/// 重要属性

        /// <summary>
        /// Every value except the machine type stays at its zero default; the type is set to
        /// AC_Head_Table.
        /// </summary>
        public Kin5AxisParam() 
        {
            this.type = Kin5AxisCNCM.MachineType.AC_Head_Table;
        }

        /// <summary>
        /// Copies the type and pivot distance, then each of the five values of Axis4 and Axis5 one
        /// to one into the matching fields.
        /// </summary>
        public Kin5AxisParam(Kin5AxisCNCM.Kin5AxisData data)
        {
            this.type = data.Type;
            this.pivot_distance = data.pivot_distance;

            this.axis4_name = data.Axis4.axis_name;
            this.axis4_plane = data.Axis4.axis_plane;
            this.axis4_rotation = data.Axis4.axis_rotation;
            this.axis4_vector = data.Axis4.axis_vector;
            this.axis4_center_offset = data.Axis4.axis_center_offset;

            this.axis5_name = data.Axis5.axis_name;
            this.axis5_plane = data.Axis5.axis_plane;
            this.axis5_rotation = data.Axis5.axis_rotation;
            this.axis5_vector = data.Axis5.axis_vector;
            this.axis5_center_offset = data.Axis5.axis_center_offset;         
        }

        /// <summary>
        /// Custom serialization hands the whole object to SerializationHelper for writing, and the
        /// protected constructor below reads it back with SetObjectData, so both must cover the
        /// same fields.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.GetObjectData(info, null, this);
        }

        /// <summary>
        /// Deserialization constructor required by ISerializable; the formatter calls it with the
        /// data written by GetObjectData.
        /// </summary>
        protected Kin5AxisParam(SerializationInfo info, StreamingContext context)
        {
            SerializationHelper.SetObjectData(info,null,this);
        }
    }
}
