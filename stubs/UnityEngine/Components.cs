// Stand-in for the engine's built-in components and assets that src/ uses: camera, 2D physics bodies
// and box colliders, renderers, particles, sound, UI and gamepads. Rendering and sound are only
// recorded for EnginePlayer's text view; art is a blank placeholder (a Sprite is a name).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public static Camera main => EnginePlayer.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));

        // Screen space is world space here: there is no screen.
        public Vector3 WorldToScreenPoint(Vector3 position) => position;
    }

    // Moved by EnginePlayer each frame; a BoxCollider2D on the same object keeps it out of other boxes.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    public class BoxCollider2D : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float maxAngularVelocity = 7f;

        /// <summary>
        /// ForceMode is ignored, and the torque, turned by the object's rotation, is added straight
        /// to angularVelocity in one step. Unity instead applies torque through its physics step,
        /// where mass, inertia and the mode set how much spin it gives.
        /// </summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Shader
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            if (!ids.ContainsKey(name)) ids[name] = ids.Count + 1;
            return ids[name];
        }
    }

    public class Material : Object
    {
        public readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();
        public void SetFloat(int nameID, float value) { floats[nameID] = value; }
        public void SetTextureOffset(string name, Vector2 value) { textureOffsets[name] = value; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public Material sharedMaterial = new Material();
        /// <summary>
        /// Reading material returns the shared material itself. Unity instead gives the renderer
        /// its own copy, so here a change made through material reaches every renderer that shares
        /// it.
        /// </summary>
        public Material material => sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public Color startColor = Color.white;
    }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public int positionCount
        {
            get => positions.Length;
            set => System.Array.Resize(ref positions, value);
        }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public Color startColor = Color.white;
        public void Play() { isPlaying = true; }
        public MainModule main => new MainModule { system = this };

        public struct MainModule
        {
            internal ParticleSystem system;
            public Color startColor { get => system.startColor; set => system.startColor = value; }
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool isPlaying;
        public bool playOnAwake = true;

        public void Play()
        {
            isPlaying = true;
            if (clip != null) EnginePlayer.clipsPlayed.Add(clip.name);
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
        {
            EnginePlayer.clipsPlayed.Add(clip.name);
        }
    }

    public class MovieTexture : Object
    {
        public bool isPlaying;
        public MovieTexture(string name) { this.name = name; }
        public void Play() { isPlaying = true; }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        float current;
        public float minValue;
        public float maxValue = 1f;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }
}

namespace UnityEngine.Experimental.Input
{
    public class ButtonControl
    {
        public bool isPressed;
        internal bool wasPressed;
        public bool wasPressedThisFrame => isPressed && !wasPressed;
    }

    public class AxisControl
    {
        public float value;
        public float ReadValue() => value;
    }

    public class StickControl
    {
        public readonly AxisControl x = new AxisControl(), y = new AxisControl();
        public Vector2 ReadValue() => new Vector2(x.value, y.value);
    }

    // Connected by EnginePlayer.Pad; its controls are set by whoever feeds the input.
    public class Gamepad
    {
        public readonly ButtonControl aButton = new ButtonControl(), bButton = new ButtonControl(),
            xButton = new ButtonControl(), yButton = new ButtonControl(), rightShoulder = new ButtonControl();
        public readonly StickControl leftStick = new StickControl(), rightStick = new StickControl();
        internal IEnumerable<ButtonControl> buttons => new[] { aButton, bButton, xButton, yButton, rightShoulder };
        public static IReadOnlyList<Gamepad> all => EnginePlayer.pads;
    }
}
