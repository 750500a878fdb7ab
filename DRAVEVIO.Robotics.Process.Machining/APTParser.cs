/*
 * Reads an APT cutter-location file (.apt, .cls) into cutter-location moves. A statement is a
 * major word, optionally followed by "/" and comma-separated values; a line ending in "$"
 * continues on the next, and "$$" starts a comment. GOTO/x,y,z[,i,j,k] moves to a point, with the
 * tool axis i,j,k (from the tool tip to the spindle) when given; RAPID makes the next GOTO a rapid
 * (joint) move; FEDRAT sets the feed in mm/min (or inch/min with IPM); CIRCLE/xc,yc,zc,i,j,k,r
 * makes the next GOTO an arc about that centre, turning counter-clockwise about the axis i,j,k;
 * FROM sets the start point; UNITS/INCHES scales lengths; LOADTL/n changes the tool and starts a
 * new program group; TOOL PATH starts a new operation. Other statements, such as COOLNT/ON or
 * SPINDL/..., are carried to the next move as user-defined elements named after their major word.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public class APTParser : CNCCodeParser
    {
        public const float DEFAULT_FEED = 100.0F;
        private const double INCH = 25.4;

        /// <summary>
        /// Statements that only describe the file or the machine and make nothing for the path.
        /// </summary>
        private static readonly string[] IgnoredWords = { "PARTNO", "MACHIN", "MULTAX", "END-OF-PATH", "FINI", "GOHOME", "CUTTER", "TLAXIS", "MSYS", "PPRINT", "INSERT", "DISPLY", "PAINT", "CUTCOM", "SELCTL", "TPRINT", "OPERATION" };

        public APTParser()
        {
            _defaultFeedRate = DEFAULT_FEED;
        }

        public override List<CLBaseInfo> Parse(string filename)
        {
            List<CLBaseInfo> moves = new List<CLBaseInfo>();
            string[] lines = File.ReadAllLines(filename);

            double unit = 1.0;
            float feed = 0;
            bool rapid = false;
            Vector3 pos = Vector3.ZeroVector;
            Vector3 direction = -Vector3.ZVector;
            CLCircleInfo pendingArc = null;
            string tool = null;
            List<PathAttribute> attrs = new List<PathAttribute>();
            List<UDE> udes = new List<UDE>();

            string statement = string.Empty;
            int statementLine = 0;
            for (int lineIndex = 0; lineIndex < lines.Length; lineIndex++)
            {
                string line = lines[lineIndex];
                int comment = line.IndexOf("$$", StringComparison.Ordinal);
                if (comment >= 0)
                {
                    line = line.Substring(0, comment);
                }
                line = line.TrimEnd();
                if (statement.Length == 0)
                {
                    statementLine = lineIndex + 1;
                }
                if (line.EndsWith("$", StringComparison.Ordinal))
                {
                    statement += line.Substring(0, line.Length - 1);
                    continue;
                }
                statement += line;
                string text = statement.Trim();
                statement = string.Empty;

                int percent = (int)((double)(lineIndex + 1) / lines.Length * FILE_READ_PERCENTAGE);
                ReportProgress(percent);
                if (Listener != null)
                {
                    Listener.UpdateProcessBar(percent);
                }
                if (text.Length == 0)
                {
                    continue;
                }
                ShowLineText(text, new IndexRangeCollection() { new IndexRangeData(0, text.Length - 1) });

                string major = text;
                string[] args = new string[0];
                int slash = text.IndexOf('/');
                if (slash >= 0)
                {
                    major = text.Substring(0, slash);
                    args = text.Substring(slash + 1).Split(',');
                    for (int i = 0; i < args.Length; i++)
                    {
                        args[i] = args[i].Trim();
                    }
                }
                major = major.Trim().ToUpperInvariant();

                try
                {
                    switch (major)
                    {
                        case "GOTO":
                        case "FROM":
                            {
                                double[] v = Numbers(args);
                                Vector3 end = new Vector3(v[0] * unit, v[1] * unit, v[2] * unit);
                                if (v.Length >= 6)
                                {
                                    direction = -new Vector3(v[3], v[4], v[5]);
                                    direction.Normalize();
                                }
                                CLBaseInfo cl;
                                if (pendingArc != null && major == "GOTO")
                                {
                                    cl = pendingArc;
                                    pendingArc.IJKOffset = pendingArc.IJKOffset - pos;
                                    pendingArc = null;
                                }
                                else
                                {
                                    cl = new CLBaseInfo();
                                    cl.Type = (rapid || major == "FROM") ? CL_MoveType.Joint : CL_MoveType.Linear;
                                }
                                rapid = false;
                                cl.Position = end;
                                cl.Direction = direction;
                                cl.Feed = feed;
                                if (attrs.Count > 0)
                                {
                                    cl.pathAttrs = attrs;
                                    attrs = new List<PathAttribute>();
                                }
                                cl.UDElist.AddRange(udes);
                                udes.Clear();
                                CheckLeadingCircularMove(cl, moves.Count, statementLine);
                                moves.Add(cl);
                                pos = end;
                                break;
                            }
                        case "RAPID":
                            rapid = true;
                            break;
                        case "FEDRAT":
                            {
                                bool inch = Array.Exists(args, a => a.ToUpperInvariant() == "IPM");
                                double f = Numbers(args)[0];
                                feed = (float)(f * (inch ? INCH : 1.0) / 60.0);
                                break;
                            }
                        case "CIRCLE":
                            {
                                double[] v = Numbers(args);
                                CLCircleInfo arc = new CLCircleInfo();
                                // The centre is kept here and made relative to the start at the GOTO.
                                arc.IJKOffset = new Vector3(v[0] * unit, v[1] * unit, v[2] * unit);
                                arc.RefNormal = new Vector3(v[3], v[4], v[5]);
                                arc.Radius = v[6] * unit;
                                arc.IsIJKFlag = true;
                                arc.IsClockwise = false;
                                pendingArc = arc;
                                break;
                            }
                        case "UNITS":
                            unit = (args.Length > 0 && args[0].ToUpperInvariant().StartsWith("INCH", StringComparison.Ordinal)) ? INCH : 1.0;
                            break;
                        case "LOADTL":
                            tool = args.Length > 0 ? args[0] : string.Empty;
                            attrs.Add(new PathAttribute(e_CNCBehavior.TOOL_CHANGE, tool, true));
                            break;
                        case "TOOL PATH":
                            {
                                // TOOL PATH/operation,TOOL,tool name: a new operation, and a new
                                // program group when the tool is another one.
                                int toolIndex = Array.FindIndex(args, a => a.ToUpperInvariant() == "TOOL");
                                string pathTool = (toolIndex >= 0 && toolIndex + 1 < args.Length) ? args[toolIndex + 1] : tool;
                                bool changeTool = pathTool != null && pathTool != tool;
                                tool = pathTool;
                                attrs.Add(new PathAttribute(e_CNCBehavior.TOOL_CHANGE, tool ?? string.Empty, changeTool));
                                break;
                            }
                        default:
                            if (Array.IndexOf(IgnoredWords, major) < 0)
                            {
                                udes.Add(new UDE(major, string.Join(",", args)));
                            }
                            break;
                    }
                }
                catch (Exception)
                {
                    AddErrorText(statementLine, new List<string>() { "Cannot read \"" + text + "\"" });
                }
            }
            return moves;
        }

        private static double[] Numbers(string[] args)
        {
            List<double> values = new List<double>();
            foreach (string a in args)
            {
                double d;
                if (double.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                {
                    values.Add(d);
                }
            }
            if (values.Count == 0)
            {
                throw new FormatException("no number");
            }
            return values.ToArray();
        }
    }
}
