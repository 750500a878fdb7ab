/*
 * Reads a G-code file into cutter-location moves, with a G-code rule library saying what each
 * code and address word means. Each line is split into words (a letter and a number); comments in
 * brackets or after ";" and block numbers are skipped. The modal state (motion mode, plane, units,
 * absolute or incremental, work offset, tool height compensation, feed) carries from line to line;
 * a line that names a coordinate becomes one move. Rapid moves become joint moves, G01 linear and
 * G02/G03 circular ones, with the centre from I/J/K (relative to the start) or from R. Rotary axis
 * words turn the tool direction through the machine kinematics in MachineData; XYZ are taken as
 * part coordinates. A tool change starts a new program group, named after the tool number.
 * User-defined codes and the words the rules mark are carried to the move as UDEs and UDE
 * attributes. Feeds are converted from mm/min (or inch/min) to mm/s. G43 with an H (or D) word
 * shifts the moves back along the tool by that register of ToolHeightCompList; G49 ends it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class GCodeParser : CNCCodeParser
    {
        /// <summary>
        /// Tool height compensation registers: G43 Hn shifts the moves by the value of entry n.
        /// </summary>
        public static List<ToolHeightCompItem> ToolHeightCompList = new List<ToolHeightCompItem>();

        public const float DEFAULT_FEED = 100.0F;
        private const double INCH = 25.4;
        private const int SUBCOORD_COUNT = 6;

        private static readonly Regex WordPattern = new Regex(@"([A-Za-z])\s*([+-]?(\d+\.?\d*|\.\d+))");
        private static readonly Regex CommentPattern = new Regex(@"\([^)]*\)|;.*$");

        private GcodeRuleLibrary _library;
        private string _libraryFile;

        /// <summary>
        /// Kinematics of the machine the file was written for; by default an AC head/table
        /// machine (A on the head about X, C on the table about Z).
        /// </summary>
        public Kin5AxisCNCM.Kin5AxisData MachineData = new Kin5AxisCNCM.Kin5AxisData();

        #region modal state
        private NC_MoveType _motion;
        private Vector3 _normal;
        private double _unit;
        private bool _absolute;
        private int _subCoord;
        private Vector3 _zeroShift;
        private double _toolHeight;
        private float _feed;
        private Vector3 _pos;
        private double[] _rotary;
        private string _pendingTool;
        private List<PathAttribute> _pendingAttrs;
        private List<UDE> _pendingUDEs;
        private List<UDEAtt> _pendingUDEAtts;
        #endregion

        public GCodeParser()
        {
            _defaultFeedRate = DEFAULT_FEED;
            for (int i = 0; i < SUBCOORD_COUNT; i++)
            {
                _listSubCoordSys.Add(new double[] { 0, 0, 0 });
            }
            InitUsedSubCoordIndexList();
            MachineData.Type = Kin5AxisCNCM.MachineType.AC_Head_Table;
            MachineData.Axis4.axis_name = Kin5AxisCNCM.RotoaryAxisName.A;
            MachineData.Axis4.axis_type = Kin5AxisCNCM.RotoaryAxisType.Head;
            MachineData.Axis4.axis_vector = Vector3.XVector;
            MachineData.Axis4.axis_plane = Kin5AxisCNCM.RotoaryAxisPlane.YZ;
            MachineData.Axis5.axis_name = Kin5AxisCNCM.RotoaryAxisName.C;
            MachineData.Axis5.axis_type = Kin5AxisCNCM.RotoaryAxisType.Table;
            MachineData.Axis5.axis_vector = Vector3.ZVector;
            MachineData.Axis5.axis_plane = Kin5AxisCNCM.RotoaryAxisPlane.XY;
        }

        /// <summary>
        /// Loads the rule library strFileName from strPath. It is read again only for another file
        /// or when bCreateNew asks for it; a file that cannot be read leaves the library as it was.
        /// </summary>
        public override void UpdateCNCRuleLibrary(string strPath, string strFileName, bool bCreateNew)
        {
            string file = Path.Combine(strPath ?? string.Empty, strFileName ?? string.Empty);
            if (_library != null && !bCreateNew && file == _libraryFile)
            {
                return;
            }
            GcodeRuleLibrary library = GcodeRuleLibraryBuilder.BuildInitLibrary(strPath, strFileName);
            if (library != null)
            {
                _library = library;
                _libraryFile = file;
            }
        }

        /// <summary>
        /// Lists the rotary axes and work offsets the file uses, without converting it.
        /// </summary>
        public GcodeDigest PreProcess(string filename)
        {
            GcodeDigest digest = new GcodeDigest();
            foreach (string line in File.ReadAllLines(filename))
            {
                foreach (StructKeyword word in SplitWords(line))
                {
                    GcodeRule rule = FindRule(word);
                    if (rule == null)
                    {
                        continue;
                    }
                    if (rule._behavior == e_CNCBehavior.A || rule._behavior == e_CNCBehavior.B || rule._behavior == e_CNCBehavior.C)
                    {
                        string axis = rule._behavior.ToString();
                        if (!digest.AxisList.Contains(axis))
                        {
                            digest.AxisList.Add(axis);
                        }
                    }
                    int sub = SubCoordIndex(rule._behavior);
                    if (sub >= 0 && !digest.SubCoords.Contains(sub))
                    {
                        digest.SubCoords.Add(sub);
                    }
                }
            }
            return digest;
        }

        public override List<CLBaseInfo> Parse(string filename)
        {
            if (_library == null)
            {
                throw new InvalidOperationException("No G-code rule library is loaded");
            }
            ResetState();
            List<CLBaseInfo> moves = new List<CLBaseInfo>();
            string[] lines = File.ReadAllLines(filename);
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                CLBaseInfo cl = ParseLine(lines[lineIndex], lineIndex + 1);
                if (cl != null)
                {
                    CheckLeadingCircularMove(cl, moves.Count, lineIndex + 1);
                    moves.Add(cl);
                }
                int percent = (int)((double)(lineIndex + 1) / lines.Length * FILE_READ_PERCENTAGE);
                ReportProgress(percent);
                if (Listener != null)
                {
                    Listener.UpdateProcessBar(percent);
                }
            }
            return moves;
        }

        private void ResetState()
        {
            _motion = NC_MoveType.Rapid;
            _normal = Vector3.ZVector;
            _unit = 1.0;
            _absolute = true;
            _subCoord = 0;
            _zeroShift = Vector3.ZeroVector;
            _toolHeight = 0;
            _feed = 0;
            _pos = Vector3.ZeroVector;
            _rotary = new double[3];
            _pendingTool = null;
            _pendingAttrs = new List<PathAttribute>();
            _pendingUDEs = new List<UDE>();
            _pendingUDEAtts = new List<UDEAtt>();
        }

        /// <summary>
        /// Words of a line with their positions; comments and block-delete marks are left out.
        /// </summary>
        private static List<StructKeyword> SplitWords(string line)
        {
            List<StructKeyword> words = new List<StructKeyword>();
            // Comments are blanked with spaces so that the positions stay those of the line.
            string text = CommentPattern.Replace(line, m => new string(' ', m.Length));
            foreach (Match m in WordPattern.Matches(text))
            {
                StructKeyword word = new StructKeyword();
                word.Key = char.ToUpperInvariant(m.Groups[1].Value[0]);
                word.Decimal = decimal.Parse(m.Groups[2].Value, NumberStyles.Float, CultureInfo.InvariantCulture);
                word.StartIndex = m.Index;
                word.LastIndex = m.Index + m.Length - 1;
                words.Add(word);
            }
            return words;
        }

        /// <summary>
        /// The rule of a word: a code rule of the same letter and number, else the address rule of
        /// the letter.
        /// </summary>
        private GcodeRule FindRule(StructKeyword word)
        {
            GcodeRule address = null;
            foreach (GcodeRule rule in _library._rules)
            {
                if (rule._name.Length == 0 || char.ToUpperInvariant(rule._name[0]) != word.Key)
                {
                    continue;
                }
                if (rule._name.Length == 1)
                {
                    address = rule;
                }
                else if (decimal.Parse(rule._name.Substring(1), NumberStyles.Float, CultureInfo.InvariantCulture) == word.Decimal)
                {
                    return rule;
                }
            }
            return address;
        }

        private static int SubCoordIndex(e_CNCBehavior behavior)
        {
            if (behavior >= e_CNCBehavior.SubCoord0 && behavior <= e_CNCBehavior.SubCoord5)
            {
                return behavior - e_CNCBehavior.SubCoord0;
            }
            return -1;
        }

        private CLBaseInfo ParseLine(string line, int lineNo)
        {
            List<StructKeyword> words = SplitWords(line);
            IndexRangeCollection ranges = new IndexRangeCollection();
            double?[] xyz = new double?[3];
            double?[] ijk = new double?[3];
            double? radius = null;
            bool rotaryMoved = false;
            bool machineCoord = false;
            bool zeroReset = false;
            string toolNumber = null;
            bool toolChange = false;
            bool heightComp = false;
            int? register = null;
            List<GcodeRule> lineRules = new List<GcodeRule>();

            foreach (StructKeyword word in words)
            {
                GcodeRule rule = FindRule(word);
                if (rule == null)
                {
                    // Block numbers carry no meaning for the path.
                    if (word.Key != 'N')
                    {
                        AddWarningText(lineNo, new List<string>() { "Unknown word " + word.Key + word.Decimal.ToString(CultureInfo.InvariantCulture) });
                    }
                    continue;
                }
                ranges.Add(word.IndexRange);
                lineRules.Add(rule);
                double v = word.DoubleValue;
                switch (rule._behavior)
                {
                    case e_CNCBehavior.X: xyz[0] = v; break;
                    case e_CNCBehavior.Y: xyz[1] = v; break;
                    case e_CNCBehavior.Z: xyz[2] = v; break;
                    case e_CNCBehavior.I: ijk[0] = v; break;
                    case e_CNCBehavior.J: ijk[1] = v; break;
                    case e_CNCBehavior.K: ijk[2] = v; break;
                    case e_CNCBehavior.A: _rotary[0] = v; rotaryMoved = true; break;
                    case e_CNCBehavior.B: _rotary[1] = v; rotaryMoved = true; break;
                    case e_CNCBehavior.C: _rotary[2] = v; rotaryMoved = true; break;
                    case e_CNCBehavior.RADIUS_ARC: radius = v; break;
                    case e_CNCBehavior.F: _feed = (float)(v * _unit / 60.0); break;
                    case e_CNCBehavior.RAPID: _motion = NC_MoveType.Rapid; break;
                    case e_CNCBehavior.LINEAR: _motion = NC_MoveType.Linear; break;
                    case e_CNCBehavior.CW_ARC: _motion = NC_MoveType.CW_Arc; break;
                    case e_CNCBehavior.CCW_ARC: _motion = NC_MoveType.CCW_Arc; break;
                    case e_CNCBehavior.PLANE_XY: _normal = Vector3.ZVector; break;
                    case e_CNCBehavior.PLANE_ZX: _normal = Vector3.YVector; break;
                    case e_CNCBehavior.PLANE_ZY: _normal = Vector3.XVector; break;
                    case e_CNCBehavior.UNIT_MM: _unit = 1.0; break;
                    case e_CNCBehavior.UNIT_INCH: _unit = INCH; break;
                    case e_CNCBehavior.ABSOLUTE: _absolute = true; break;
                    case e_CNCBehavior.INCREMENTAL: _absolute = false; break;
                    case e_CNCBehavior.MachineCoord: machineCoord = true; break;
                    case e_CNCBehavior.ZERORESET: zeroReset = true; break;
                    case e_CNCBehavior.TOOL_NUMBER: toolNumber = word.IntValue.ToString(CultureInfo.InvariantCulture); break;
                    case e_CNCBehavior.TOOL_CHANGE: toolChange = true; break;
                    case e_CNCBehavior.TOOL_HEIGHT_COMP_CANCEL: _toolHeight = 0; break;
                    case e_CNCBehavior.TOOL_HEIGHT_COMP: heightComp = true; break;
                    case e_CNCBehavior.H:
                    case e_CNCBehavior.D: register = word.IntValue; break;
                    case e_CNCBehavior.UDE:
                        UDE ude = new UDE(rule._name, line.Trim());
                        ude._UDEAtts.AddRange(CollectAtts(rule._UDEatts, words));
                        _pendingUDEs.Add(ude);
                        break;
                    default:
                        int sub = SubCoordIndex(rule._behavior);
                        if (sub >= 0)
                        {
                            _subCoord = sub;
                        }
                        break;
                }
            }

            // Words the rules of this line mark are kept for the export.
            foreach (GcodeRule rule in lineRules)
            {
                foreach (UDEAtt att in CollectAtts(rule._atts, words))
                {
                    _pendingUDEs.Add(new UDE(att._UDEbehavior, att._value));
                }
                if (rule._behavior != e_CNCBehavior.UDE)
                {
                    _pendingUDEAtts.AddRange(CollectAtts(rule._UDEatts, words));
                }
            }

            if (heightComp && register.HasValue)
            {
                ToolHeightCompItem item = ToolHeightCompList.Find(t => t.Number == register.Value);
                _toolHeight = item != null ? item.Value : 0;
            }

            // A T word preselects the tool; M06, on its line or a later one, changes to it.
            if (toolNumber != null)
            {
                _pendingTool = toolNumber;
            }
            if (toolChange)
            {
                _pendingAttrs.Add(new PathAttribute(e_CNCBehavior.TOOL_CHANGE, _pendingTool ?? string.Empty, true));
            }

            ShowLineText(line, ranges);

            if (zeroReset)
            {
                // G92 makes the current position read as the given coordinates.
                Vector3 offset = Offset();
                for (int i = 0; i < 3; i++)
                {
                    if (xyz[i].HasValue)
                    {
                        double programmed = xyz[i].Value * _unit;
                        double current = Get(_pos, i) - Get(offset, i);
                        _zeroShift = Set(_zeroShift, i, Get(_zeroShift, i) + current - programmed);
                    }
                }
                return null;
            }

            bool isArc = _motion == NC_MoveType.CW_Arc || _motion == NC_MoveType.CCW_Arc;
            bool hasXYZ = xyz[0].HasValue || xyz[1].HasValue || xyz[2].HasValue;
            bool hasCentre = ijk[0].HasValue || ijk[1].HasValue || ijk[2].HasValue || radius.HasValue;
            if (!hasXYZ && !rotaryMoved && !(isArc && hasCentre))
            {
                return null;
            }

            Vector3 start = _pos;
            Vector3 lineOffset = machineCoord ? Vector3.ZeroVector : Offset();
            Vector3 end = _pos;
            for (int i = 0; i < 3; i++)
            {
                if (xyz[i].HasValue)
                {
                    double value = xyz[i].Value * _unit;
                    end = Set(end, i, _absolute ? value + Get(lineOffset, i) : Get(_pos, i) + value);
                }
            }
            _pos = end;

            Vector3 direction = -Vector3.ZVector;
            if (_rotary[0] != 0 || _rotary[1] != 0 || _rotary[2] != 0)
            {
                direction = Kin5AxisCNCM.GetToolDirection(MachineData, RotaryValue(MachineData.Axis4), RotaryValue(MachineData.Axis5));
            }
            // With height compensation the programmed point is the tool tip, and the point the
            // tool data describes lies the compensation back along the tool.
            Vector3 position = end - direction * _toolHeight;

            CLBaseInfo cl;
            if (isArc && hasCentre)
            {
                CLCircleInfo arc = new CLCircleInfo();
                arc.IsClockwise = _motion == NC_MoveType.CW_Arc;
                arc.RefNormal = _normal;
                if (radius.HasValue)
                {
                    arc.IsIJKFlag = false;
                    arc.Radius = radius.Value * _unit;
                }
                else
                {
                    arc.IsIJKFlag = true;
                    arc.IJKOffset = new Vector3((ijk[0] ?? 0) * _unit, (ijk[1] ?? 0) * _unit, (ijk[2] ?? 0) * _unit);
                }
                cl = arc;
            }
            else
            {
                cl = new CLBaseInfo();
                cl.Type = _motion == NC_MoveType.Rapid ? CL_MoveType.Joint : CL_MoveType.Linear;
            }
            cl.Position = position;
            cl.Direction = direction;
            cl.Feed = _feed;
            if (_pendingAttrs.Count > 0)
            {
                cl.pathAttrs = _pendingAttrs;
                _pendingAttrs = new List<PathAttribute>();
            }
            cl.UDElist.AddRange(_pendingUDEs);
            cl.UDEAttList.AddRange(_pendingUDEAtts);
            _pendingUDEs.Clear();
            _pendingUDEAtts.Clear();
            return cl;
        }

        /// <summary>
        /// Values of the listed words on the line, under their UDE behavior names; words with no
        /// behavior name are left out.
        /// </summary>
        private static List<UDEAtt> CollectAtts(List<GcodeAtt> atts, List<StructKeyword> words)
        {
            List<UDEAtt> result = new List<UDEAtt>();
            foreach (GcodeAtt att in atts)
            {
                if (string.IsNullOrEmpty(att._UDEbehavior) || att._keyWord.Length == 0)
                {
                    continue;
                }
                foreach (StructKeyword word in words)
                {
                    if (word.Key == char.ToUpperInvariant(att._keyWord[0]))
                    {
                        result.Add(new UDEAtt(att._UDEbehavior, word.Decimal.ToString(CultureInfo.InvariantCulture)));
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Work offset of the selected G54..G59, counted only when its index is in use.
        /// </summary>
        private Vector3 Offset()
        {
            Vector3 offset = _zeroShift;
            if (_listUsedSubCoordIndex.Contains(_subCoord))
            {
                double[] o = _listSubCoordSys[_subCoord];
                offset = offset + new Vector3(o[0], o[1], o[2]);
            }
            return offset;
        }

        private double RotaryValue(Kin5AxisCNCM.RotaryAxis axis)
        {
            int index = (int)axis.axis_name - 1;
            return index >= 0 && index < 3 ? _rotary[index] : 0;
        }

        private static double Get(Vector3 v, int i)
        {
            return v[i];
        }

        private static Vector3 Set(Vector3 v, int i, double value)
        {
            if (i == 0) v.x = value;
            else if (i == 1) v.y = value;
            else v.z = value;
            return v;
        }
    }
}
