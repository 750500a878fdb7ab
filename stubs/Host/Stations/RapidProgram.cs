// Stand-in for the host program: the part of a RAPID program the simulation engine follows: the
// robtarget, jointtarget, speeddata and string declarations, the procedures, and in them the move
// instructions (MoveJ, MoveL, MoveC, MoveAbsJ), calls of other procedures (also late-bound ones,
// %"name"%), FOR loops, and Load of a program module from a file, whose procedures can then be
// called. Other statements are passed over.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    /// <summary>
    /// Collects a RAPID program's moves for the runner without executing it. It strips comments,
    /// keeps the target, speed and string declarations and splits each PROC body into statements at
    /// semicolons. It then walks a procedure and the procedures it calls, unrolling FOR loops. IF,
    /// WHILE, TEST, assignments and any other statements are passed over, unlike RAPID on a
    /// controller, so every move is collected and no branch is taken.
    /// </summary>
    internal class RapidProgram
    {
        private const int MaxCallDepth = 32;

        private readonly Dictionary<string, string> _robTargets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string> _jointTargets = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, double> _speeds = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, string[]> _procedures = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);
        /// <summary>String data and string arrays, by name; a plain string is an array of one.</summary>
        private readonly Dictionary<string, string[]> _strings = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>One move of the program, its values as written (mm, degrees, quaternion).</summary>
        internal class Move
        {
            public string Instruction;
            /// <summary>x, y, z, q1..q4 of a robtarget; the six joints of a jointtarget.</summary>
            public double[] Values;
            public double Speed;
            public string Tool;
            public string WorkObject;
        }

        public RapidProgram(IEnumerable<string> moduleTexts)
        {
            foreach (string module in moduleTexts)
            {
                AddModule(module);
            }
        }

        private void AddModule(string module)
        {
            string text = Regex.Replace(module, "![^\n]*", "");
            Declarations(text, "robtarget", _robTargets);
            Declarations(text, "jointtarget", _jointTargets);
            Dictionary<string, string> speeds = new Dictionary<string, string>();
            Declarations(text, "speeddata", speeds);
            foreach (KeyValuePair<string, string> speed in speeds)
            {
                _speeds[speed.Key] = Numbers(speed.Value)[0];
            }
            foreach (Match m in Regex.Matches(text, @"\bstring\s+(\w+)\s*(\{[^}]*\})?\s*:=\s*([^;]*);", RegexOptions.IgnoreCase))
            {
                _strings[m.Groups[1].Value] = Regex.Matches(m.Groups[3].Value, "\"((?:[^\"]|\"\")*)\"").Cast<Match>().Select(v => Unescape(v.Groups[1].Value)).ToArray();
            }
            foreach (Match m in Regex.Matches(text, @"\bPROC\s+(\w+)\s*\([^)]*\)(.*?)\bENDPROC\b", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            {
                // A FOR header and its ENDFOR stand as statements of their own.
                string body = Regex.Replace(m.Groups[2].Value, @"\b(FOR\s+\w+\s+FROM\s+.+?\s+TO\s+.+?\s+DO)\b", "$1;", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                body = Regex.Replace(body, @"\bENDFOR\b", ";ENDFOR;", RegexOptions.IgnoreCase);
                _procedures[m.Groups[1].Value] = body.Split(';').Select(statement => statement.Trim()).Where(statement => statement.Length > 0).ToArray();
            }
        }

        public bool HasProcedure(string name)
        {
            return name != null && _procedures.ContainsKey(name);
        }

        /// <summary>The moves the procedure makes, through the procedures it calls, in order.</summary>
        public List<Move> MovesOf(string procedure)
        {
            List<Move> moves = new List<Move>();
            Collect(procedure, moves, 0);
            return moves;
        }

        private void Collect(string procedure, List<Move> moves, int depth)
        {
            if (depth > MaxCallDepth)
            {
                throw new InvalidOperationException("Procedure calls nest deeper than " + MaxCallDepth + " at " + procedure + ".");
            }
            if (!_procedures.ContainsKey(procedure))
            {
                throw new InvalidOperationException("No procedure " + procedure + " is loaded.");
            }
            string[] statements = _procedures[procedure];
            Run(statements, 0, statements.Length, new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase), moves, depth);
        }

        /// <summary>Follows the statements from first up to end with the loop variables' values.</summary>
        private void Run(string[] statements, int first, int end, Dictionary<string, int> variables, List<Move> moves, int depth)
        {
            for (int i = first; i < end; i++)
            {
                string statement = statements[i];
                Match loop = Regex.Match(statement, @"^FOR\s+(\w+)\s+FROM\s+(.+?)\s+TO\s+(.+?)\s+DO$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match move = Regex.Match(statement, @"^(MoveJ|MoveL|MoveC|MoveAbsJ)\s+(.*)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match load = Regex.Match(statement, @"^Load\s*(\\Dynamic\s*,)?\s*(.+?)\s*\\File\s*:=\s*(.+)$", RegexOptions.Singleline | RegexOptions.IgnoreCase);
                Match lateBound = Regex.Match(statement, @"^%(.+)%$", RegexOptions.Singleline);
                if (loop.Success)
                {
                    int endFor = EndOfLoop(statements, i, end);
                    int to = Integer(loop.Groups[3].Value, variables);
                    for (int value = Integer(loop.Groups[2].Value, variables); value <= to; value++)
                    {
                        variables[loop.Groups[1].Value] = value;
                        Run(statements, i + 1, endFor, variables, moves, depth);
                    }
                    i = endFor;
                }
                else if (move.Success)
                {
                    // The zone argument is never read, so each move ends exactly at its point,
                    // where a controller would blend the corner within the zone.
                    moves.AddRange(ReadMove(move.Groups[1].Value, SplitArguments(move.Groups[2].Value)));
                }
                else if (load.Success)
                {
                    string file = Text(load.Groups[2].Value, variables) + Text(load.Groups[3].Value, variables);
                    if (!File.Exists(file))
                    {
                        throw new InvalidOperationException("Load: no program module " + file + ".");
                    }
                    AddModule(File.ReadAllText(file));
                }
                else if (lateBound.Success)
                {
                    Collect(Text(lateBound.Groups[1].Value, variables), moves, depth + 1);
                }
                else if (Regex.IsMatch(statement, @"^\w+$") && _procedures.ContainsKey(statement))
                {
                    Collect(statement, moves, depth + 1);
                }
            }
        }

        /// <summary>The index of the ENDFOR that closes the FOR at index start.</summary>
        private static int EndOfLoop(string[] statements, int start, int end)
        {
            int open = 0;
            for (int i = start; i < end; i++)
            {
                if (Regex.IsMatch(statements[i], @"^FOR\b", RegexOptions.IgnoreCase))
                {
                    open++;
                }
                else if (statements[i].Equals("ENDFOR", StringComparison.OrdinalIgnoreCase) && --open == 0)
                {
                    return i;
                }
            }
            throw new FormatException("FOR without ENDFOR.");
        }

        /// <summary>An integer literal or a loop variable.</summary>
        private static int Integer(string text, Dictionary<string, int> variables)
        {
            text = text.Trim();
            int value;
            if (variables.TryGetValue(text, out value))
            {
                return value;
            }
            return int.Parse(text, CultureInfo.InvariantCulture);
        }

        /// <summary>A string expression: literals, string data and string array elements joined with +.</summary>
        private string Text(string expression, Dictionary<string, int> variables)
        {
            StringBuilder result = new StringBuilder();
            foreach (Match term in Regex.Matches(expression, @"""((?:[^""]|"""")*)""|(\w+)\s*(?:\{([^}]*)\})?"))
            {
                if (term.Groups[1].Success)
                {
                    result.Append(Unescape(term.Groups[1].Value));
                    continue;
                }
                string name = term.Groups[2].Value;
                string[] values;
                if (!_strings.TryGetValue(name, out values))
                {
                    throw new FormatException("No string " + name + " is declared.");
                }
                int index = term.Groups[3].Success ? Integer(term.Groups[3].Value, variables) : 1;
                result.Append(values[index - 1]);
            }
            return result.ToString();
        }

        /// <summary>A RAPID string literal's text: \\ is one backslash, "" one quote.</summary>
        private static string Unescape(string literal)
        {
            return literal.Replace("\\\\", "\\").Replace("\"\"", "\"");
        }

        /// <summary>MoveC gives two moves: through its circle point, then to its end point.</summary>
        private IEnumerable<Move> ReadMove(string instruction, List<string> args)
        {
            // MoveC yields its circle point and its end point as two separate move ends; a
            // controller moves the TCP along the arc through them.
            int points = instruction.Equals("MoveC", StringComparison.OrdinalIgnoreCase) ? 2 : 1;
            if (args.Count < points + 3)
            {
                throw new FormatException(instruction + " needs a point, a speed, a zone and a tool.");
            }
            string[] toolAndWobj = args[points + 2].Split('\\');
            string wobj = "wobj0";
            foreach (string option in toolAndWobj)
            {
                Match m = Regex.Match(option.Trim(), @"^WObj\s*:=\s*(\w+)$", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    wobj = m.Groups[1].Value;
                }
            }
            bool joints = instruction.Equals("MoveAbsJ", StringComparison.OrdinalIgnoreCase);
            for (int p = 0; p < points; p++)
            {
                yield return new Move
                {
                    Instruction = instruction,
                    Values = joints ? Numbers(Value(args[p], _jointTargets)) : Numbers(Value(args[p], _robTargets)),
                    Speed = SpeedOf(args[points]),
                    Tool = toolAndWobj[0].Trim(),
                    WorkObject = wobj
                };
            }
        }

        private static string Value(string arg, Dictionary<string, string> named)
        {
            string name = arg.Split('\\')[0].Trim();
            if (name.StartsWith("["))
            {
                return name;
            }
            string value;
            if (!named.TryGetValue(name, out value))
            {
                throw new FormatException("No target " + name + " is declared.");
            }
            return value;
        }

        /// <summary>The TCP speed (mm/s): a declared speeddata, or a vN speed.</summary>
        private double SpeedOf(string arg)
        {
            string name = arg.Split('\\')[0].Trim();
            double speed;
            if (_speeds.TryGetValue(name, out speed))
            {
                // Only the first value of a speeddata is used, the TCP speed in mm/s, for example
                // 500 from [500,500,5000,1000]; the orientation and external axis speeds a
                // controller also applies are ignored.
                return speed;
            }
            Match m = Regex.Match(name, @"^v(\d+)$", RegexOptions.IgnoreCase);
            if (m.Success)
            {
                return double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
            }
            Match literal = Regex.Match(name, @"^\[\s*([-+0-9.eE]+)");
            if (literal.Success)
            {
                return double.Parse(literal.Groups[1].Value, CultureInfo.InvariantCulture);
            }
            throw new FormatException("Unknown speed " + name + ".");
        }

        private static void Declarations(string text, string type, Dictionary<string, string> into)
        {
            foreach (Match m in Regex.Matches(text, @"\b" + type + @"\s+(\w+)\s*:=\s*(\[[^;]*\])\s*;", RegexOptions.IgnoreCase))
            {
                into[m.Groups[1].Value] = m.Groups[2].Value;
            }
        }

        /// <summary>Splits at the commas outside brackets.</summary>
        private static List<string> SplitArguments(string text)
        {
            List<string> args = new List<string>();
            StringBuilder current = new StringBuilder();
            int depth = 0;
            foreach (char c in text)
            {
                if (c == '[')
                {
                    depth++;
                }
                else if (c == ']')
                {
                    depth--;
                }
                if (c == ',' && depth == 0)
                {
                    args.Add(current.ToString());
                    current.Clear();
                }
                else
                {
                    current.Append(c);
                }
            }
            args.Add(current.ToString());
            return args;
        }

        private static double[] Numbers(string text)
        {
            List<double> numbers = new List<double>();
            foreach (Match m in Regex.Matches(text, @"[-+]?(\d+\.?\d*|\.\d+)([eE][-+]?\d+)?"))
            {
                numbers.Add(double.Parse(m.Value, CultureInfo.InvariantCulture));
            }
            return numbers.ToArray();
        }
    }
}
