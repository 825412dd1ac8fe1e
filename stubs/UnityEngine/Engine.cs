// Stands in for the Unity engine: the engine's own part, which the host steps one frame at a time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The builders of the scenes, by name: each creates its scene's objects in code.</summary>
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string sceneName;
        /// <summary>How many scenes have been loaded: a host can tell that one came in.</summary>
        public static int loaded;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyed = new List<Object>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame)> routines = new List<(MonoBehaviour, IEnumerator, int)>();
        static readonly List<(string scene, AsyncOperation op)> loads = new List<(string, AsyncOperation)>();
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        /// <summary>What the engine hands on at the start of the next frame.</summary>
        internal static readonly List<Action> later = new List<Action>();
        static string pending;
        static bool inFrame;
        static int frame;

        /// <summary>Takes a built object out of the scene: a template (prefab) that only copies of it bring to life.</summary>
        public static GameObject Prefab(GameObject go)
        {
            roots.Remove(go);
            go.inWorld = false;
            return go;
        }

        public static IEnumerable<GameObject> Live() => roots.ToList().SelectMany(Tree).Where(g => g.live);
        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
        public static IEnumerable<T> FindAll<T>() where T : Component => Live().SelectMany(g => g.components.OfType<T>());

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build)) { Console.WriteLine($"There is no scene named {name}."); return; }
            if (inFrame) { pending = name; return; }
            foreach (var g in roots.ToList()) Gone(g);
            roots.Clear();
            routines.Clear();
            contacts.Clear();
            loads.Clear();
            sceneName = name;
            loaded++;
            build();
            foreach (var g in roots.ToList()) Wake(g);
        }

        internal static AsyncOperation LoadAsync(string name)
        {
            var op = new AsyncOperation();
            if (scenes.ContainsKey(name)) loads.Add((name, op)); else Load(name);
            return op;
        }

        /// <summary>Awake for each script of a live object that has not had it yet.</summary>
        internal static void Wake(GameObject go)
        {
            foreach (var g in Tree(go).Where(g => g.live).ToList())
                foreach (var s in g.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
                {
                    s.awoken = true;
                    Call(s, "Awake");
                }
        }

        internal static T Copy<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            var src = original as GameObject ?? (original as Component).gameObject;
            var go = Clone(src, parent);
            if (position != null) go.transform.position = position.Value;
            if (rotation != null) go.transform.localRotation = rotation.Value;
            Wake(go);
            return original is GameObject ? go as T : go.components[src.components.IndexOf(original as Component)] as T;
        }

        static GameObject Clone(GameObject src, Transform parent)
        {
            var go = new GameObject(src.name) { tag = src.tag, active = src.active };
            go.transform.parent = parent;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components.Skip(1))
            {
                var copy = c.Clone();
                copy.gameObject = go;
                if (copy is MonoBehaviour m) m.awoken = m.started = false;
                // Each copy has its own material, as in Unity: what one copy's script changes stays on it.
                if (copy is Renderer r && r.material != null) r.material = new Material { name = r.material.name, color = r.material.color };
                go.components.Add(copy);
            }
            foreach (var child in src.transform.children.ToList()) Clone(child.gameObject, go.transform);
            return go;
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext()) routines.Add((owner, routine, frame));
        }

        /// <summary>One frame: 1/30 s of unscaled time, scaled by Time.timeScale.</summary>
        public static void Step()
        {
            try { Frame(); }
            finally { inFrame = false; }
            if (pending != null) { var name = pending; pending = null; Load(name); }
        }

        static void Frame()
        {
            inFrame = true;
            frame++;
            // Every frame lasts exactly 1/30 s whatever the real time, unlike Unity, where
            // deltaTime measures how long the last frame took.
            Time.unscaledDeltaTime = 1f / 30;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            foreach (var a in later.ToList()) { later.Remove(a); a(); }
            var scripts = FindAll<MonoBehaviour>().ToList();
            foreach (var s in scripts.Where(s => !s.started && s.gameObject.live)) { s.started = true; Call(s, "Start"); }
            foreach (var s in scripts.Where(s => s.started && s.gameObject.live)) Call(s, "Update");
            foreach (var r in routines.ToList())
                if (r.frame < frame && routines.Contains(r) && (!r.owner.gameObject.live || !r.routine.MoveNext())) routines.Remove(r);
            Touch();
            foreach (var o in destroyed.ToList())
                if (o is GameObject g) { if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform); else roots.Remove(g); Gone(g); }
                else if (o is Component c) c.gameObject.components.Remove(c);
            destroyed.Clear();
            foreach (var l in loads.ToList())
            {
                // Progress rises by a fixed 0.1 a frame, capped at 0.9, and the load is queued on
                // the frame after it reaches 0.9. In Unity, progress follows the real loading.
                if (l.op.progress < 0.9f) l.op.progress = Math.Min(l.op.progress + 0.1f, 0.9f);
                else if (loads.Remove(l)) { l.op.isDone = true; pending = l.scene; }
            }
        }

        static void Gone(GameObject g)
        {
            foreach (var t in Tree(g)) t.gone = true;
            routines.RemoveAll(r => r.owner.gameObject.gone);
        }

        /// <summary>OnTriggerEnter on both sides, on the frame two colliders come within reach.</summary>
        static void Touch()
        {
            var all = FindAll<Collider>().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    var d = a.transform.position - b.transform.position;
                    // Any two live colliders touch by distance alone, unlike Unity, where
                    // OnTriggerEnter needs a Rigidbody and a trigger collider.
                    if (Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z) >= a.radius + b.radius) continue;
                    now.Add((a, b));
                    if (contacts.Contains((a, b)) || contacts.Contains((b, a))) continue;
                    foreach (var s in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, "OnTriggerEnter", b);
                    foreach (var s in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Call(s, "OnTriggerEnter", a);
                }
            contacts = now;
        }

        static void Call(MonoBehaviour s, string method, params object[] args)
        {
            var m = s.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(s, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }
    }
}
