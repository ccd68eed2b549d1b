/*
 * PlayerPrefs for longs (dates as ticks), kept as decimal text under exactly the given key.
 */
using UnityEngine;

public static class ExtendedPrefs
{
    public static long GetLong(string key)
    {
        return GetLong(key, 0);
    }

    public static long GetLong(string key, long defaultValue)
    {
        long value;
        return long.TryParse(PlayerPrefs.GetString(key, string.Empty), out value) ? value : defaultValue;
    }

    public static void SetLong(string key, long value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }
}
