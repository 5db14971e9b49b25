// Stand-in for the Unity engine (not the engine itself): the player loop that the host steps.
// It sends the script messages by name as the engine does, runs coroutines, trigger checks and
// destroys, copies prefabs, and unloads a scene so that a new one can be built in the process.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Step advances the clocks, then sends Start to behaviours not yet started, checks triggers,
    /// sends Update, resumes coroutines according to what they last yielded, runs due timers,
    /// resumes end-of-frame coroutines and carries out due destroys, in that order. Message methods
    /// are found by reflection on name and argument count, and the result is cached per type and
    /// message. Unload destroys the root objects, then clears the shared lists and resets the
    /// clocks, volume and input before raising Unloaded.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<(float at, Action action)> timers = new List<(float, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<(Component, Component)> touching = new HashSet<(Component, Component)>();
        static int frame, endOfFrames;

        // Raised after Unload, so the SDK stand-ins start fresh as at a new launch.
        public static event Action Unloaded;

        // A template kept out of the scene: no messages, not found, not stepped.
        public static void MarkAsPrefab(GameObject go) => go.prefab = true;

        public static IEnumerable<GameObject> SceneObjects(bool includeInactive) =>
            objects.ToList().Where(g => !g.destroyed && g.inScene && (includeInactive || g.activeInHierarchy));

        public static void Step(float seconds)
        {
            frame++;
            Time.unscaledDeltaTime = seconds;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += seconds;
            for (int pass = 0; pass < 10; pass++)
            {
                var fresh = Behaviours().Where(b => !b.started).ToList();
                if (fresh.Count == 0) break;
                foreach (var b in fresh) if (Live(b) && !b.started) { b.started = true; Send(b, "Start"); }
            }
            CheckTriggers();
            foreach (var b in Behaviours()) if (Live(b) && b.started) Send(b, "Update");
            foreach (var c in Routines().Where(c => c.waitingOn is WaitForSeconds ? Time.time >= c.resumeAt
                         : c.waitingOn == null && c.frameYielded < frame))
                Advance(c);
            foreach (var t in timers.Where(t => Time.unscaledTime >= t.at).ToList()) { timers.Remove(t); t.action(); }
            endOfFrames++;
            foreach (var c in Routines().Where(c => c.waitingOn is WaitForEndOfFrame && c.endOfFrameYielded < endOfFrames))
                Advance(c);
            foreach (var d in destroys.Where(d => Time.time >= d.at).ToList())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
        }

        // The app goes to the background (true) or comes back (false).
        public static void SetApplicationPause(bool paused)
        {
            foreach (var b in Behaviours().ToList()) if (Live(b)) Send(b, "OnApplicationPause", paused);
        }

        public static void Unload()
        {
            foreach (var g in objects.ToList()) if (g.transform.parent == null) DestroyNow(g);
            objects.Clear(); destroys.Clear(); timers.Clear(); touching.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0;
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Input.Reset();
            Unloaded?.Invoke();
        }

        internal static void After(float unscaledSeconds, Action action) => timers.Add((Time.unscaledTime + unscaledSeconds, action));

        static IEnumerable<MonoBehaviour> Behaviours() =>
            SceneObjects(false).SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();

        static bool Live(MonoBehaviour b) => !b.destroyed && b.enabled && b.awoken && b.go.activeInHierarchy;

        static List<Coroutine> Routines() =>
            SceneObjects(false).SelectMany(g => g.components.OfType<MonoBehaviour>()).SelectMany(b => b.routines).ToList();

        internal static void Advance(Coroutine c)
        {
            if (c.done) return;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogError(e); more = false; }
            if (!more || c.done) { c.done = true; c.owner.routines.Remove(c); return; }
            c.waitingOn = c.routine.Current;
            c.frameYielded = frame;
            c.endOfFrameYielded = endOfFrames;
            if (c.waitingOn is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
        }

        internal static void Send(Component c, string message, params object[] args)
        {
            var type = c.GetType();
            if (!methods.TryGetValue((type, message), out var m))
            {
                for (var t = type; t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == message && x.GetParameters().Length == args.Length);
                methods[(type, message)] = m;
            }
            if (m == null) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.go.activeInHierarchy) Send(c, "OnEnable");
        }

        internal static void ActivationChanged(GameObject go, bool before)
        {
            bool after = go.activeInHierarchy;
            if (before == after || !go.inScene) return;
            if (after) Activate(go); else Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.components.ToList())
                if (!c.destroyed && go.activeInHierarchy) Wake(c);
            foreach (Transform child in go.transform)
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go)
        {
            foreach (var c in go.components.ToList())
            {
                if (c is Behaviour b && b.enabled && c.awoken) Send(c, "OnDisable");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
            }
            foreach (Transform child in go.transform)
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (obj) destroys.Add((obj, Time.time + t));
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) return;
            if (obj is Component c)
            {
                if (c is Transform) { DestroyNow(c.go); return; }
                if (c is Behaviour b && b.enabled && c.awoken && c.go.activeInHierarchy) Send(c, "OnDisable");
                if (c.awoken) Send(c, "OnDestroy");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                c.destroyed = true;
                c.go.components.Remove(c);
                return;
            }
            var go = (GameObject)obj;
            if (go.activeInHierarchy && go.inScene) Deactivate(go);
            DestroyTree(go);
            go.transform.parentField?.children.Remove(go.transform);
            go.transform.parentField = null;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform) DestroyTree(child.gameObject);
            foreach (var c in go.components)
            {
                if (c.awoken && !(c is Transform)) Send(c, "OnDestroy");
                if (c is MonoBehaviour m) m.StopAllCoroutines();
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // Trigger colliders as world-space boxes: a pair of the same kind that begins to overlap
        // gets OnTriggerEnter / OnTriggerEnter2D on both sides.
        static void CheckTriggers()
        {
            // Only the frame in which a pair begins to overlap is reported. Unity also sends
            // OnTriggerStay and OnTriggerExit, but no such message is ever sent here. Any two
            // colliders of one kind on different objects are paired, with no trigger flag or
            // Rigidbody required as Unity requires.
            var now = new HashSet<(Component, Component)>();
            var enters = new List<(Component, Component)>();
            var all = SceneObjects(false).SelectMany(g => g.components).Where(c => c is Collider || c is Collider2D).ToList();
            var boxes = all.Select(c => c is Collider c3 ? c3.Bounds() : ((Collider2D)c).Bounds()).ToList();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    if ((all[i] is Collider) != (all[j] is Collider) || all[i].go == all[j].go) continue;
                    if (!Overlap(boxes[i], boxes[j], all[i] is Collider)) continue;
                    var pair = (all[i], all[j]);
                    now.Add(pair);
                    if (!touching.Contains(pair)) enters.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in enters)
            {
                string message = a is Collider ? "OnTriggerEnter" : "OnTriggerEnter2D";
                if (Live(a) && Live(b)) foreach (var c in a.go.components.ToList()) Send(c, message, b);
                if (Live(a) && Live(b)) foreach (var c in b.go.components.ToList()) Send(c, message, a);
            }
        }

        static bool Live(Component c) => !c.destroyed && c.go.activeInHierarchy;

        static bool Overlap((Vector3 min, Vector3 max) a, (Vector3 min, Vector3 max) b, bool withZ) =>
            a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y &&
            (!withZ || (a.min.z < b.max.z && b.min.z < a.max.z));

        internal static Collider2D ColliderAt(Vector2 p) =>
            SceneObjects(false).SelectMany(g => g.components).OfType<Collider2D>().FirstOrDefault(c =>
            {
                var (min, max) = c.Bounds();
                return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
            });

        // Copies the whole tree with its components' serialized fields, pointing references that
        // lead inside the tree at the copies.
        internal static T Clone<T>(T original, Transform parent, (Vector3, Quaternion)? place) where T : Object
        {
            var source = original is Component oc ? oc.go : original as GameObject;
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            var copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map) CopyFields(pair.Key, pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
                copy.transform.localScale = source.transform.lossyScale;
            }
            if (place.HasValue) { copy.transform.position = place.Value.Item1; copy.transform.rotation = place.Value.Item2; }
            if (copy.inScene && copy.activeInHierarchy) Activate(copy);
            return (T)(original is Component ? map[original] : copy);
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            copy.tag = source.tag;
            copy.activeField = source.activeField;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var c in source.components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform)
            {
                var cc = CopyTree(child.gameObject, map);
                cc.transform.parentField = copy.transform;
                copy.transform.children.Add(cc.transform);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is GameObject) return;
            if (from is Behaviour fb) ((Behaviour)to).enabled = fb.enabled;
            for (var t = from.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Map(f.GetValue(from), map));
                }
        }

        /// <summary>
        /// A plain class instance in a field falls to the default case and is shared between the
        /// original and the copy. Unity's Instantiate gives the copy its own instance of a
        /// serializable class.
        /// </summary>
        static object Map(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Map(arr.GetValue(i), map), i);
                    return arr;
                case IList l when value.GetType().IsGenericType:
                    var list = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var x in l) list.Add(Map(x, map));
                    return list;
                case Events.UnityEventBase e: return e.Copy();
                default: return value;
            }
        }
    }
}
