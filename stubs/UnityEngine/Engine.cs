// Stand-in of the Unity engine's player loop: object registry, messages, the frame, coroutines,
// Invoke, Destroy, Instantiate and scene loading. `Engine` is the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        sealed class Scheduled
        {
            public MonoBehaviour owner;
            public string method;
            public float at;
        }

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Scheduled> invokes = new List<Scheduled>();
        static readonly List<(Object obj, float at)> delayedDestroys = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Coroutine, (int frame, float at)> resume = new Dictionary<Coroutine, (int, float)>();
        static bool loading;
        static int? pendingScene;
        static float fixedAccumulator;

        public static int ActiveSceneIndex { get; private set; } = -1;

        internal static void Register(GameObject g) => objects.Add(g);

        /// <summary>Live scene objects (not prefabs, not destroyed), in creation order.</summary>
        public static IEnumerable<GameObject> World() => objects.Where(g => g.InWorld).ToList();

        /// <summary>Marks a host-built object as a prefab: it and its children never tick and are not found.</summary>
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        public static void RegisterScene(int index, string name, Action build) => scenes[index] = (name, build);

        public static void LoadScene(int index) { if (scenes.ContainsKey(index)) pendingScene = index; else Debug.LogError("Scene " + index + " is not registered"); }

        public static void LoadScene(string name)
        {
            foreach (var s in scenes) if (s.Value.name == name) { pendingScene = s.Key; return; }
            Debug.LogError("Scene '" + name + "' is not registered");
        }

        /// <summary>Loads a scene at once (the host's first load).</summary>
        public static void LoadSceneNow(int index) { pendingScene = index; ProcessSceneLoad(); }

        /// <summary>Clears the whole world, DontDestroyOnLoad objects too, and resets time.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList()) Kill(g);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); delayedDestroys.Clear(); destroyQueue.Clear(); resume.Clear();
            scenes.Clear();
            pendingScene = null; ActiveSceneIndex = -1; fixedAccumulator = 0; loading = false;
            Time.timeScale = 1f; Time.time = 0; Time.fixedTime = 0; Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.frameDelta = 0;
            Physics.ResetState();
        }

        /// <summary>Runs frames for the given unscaled seconds.</summary>
        public static void Wait(float seconds)
        {
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / Time.frameStep));
            for (int i = 0; i < frames; i++) Step();
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Step()
        {
            float dt = Time.frameStep * Time.timeScale;
            Time.frameCount++;
            Time.realtimeSinceStartup += Time.frameStep;
            Time.frameDelta = dt;
            Time.time += dt;

            RunStarts();
            fixedAccumulator += dt;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                Time.inFixed = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.Step();
                }
                finally { Time.inFixed = false; }
            }
            Broadcast("Update");
            foreach (var c in BuiltIns()) Guard(c.EngineFrame);
            RunCoroutines();
            RunInvokes();
            Broadcast("LateUpdate");
            foreach (var mb in Behaviours())
            {
                var anim = mb.gameObject.GetComponent<Animator>();
                // OnAnimatorIK goes to every started behaviour whose object has an enabled
                // Animator, after LateUpdate and always with layer 0. Unity calls it during the
                // animation pass, before LateUpdate, once for each layer that has its IK pass on.
                if (mb.started && anim != null && anim.enabled) Send(mb, "OnAnimatorIK", 0);
            }
            RunDestroys();
            if (pendingScene.HasValue) ProcessSceneLoad();
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Debug.LogException(e); }
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            foreach (var g in objects.ToList())
            {
                if (!g.InWorld || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToList())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.enabled && mb.awoken && !g.destroyed && g.activeInHierarchy) yield return mb;
            }
        }

        static IEnumerable<Component> BuiltIns()
        {
            foreach (var g in objects.ToList())
            {
                if (!g.InWorld || !g.activeInHierarchy) continue;
                foreach (var c in g.components.ToList())
                    if (!(c is MonoBehaviour) && !c.destroyed && (!(c is Behaviour b) || b.enabled)) yield return c;
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Behaviours())
                if (mb.started) Send(mb, message, null);
        }

        static void RunStarts()
        {
            foreach (var mb in Behaviours())
            {
                if (mb.started) continue;
                mb.started = true;
                if (Send(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine, "Start");
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            methodCache[(type, name)] = m;
            return m;
        }

        /// <summary>Calls a message by name on a behaviour, with or without its one parameter.</summary>
        public static object Send(MonoBehaviour mb, string name, object arg)
        {
            var m = FindMethod(mb.GetType(), name);
            if (m == null || mb.destroyed) return null;
            try
            {
                var ps = m.GetParameters();
                object[] args = ps.Length == 0 ? null : new[] { Convert(arg, ps[0].ParameterType) };
                return m.Invoke(mb, args);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static object Convert(object arg, Type to)
        {
            if (arg == null || to.IsInstanceOfType(arg)) return arg ?? (to.IsValueType ? Activator.CreateInstance(to) : null);
            return System.Convert.ChangeType(arg, to, System.Globalization.CultureInfo.InvariantCulture);
        }

        // ---- activation and Awake

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !loading && c.gameObject.InWorld && c.gameObject.activeInHierarchy) Awake(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Send(mb, "Awake", null);
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Send(mb, "OnEnable", null);
        }

        internal static void Enabled(MonoBehaviour mb)
        {
            if (loading || !mb.gameObject.InWorld) return;
            if (!mb.awoken) Awake(mb); else Send(mb, "OnEnable", null);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (loading || !go.InWorld) return;
            if (active) AwakeTree(go.transform);
            else foreach (var t in Tree(go.transform))
                    foreach (var mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                    {
                        StopCoroutines(mb, null);
                        if (mb.awoken && mb.enabled) Send(mb, "OnDisable", null);
                    }
        }

        static void AwakeTree(Transform root)
        {
            if (!root.gameObject.activeSelf) return;
            foreach (var mb in root.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!root.gameObject.activeInHierarchy) return;
                if (!mb.awoken) Awake(mb);
                else if (mb.enabled) Send(mb, "OnEnable", null);
            }
            foreach (var child in root.children.ToList()) AwakeTree(child);
        }

        static IEnumerable<Transform> Tree(Transform t)
        {
            yield return t;
            foreach (var c in t.children.ToList())
                foreach (var d in Tree(c)) yield return d;
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object y = top.Current;
                co.waitingOn = y;
                if (y is WaitForSeconds w) { resume[co] = (0, Time.time + w.seconds); return; }
                if (y is CustomYieldInstruction || y is Coroutine) return;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                resume[co] = (Time.frameCount + 1, 0);
                return;
            }
            resume.Remove(co);
        }

        static bool Ready(Coroutine co)
        {
            switch (co.waitingOn)
            {
                case WaitForSeconds _: return Time.time >= resume[co].at - 1e-5f;
                case CustomYieldInstruction c: return !c.keepWaiting;
                case Coroutine other: return other.done;
                default: return Time.frameCount >= resume[co].frame;
            }
        }

        static void RunCoroutines()
        {
            foreach (var co in coroutines.ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Advance(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (var co in coroutines)
                if (co.owner == (object)owner && (name == null || co.methodName == name)) co.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay) =>
            invokes.Add(new Scheduled { owner = owner, method = method, at = Time.time + delay });

        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            invokes.RemoveAll(s => s.owner == (object)owner && (method == null || s.method == method));

        static void RunInvokes()
        {
            foreach (var s in invokes.Where(s => Time.time >= s.at - 1e-5f).OrderBy(s => s.at).ToList())
            {
                invokes.Remove(s);
                if (s.owner.destroyed) continue;
                if (FindMethod(s.owner.GetType(), s.method) == null) Debug.LogError("Trying to Invoke method: " + s.owner.GetType().Name + "." + s.method + " couldn't be called.");
                else Send(s.owner, s.method, null);
            }
        }

        // ---- destroy

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0) destroyQueue.Add(obj);
            else delayedDestroys.Add((obj, Time.time + t));
        }

        static void RunDestroys()
        {
            foreach (var d in delayedDestroys.Where(d => Time.time >= d.at).ToList())
            {
                delayedDestroys.Remove(d);
                destroyQueue.Add(d.obj);
            }
            foreach (var obj in destroyQueue.ToList())
            {
                if (obj.destroyed) continue;
                // Nothing in this path sends OnDisable or OnDestroy to the behaviours it removes,
                // unlike Unity, which sends them on Destroy. A Transform falls to the last branch
                // and is only flagged destroyed while staying on its object; Unity refuses to
                // destroy a Transform and logs an error.
                if (obj is GameObject g) Kill(g);
                else if (obj is Component c && !(c is Transform))
                {
                    c.destroyed = true;
                    c.gameObject.components.Remove(c);
                }
                else obj.destroyed = true;
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// Kill flags the objects and components destroyed, stops their coroutines and cancels
        /// their Invokes, but it never sends OnDisable or OnDestroy. Unity sends both when an
        /// object is destroyed or unloaded with its scene. That holds here for Destroy, scene loads
        /// and Reset alike.
        /// </summary>
        static void Kill(GameObject g)
        {
            foreach (var t in Tree(g.transform).Reverse().ToList())
            {
                var go = t.gameObject;
                go.destroyed = true;
                foreach (var c in go.components)
                {
                    c.destroyed = true;
                    if (c is MonoBehaviour mb) { StopCoroutines(mb, null); CancelInvoke(mb, null); }
                }
                objects.Remove(go);
            }
            g.transform.parentValue?.children.Remove(g.transform);
        }

        // ---- scenes

        static void ProcessSceneLoad()
        {
            int index = pendingScene.Value;
            pendingScene = null;
            foreach (var g in objects.Where(g => !g.destroyed && g.transform.parent == null && !g.keepOnLoad).ToList()) Kill(g);
            ActiveSceneIndex = index;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            foreach (var g in objects.ToList())
                if (g.InWorld && g.transform.parent == null && g.activeInHierarchy) AwakeTree(g.transform);
        }

        // ---- Instantiate

        internal static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation, bool world)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(src, map, pairs);
            copy.name = src.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (parent != null)
            {
                copy.transform.parentValue = parent;
                parent.children.Add(copy.transform);
            }
            if (world) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
            if (!loading && copy.InWorld && copy.activeInHierarchy) AwakeTree(copy.transform);
            return original is GameObject ? copy : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var dst = new GameObject(src.name, true) { tag = src.tag, layer = src.layer, activeSelfValue = src.activeSelfValue };
            map[src] = dst;
            foreach (var c in src.components)
            {
                if (c.destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType());
                dst.Attach(nc);
                map[c] = nc;
                pairs.Add((c, nc));
            }
            var st = src.transform;
            var dt = dst.transform;
            dt.localPos = st.localPos; dt.localRot = st.localRot; dt.localScaleValue = st.localScaleValue;
            foreach (var child in st.children)
            {
                if (child.gameObject.destroyed) continue;
                var cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.parentValue = dt;
                dt.children.Add(cc.transform);
            }
            return dst;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;
        static readonly HashSet<Type> skipped = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(Transform) };

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (skipped.Contains(t)) continue;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (Serialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>As the engine's serializer does: serialized strings, arrays, lists and
        /// [Serializable] objects of a new script are empty, never null.</summary>
        internal static void FillSerialized(object target)
        {
            for (Type t = target.GetType(); t != null && t.Assembly != engineAssembly; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Serialized(f) || f.GetValue(target) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(target, "");
                    else if (ft.IsArray) f.SetValue(target, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(target, Activator.CreateInstance(ft));
                    else if (ft.IsSerializable && !ft.IsAbstract && !typeof(Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
                    {
                        var inner = Activator.CreateInstance(ft);
                        FillSerialized(inner);
                        f.SetValue(target, inner);
                    }
                }
        }

        static bool Serialized(FieldInfo f)
        {
            if (f.IsNotSerialized || f.IsInitOnly) return false;
            if (f.DeclaringType.Assembly == engineAssembly) return true;
            return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            Type t = v.GetType();
            // Delegate fields are shared with the clone by reference. Unity's serializer does not
            // copy plain delegates, so there the clone keeps the value from its own field
            // initializer.
            if (t.IsPrimitive || t.IsEnum || v is string || v is Delegate) return v;
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                return na;
            }
            // Dictionaries are rebuilt with the same keys and copied values. Unity does not
            // serialize Dictionary fields, so on Instantiate the clone keeps whatever its own
            // field initializer made.
            if (v is IDictionary dict)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict) nd[e.Key] = CopyValue(e.Value, map);
                return nd;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(CopyValue(item, map));
                return list;
            }
            if (t.IsValueType) return v;
            if (t.IsSerializable || t.Assembly == engineAssembly)
            {
                var copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map);
                return copy;
            }
            // An object of a type that is neither [Serializable] nor an engine type is shared by
            // reference between the original and the clone. Unity does not serialize such fields,
            // so there the clone keeps its own initializer value.
            return v;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex) => Engine.LoadScene(sceneBuildIndex);
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
    }
}
