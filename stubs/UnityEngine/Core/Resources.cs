// Stand-in for Unity's Resources and JsonUtility (host-registered prefabs, ScriptableObjects from Resources/*.json, blank art; JSON by Newtonsoft).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly string[] art = { "Sprite", "Texture", "Texture2D", "AudioClip", "Material" };

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        internal static Object Load(string path, Type type)
        {
            Object o;
            if (!cache.TryGetValue(path, out o))
            {
                o = Make(path, type);
                if (o == null)
                {
                    return null;
                }
                cache[path] = o;
            }
            GameObject g = o as GameObject;
            if (g != null && typeof(Component).IsAssignableFrom(type))
            {
                return g.GetComponent(type);
            }
            return type.IsInstanceOfType(o) ? o : null;
        }

        static Object Make(string path, Type type)
        {
            string name = Path.GetFileName(path);
            Action<GameObject> build;
            if (Host.prefabs.TryGetValue(path, out build))
            {
                return Host.BuildAsset(name, build);
            }
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", path + ".json");
            if (File.Exists(file))
            {
                JObject json = JObject.Parse(File.ReadAllText(file));
                Type t = FindType((string)json["m_Script"]) ?? type;
                var so = (ScriptableObject)Activator.CreateInstance(t, true);
                Serializer.FillNulls(so, 0);
                cache[path] = so;
                so.name = name;
                using (JsonReader reader = json.CreateReader())
                {
                    JsonSerializer.Create(JsonUtility.settings).Populate(reader, so);
                }
                Host.Call(so, "Awake");
                Host.Call(so, "OnEnable");
                return so;
            }
            // Sprite, Texture, Texture2D, AudioClip and Material loads give a new blank object for
            // any path, even one with no asset behind it, while Unity returns null when nothing is
            // at that path.
            if (!type.IsAbstract && Array.IndexOf(art, type.Name) >= 0)
            {
                var a = (Object)Activator.CreateInstance(type, true);
                a.name = name;
                return a;
            }
            return null;
        }

        static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = a.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(t => t != null).ToArray();
                }
                Type found = types.FirstOrDefault(t => t.FullName == name || t.Name == name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public static class JsonUtility
    {
        internal static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new FieldResolver(),
            Converters = { new ObjectPathConverter() },
            ObjectCreationHandling = ObjectCreationHandling.Replace,
            ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor
        };

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, settings);
        }

        public static T FromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new ArgumentException("JSON parse error: the document is empty.");
            }
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        sealed class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Serializer.Fields(objectType).Where(Serializer.IsSerialized).Cast<MemberInfo>().ToList();
            }

            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract c = base.CreateObjectContract(objectType);
                if (!objectType.IsValueType && !objectType.IsAbstract && c.DefaultCreator != null)
                {
                    c.DefaultCreator = () =>
                    {
                        object o = Activator.CreateInstance(objectType, true);
                        Serializer.FillNulls(o, 0);
                        return o;
                    };
                }
                return c;
            }
        }

        sealed class ObjectPathConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return typeof(Object).IsAssignableFrom(objectType);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                JToken token = JToken.Load(reader);
                // A string token is taken as a Resources path and loaded from there. Any other
                // token, such as Unity's instanceID object, becomes null.
                return token.Type == JTokenType.String ? Resources.Load((string)token, objectType) : null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // A reference is written as the Resources path it was cached under, or null if it
                // did not come through Resources, whereas Unity's JsonUtility writes an instanceID
                // object.
                writer.WriteValue(Resources.cache.FirstOrDefault(e => ReferenceEquals(e.Value, value)).Key);
            }
        }
    }
}
