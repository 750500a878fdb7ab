/*
 * Declares the enums, interfaces and delegates shared by the machining code. These cover the codes
 * that a numerical-control line can carry, the motion types used at different stages of path
 * conversion, and the path group and external axis kinds. They also cover the parser's callbacks,
 * progress reporting and syntax check results. Several motion enums share member names but not
 * numeric values, so a value has to be mapped by name rather than cast from one enum to another.
 * PathGroupType decides how TargetConfigOptimizer spreads a new config setting through its
 * settings tree.
 */
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;
using DRAVEVIO.Robotics.RobotStudio;
using DRAVEVIO.Robotics.RobotStudio.Stations;
using DRAVEVIO.Robotics.Process.Motion;
using DRAVEVIO.Robotics.Process.Motion.Geometry;
namespace DRAVEVIO.Robotics.Process.Machining
{
    /// <summary>
    /// 非运动行的控制指令
    /// </summary>
    public enum e_CNCBehavior
    {
        /// <summary>
        /// X轴坐标
        /// </summary>
        X,
        /// <summary>
        /// Y轴坐标
        /// </summary>
        Y,
        /// <summary>
        /// Z轴坐标
        /// </summary>
        Z,
        /// <summary>
        /// X方向上的单位化方向向量
        /// </summary>
        I,
        /// <summary>
        /// Y方向上的单位化方向向量
        /// </summary>
        J,
        /// <summary>
        /// Z方向上的单位化方向向量
        /// </summary>
        K,
        /// <summary>
        /// X方向上的角度
        /// </summary>
        A,
        /// <summary>
        /// Y方向上的角度
        /// </summary>
        B,
        /// <summary>
        /// Z方向上的角度
        /// </summary>
        C,
        /// <summary>
        /// 设定的速度值
        /// </summary>
        F,
        /// <summary>
        /// 设定的主轴转速
        /// </summary>
        S,
        /// <summary>
        /// 刀具长度补偿
        /// </summary>
        D,
        /// <summary>
        /// 刀具长度补偿
        /// </summary>
        H,
        /// <summary>
        /// 设置逼近模式为快速移动
        /// </summary>
        RAPID,
        /// <summary>
        /// 设置逼近模式为直线
        /// </summary>
        LINEAR,
        /// <summary>
        /// 顺时针圆弧
        /// </summary>
        CW_ARC,
        /// <summary>
        /// 逆时针圆弧
        /// </summary>
        CCW_ARC,
        /// <summary>
        /// G17
        /// </summary>
        PLANE_XY,
        /// <summary>
        /// G18
        /// </summary>
        PLANE_ZX,
        /// <summary>
        /// G19
        /// </summary>
        PLANE_ZY,
        /// <summary>
        /// G53
        /// </summary>
        MachineCoord,
        /// <summary>
        /// G54
        /// </summary>
        SubCoord0,
        /// <summary>
        /// G55
        /// </summary>
        SubCoord1,
        /// <summary>
        /// G56
        /// </summary>
        SubCoord2,
        /// <summary>
        /// G57
        /// </summary>
        SubCoord3,
        /// <summary>
        /// G58
        /// </summary>
        SubCoord4,
        /// <summary>
        /// G59
        /// </summary>
        SubCoord5,
        /// <summary>
        /// 公制
        /// </summary>
        UNIT_MM,
        /// <summary>
        /// 英寸
        /// </summary>
        UNIT_INCH,
        /// <summary>
        /// G90
        /// </summary>
        ABSOLUTE,
        /// <summary>
        /// G91
        /// </summary>
        INCREMENTAL,
        /// <summary>
        /// G92
        /// </summary>
        ZERORESET,
        /// <summary>
        /// R:圆弧半径
        /// </summary>
        RADIUS_ARC,
        /// <summary>
        /// 转速1,0-200r/min
        /// </summary>
        SPEED1,
        /// <summary>
        /// 转速2,200-500r/min
        /// </summary>
        SPEED2,
        /// <summary>
        /// 转速3,500以上,r/min
        /// </summary>
        SPEED3,
        /// <summary>
        /// 主轴正转
        /// </summary>
        SPINDLE_CW,
        /// <summary>
        /// 主轴反转
        /// </summary>
        SPINDLE_CCW,
        /// <summary>
        /// 主轴停转
        /// </summary>
        SPINDLE_STOP,
        /// <summary>
        /// M6
        /// </summary>
        TOOL_CHANGE,
        /// <summary>
        /// Txx
        /// </summary>
        TOOL_NUMBER,
        /// <summary>
        /// 程序开头GCode主体
        /// </summary>
        FILEHEAD,
        /// <summary>
        /// 从文件开头到程序段的GCode
        /// </summary>
        SUBFILEHEAD,
        /// <summary>
        /// 分割的主文件程序开头GCode主体
        /// </summary>
        SPLITMAINFILEHEAD,
        /// <summary>
        /// 分割的主文件程序开头绝对值操作
        /// </summary>
        PROHEAD,
        /// <summary>
        /// 分割的主文件程序开头相对值操作
        /// </summary>
        SUBPROHEAD,
        /// <summary>
        /// 程序开头程序代号主体
        /// </summary>
        PROCODEHEAD,
        /// <summary>
        /// 轴被激活操作
        /// </summary>
        AXISACT,
        /// <summary>
        /// 分割的主文件程序体
        /// </summary>
        SPLITMAINPROBODY,
        /// <summary>
        /// 轴退出操作
        /// </summary>
        AXISDEACT,
        /// <summary>
        /// 该分割段程序代号的结尾
        /// </summary>
        PROCODEEND,
        /// <summary>
        /// 每段程序的结尾
        /// </summary>
        PROEND,
        /// <summary>
        /// 程序文件的结尾
        /// </summary>
        FILEEND,
        /// <summary>
        /// I,J,K的解释
        /// </summary>
        ARC,
        /// <summary>
        /// 未定义的代码
        /// </summary>
        UDE,
        /// <summary>
        /// 刀具长度补偿
        /// </summary>
        TOOL_HEIGHT_COMP,
        /// <summary>
        /// 取消刀具长度补偿
        /// </summary>
        TOOL_HEIGHT_COMP_CANCEL,
        /// <summary>
        /// 3+2定向加工
        /// </summary>
        FANUC_3_2,
        /// <summary>
        /// 工具末端长度模式，如20%用20%表示200mm
        /// </summary>
        TCPMode,
        /// <summary>
        /// 长轴名称定义, 使用AxxNm格式，xx为数字，代表恢复后的轴号，如果定义多个则用下划线分割，N为名称
        /// </summary>
        AxisName
    }

