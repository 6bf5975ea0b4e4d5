// Stand-in for Unity's player loop (not an engine API the game calls): it keeps every live object, runs
// Awake/OnEnable/Start/FixedUpdate/Update/LateUpdate/OnDisable/OnDestroy by name in the script execution order,
// coroutines, Invoke, physics and tweens, and Destroy at the end of the frame. The host (app/) builds a scene
// between BeginScene and EndScene and then calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<Component> _components = new List<Component>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string name, float at, float repeat)> _invokes = new List<(MonoBehaviour, string, float, float)>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, int> _order = new Dictionary<Type, int>();
        static bool _loading;
        static float _fixedAccumulator;

        /// <summary>Unity's Script Execution Order project setting.</summary>
        public static void SetExecutionOrder(Type type, int order) => _order[type] = order;
        static int Order(Component c) => _order.TryGetValue(c.GetType(), out var o) ? o : 0;

        /// <summary>While a scene is being built no message runs; EndScene then loads it as Unity does.</summary>
        public static void BeginScene() => _loading = true;

        public static void EndScene()
        {
            _loading = false;
            foreach (var c in Sorted(_components.Where(c => c is Behaviour && c.gameObject.activeInHierarchy)))
                Wake(c);
        }

        /// <summary>Removes every object but the DontDestroyOnLoad ones, as loading another scene does (statics stay).</summary>
        public static void Clear()
        {
            var unloaded = _components.Where(c => !c.destroyed && !c.gameObject.transform.root.gameObject.persistent).ToList();
            foreach (var c in unloaded)
                if (c is Behaviour b && b.awoken && b.isActiveAndEnabled) Call(b, "OnDisable", null);
            foreach (var c in unloaded)
                if (c is Behaviour b && b.awoken) Call(b, "OnDestroy", null);
            foreach (var c in unloaded) { c.destroyed = true; c.gameObject.destroyed = true; }
            foreach (var go in GameObjects()) go.transform.children.RemoveAll(t => t.destroyed || t.gameObject.destroyed);
            _components.RemoveAll(c => c.destroyed);
            _sorted = null;
            _coroutines.RemoveAll(c => c.owner.destroyed);
            _invokes.RemoveAll(i => i.mb.destroyed);
            _toDestroy.Clear();
        }

        /// <summary>Prefab assets are kept out of the loop: they never wake and never count as active.</summary>
        public static void MarkAsset(GameObject root)
        {
            root.isAsset = true;
        }

        public static IEnumerable<GameObject> GameObjects() =>
            _components.OfType<Transform>().Where(t => !t.destroyed && !t.gameObject.destroyed).Select(t => t.gameObject).ToList();

        public static IEnumerable<T> All<T>() where T : Component =>
            _components.OfType<T>().Where(c => !c.destroyed).ToList();

        internal static void Register(Component c) { _components.Add(c); _sorted = null; }

        internal static void OnCreated(GameObject root)
        {
            if (!_loading && root.activeInHierarchy) WakeTree(root);
        }

        internal static void OnComponentAdded(Component c)
        {
            if (!_loading && c is Behaviour && c.gameObject.activeInHierarchy) Wake(c);
        }

        internal static void OnActiveChanged(GameObject go, bool active)
        {
            if (_loading) return;
            if (active) WakeTree(go);
            else foreach (var c in Tree(go).SelectMany(g => g.components.ToArray()).ToList())
                {
                    if (!(c is Behaviour b) || !b.awoken) continue;
                    if (b is MonoBehaviour mb) StopCoroutine(mb, null, null);
                    if (b.enabled) Call(b, "OnDisable", null);
                }
        }

        static void WakeTree(GameObject root)
        {
            foreach (var c in Tree(root).Where(g => g.activeSelf).SelectMany(g => g.components.ToArray()).ToList())
                if (c is Behaviour && !c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    foreach (var g in Tree(child.gameObject)) yield return g;
        }

        static void Wake(Component c)
        {
            var mb = (Behaviour)c;
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake", null); }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable", null);
        }

        static IEnumerable<Component> Sorted(IEnumerable<Component> cs) =>
            cs.Select((c, i) => (c, i)).OrderBy(p => Order(p.c)).ThenBy(p => p.i).Select(p => p.c).ToList();

        static List<Behaviour> _sorted;
        static List<Behaviour> Running()
        {
            _sorted ??= Sorted(_components.OfType<Behaviour>()).Cast<Behaviour>().ToList();
            return _sorted.Where(mb => !mb.destroyed && mb.awoken && mb.isActiveAndEnabled).ToList();
        }

        /// <summary>One frame of the player loop; dt is the real time the frame took.</summary>
        public static void Step(float dt)
        {
            Time.unscaledDeltaTime = dt;
            Time.realtimeSinceStartup += dt;
            // Unlike Unity, which caps deltaTime at Time.maximumDeltaTime and so bounds how many
            // fixed steps one slow frame can run, this stub takes dt in full, so a long frame runs
            // as many FixedUpdate, physics and tween steps as fit in it.
            Time.deltaTime = dt * Time.timeScale;
            RunStarts();
            _fixedAccumulator += Time.deltaTime;
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                var frameDelta = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                // Time.time is only advanced after this fixed loop, so during FixedUpdate here it
                // still holds the previous frame's value; in Unity, Time.time read inside
                // FixedUpdate returns Time.fixedTime.
                Time.fixedTime += Time.fixedDeltaTime;
                foreach (var mb in Running()) if (mb.isActiveAndEnabled) Call(mb, "FixedUpdate", null);
                Physics2D.Simulate(Time.fixedDeltaTime);
                DG.Tweening.DOTween.Tick(Time.fixedDeltaTime, true);
                Time.deltaTime = frameDelta;
                RunStarts();
            }
            Time.time += Time.deltaTime;
            foreach (var mb in Running()) if (mb.isActiveAndEnabled) Call(mb, "Update", null);
            RunInvokes();
            RunCoroutines();
            foreach (var mb in Running()) if (mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            DG.Tweening.DOTween.Tick(Time.deltaTime, false);
            Input.NextFrame();
            Time.frameCount++;
            RunDestroy();
        }

        static void RunStarts()
        {
            while (true)
            {
                var pending = Running().Where(mb => !mb.started).ToList();
                if (pending.Count == 0) return;
                foreach (var mb in pending)
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    Call(mb, "Start", null);
                }
            }
        }

        // ---- messages by name ----

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return _methods[(type, name)] = m;
        }

        /// <summary>Calls a message method by name, whatever its access, as Unity does; false if there is none.</summary>
        public static bool Call(Component c, string name, object arg)
        {
            var m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            var ps = m.GetParameters();
            try
            {
                var result = m.Invoke(c, ps.Length == 0 ? null : new[] { arg });
                if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, methodName = name };
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine co, string name)
        {
            foreach (var c in _coroutines)
                if (c.owner == owner && (co == null && name == null || c == co || name != null && c.methodName == name)) c.done = true;
        }

        static void Advance(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
                return;
            }
            var y = co.routine.Current;
            co.waitingOn = y;
            if (y is WaitForSeconds w) co.resumeAt = Time.time + w.seconds;
            else if (y is IEnumerator nested && !(y is CustomYieldInstruction)) co.waitingOn = StartCoroutine(co.owner, nested, null);
        }

        static void RunCoroutines()
        {
            // Timed waits resume in the order they fall due (Unity keeps its delayed calls sorted by time), so of two
            // waits that end in the same frame the one due first runs first.
            foreach (var co in _coroutines.OrderBy(c => c.waitingOn is WaitForSeconds ? c.resumeAt : float.NegativeInfinity).ToList())
            {
                if (co.done) continue;
                if (co.owner.destroyed) { co.done = true; continue; }
                bool ready = co.waitingOn switch
                {
                    WaitForSeconds _ => Time.time >= co.resumeAt,
                    CustomYieldInstruction c => !c.keepWaiting,
                    Coroutine other => other.done,
                    _ => true,
                };
                // A coroutine started earlier in this same frame (in Update or an Invoke) that
                // yielded null, or any value the switch does not name, counts as ready here and
                // resumes at once, in the frame that started it; Unity resumes a yield return null
                // in the following frame.
                if (ready) Advance(co);
            }
            _coroutines.RemoveAll(c => c.done);
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float delay, float repeat) =>
            _invokes.Add((mb, name, Time.time + delay, repeat));

        internal static void CancelInvoke(MonoBehaviour mb, string name) =>
            _invokes.RemoveAll(i => i.mb == mb && (name == null || i.name == name));

        static void RunInvokes()
        {
            foreach (var inv in _invokes.ToList())
            {
                if (Time.time < inv.at || !_invokes.Contains(inv)) continue;
                _invokes.Remove(inv);
                if (inv.mb.destroyed) continue;
                if (inv.repeat >= 0) _invokes.Add((inv.mb, inv.name, inv.at + Math.Max(inv.repeat, 0.0001f), inv.repeat));
                Call(inv.mb, inv.name, null);
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj)
        {
            if (obj != null && !_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        static void RunDestroy()
        {
            foreach (var obj in _toDestroy.ToList())
            {
                if (obj.destroyed) continue;
                if (obj is GameObject go)
                {
                    if (go.activeInHierarchy) OnActiveChanged(go, false);
                    var all = new[] { go }.Concat(AllDescendants(go)).ToList();
                    foreach (var g in all)
                        foreach (var c in g.components)
                            if (c is Behaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
                    go.transform.SetParentRaw(null);
                    foreach (var g in all) { foreach (var c in g.components) c.destroyed = true; g.destroyed = true; }
                }
                else if (obj is Component c)
                {
                    if (c is Behaviour b && b.isActiveAndEnabled && c.awoken) Call(c, "OnDisable", null);
                    if (c is Behaviour && c.awoken) Call(c, "OnDestroy", null);
                    c.gameObject.components.Remove(c);
                    c.destroyed = true;
                }
                else obj.destroyed = true;
            }
            _toDestroy.Clear();
            if (_components.RemoveAll(c => c.destroyed) > 0) _sorted = null;
        }

        static IEnumerable<GameObject> AllDescendants(GameObject go) =>
            go.transform.children.SelectMany(c => new[] { c.gameObject }.Concat(AllDescendants(c.gameObject)));
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }
}
