// Stand-in for the engine's object model (Object, GameObject, Component, Transform, MonoBehaviour and
// its coroutines), Time, Input, Debug, Resources and SceneManager, written from what src/ calls and
// from shared/unity-stand-in.md. Not the engine's code: EnginePlayer runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName = "";
        public virtual string name { get => objectName; set => objectName = value; }

        // A destroyed object counts as null, as in the engine.
        internal virtual bool Dead => destroyed;
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.Dead;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj) EnginePlayer.destroyQueue.Add((obj, EnginePlayer.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object => EnginePlayer.Clone(original, null, false, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            EnginePlayer.Clone(original, null, false, (position, rotation));
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            EnginePlayer.Clone(original, parent, worldPositionStays, null);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool asset;
        internal bool active = true;
        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name = "New Game Object", params Type[] types)
        {
            this.name = name;
            transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            components.Add(transform);
            EnginePlayer.objects.Add(this);
            foreach (Type t in types.Where(t => t != typeof(RectTransform))) AddComponent(t);
        }

        internal bool IsAsset => asset || (transform.parent is Transform p && p.gameObject.IsAsset);
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent is not Transform p || p.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) EnginePlayer.AwakeTree(this);
            else EnginePlayer.StopInactiveCoroutines();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = Attach(type);
            if (!EnginePlayer.building && activeInHierarchy && !IsAsset) EnginePlayer.Awake(c);
            return c;
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();

        // Depth first, on active objects only, as the engine does.
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            T own = GetComponent<T>();
            if (own != null) return own;
            foreach (Transform child in transform.children)
            {
                T found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public bool CompareTag(string t) => tag == t;

        public static GameObject Find(string name) =>
            EnginePlayer.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.IsAsset);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => destroyed || gameObject.destroyed;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public bool CompareTag(string t) => gameObject.tag == t;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy || Dead)
            {
                Debug.LogError("Coroutine couldn't be started because " + name + " is inactive");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = this };
            EnginePlayer.coroutines.Add(co);
            EnginePlayer.Resume(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine co = StartCoroutine((IEnumerator)m.Invoke(this, null));
            if (co != null) co.method = methodName;
            return co;
        }

        // Stops this behaviour's coroutines that were started by the same method name.
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine co in EnginePlayer.coroutines.Where(c => c.owner == this && c.method == methodName).ToList())
            {
                co.done = true;
                EnginePlayer.coroutines.Remove(co);
            }
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        // World values follow the parent's position and rotation; the parent's scale is not applied.
        public Vector3 position
        {
            // localPosition is added to the parent's position without being turned by the parent's
            // rotation, unlike Unity. A child at local (1, 0, 0) under a parent turned 90 degrees
            // about z sits at parent + (1, 0, 0) here, but at parent + (0, 1, 0) in Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
            set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
            if (gameObject.IsAsset) EnginePlayer.MakeAsset(gameObject);
        }

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal string method;
        internal object wait;
        internal int frame;
        internal double since;
        internal bool done;
        internal int phase;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public static class Time
    {
        public static float deltaTime => EnginePlayer.deltaTime;
        public static float time => (float)EnginePlayer.time;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only these keys exist, and their numbers differ from Unity's (Space is 1 here and 32 in
        /// Unity). Enum.TryParse in Inputs therefore rejects names such as Alpha1 or Tab.
        /// </summary>
        None, Space, Escape, Return, Semicolon, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => EnginePlayer.keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => EnginePlayer.keys.Contains(key) && !EnginePlayer.keysBefore.Contains(key);
        public static bool anyKeyDown => EnginePlayer.keys.Any(k => !EnginePlayer.keysBefore.Contains(k));
    }

    public static class Debug
    {
        public static readonly List<string> errors = new List<string>();
        /// <summary>
        /// Messages are dropped, unlike Unity, which writes them to the console and the log.
        /// </summary>
        public static void Log(object message) { }
        public static void LogError(object message)
        {
            errors.Add(message?.ToString());
            Console.Error.WriteLine("error: " + message);
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static T Load<T>(string path) where T : Object => assets.TryGetValue(path, out Object o) ? o as T : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = EnginePlayer.sceneName };
        public static void LoadScene(string sceneName) { EnginePlayer.pendingScene = sceneName; }
    }
}
