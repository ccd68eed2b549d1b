/*
 * Lazily created singleton holding string-keyed values; being static, it is not destroyed by scene
 * loads. Callers Put values and read them back with the typed getters or Pop, which remove nothing
 * or the key respectively.
 */
using System.Collections.Generic;

public class SceneTransaction
{
    //common tags
    public const string LOADING_LEVEL_TAG = "level";

    private SceneTransaction() { }

    private static SceneTransaction instance;
    public static SceneTransaction Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new SceneTransaction();
            }
            return instance;
        }
    }

    private Dictionary<string, object> data = new Dictionary<string, object>();

    public void Put(string key, object value)
    {
        // Removing first lets Put overwrite instead of throwing on a duplicate key.
        if (data.ContainsKey(key))
        {
            data.Remove(key);
        }

        data.Add(key, value);
    }

    public int GetInt(string key, int def = -1)
    {
        return Get<int>(key, def);
    }

    public string GetString(string key, string def = null)
    {
        return Get<string>(key, def);
    }

    public float GetFloat(string key, float def = -1)
    {
        return Get<float>(key, def);
    }

    public T Get<T>(string key, T def)
    {
        if (!data.ContainsKey(key))
        {
            return def;
        }

        object o = data[key];

        // A type mismatch returns def rather than throwing: a stored int 5 read with GetFloat
        // gives -1, since a boxed int is not a float, and a stored null always gives def.
        if (o is T)
        {
            return (T)o;
        }

        return def;
    }

    public T Pop<T>(string key, T def)
    {
        // The key is removed even when the type did not match and def came back.
        T res = Get(key, def);
        Remove(key);
        return res;
    }

    public void Clear()
    {
        data.Clear();
    }

    public bool HasKey(string key)
    {
        return data.ContainsKey(key);
    }

    public bool Remove(string key)
    {
        return data.Remove(key);
    }
}
