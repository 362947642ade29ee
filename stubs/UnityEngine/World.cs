// Stand-in for the game engine (UnityEngine): the one world of objects, the frame loop, the life
// cycle, coroutines, scene loading, copying prefabs, destroying, and plain box physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class World
    {
        /// <summary>Seconds of game time per frame.</summary>
        public const float Step = 1f / 30f;
        /// <summary>When set, frames are paced to the wall clock (the start program sets it).</summary>
        public static bool Paced;
        /// <summary>Every line printed (logs, scene loads, opened addresses), for readers such as tests.</summary>
        public static List<string> Printed = new List<string>();
        public static Action<string> Output = Console.WriteLine;
        internal static bool BuildingAssets, Loading;

        static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Object> pendingDestroy = new List<Object>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<string> buildOrder = new List<string>();
        static string pendingScene;
        internal static string activeScene = "";
        static DateTime clock = DateTime.UtcNow;

        /// <summary>An exception as the engine's console shows it: type, message and the frame it came from.</summary>
        public static string Short(Exception e) => e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim();

        public static void Print(string line) { Printed.Add(line); Output?.Invoke(line); }

        /// <summary>Registers a scene's builder; the order of registration gives the build index.</summary>
        public static void RegisterScene(string name, Action builder) { if (!builders.ContainsKey(name)) buildOrder.Add(name); builders[name] = builder; }
        internal static int BuildIndex(string name) => buildOrder.IndexOf(name);
        internal static string SceneAt(int i) => i >= 0 && i < buildOrder.Count ? buildOrder[i] : null;

        /// <summary>Builds objects that stand outside every scene, as prefabs do: no life cycle until copied.</summary>
        public static T Asset<T>(Func<T> build)
        {
            bool was = BuildingAssets;
            BuildingAssets = true;
            try { return build(); } finally { BuildingAssets = was; }
        }

        /// <summary>Empties the world and its clock: every object goes, persistent ones too.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); routines.Clear(); pendingDestroy.Clear(); pendingScene = null; activeScene = "";
            Time.time = Time.realtimeSinceStartup = 0; Time.frameCount = 0; Time.timeScale = 1;
            Input.Clear(); EventSystem.Reset(); PhysicsWorld.Reset();
            Printed.Clear();
        }

        internal static void Register(GameObject g) => objects.Add(g);
        internal static IEnumerable<GameObject> Live() => objects.Where(g => !g.destroyed && !g.isAsset).ToList();

        // ---- life cycle ----
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Method(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                m = x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(mi => mi.Name == name);
            return methods[(t, name)] = m;
        }

        internal static object Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo m = Method(mb.GetType(), name);
            if (m == null) return null;
            try { return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogError(Short(e.InnerException)); return null; }
        }

        internal static object Send(GameObject g, string name, object arg, MonoBehaviour only = null)
        {
            object r = null;
            foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) if (only == null || only == mb) r = Call(mb, name, arg) ?? r;
            return r;
        }

        internal static void Added(Component c)
        {
            if (c is MonoBehaviour mb && !Loading && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        static IEnumerable<GameObject> Subtree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Subtree(c.gameObject)));

        internal static void ActivationChanged(GameObject g, bool nowActive)
        {
            if (g.isAsset || Loading) return;
            foreach (GameObject x in Subtree(g))
                foreach (MonoBehaviour mb in x.GetComponents<MonoBehaviour>())
                {
                    if (nowActive && x.activeInHierarchy) Wake(mb);
                    else if (!nowActive && mb.awoken)
                    {
                        if (mb.enabled) Call(mb, "OnDisable");
                        mb.StopAllCoroutines();
                    }
                }
        }

        internal static void ToRect(GameObject g)
        {
            Transform old = g.transform;
            RectTransform r = new RectTransform { gameObject = g, localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
            r.parent_ = old.parent_;
            if (old.parent_ != null) old.parent_.children[old.parent_.children.IndexOf(old)] = r;
            foreach (Transform c in old.children) { c.parent_ = r; r.children.Add(c); }
            g.components[g.components.IndexOf(old)] = r;
            g.transform = r;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            Coroutine c = new Coroutine { owner = owner, root = e, stamp = Time.frameCount };
            if (e == null) { c.done = true; return c; }
            c.stack.Push(e);
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); c.done = true; return c; }
            owner.routines.Add(c);
            routines.Add(c);
            Advance(c);
            return c;
        }

        /// <summary>
        /// Yielded values other than a nested enumerator, WaitForSeconds, a Coroutine or
        /// WaitForEndOfFrame all wait exactly one frame, so instructions such as WaitForFixedUpdate
        /// are not waited on as the engine does: each resumes on the next frame here.
        /// </summary>
        static void Advance(Coroutine c)
        {
            c.waitingOn = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogError(Short(e)); c.Stop(); return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.Stop(); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                if (y is WaitForSeconds w) { c.wakeTime = Time.time + w.seconds; c.waitingOn = w; }
                else if (y is Coroutine || y is WaitForEndOfFrame) c.waitingOn = y;
                else c.waitingOn = Frame;
                return;
            }
        }
        static readonly object Frame = new object();

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done || c.owner == null || c.owner.destroyed) { routines.Remove(c); continue; }
                object w = c.waitingOn;
                bool ready = endOfFrame ? w is WaitForEndOfFrame
                    : w == Frame || (w is WaitForSeconds && Time.time >= c.wakeTime - 1e-4f) || (w is Coroutine n && n.done);
                if (ready && (endOfFrame || c.stamp != Time.frameCount)) { c.stamp = Time.frameCount; Advance(c); }
            }
            routines.RemoveAll(c => c.done);
        }

        // ---- the frame ----
        /// <summary>Runs one frame: events, Start, physics, Update, coroutines, LateUpdate, then the end of the frame.</summary>
        public static void Frame1()
        {
            if (Paced)
            {
                clock = clock.AddSeconds(Step);
                TimeSpan ahead = clock - DateTime.UtcNow;
                if (ahead > TimeSpan.Zero) System.Threading.Thread.Sleep(ahead);
                else if (ahead < TimeSpan.FromSeconds(-1)) clock = DateTime.UtcNow;
            }
            Time.frameCount++;
            Time.unscaledDeltaTime = Step;
            // deltaTime is always Step times timeScale, not the measured length of the frame as in
            // the engine.
            Time.deltaTime = Step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += Step;

            EventSystem.Process();
            StartPending();
            // Physics steps once per frame here rather than on a fixed timestep, and FixedUpdate
            // is never called.
            PhysicsWorld.Simulate();
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "Update");
            Resume(false);
            foreach (MonoBehaviour mb in Behaviours()) if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Call(mb, "LateUpdate");
            Resume(true);
            EndOfFrame();
            Input.Clear();
        }

        public static void Run(float seconds)
        {
            int n = (int)Math.Round(seconds / Step);
            for (int i = 0; i < n; i++) Frame1();
        }

        static void StartPending()
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    if (Call(mb, "Start") is IEnumerator e) mb.StartCoroutine(e);
                }
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.Where(g => !g.destroyed && !g.isAsset && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static void EndOfFrame()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                // The load completes in the next frame, so what was made this frame starts first.
                StartPending();
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
        }

        internal static void Destroy(Object o) { if (!pendingDestroy.Contains(o)) pendingDestroy.Add(o); }

        public static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) ActivationChanged(g, false);
                foreach (GameObject x in Subtree(g).Reverse())
                {
                    foreach (Component c in x.components) { if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy"); c.destroyed = true; }
                    x.destroyed = true;
                    objects.Remove(x);
                }
                g.transform.parent_?.children.Remove(g.transform);
                g.transform.parent_ = null;
            }
            else if (o is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                    Call(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        // ---- scenes ----
        internal static void RequestLoad(string name)
        {
            if (!builders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pendingScene = name;
        }

        /// <summary>Loads a scene at once: objects not kept go, the builder makes the new ones, then they wake.</summary>
        public static void LoadNow(string name)
        {
            foreach (GameObject g in objects.Where(g => !g.isAsset && !g.destroyed && g.transform.parent_ == null && !g.persistent).ToList()) DestroyNow(g);
            activeScene = name;
            PhysicsWorld.Reset();
            Print("[scene] " + name);
            int first = objects.Count;
            Loading = true;
            try { builders[name](); }
            finally { Loading = false; }
            foreach (GameObject g in objects.Skip(first).Where(g => !g.isAsset && g.activeInHierarchy).ToList())
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) Wake(mb);
        }

        // ---- copies ----
        internal static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            bool was = BuildingAssets, wasLoading = Loading;
            BuildingAssets = false;
            Loading = true;
            GameObject copy;
            try
            {
                copy = CopyTree(src, null, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            }
            finally { BuildingAssets = was; Loading = wasLoading; }
            if (!Loading && copy.activeInHierarchy) foreach (GameObject g in Subtree(copy)) if (g.activeInHierarchy) foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>()) Wake(mb);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject g = src.transform is RectTransform ? new GameObject(src.name, typeof(RectTransform)) : new GameObject(src.name);
            g.activeSelf_ = src.activeSelf_; g.tag = src.tag; g.layer = src.layer;
            Transform s = src.transform, t = g.transform;
            t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale;
            if (s is RectTransform rs) { ((RectTransform)t).sizeDelta = rs.sizeDelta; ((RectTransform)t).pivot = rs.pivot; }
            if (parent != null) { t.parent_ = parent; parent.children.Add(t); }
            map[src] = g; map[s] = t;
            foreach (Component c in src.components)
                if (!(c is Transform) && !c.destroyed)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType());
                    n.gameObject = g;
                    g.components.Add(n);
                    map[c] = n;
                }
            foreach (Transform child in s.children) CopyTree(child.gameObject, t, map);
            return g;
        }

        static readonly Assembly engine = typeof(World).Assembly;
        static readonly HashSet<string> bookkeeping = new HashSet<string> { "awoken", "started", "routines", "destroyed", "<gameObject>k__BackingField" };

        /// <summary>
        /// Unlike the engine's serializer, this also picks readonly fields and public fields of
        /// types the engine would not serialize, such as interfaces, so Instantiate copies them
        /// too.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
                foreach (FieldInfo f in x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!bookkeeping.Contains(f.Name) && !f.IsNotSerialized &&
                        (x.Assembly == engine || f.IsPublic || f.IsDefined(typeof(SerializeField))) &&
                        (x.Assembly == engine || !typeof(IDictionary).IsAssignableFrom(f.FieldType)))
                        yield return f;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
        }

        /// <summary>
        /// An object of a class that is neither serializable nor from the engine assembly is shared
        /// with the original rather than left to the copy's own initializer as in the engine, and
        /// delegates, including UnityEvent listeners added at run time, are copied and rebound,
        /// whereas the engine's Instantiate keeps only persistent listeners.
        /// </summary>
        static object Remap(object v, Dictionary<object, object> map)
        {
            // A listener on a component of the copied hierarchy calls the copy's component, as a prefab's listeners do.
            if (v is Delegate f) return f.Target is Object owner && map.TryGetValue(owner, out object copy) ? Delegate.CreateDelegate(f.GetType(), copy, f.Method) : v;
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (map.TryGetValue(v, out object done)) return done;
            Type t = v.GetType();
            if (v is Array a)
            {
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = n;
                for (int i = 0; i < a.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && t.IsGenericType)
            {
                IList n = (IList)Activator.CreateInstance(t);
                map[v] = n;
                foreach (object x in l) n.Add(Remap(x, map));
                return n;
            }
            if (v is IDictionary d && t.IsGenericType)
            {
                IDictionary n = (IDictionary)Activator.CreateInstance(t);
                map[v] = n;
                foreach (DictionaryEntry e in d) n[e.Key] = Remap(e.Value, map);
                return n;
            }
            if (t.IsSerializable || t.Assembly == engine)
            {
                object n = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                map[v] = n;
                CopyFields(v, n, map);
                return n;
            }
            return v;
        }
    }
}
