/*
 * Checks user input for the exported robot program. Check returns an empty string for valid
 * input and otherwise the reason it fails. A robot-language name starts with a letter, holds only
 * letters, digits and underscores, has at most 32 characters and is no reserved word; a folder
 * path must be given and hold no invalid path character. CheckDuplicateName reports the first
 * clash among the names to be declared; names compare without regard to case, and a name ending
 * in "_" reserves every name that begins with it (the generated Group_/Path_ modules).
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace DRAVEVIO.Robotics.Process.Machining
{
    public static class SyntaxChecker
    {
        public const int MAX_NAME_LENGTH = 32;

        private static readonly string[] ReservedWords =
        {
            "AND", "BACKWARD", "CASE", "CONNECT", "CONST", "DEFAULT", "DIV", "DO", "ELSE", "ELSEIF",
            "ENDFOR", "ENDFUNC", "ENDIF", "ENDMODULE", "ENDPROC", "ENDRECORD", "ENDTEST", "ENDTRAP",
            "ENDWHILE", "ERROR", "EXIT", "FALSE", "FOR", "FROM", "FUNC", "GOTO", "IF", "INOUT",
            "LOCAL", "MOD", "MODULE", "NOSTEPIN", "NOT", "NOVIEW", "OR", "PERS", "PROC", "RAISE",
            "READONLY", "RECORD", "RETRY", "RETURN", "STEP", "SYSMODULE", "TEST", "THEN", "TO",
            "TRAP", "TRUE", "TRYNEXT", "UNDO", "VAR", "VIEWONLY", "WHILE", "WITH", "XOR"
        };

        public static string Check(InputType type, string text)
        {
            switch (type)
            {
                case InputType.MouldName:
                    return CheckName(text);
                case InputType.ProgramDescription:
                    return CheckFolder(text);
            }
            return string.Empty;
        }

        public static string CheckDuplicateName(List<NameType> names)
        {
            for (int i = 0; i < names.Count; i++)
            {
                for (int j = i + 1; j < names.Count; j++)
                {
                    if (Clash(names[i].Name, names[j].Name))
                    {
                        return string.Format("{0} ({1}) and {2} ({3}) use the same name", names[i].Name, names[i].Type, names[j].Name, names[j].Type);
                    }
                }
            }
            return string.Empty;
        }

        private static bool Clash(string a, string b)
        {
            if (string.IsNullOrEmpty(a) || string.IsNullOrEmpty(b))
            {
                return false;
            }
            if (string.Equals(a, b, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }
            return (a.EndsWith("_") && b.StartsWith(a, StringComparison.OrdinalIgnoreCase))
                || (b.EndsWith("_") && a.StartsWith(b, StringComparison.OrdinalIgnoreCase));
        }

        private static string CheckName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return "the name is empty";
            }
            if (name.Length > MAX_NAME_LENGTH)
            {
                return "the name is longer than " + MAX_NAME_LENGTH + " characters";
            }
            if (!IsAsciiLetter(name[0]))
            {
                return "the name must start with a letter";
            }
            foreach (char c in name)
            {
                if (!IsAsciiLetter(c) && !(c >= '0' && c <= '9') && c != '_')
                {
                    return "the character '" + c + "' is not allowed in a name";
                }
            }
            if (ReservedWords.Contains(name.ToUpperInvariant()))
            {
                return "'" + name + "' is a reserved word";
            }
            return string.Empty;
        }

        private static string CheckFolder(string path)
        {
            if (string.IsNullOrWhiteSpace(path))
            {
                return "no folder is given";
            }
            if (path.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
            {
                return "the folder holds an invalid character";
            }
            return string.Empty;
        }

        private static bool IsAsciiLetter(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }
    }
}
