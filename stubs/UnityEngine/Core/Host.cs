// Host API of the engine stand-in (not Unity API): scenes, prefabs, the frame loop, message dispatch and object bookkeeping.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        internal const int DontDestroyScene = -2;
        const int WaitFrame = 0, WaitSeconds = 1, WaitFixed = 2, WaitEnd = 3, WaitChild = 4;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        internal static readonly List<int> loadedScenes = new List<int>();
        internal static int activeScene = -1, buildingScene = -1, buildingAsset, deferring;
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> pendingDestroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static double fixedClock;

        internal sealed class Invocation
        {
            internal MonoBehaviour target;
            internal string method;
            internal double at;
        }

        const float FrameTime = 0.02f;

        public static List<string> OpenedUrls { get; } = new List<string>();

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            scenes[buildIndex] = build;
        }

        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            prefabs[path] = build;
        }

        public static void Run(float seconds)
        {
            Step((int)Math.Ceiling(seconds / FrameTime - 1e-4));
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        public static void Send(Component target, string message, params object[] args)
        {
            Message(target, message, args);
        }

        public static void SendToAll(string message, params object[] args)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.live && !c.destroyed && c is MonoBehaviour)
                {
                    Message(c, message, args);
                }
            }
        }

        public static void Reset()
        {
            buildingAsset = deferring = 0;
            buildingScene = -1;
            foreach (GameObject g in objects.ToArray())
            {
                if (g.m_Transform.m_Parent == null)
                {
                    DestroyNow(g);
                }
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            loadedScenes.Clear();
            Resources.cache.Clear();
            OpenedUrls.Clear();
            activeScene = -1;
            Time.now = Time.unscaled = Time.levelStart = fixedClock = 0;
            Time.frameDelta = 0f;
            Time.frameCount = 0;
            Time.inFixed = false;
            Time.timeScale = 1f;
        }

        static partial void PhysicsStep();

        static void Frame()
        {
            Time.frameCount++;
            // Each frame advances a fixed 0.02 s times timeScale, whereas Unity measures deltaTime
            // from the real time between frames. For example, Run(1f) steps ceil(1 / 0.02 - 1e-4)
            // = 50 such frames.
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.now += Time.frameDelta;
            Time.unscaled += FrameTime;
            RunStarts();
            fixedClock += Time.frameDelta;
            // Unity limits how much fixed-step catch-up one frame may do through
            // Time.maximumDeltaTime. This loop has no limit, so the whole scaled frame delta is
            // always worked off in FixedUpdate steps.
            while (fixedClock >= Time.fixedDeltaTime - 1e-6)
            {
                fixedClock -= Time.fixedDeltaTime;
                Time.inFixed = true;
                Broadcast("FixedUpdate");
                PhysicsStep();
                RunCoroutines(WaitFixed);
                Time.inFixed = false;
            }
            Broadcast("Update");
            RunCoroutines(WaitFrame);
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.at <= Time.now + 1e-6 && invokes.Remove(i) && i.target)
                {
                    Call(i.target, i.method);
                }
            }
            Broadcast("LateUpdate");
            // OnGUI is sent once per frame here, whereas Unity calls it once for each GUI event,
            // several times per frame.
            Broadcast("OnGUI");
            RunCoroutines(WaitEnd);
            FlushDestroys();
            Compact();
        }

        static void FlushDestroys()
        {
            foreach (var d in pendingDestroys.ToArray())
            {
                if (d.Value <= Time.now + 1e-6 && pendingDestroys.Remove(d))
                {
                    DestroyNow(d.Key);
                }
            }
        }

        static void Compact()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (Component c in components.ToArray())
                {
                    if (c.live && !c.started && !c.destroyed)
                    {
                        c.started = any = true;
                        Message(c, "Start");
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        static void Broadcast(string message)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.live && c.started && !c.destroyed)
                {
                    Message(c, message);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            Dictionary<string, MethodInfo> byName;
            if (!methods.TryGetValue(type, out byName))
            {
                methods[type] = byName = new Dictionary<string, MethodInfo>();
            }
            MethodInfo m;
            string key = argc == 0 ? name : name + "/" + argc;
            if (!byName.TryGetValue(key, out m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    MethodInfo[] found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
                    if (found.Length > 0)
                    {
                        m = found.FirstOrDefault(x => x.GetParameters().Length == argc) ?? found.FirstOrDefault(x => x.GetParameters().Length == 0) ?? found[0];
                    }
                }
                byName[key] = m;
            }
            return m;
        }

        internal static object Call(object target, string message, params object[] args)
        {
            args = args ?? new object[] { null };
            MethodInfo m = FindMethod(target.GetType(), message, args.Length);
            if (m == null)
            {
                return null;
            }
            ParameterInfo[] ps = m.GetParameters();
            object[] pass = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
            {
                pass[i] = i < args.Length ? args[i] : ps[i].HasDefaultValue ? ps[i].DefaultValue : null;
            }
            try
            {
                return m.Invoke(target, pass);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Message(Component target, string message, params object[] args)
        {
            if (target.destroyed)
            {
                return;
            }
            var routine = Call(target, message, args) as IEnumerator;
            if (routine != null && target is MonoBehaviour)
            {
                StartCoroutine((MonoBehaviour)target, routine);
            }
        }

        internal static void Attach(GameObject g, Component c)
        {
            c.m_GameObject = g;
            g.components.Add(c);
            if (!g.isAsset)
            {
                components.Add(c);
            }
        }

        internal static void Refresh(Component c)
        {
            GameObject g = c.m_GameObject;
            if (c.destroyed || g.isAsset || deferring > 0 || c is Transform)
            {
                return;
            }
            if (!c.awoken && g.activeInHierarchy)
            {
                c.awoken = true;
                Message(c, "Awake");
                if (c.destroyed)
                {
                    return;
                }
            }
            bool want = g.activeInHierarchy && c.awoken && (!(c is Behaviour) || ((Behaviour)c).m_Enabled);
            if (want && !c.live)
            {
                c.live = true;
                Message(c, "OnEnable");
            }
            else if (!want && c.live)
            {
                c.live = false;
                Message(c, "OnDisable");
                if (!g.activeInHierarchy && c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, null);
                }
            }
        }

        internal static void RefreshTree(GameObject g)
        {
            foreach (Component c in g.components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform t in g.m_Transform.m_Children.ToArray())
            {
                RefreshTree(t.m_GameObject);
            }
        }

        internal static int NewObjectScene
        {
            get { return buildingScene != -1 ? buildingScene : activeScene; }
        }

        internal static GameObject BuildAsset(string name, Action<GameObject> build)
        {
            buildingAsset++;
            try
            {
                var g = new GameObject(name);
                build(g);
                return g;
            }
            finally
            {
                buildingAsset--;
            }
        }

        internal static void LoadScene(int buildIndex, bool additive)
        {
            Action scene;
            if (!scenes.TryGetValue(buildIndex, out scene))
            {
                Debug.LogError("Scene with build index " + buildIndex + " is not registered");
                return;
            }
            if (!additive)
            {
                foreach (GameObject g in objects.ToArray())
                {
                    if (g.m_Transform.m_Parent == null && g.sceneIndex != DontDestroyScene)
                    {
                        DestroyNow(g);
                    }
                }
                loadedScenes.Clear();
                activeScene = buildIndex;
                Time.levelStart = Time.now;
            }
            loadedScenes.Add(buildIndex);
            if (activeScene == -1)
            {
                activeScene = buildIndex;
            }
            int previous = buildingScene;
            buildingScene = buildIndex;
            deferring++;
            try
            {
                // Unity finishes SceneManager.LoadScene on the next frame. Here the old roots are
                // destroyed and the scene is built inside this call. Awake and OnEnable are held
                // back by deferring until the outermost load returns.
                scene();
            }
            finally
            {
                deferring--;
                buildingScene = previous;
            }
            if (deferring == 0)
            {
                foreach (Component c in components.ToArray())
                {
                    Refresh(c);
                }
                FlushDestroys();
            }
        }

        internal static void UnloadScene(int buildIndex)
        {
            foreach (GameObject g in objects.ToArray())
            {
                if (g.m_Transform.m_Parent == null && g.sceneIndex == buildIndex)
                {
                    DestroyNow(g);
                }
            }
            loadedScenes.Remove(buildIndex);
            if (activeScene == buildIndex)
            {
                activeScene = loadedScenes.Count > 0 ? loadedScenes[0] : -1;
            }
        }

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original is Component ? ((Component)original).m_GameObject : null);
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                Serializer.CopyFields(original, copy, null, 0);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var added = new List<Component>();
            GameObject root = CopyTree(source, map, added);
            foreach (var pair in map)
            {
                if (pair.Key is Component)
                {
                    Serializer.CopyFields(pair.Key, pair.Value, map, 0);
                }
            }
            root.name = source.name + "(Clone)";
            Transform rt = root.m_Transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
            }
            else if (source.m_Transform.m_Parent != null)
            {
                rt.m_LocalPosition = source.m_Transform.position;
                rt.m_LocalRotation = source.m_Transform.rotation;
                rt.m_LocalScale = source.m_Transform.lossyScale;
            }
            if (place)
            {
                rt.position = position;
                rt.rotation = rotation;
            }
            foreach (Component c in added)
            {
                Refresh(c);
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<Component> added)
        {
            var g = new GameObject(source.name, source.m_Transform.GetType());
            g.m_Active = source.m_Active;
            g.layer = source.layer;
            map[source] = g;
            Transform st = source.m_Transform, t = g.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour)
                {
                    ((Behaviour)copy).m_Enabled = ((Behaviour)c).m_Enabled;
                }
                map[c] = copy;
                Attach(g, copy);
                added.Add(copy);
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject cg = CopyTree(child.m_GameObject, map, added);
                cg.m_Transform.m_Parent = t;
                t.m_Children.Add(cg.m_Transform);
            }
            return g;
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            GameObject g = obj as GameObject;
            Component c = obj as Component;
            if (g != null)
            {
                if (g.dying)
                {
                    return;
                }
                var tree = new List<GameObject>();
                Collect(g, tree);
                bool wasActive = g.activeInHierarchy;
                foreach (GameObject x in tree)
                {
                    x.dying = true;
                }
                foreach (GameObject x in tree)
                {
                    foreach (Component k in x.components.ToArray())
                    {
                        Refresh(k);
                    }
                }
                foreach (GameObject x in tree)
                {
                    foreach (Component k in x.components.ToArray())
                    {
                        if (k.awoken)
                        {
                            Message(k, "OnDestroy");
                        }
                    }
                }
                if (g.m_Transform.m_Parent != null)
                {
                    g.m_Transform.m_Parent.m_Children.Remove(g.m_Transform);
                }
                foreach (GameObject x in tree)
                {
                    x.destroyed = true;
                    foreach (Component k in x.components)
                    {
                        k.destroyed = true;
                    }
                }
            }
            else if (c != null)
            {
                if (c.live)
                {
                    c.live = false;
                    Message(c, "OnDisable");
                }
                if (c is MonoBehaviour)
                {
                    StopCoroutines((MonoBehaviour)c, null);
                }
                if (c.awoken)
                {
                    Message(c, "OnDestroy");
                }
                c.m_GameObject.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void Collect(GameObject g, List<GameObject> tree)
        {
            tree.Add(g);
            foreach (Transform t in g.m_Transform.m_Children)
            {
                Collect(t.m_GameObject, tree);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in coroutines)
            {
                if (co.owner == owner && (routine == null || co.routine == routine))
                {
                    co.done = true;
                }
            }
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                if (!co.owner || !co.owner.m_GameObject.activeInHierarchy)
                {
                    co.done = true;
                    return;
                }
                bool more;
                try
                {
                    more = co.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (co.done)
                {
                    return;
                }
                if (!more)
                {
                    co.done = true;
                    if (co.waiter != null)
                    {
                        Advance(co.waiter);
                    }
                    return;
                }
                object y = co.routine.Current;
                co.frame = Time.frameCount;
                if (y is IEnumerator)
                {
                    y = StartCoroutine(co.owner, (IEnumerator)y);
                }
                var child = y as Coroutine;
                if (child != null)
                {
                    if (child.done)
                    {
                        continue;
                    }
                    child.waiter = co;
                    co.wait = WaitChild;
                    return;
                }
                var seconds = y as WaitForSeconds;
                co.until = seconds != null ? Time.now + seconds.seconds : 0;
                co.wait = seconds != null ? WaitSeconds : y is WaitForFixedUpdate ? WaitFixed : y is WaitForEndOfFrame ? WaitEnd : WaitFrame;
                return;
            }
        }

        static void RunCoroutines(int wait)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (!co.done && (co.wait == wait || (wait == WaitFrame && co.wait == WaitSeconds))
                    && (wait == WaitFixed || wait == WaitEnd || co.frame < Time.frameCount) && co.until <= Time.now + 1e-6)
                {
                    Advance(co);
                }
            }
        }
    }
}