    /// <summary>
    /// 指令类型
    /// </summary>
    public enum e_CNCType
    {
        /// <summary>
        /// 运动行
        /// </summary>
        MOTION,
        /// <summary>
        /// 无运动行
        /// </summary>
        NOMOTION,
        /// <summary>
        /// 状态行
        /// </summary>
        STATE
    }

    /// <summary>
    /// ProcessPath1用的MoveType
    /// </summary>
    public enum CL_MoveType
    {
        /// <summary>
        /// Linear = 0, Joint = 1 and Circular = 2 match the numbers of MoveType, so a cast between
        /// the two keeps the meaning. e_MotionType puts Joint first (Joint = 0, Linear = 1), so it
        /// cannot be cast the same way.
        /// </summary>
        Linear = 0,
        Joint,
        Circular
    }

    /// <summary>
    /// 数控代码的运动类型
    /// </summary>
    public enum NC_MoveType
    {
        /// <summary>
        /// Rapid is 0, so the default value of an NC_MoveType field is Rapid, not None.
        /// </summary>
        Rapid = 0,
        Linear,
        CW_Arc,
        CCW_Arc,
        /// <summary>
        /// None is listed last but set to -1; CW_Arc and CCW_Arc keep the values 2 and 3.
        /// </summary>
        None = -1
    }

    /// <summary>
    /// 运动行的逼近类型
    /// </summary>
    public enum e_MotionType
    {
        /// <summary>
        /// 关节
        /// </summary>
        Joint,
        /// <summary>
        /// 线性
        /// </summary>
        Linear,
        /// <summary>
        /// 不起作用
        /// </summary>
        CircularVia,
        /// <summary>
        /// 默认圆
        /// </summary>
        Circular
    }

    /// <summary>
    /// 路径组的类型： 机器人程序目标组； 程序组； 工序组。 部分的参数可以在不同的组中进行修改 。
    /// </summary>
    public enum PathGroupType
    {
        /// <summary>
        /// Under RobotGroup, a child setting is overwritten only when both its group setting and
        /// the child itself inherit.
        /// </summary>
        RobotGroup = 0,
        /// <summary>
        /// Under ProgramGroup, the child's own Inherit flag alone decides whether it is
        /// overwritten.
        /// </summary>
        ProgramGroup,
        /// <summary>
        /// Under Operation, every child setting is overwritten whatever its Inherit flags say.
        /// </summary>
        Operation,
        Group = RobotGroup,
        Program = ProgramGroup,
        IndpProgram = Operation
    }

    /// <summary>
    /// 外部轴配合
    /// </summary>
    public enum SettingType
    {
        /// <summary>
        /// NONE is 0 and therefore the default value.
        /// </summary>
        NONE = 0,
        POSITIONER,
        TRACK,
        Positioner = POSITIONER,
        Track = TRACK
    }

