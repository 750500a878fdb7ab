// Stand-in for the host program: a RAPID task of a robot controller: its robot, its data
// declarations and station targets, the active tool and work object, and the RAPID name rules.
using System;
using System.Collections.Generic;
using DRAVEVIO.Robotics.Math;

namespace DRAVEVIO.Robotics.RobotStudio.Stations
{
    public class RsTask : ProjectObject
    {
        private static readonly HashSet<string> ReservedWords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "ALIAS", "AND", "BACKWARD", "CASE", "CONNECT", "CONST", "DEFAULT", "DIV", "DO", "ELSE",
            "ELSEIF", "ENDFOR", "ENDFUNC", "ENDIF", "ENDMODULE", "ENDPROC", "ENDRECORD", "ENDTEST",
            "ENDTRAP", "ENDWHILE", "ERROR", "EXIT", "FALSE", "FOR", "FROM", "FUNC", "GOTO", "IF",
            "INOUT", "LOCAL", "MOD", "MODULE", "NOSTEPIN", "NOT", "NOVIEW", "OR", "PERS", "PROC",
            "RAISE", "READONLY", "RECORD", "RETRY", "RETURN", "STEP", "SYSMODULE", "TEST", "THEN",
            "TO", "TRAP", "TRUE", "TRYNEXT", "UNDO", "VAR", "VIEWONLY", "WHILE", "WITH", "XOR"
        };

        private readonly Dictionary<string, RsInstructionDescription> _instructionDescriptions =
            new Dictionary<string, RsInstructionDescription>(StringComparer.OrdinalIgnoreCase)
            {
                { "MoveJ", new RsMoveInstructionDescription("MoveJ", MotionType.Joint) },
                { "MoveL", new RsMoveInstructionDescription("MoveL", MotionType.Linear) },
                { "MoveC", new RsMoveInstructionDescription("MoveC", MotionType.Circular) },
                { "MoveAbsJ", new RsMoveInstructionDescription("MoveAbsJ", MotionType.Joint) }
            };

        public RsTask()
        {
            DataDeclarations = new ProjectObjectCollection<RsDataDeclaration>(this);
            Targets = new ProjectObjectCollection<RsTarget>(this);
            EntryPoint = "main";
            Frame = Matrix4.Identity;
        }

        /// <summary>The robot the task moves, or null for a task without motion.</summary>
        public Mechanism Mechanism { get; internal set; }

        public RsToolData ActiveTool { get; set; }

        public RsWorkObject ActiveWorkObject { get; set; }

        /// <summary>The task frame in the world; the robot base is given in it.</summary>
        public Matrix4 Frame { get; internal set; }

        /// <summary>The procedure the task starts at.</summary>
        public string EntryPoint { get; set; }

        /// <summary>True when the simulation runs the task's program.</summary>
        public bool Simulate { get; set; }

        public ProjectObjectCollection<RsDataDeclaration> DataDeclarations { get; }

        public ProjectObjectCollection<RsTarget> Targets { get; }

        /// <summary>The instructions the task knows, by instruction name.</summary>
        public IReadOnlyDictionary<string, RsInstructionDescription> InstructionDescriptions
        {
            get { return _instructionDescriptions; }
        }

        public RsDataDeclaration[] FindDataDeclarationsByType(Type type)
        {
            List<RsDataDeclaration> found = new List<RsDataDeclaration>();
            foreach (RsDataDeclaration declaration in DataDeclarations)
            {
                if (type.IsInstanceOfType(declaration))
                {
                    found.Add(declaration);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// The declaration of that name seen from the given module; every declaration of the task is
        /// global, so it is seen from any module. RAPID names ignore case. Null when there is none.
        /// </summary>
        public RsDataDeclaration FindDataDeclarationFromModuleScope(string name, string moduleName)
        {
            foreach (RsDataDeclaration declaration in DataDeclarations)
            {
                if (string.Equals(declaration.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return declaration;
                }
            }
            return null;
        }

        /// <summary>The station targets that show the robot target of that name.</summary>
        public RsTarget[] FindTargetsByRobTarget(string robTargetName)
        {
            List<RsTarget> found = new List<RsTarget>();
            foreach (RsTarget target in Targets)
            {
                if (target.RobTarget != null && string.Equals(target.RobTarget.Name, robTargetName, StringComparison.OrdinalIgnoreCase))
                {
                    found.Add(target);
                }
            }
            return found.ToArray();
        }

        /// <summary>
        /// A RAPID identifier: a letter, then letters, digits or underscores, at most 32 characters,
        /// and no reserved word.
        /// </summary>
        public static bool IsValidRapidName(string name)
        {
            if (string.IsNullOrEmpty(name) || name.Length > 32 || !IsAsciiLetter(name[0]))
            {
                return false;
            }
            foreach (char c in name)
            {
                if (!IsAsciiLetter(c) && !(c >= '0' && c <= '9') && c != '_')
                {
                    return false;
                }
            }
            return !ReservedWords.Contains(name);
        }

        /// <summary>A valid RAPID name that no declaration or target of the task uses yet.</summary>
        public bool IsValidRapidNameInTaskScope(string name)
        {
            if (!IsValidRapidName(name))
            {
                return false;
            }
            if (FindDataDeclarationFromModuleScope(name, null) != null)
            {
                return false;
            }
            foreach (RsTarget target in Targets)
            {
                if (string.Equals(target.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}
