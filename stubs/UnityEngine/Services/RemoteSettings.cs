// Stand-in for Unity's RemoteSettings: no remote values arrive, every key reads its default.
namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        public static event UpdatedEventHandler Updated;

        public static bool GetBool(string key, bool defaultValue)
        {
            return defaultValue;
        }
    }
}
