// Stand-in for the engine's player loop, which only exists inside the engine: it builds the scenes
// that the start registers, steps frames at a fixed 1/60 s in the engine's message order (Awake,
// Start, physics, Update, coroutines, LateUpdate, end of frame, destroys), holds the typed keys and
// gamepads, and prints a text view in place of a renderer. Not the engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.Experimental.Input;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public static class EnginePlayer
    {
        /// <summary>
        /// Every frame advances time by exactly this step, whereas Unity measures real elapsed
        /// time, so its Time.deltaTime varies from frame to frame.
        /// </summary>
        public const float deltaTime = 1f / 60f;
        public static double time;
        public static int frame;
        public static string sceneName = "";
        internal static string pendingScene;
        internal static bool building;
        static int phase;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> destroyQueue = new List<(Object, double)>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        internal static readonly List<Gamepad> pads = new List<Gamepad>();
        public static readonly List<string> clipsPlayed = new List<string>();

        public static void AddScene(string name, Action build) { scenes[name] = build; }
        public static void AddResource(string path, Object asset) { Resources.assets[path] = asset; }

        // A prefab: an asset whose behaviours never run; Instantiate makes live copies of it.
        public static GameObject Prefab(string name, params Type[] types)
        {
            var go = new GameObject(name);
            go.asset = true;
            objects.Remove(go);
            foreach (Type t in types) go.AddComponent(t);
            return go;
        }

        // Gamepad n, connecting it and those before it the first time it is named.
        public static Gamepad Pad(int n)
        {
            while (pads.Count <= n) pads.Add(new Gamepad());
            return pads[n];
        }

        // Lets go of every key, button and stick, so the next frame's inputs are fresh presses.
        public static void Release()
        {
            keys.Clear();
            keysBefore.Clear();
            foreach (Gamepad pad in pads)
            {
                foreach (ButtonControl b in pad.buttons) b.isPressed = b.wasPressed = false;
                pad.leftStick.x.value = pad.leftStick.y.value = pad.rightStick.x.value = pad.rightStick.y.value = 0;
            }
        }

        // Throws away whatever ran before and loads the first scene.
        public static void Begin(string scene)
        {
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            pads.Clear();
            Release();
            clipsPlayed.Clear();
            Debug.errors.Clear();
            time = 0;
            frame = 0;
            pendingScene = null;
            LoadNow(scene);
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) Frame();
        }

        static void Frame()
        {
            frame++;
            time += deltaTime;
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadNow(name);
            }
            RunStarts();
            // No FixedUpdate message is ever sent. Unity calls FixedUpdate before its physics
            // step, zero or more times per frame.
            Physics();
            foreach (MonoBehaviour b in Live<MonoBehaviour>().ToList())
                if (b.started && Runs(b)) Call(b, "Update");
            ResumeAll(false);
            foreach (MonoBehaviour b in Live<MonoBehaviour>().ToList())
                if (b.started && Runs(b)) Call(b, "LateUpdate");
            ResumeAll(true);
            RunDestroys();
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            foreach (ButtonControl b in pads.SelectMany(p => p.buttons)) b.wasPressed = b.isPressed;
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not registered");
                return;
            }
            foreach (GameObject go in objects.ToList()) DestroyNow(go);
            objects.Clear();
            destroyQueue.Clear();
            sceneName = name;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in objects.ToList())
                if (go.transform.parent == null) AwakeTree(go);
        }

        internal static IEnumerable<T> Live<T>() =>
            objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).OfType<T>();

        static bool Runs(MonoBehaviour b) => !b.Dead && b.enabled && b.gameObject.activeInHierarchy;

        static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                var pending = Live<MonoBehaviour>().Where(b => b.awoken && !b.started && Runs(b)).ToList();
                if (pending.Count == 0) return;
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !Runs(b)) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        /// <summary>
        /// This step only moves bodies by their velocity, one axis at a time, stopping where a
        /// BoxCollider2D overlaps. It applies no gravity, forces or rotation and sends no collision
        /// or trigger messages, unlike Unity's 2D physics.
        /// </summary>
        static void Physics()
        {
            var boxes = Live<BoxCollider2D>().Where(b => b.isActiveAndEnabled).ToList();
            foreach (Rigidbody2D rb in Live<Rigidbody2D>().ToList())
            {
                if (!rb.gameObject.activeInHierarchy || (rb.velocity.x == 0 && rb.velocity.y == 0)) continue;
                BoxCollider2D own = rb.GetComponent<BoxCollider2D>();
                Vector3 p = rb.transform.position;
                var alongX = new Vector3(p.x + rb.velocity.x * deltaTime, p.y, p.z);
                if (!Blocked(own, alongX, boxes)) p = alongX;
                var alongY = new Vector3(p.x, p.y + rb.velocity.y * deltaTime, p.z);
                if (!Blocked(own, alongY, boxes)) p = alongY;
                rb.transform.position = p;
            }
        }

        static bool Blocked(BoxCollider2D own, Vector3 at, List<BoxCollider2D> boxes) =>
            own != null && own.enabled && boxes.Any(b => b.gameObject != own.gameObject
                && Math.Abs(b.transform.position.x - at.x) < (b.size.x + own.size.x) / 2 - 1e-4
                && Math.Abs(b.transform.position.y - at.y) < (b.size.y + own.size.y) / 2 - 1e-4);

        static void Call(MonoBehaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo m))
                messages[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m == null) return;
            // A Start or other message written as an IEnumerator returns an enumerator that is
            // dropped here, so its body never runs. Unity would run it as a coroutine.
            try { m.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogError(b.GetType().Name + "." + message + ": " + e.InnerException); }
        }

        internal static void Awake(Component c)
        {
            if (c is MonoBehaviour b && !b.awoken)
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            else if (c is AudioSource s && s.enabled && s.playOnAwake && s.clip != null && !s.isPlaying) s.Play();
        }

        internal static void AwakeTree(GameObject go)
        {
            if (building || go.IsAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToList()) Awake(c);
            foreach (Transform child in go.transform.children.ToList()) AwakeTree(child.gameObject);
        }

        internal static void MakeAsset(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        internal static void Resume(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(co.owner.GetType().Name + " coroutine: " + e);
                more = false;
            }
            if (!more)
            {
                co.done = true;
                coroutines.Remove(co);
                foreach (Coroutine waiting in coroutines.Where(w => w.wait == (object)co).ToList())
                    if (!Stopped(waiting)) Resume(waiting);
                return;
            }
            co.wait = co.routine.Current;
            co.frame = frame;
            co.since = time;
            co.phase = phase;
        }

        static bool Stopped(Coroutine co) => co.owner.Dead || !co.owner.gameObject.activeInHierarchy;

        internal static void StopInactiveCoroutines()
        {
            foreach (Coroutine co in coroutines.Where(Stopped).ToList())
            {
                co.done = true;
                coroutines.Remove(co);
            }
        }

        static void ResumeAll(bool endOfFrame)
        {
            phase++;
            StopInactiveCoroutines();
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.done || co.phase == phase || Stopped(co)) continue;
                bool ready = co.wait switch
                {
                    WaitForEndOfFrame _ => endOfFrame,
                    _ when endOfFrame => false,
                    WaitForSeconds w => frame > co.frame && time - co.since >= w.seconds - 1e-6,
                    Coroutine c => c.done,
                    _ => frame > co.frame,
                };
                if (ready) Resume(co);
            }
        }

        static void RunDestroys()
        {
            var due = destroyQueue.Where(d => d.due <= time + 1e-6).ToList();
            destroyQueue.RemoveAll(d => d.due <= time + 1e-6);
            foreach (var d in due) DestroyNow(d.obj);
            objects.RemoveAll(g => g.destroyed);
            StopInactiveCoroutines();
        }

        /// <summary>
        /// Neither OnDisable nor OnDestroy is sent to the destroyed behaviours, unlike Unity.
        /// </summary>
        static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? at) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            bool wasBuilding = building;
            building = true;
            GameObject copy = CopyTree(source, map, pairs);
            building = wasBuilding;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            if (at is (Vector3 position, Quaternion rotation))
            {
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
            AwakeTree(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.tag = source.tag;
            go.active = source.activeSelf;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
            {
                Component n = go.Attach(c.GetType());
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in source.transform.children)
                CopyTree(child.gameObject, map, pairs).transform.SetParent(go.transform, false);
            return go;
        }

        // Public fields, as an inspector holds them; the engine's own components keep all their state.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engine = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
                // Script fields are copied only when public and writable. Unity's Instantiate also
                // copies private fields marked SerializeField, and skips public fields whose types
                // it cannot serialize.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (engine || (f.IsPublic && !f.IsInitOnly))
                        f.SetValue(to, Remap(f.GetValue(from), map));
            }
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o:
                    return map.TryGetValue(o, out Object copy) ? copy : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(Remap(item, map));
                    return newList;
                default:
                    return value;
            }
        }

        // The renderer's stand-in: the board area with each sprite's first letter, then the UI texts
        // and the sounds played since the last view, and the sources that play on with their volume.
        public static string View()
        {
            var sb = new StringBuilder();
            sb.AppendLine($"frame {frame}  time {time:F2}  scene {sceneName}");
            var cells = new char[18, 11];
            var orders = new int[18, 11];
            bool any = false;
            foreach (SpriteRenderer r in Live<SpriteRenderer>())
            {
                if (!r.enabled || !r.gameObject.activeInHierarchy || r.sprite == null || r.sprite.name.Length == 0) continue;
                int x = Mathf.RoundToInt(r.transform.position.x) + 1, y = Mathf.RoundToInt(r.transform.position.y) + 1;
                if (x < 0 || x >= 18 || y < 0 || y >= 11 || (cells[x, y] != 0 && r.sortingOrder < orders[x, y])) continue;
                cells[x, y] = r.sprite.name[0];
                orders[x, y] = r.sortingOrder;
                any = true;
            }
            for (int y = 10; any && y >= 0; y--)
            {
                var row = new StringBuilder();
                for (int x = 0; x < 18; x++) row.Append(cells[x, y] == 0 ? ' ' : cells[x, y]);
                sb.AppendLine(row.ToString().TrimEnd());
            }
            foreach (UI.Text t in Live<UI.Text>())
                if (t.isActiveAndEnabled && !string.IsNullOrEmpty(t.text)) sb.AppendLine(t.name + ": " + t.text.Replace("\n", " / "));
            if (clipsPlayed.Count > 0) sb.AppendLine("sound: " + string.Join(", ", clipsPlayed));
            foreach (AudioSource s in Live<AudioSource>())
                if (s.isPlaying && s.isActiveAndEnabled) sb.AppendLine($"music: {s.clip.name}  volume {s.volume:F2}");
            clipsPlayed.Clear();
            return sb.ToString();
        }
    }
}
