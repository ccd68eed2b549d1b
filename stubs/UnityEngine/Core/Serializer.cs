// Stand-in for Unity's serializer: which fields are serialized, default filling of new objects, and Instantiate's deep copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Default filling and copying stop seven levels down here, whereas Unity's serializer goes
        /// to a depth of ten.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Assembly engine = typeof(Object).Assembly;

        static bool IsCore(Type t)
        {
            return t == null || t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(ScriptableObject);
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; !IsCore(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    yield return f;
                }
            }
        }

        internal static bool IsSerialized(FieldInfo f)
        {
            // Only public fields count here, so a private field marked SerializeField is neither
            // filled nor copied, unlike in Unity.
            return f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly && IsSerializable(f.FieldType, true);
        }

        internal static bool IsSerializable(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray || IsList(t))
            {
                return allowCollection && IsSerializable(Element(t), false);
            }
            if (typeof(Delegate).IsAssignableFrom(t))
            {
                return false;
            }
            if (t.Assembly == engine)
            {
                return t.IsValueType || t.IsSerializable;
            }
            return t.IsSerializable && !t.IsGenericType && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static Type Element(Type t)
        {
            return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        }

        static bool IsEvent(Type t)
        {
            return typeof(UnityEventBase).IsAssignableFrom(t);
        }

        internal static void FillNulls(object o, int depth)
        {
            foreach (FieldInfo f in Fields(o.GetType()))
            {
                if (IsSerialized(f) && f.GetValue(o) == null)
                {
                    object v = New(f.FieldType, depth);
                    if (v != null)
                    {
                        f.SetValue(o, v);
                    }
                }
            }
        }

        static object New(Type t, int depth)
        {
            if (t.IsArray)
            {
                return Array.CreateInstance(t.GetElementType(), 0);
            }
            if (IsList(t))
            {
                return Activator.CreateInstance(t);
            }
            if (depth >= MaxDepth || t.IsAbstract || typeof(Object).IsAssignableFrom(t) || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return null;
            }
            object o = Activator.CreateInstance(t, true);
            if (!IsEvent(t))
            {
                FillNulls(o, depth + 1);
            }
            return o;
        }

        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                bool all = f.DeclaringType.Assembly == engine;
                if ((all || IsSerialized(f)) && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                {
                    f.SetValue(to, Copy(f.GetValue(from), f.FieldType, map, depth, all));
                }
            }
        }

        static object Copy(object v, Type type, Dictionary<Object, Object> map, int depth, bool all)
        {
            if (v == null)
            {
                return all ? null : New(type, depth);
            }
            Type t = v.GetType();
            Object o = v as Object;
            if (o != null)
            {
                Object m;
                return map != null && map.TryGetValue(o, out m) ? m : o;
            }
            if (t.IsValueType || v is string)
            {
                return v;
            }
            if (IsEvent(t))
            {
                // A UnityEvent comes out of the copy as a fresh empty event, losing its persistent
                // listeners, while Unity's Instantiate copies them.
                return Activator.CreateInstance(t, true);
            }
            if (t.IsArray)
            {
                var a = (Array)v;
                Array r = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    r.SetValue(Copy(a.GetValue(i), t.GetElementType(), map, depth, all), i);
                }
                return r;
            }
            if (IsList(t))
            {
                var r = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v)
                {
                    r.Add(Copy(e, Element(t), map, depth, all));
                }
                return r;
            }
            if (v is IDictionary)
            {
                var r = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v)
                {
                    r[e.Key] = Copy(e.Value, typeof(object), map, depth, true);
                }
                return r;
            }
            if (depth >= MaxDepth || v is Delegate || (all && t.Assembly != engine))
            {
                return all ? v : null;
            }
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