    public interface ITranslateWobj02ActWobj
    {
        /// <summary>
        /// Returns nothing; the result can be written into matInActWobj through ref, so the caller
        /// supplies the matrix to fill.
        /// </summary>
        void Translate(Matrix4 matInWobj0, ref Matrix4 matInActWobj, double dExAxisValue);
        void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame);
    }

    //从originMat转换到活动工件坐标系下的接口类数据结构
    public interface ITranslateoriginMat2Wobj0
    {
        void SetRobotBaseFrame(Matrix4 MatRobotBaseFrame);
        /// <summary>
        /// Prepare receives the whole list and Translate receives one target with its index, so an
        /// implementation can relate each target to what it gathered from the list.
        /// </summary>
        void Prepare(List<TargetInfo> targets);
        void Translate(TargetInfo target, int targetIndex);
    }

    /// <summary>
    /// 用于们工艺加工路径来源。 若为文件类型即有文件扩展名等信息其它类型时 表示由其它动作生成的或直接读取规划器的 。
    /// </summary>
    public enum SourceFileType
    {
        /// <summary>
        /// G:Code Source  保留使用  代码已经存在则为此类型 直接传进调试管理器的原始
        /// </summary>
        GCode = 0,

        /// <summary>
        /// APT 格式
        /// </summary>
        APT,
        CAMConverter = GCode
    }

    /// <summary>
    /// 规划基本运动类型 -- 由InstructionRecorder赋值
    /// </summary>
    public enum MoveType
    {
        /// <summary>
        /// None is -1, so default(MoveType) is Linear. CorrectCircleUncertain tests for Circular
        /// and writes Linear when it splits an arc.
        /// </summary>
        None = -1,

        /// <summary>
        /// L 直线规划
        /// </summary>
        Linear = 0,

        /// <summary>
        /// J 关节规划
        /// </summary>
        Joint,

        /// <summary>
        /// C 圆弧规划
        /// </summary>
        Circular
    }

    /// <summary>
    /// 用在工艺程序轨迹生成出来后 的插补类型。
    /// 跟随： 为路径行走方向 与刀具垂直
    /// 固定： 刀具与行走方向无任何偶尔的关系
    /// Z轴旋转： 固定 法向量 + Z 轴旋转  ；
    /// </summary>
    public enum ToolRollInterpolationType
    {
        /// <summary>
        /// FOLLOW_TYPE is 0 and so the default interpolation type.
        /// </summary>
        FOLLOW_TYPE = 0,
        FIXED_TOOL_AXIS,
        Z_AXIS_ROTATION,
        AlongPath = FOLLOW_TYPE,
        Fixed = FIXED_TOOL_AXIS,
        FixedAngle = Z_AXIS_ROTATION
    }

    /// <summary>
    /// Reports a line number together with the keywords involved. AddWarningTextHandler has the
    /// same signature, so one method can serve both delegates.
    /// </summary>
    public delegate void AddErrorTextHandler(int lineNo, List<string> keyWords);

    public delegate void AddWarningTextHandler(int lineNo, List<string> keyWords);

    public delegate void ShowLineTextHandler(string line, IndexRangeCollection indexRange);

    /// <summary>
    /// 语法解析器接口，用于获取解析进度条
    /// </summary>
    public interface ICNCCodeParser
    {
        /// <summary>
        /// Receives the current position for the progress display.
        /// </summary>
        void UpdateProcessBar(int curPos);
    }

    /// <summary>
    /// 语法检测结果：无检测结果；关键词错误；参数错误；关键词和参数错误
    /// </summary>
    public enum RuleStatus
    {
        /// <summary>
        /// KeyWords = 1 and Attribute = 2, so KeyWords | Attribute equals KeyWordsAndAttributes = 3
        /// numerically, although the enum carries no Flags attribute.
        /// </summary>
        None = 0,  //无检测结果
        KeyWords,    //关键词错误
        Attribute,   //参数错误
        KeyWordsAndAttributes //关键词和参数错误
    }

    /// <summary>
    /// Fills path groups step by step: it sets the file name, changes the program group and
    /// operation from attributes, adds targets one at a time, and finally checks the last program
    /// group.
    /// </summary>
    public interface PathGroupInterface
    {
        void SetFileName(string fileName);
        void ChangeProgramGroupAndOperation(List<PathAttribute> attrs);
        void AddTargetInfo(TargetInfo targetInfo);
        void CheckTheLastProgramGroup();
    }

    /// <summary>
    /// 语法匹配度
    /// </summary>
    public enum e_acceptType
    {
        /// <summary>
        /// 只考虑关键词匹配，关键词匹配数最大者即为CNC行的类型，最长匹配长度最大作为二级匹配条件
        /// </summary>
        KeyWord,
        /// <summary>
        /// 先考虑关键词匹配，再最后考虑参数匹配
        /// 条件：关键词匹配数最大，参数匹配数最大，最长匹配长度最大
        /// 
        /// </summary>
        KeyWordOrAtts,
        /// <summary>
        /// 同时考虑关键词匹配和参数匹配
        /// 条件： 关键词匹配或者参数匹配数和最大者，最长匹配长度最大
        /// </summary>
        KeyWordAndAtts
    }
}
