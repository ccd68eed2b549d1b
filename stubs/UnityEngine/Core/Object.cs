// Stand-in for Unity's UnityEngine.Object and ScriptableObject (identity, destroyed objects equal null, Destroy, Instantiate, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        internal string objectName = "";

        public string name
        {
            get { return Named().objectName; }
            set { Named().objectName = value; }
        }

        Object Named()
        {
            Component c = this as Component;
            return c != null && c.m_GameObject != null ? c.m_GameObject : this;
        }

        public override bool Equals(object other)
        {
            return (other == null || other is Object) && this == (Object)other;
        }

        public override int GetHashCode()
        {
            return id;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return (object)exists != null && !exists.destroyed;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj)
            {
                Host.QueueDestroy(obj, t);
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj)
            {
                Host.DestroyNow(obj);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject;
            if (target is Component)
            {
                g = ((Component)target).m_GameObject;
            }
            if (g)
            {
                // Unity keeps only root GameObjects across loads and just warns for a child. This
                // stub instead marks the root of the given object's hierarchy, so LoadScene keeps
                // that whole tree.
                g.transform.root.gameObject.sceneIndex = Host.DontDestroyScene;
            }
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Host.Clone(original, null, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Host.Clone(original, null, true, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Host.Clone(original, parent, true, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            if (typeof(GameObject).IsAssignableFrom(typeof(T)))
            {
                foreach (GameObject g in Host.objects)
                {
                    if (g && g.activeInHierarchy)
                    {
                        found.Add(g as T);
                    }
                }
            }
            foreach (Component c in Host.components)
            {
                T t = c as T;
                if (t && c.m_GameObject.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).m_Enabled))
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Serializer.FillNulls(o, 0);
            Host.Call(o, "Awake");
            Host.Call(o, "OnEnable");
            return o;
        }
    }
}
