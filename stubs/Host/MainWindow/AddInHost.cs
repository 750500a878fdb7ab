// Stand-in for the host program: loads add-ins and opens and closes them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using DRAVEVIO.Robotics.RobotStudio.Environment;

namespace DRAVEVIO.Robotics.RobotStudio.MainWindow
{
    /// <summary>
    /// Creates every HostedAddInBase subclass of an add-in assembly and calls OnLoad; Activate asks
    /// CanActivate and then calls OnActivate; Deactivate asks CanDeactivate and then calls
    /// OnDeactivate of the add-ins that are active, and takes away the ribbon tabs each added while
    /// it was opened. Every step is reported in the output pane.
    /// </summary>
    internal class AddInHost
    {
        private const string kCategory = "Add-Ins";
        private readonly List<HostedAddInBase> _addIns = new List<HostedAddInBase>();
        private readonly Dictionary<HostedAddInBase, List<RibbonTab>> _active = new Dictionary<HostedAddInBase, List<RibbonTab>>();

        public event EventHandler StateChanged;

        public IList<HostedAddInBase> AddIns
        {
            get { return _addIns.AsReadOnly(); }
        }

        public bool IsActive(HostedAddInBase addIn)
        {
            return _active.ContainsKey(addIn);
        }

        public void Load(string path)
        {
            ResolveFromFolderOf(path);
            Assembly assembly;
            try
            {
                assembly = Assembly.LoadFrom(Path.GetFullPath(path));
            }
            catch (Exception e)
            {
                Log("Cannot load add-in assembly " + path + ": " + e.Message, LogMessageSeverity.Error);
                return;
            }
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = Array.FindAll(e.Types, t => t != null);
            }
            foreach (Type type in types)
            {
                if (type.IsClass && !type.IsAbstract && typeof(HostedAddInBase).IsAssignableFrom(type))
                {
                    Run(type.FullName + " created", delegate
                    {
                        HostedAddInBase addIn = (HostedAddInBase)Activator.CreateInstance(type);
                        _addIns.Add(addIn);
                        addIn.OnLoad();
                    });
                }
            }
            if (_addIns.Count == 0)
            {
                Log("No add-in class found in " + path, LogMessageSeverity.Warning);
            }
            OnStateChanged();
        }

        /// <summary>
        /// Assemblies that the runtime looks for by name on the add-in's behalf, such as the reader
        /// named in its pre-serialized resources, are taken from the add-in's folder when the host
        /// has none of that name.
        /// </summary>
        private static void ResolveFromFolderOf(string path)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            AppDomain.CurrentDomain.AssemblyResolve += delegate (object sender, ResolveEventArgs e)
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
        }

        public void ActivateAll()
        {
            foreach (HostedAddInBase addIn in _addIns)
            {
                if (!IsActive(addIn))
                {
                    Activate(addIn);
                }
            }
            OnStateChanged();
        }

        /// <summary>False when an add-in refused to close.</summary>
        public bool DeactivateAll()
        {
            bool all = true;
            foreach (HostedAddInBase addIn in _addIns)
            {
                if (IsActive(addIn))
                {
                    all &= Deactivate(addIn);
                }
            }
            OnStateChanged();
            return all;
        }

        private void Activate(HostedAddInBase addIn)
        {
            string name = addIn.GetType().FullName;
            Run(null, delegate
            {
                string reason;
                if (!addIn.CanActivate(out reason))
                {
                    Log(name + " cannot be activated: " + reason, LogMessageSeverity.Warning);
                    return;
                }
                List<RibbonTab> before = new List<RibbonTab>(UIEnvironment.RibbonTabs);
                bool activated = addIn.OnActivate();
                List<RibbonTab> added = new List<RibbonTab>();
                foreach (RibbonTab tab in UIEnvironment.RibbonTabs)
                {
                    if (!before.Contains(tab))
                    {
                        added.Add(tab);
                    }
                }
                if (activated)
                {
                    _active[addIn] = added;
                    Log(name + " activated", LogMessageSeverity.Information);
                }
                else
                {
                    RemoveTabs(added);
                    Log(name + " did not activate", LogMessageSeverity.Warning);
                }
            });
        }

        private bool Deactivate(HostedAddInBase addIn)
        {
            string name = addIn.GetType().FullName;
            bool closed = true;
            Run(null, delegate
            {
                string reason;
                if (!addIn.CanDeactivate(out reason))
                {
                    Log(name + " cannot be deactivated: " + reason, LogMessageSeverity.Warning);
                    closed = false;
                    return;
                }
                addIn.OnDeactivate();
                RemoveTabs(_active[addIn]);
                _active.Remove(addIn);
                Log(name + " deactivated", LogMessageSeverity.Information);
            });
            return closed;
        }

        private static void RemoveTabs(List<RibbonTab> tabs)
        {
            foreach (RibbonTab tab in tabs)
            {
                UIEnvironment.RibbonTabs.Remove(tab);
                if (UIEnvironment.ActiveRibbonTab == tab)
                {
                    UIEnvironment.ActiveRibbonTab = UIEnvironment.RibbonTabs.Count > 0 ? UIEnvironment.RibbonTabs[0] : null;
                }
            }
        }

        /// <summary>Runs one call into an add-in; an exception it throws is reported, not passed on.</summary>
        private static void Run(string done, Action call)
        {
            try
            {
                call();
                if (done != null)
                {
                    Log(done, LogMessageSeverity.Information);
                }
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Log(inner.GetType().Name + ": " + inner.Message, LogMessageSeverity.Error);
                Console.Error.WriteLine(inner);
            }
        }

        private static void Log(string text, LogMessageSeverity severity)
        {
            Logger.AddMessage(new LogMessage(text, kCategory, severity));
        }

        private void OnStateChanged()
        {
            EventHandler handler = StateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
