// Stand-in for Unity's RemoteSettings: holds the values the host sets and raises Updated when it does.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        static readonly Dictionary<string, bool> values = new Dictionary<string, bool>();

        public static void Set(string key, bool value)
        {
            values[key] = value;
            if (Updated != null)
            {
                Updated();
            }
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            bool value;
            return values.TryGetValue(key, out value) ? value : defaultValue;
        }
    }
}
