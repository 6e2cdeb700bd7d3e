// Stand-in for the Unity 4 engine (not the engine): the host's side. It runs frames and loads levels
// as the engine would, and takes a player's input; the example and the tests call it, src/ never does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float due; public int frame; }

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly HashSet<string> clicks = new HashSet<string>();
        internal static readonly Dictionary<int, float> sliders = new Dictionary<int, float>();
        internal static int sliderCount, frame;
        internal static object pendingLevel;
        internal static float levelStart;
        static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
        static readonly List<(string name, Action build)> levels = new List<(string, Action)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>The labels and buttons of the last GUI pass, and every line logged.</summary>
        public static readonly List<string> texts = new List<string>(), log = new List<string>();
        public static bool quit;

        public static void NewScene(int seed = 1)
        {
            scene.Clear(); destroys.Clear(); routines.Clear(); contacts.Clear(); levels.Clear(); log.Clear();
            pendingLevel = null; quit = false;
            Time.time = levelStart = 0; Time.timeScale = 1;
            Screen.lockCursor = false;
            Random.rng = new System.Random(seed);
        }

        /// <summary>Level index i is the i-th registered; Application.LoadLevel builds it.</summary>
        public static void Level(string name, Action build) { levels.Add((name, build)); }

        /// <summary>Takes an object and its children out of the scene, to be instantiated.</summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            foreach (var t in go.transform.children) Prefab(t.gameObject);
            return go;
        }

        // Input for the next frame only.
        public static void Press(params KeyCode[] k) { keys.UnionWith(k); }
        public static void Axis(string name, float value) { axes[name] = value; }
        public static void Click(string button) { clicks.Add(button); }
        public static void Slider(int index, float value) { sliders[index] = value; }
        public static List<string> Triggers(Animator a) { return a.triggers; }

        public static void Run(float seconds, float step = 0.02f)
        {
            for (int i = 0; i < Math.Round(seconds / step); i++) Frame(step);
        }

        public static void Frame(float step = 0.02f)
        {
            if (pendingLevel != null) LoadPending();
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            for (bool any = true; any;)
            {
                any = false;
                foreach (var m in Scripts().Where(m => !m.started)) { m.started = any = true; Call(m, "Start"); }
            }
            // Runs FixedUpdate once per frame, before Update, whatever the step; Unity runs it on
            // its own fixed timestep, zero or more times a frame.
            Each("FixedUpdate");
            PhysicsStep();
            Each("Update");
            // A routine stops only when its owner is destroyed; Unity also stops it when the
            // owner's GameObject is deactivated.
            foreach (var r in routines.ToArray())
                if (r.owner.dead) routines.Remove(r);
                else if (r.frame < frame && Time.time >= r.due) { routines.Remove(r); Step(r); }
            texts.Clear(); sliderCount = 0;
            // Once a frame here; Unity calls OnGUI once per GUI event, often several times a
            // frame.
            Each("OnGUI");
            clicks.Clear(); sliders.Clear(); keys.Clear(); axes.Clear();
            foreach (var d in destroys.Where(d => d.due <= Time.time).ToArray()) { destroys.Remove(d); Kill(d.obj); }
            frame++;
        }

        internal static void Print(string line) { log.Add(line); Console.WriteLine(line); }

        internal static T[] All<T>() where T : Component
        {
            return scene.Where(g => g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
        }

        static IEnumerable<MonoBehaviour> Scripts()
        {
            return All<MonoBehaviour>().Where(m => m.enabled && m.gameObject.activeInHierarchy);
        }

        static void Each(string message) { foreach (var m in Scripts().Where(m => m.started)) Call(m, message); }

        static void Send(GameObject g, string message, object arg)
        {
            if (!g.dead && g.activeInHierarchy) foreach (var m in g.comps.OfType<MonoBehaviour>().ToArray()) Call(m, message, arg);
        }

        // Calls a message by name, private or public, with or without its parameter.
        static void Call(MonoBehaviour m, string message, object arg = null)
        {
            MethodInfo mi;
            var key = (m.GetType(), message);
            if (!methods.TryGetValue(key, out mi))
                methods[key] = mi = m.GetType().GetMethod(message, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (mi == null) return;
            try { mi.Invoke(m, mi.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Print("Exception: " + e.InnerException); }
        }

        internal static void Step(Routine r)
        {
            if (!r.body.MoveNext()) return;
            var wait = r.body.Current as WaitForSeconds;
            // Only WaitForSeconds waits; any other yielded value resumes next frame,
            // WaitForEndOfFrame included, which Unity resumes in the same frame.
            r.due = Time.time + (wait == null ? 0 : wait.seconds);
            r.frame = frame;
            routines.Add(r);
        }

        static void PhysicsStep()
        {
            float dt = Time.deltaTime;
            // Velocity alone moves a body: no gravity, drag or push-back, while Unity's
            // rigidbodies fall by default and solid colliders stop each other.
            foreach (var b in All<Rigidbody>()) b.transform.position += b.velocity * dt;
            // Agents go straight at the destination at full speed, without Unity's path finding or
            // acceleration.
            foreach (var a in All<NavMeshAgent>().Where(a => a.enabled && a.destination.HasValue))
            {
                Vector3 d = a.destination.Value - a.transform.position;
                a.transform.position += d.magnitude <= a.speed * dt ? d : d.normalized * a.speed * dt;
            }
            var cols = All<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    Collider a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || (a.rigidbody == null && b.rigidbody == null) || !a.Overlaps(b)) continue;
                    now.Add((a, b));
                    string when = contacts.Contains((a, b)) ? "Stay" : "Enter";
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTrigger" + when, b);
                        Send(b.gameObject, "OnTrigger" + when, a);
                        continue;
                    }
                    Vector3 v = (a.rigidbody == null ? new Vector3() : a.rigidbody.velocity) - (b.rigidbody == null ? new Vector3() : b.rigidbody.velocity);
                    Send(a.gameObject, "OnCollision" + when, new Collision { relativeVelocity = v, transform = b.transform });
                    Send(b.gameObject, "OnCollision" + when, new Collision { relativeVelocity = -v, transform = a.transform });
                }
            // Only trigger pairs get an exit message; Unity also sends OnCollisionExit.
            foreach (var (a, b) in contacts.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)).ToArray())
            {
                Send(a.gameObject, "OnTriggerExit", b);
                Send(b.gameObject, "OnTriggerExit", a);
            }
            contacts = now;
        }

        // Destroys an object now; a GameObject takes its children with it, and OnDestroy runs.
        static void Kill(Object o)
        {
            if ((object)o == null || o.dead) return;
            var g = o as GameObject;
            if (g == null) ((Component)o).go.comps.Remove((Component)o);
            else
            {
                foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
                Send(g, "OnDestroy", null);
                if ((object)g.transform.parentTransform != null) g.transform.parentTransform.children.Remove(g.transform);
                scene.Remove(g);
                foreach (var c in g.comps) c.dead = true;
            }
            o.dead = true;
        }

        // Unloads the scene, then builds the level asked for, if the host registered it.
        static void LoadPending()
        {
            object p = pendingLevel;
            pendingLevel = null;
            foreach (var g in scene.Where(g => (object)g.transform.parentTransform == null).ToArray()) Kill(g);
            destroys.Clear(); routines.Clear(); contacts.Clear();
            int i = p is int ? (int)p : levels.FindIndex(l => l.name == (string)p);
            Application.loadedLevel = i;
            Application.loadedLevelName = p as string ?? (i >= 0 && i < levels.Count ? levels[i].name : "");
            levelStart = Time.time;
            if (i >= 0 && i < levels.Count) levels[i].build();
        }

        // Copies a GameObject with its children and components; references inside it point at the copy.
        internal static GameObject Clone(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            var copy = Copy(original, map);
            copy.name += " (Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            // Only public fields carry over; private [SerializeField] fields, which Unity's
            // Instantiate copies, keep the new instance's defaults.
            foreach (var pair in map.Where(m => m.Key is Component && !(m.Key is Transform)))
                foreach (var f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    f.SetValue(pair.Value, Own(f.GetValue(pair.Key), map));
            return copy;
        }

        static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
        {
            var g = new GameObject(o.name) { tag = o.tag, active = o.active };
            g.transform.localPosition = o.transform.localPosition;
            g.transform.localRotation = o.transform.localRotation;
            g.transform.localScale = o.transform.localScale;
            map[o] = g;
            map[o.transform] = g.transform;
            foreach (var c in o.comps.Where(c => !(c is Transform))) map[c] = g.Add((Component)Activator.CreateInstance(c.GetType()));
            foreach (var t in o.transform.children)
            {
                var k = Copy(t.gameObject, map).transform;
                k.parentTransform = g.transform;
                g.transform.children.Add(k);
            }
            return g;
        }

        static object Own(object v, Dictionary<Object, Object> map)
        {
            Object mapped;
            if (v is Object) return map.TryGetValue((Object)v, out mapped) ? mapped : v;
            // An array is copied as is, so elements pointing into the original still do, where
            // Unity points them at the copy.
            if (v is Array) return ((Array)v).Clone();
            return v != null && Serialized(v.GetType()) ? memberwiseClone.Invoke(v, null) : v;
        }

        // A [Serializable] class other than string: the serializer keeps it inside its component.
        internal static bool Serialized(Type t)
        {
            return t.IsClass && t != typeof(string) && (t.Attributes & TypeAttributes.Serializable) != 0;
        }
    }
}
