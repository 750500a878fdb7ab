// Stand-in for the host program: its option settings, by category and name. An option never set is null.
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.RobotStudio
{
    public static class Options
    {
        private static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public static object GetValue(string category, string name)
        {
            object value;
            return _values.TryGetValue(Key(category, name), out value) ? value : null;
        }

        public static void SetValue(string category, string name, object value)
        {
            _values[Key(category, name)] = value;
        }

        private static string Key(string category, string name)
        {
            return category + "\n" + name;
        }
    }
}
