// Stand-in for the host program: a RAPID task of a virtual controller. It keeps the program
// modules loaded into it, by module name, and they can be read back.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace DRAVEVIO.Robotics.Controllers.RapidDomain
{
    public enum RapidLoadMode
    {
        Add,
        Replace
    }

    public class Task
    {
        private readonly Rapid _rapid;
        private readonly Dictionary<string, string> _modules = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private bool _enabled = true;

        internal Task(Rapid rapid, string name)
        {
            _rapid = rapid;
            Name = name;
        }

        public string Name { get; }

        /// <summary>Whether the task runs when the program starts; changing it needs mastership.</summary>
        public bool Enabled
        {
            get { return _enabled; }
            set
            {
                _rapid.RequireMastership();
                _enabled = value;
            }
        }

        /// <summary>
        /// Loads a program module from a file: its name is the one after MODULE, else the file's.
        /// Replace overwrites a module of that name, Add refuses it. Needs mastership and a
        /// stopped program.
        /// </summary>
        public void LoadModuleFromFile(string fileName, RapidLoadMode mode)
        {
            RequireWritable();
            string text = File.ReadAllText(fileName);
            Match match = Regex.Match(text, @"^\s*MODULE\s+([A-Za-z][A-Za-z0-9_]*)", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            string moduleName = match.Success ? match.Groups[1].Value : Path.GetFileNameWithoutExtension(fileName);
            if (mode == RapidLoadMode.Add && _modules.ContainsKey(moduleName))
            {
                throw new InvalidOperationException("Module " + moduleName + " is loaded already.");
            }
            _modules[moduleName] = text;
        }

        /// <summary>Unloads every program module of the task.</summary>
        public void DeleteProgram()
        {
            RequireWritable();
            _modules.Clear();
        }

        /// <summary>The text of a loaded module, or null.</summary>
        internal string GetModuleText(string moduleName)
        {
            string text;
            return _modules.TryGetValue(moduleName, out text) ? text : null;
        }

        internal IEnumerable<string> ModuleNames
        {
            get { return _modules.Keys; }
        }

        private void RequireWritable()
        {
            _rapid.RequireMastership();
            if (_rapid.ExecutionStatus != ExecutionStatus.Stopped)
            {
                throw new InvalidOperationException("Stop the program first.");
            }
        }
    }
}
