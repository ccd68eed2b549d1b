// Stand-in for Unity's GameObject (components, active state, layer, lookups in the hierarchy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true, isAsset, dying;
        internal int sceneIndex;

        public GameObject(string name) : this(name, typeof(Transform))
        {
        }

        internal GameObject(string name, Type transformType)
        {
            objectName = name;
            isAsset = Host.buildingAsset > 0;
            sceneIndex = Host.NewObjectScene;
            m_Transform = (Transform)Activator.CreateInstance(transformType, true);
            m_Transform.m_GameObject = this;
            components.Add(m_Transform);
            if (!isAsset)
            {
                Host.objects.Add(this);
            }
        }

        public Transform transform
        {
            get { return m_Transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return m_Active; }
        }

        public bool activeInHierarchy
        {
            get { return m_Active && !dying && (m_Transform.m_Parent == null || m_Transform.m_Parent.m_GameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and logs an error for
        /// any other value.
        /// </summary>
        public int layer { get; set; }

        public void SetActive(bool value)
        {
            if (m_Active != value)
            {
                m_Active = value;
                Host.RefreshTree(this);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                Type t = r.type;
                if (!t.IsAbstract && GetComponent(t) == null)
                {
                    AddComponent(t);
                }
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (!type.IsInstanceOfType(m_Transform))
                {
                    m_Transform = m_Transform.ReplaceWith(type);
                    components[0] = m_Transform;
                }
                return m_Transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Serializer.FillNulls(c, 0);
            Host.Attach(this, c);
            Host.Refresh(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T)
                {
                    return (T)(object)c;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            Collect(found, false, true);
            return found.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] found = GetComponentsInChildren<T>(includeInactive);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(found, includeInactive, false);
            return found.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (t.m_GameObject.activeInHierarchy)
                {
                    T c = t.m_GameObject.GetComponent<T>();
                    if (c != null)
                    {
                        return c;
                    }
                }
            }
            return default(T);
        }

        void Collect<T>(List<T> found, bool includeInactive, bool selfOnly)
        {
            if (!includeInactive && !selfOnly && !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components)
            {
                if (c is T)
                {
                    found.Add((T)(object)c);
                }
            }
            if (!selfOnly)
            {
                foreach (Transform child in m_Transform.m_Children)
                {
                    child.m_GameObject.Collect(found, includeInactive, false);
                }
            }
        }
    }
}
