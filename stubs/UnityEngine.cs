// A plain stand-in for the Unity engine, not the engine: only the members that the scripts in src/, the
// example and the tests call, written from their callers and Unity's documented rules. It draws, plays and
// simulates nothing; Engine and the setters on Input are the host's side, which builds scenes and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static implicit operator bool(Object o) => o != null;

        // Copies the object and its components, each attached to the copy, into the active scene.
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var c in original.components.Skip(1))
                copy.Attach((Component)c.MemberwiseClone());
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class SerializeField : Attribute { }

    public class HideInInspector : Attribute { }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal void AttachTo(GameObject owner)
        {
            gameObject = owner;
            name = owner.name;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        // A new object belongs to the active scene.
        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T();
            Attach(component);
            return component;
        }

        internal void Attach(Component component)
        {
            component.AttachTo(this);
            components.Add(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string tag) => this.tag == tag;
        public void SetActive(bool value) => activeSelf = value;

        // Calls the method on every component of the object that has it.
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.ToList())
                c.GetType().GetMethod(methodName, Engine.Any)?.Invoke(c, new[] { value });
        }
    }

    // World position and rotation only: the parent is remembered, and moves nothing.
    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;
        public Vector3 forward => rotation * Vector3.forward;
        public void Translate(Vector3 translation) => position = position + rotation * translation;
        public void Rotate(Vector3 eulers) => rotation = rotation * Quaternion.Euler(eulers.x, eulers.y, eulers.z);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static float Distance(Vector3 a, Vector3 b) => MathF.Sqrt(Dot(a - b, a - b));
        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        internal static Vector3 Cross(Vector3 a, Vector3 b) =>
            new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    // Unity's convention: left-handed, so a positive x angle pitches down and a positive y angle turns right.
    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns about z, then x, then y.
        public static Quaternion Euler(float x, float y, float z) =>
            AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);

        static Quaternion AngleAxis(float degrees, Vector3 axis)
        {
            float half = degrees * MathF.PI / 360f, s = MathF.Sin(half);
            return new Quaternion(axis.x * s, axis.y * s, axis.z * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            var u = new Vector3(q.x, q.y, q.z);
            var t = Vector3.Cross(u, v) * 2f;
            return v + t * q.w + Vector3.Cross(u, t);
        }

        public override string ToString() => $"({x:F3}, {y:F3}, {z:F3}, {w:F3})";
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public enum KeyCode { LeftShift, LeftControl }

    // The host holds the axes and keys; a release or a click shows in the one frame after it.
    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), released = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static bool clicked, mouseDown;

        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;

        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Hold(KeyCode key) => held.Add(key);
        public static void Release(KeyCode key) { if (held.Remove(key)) released.Add(key); }
        public static void Click() => clicked = true;

        internal static void NextFrame()
        {
            up.Clear();
            up.UnionWith(released);
            released.Clear();
            mouseDown = clicked;
            clicked = false;
        }

        internal static void Reset()
        {
            axes.Clear();
            held.Clear();
            released.Clear();
            clicked = false;
            NextFrame();
        }
    }

    public static class Time
    {
        public static float deltaTime, time, timeScale = 1f;
    }

    public enum CursorLockMode { None, Locked }

    public static class Cursor
    {
        public static CursorLockMode lockState;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; Console.WriteLine($"  ♪ {name} plays"); }
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    // A sphere of its radius around its object's position.
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public enum RigidbodyConstraints { None, FreezeRotation }

    // Integrates no motion: it keeps the force added in the frame for the host to read.
    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public float drag;
        public RigidbodyConstraints constraints;
        public Vector3 force;
        public void AddForce(Vector3 added) => force = force + added;
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public struct LayerMask { }

    public static class Physics
    {
        // The nearest active collider ahead of the origin within maxDistance; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            var ray = direction * (1f / Vector3.Distance(direction, default));
            foreach (var o in Engine.Objects.Where(o => o.activeSelf && o.GetComponent<Collider>() != null))
            {
                Vector3 to = o.transform.position - origin;
                float r2 = MathF.Pow(o.GetComponent<Collider>().radius, 2), along = Vector3.Dot(to, ray);
                float miss = Vector3.Dot(to, to) - along * along;
                if (Vector3.Dot(to, to) < r2 || miss > r2)
                    continue;
                float distance = along - MathF.Sqrt(r2 - miss);
                if (distance >= 0 && distance <= maxDistance)
                {
                    maxDistance = distance;
                    hitInfo.transform = o.transform;
                }
            }
            return hitInfo.transform != null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("  " + message);
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public struct Resolution
    {
        public int width, height;
    }

    // The display's resolutions are set by the host.
    public static class Screen
    {
        public static Resolution[] resolutions = new Resolution[0];
        public static Resolution currentResolution;
        public static int width, height;
        public static bool fullScreen = true;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index) => level = index;
        public static int GetQualityLevel() => level;
    }

    // The host's side: the active scene's objects and the player loop.
    public static class Engine
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        public static readonly List<GameObject> Objects = new List<GameObject>();

        // Sets a component's serialized field by name, as loading a scene does.
        public static T Set<T>(this T component, string field, object value) where T : Component
        {
            component.GetType().GetField(field, Any).SetValue(component, value);
            return component;
        }

        // One frame: Start once on each script before its first Update, then Update on all, then LateUpdate on
        // all; inactive objects get no calls. A scene asked for loads once the frame is over, before the next.
        public static void Frame(float seconds = 1f / 60)
        {
            Input.NextFrame();
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            var all = Objects.SelectMany(o => o.components).ToList();
            foreach (var body in all.OfType<Rigidbody>())
                body.force = default;
            var scripts = all.OfType<MonoBehaviour>().ToList();
            foreach (var script in scripts.Where(s => !s.started && s.gameObject.activeSelf))
            {
                script.started = true;
                Call(script, "Start");
            }
            foreach (var method in new[] { "Update", "LateUpdate" })
                foreach (var script in scripts.Where(s => s.started && s.gameObject.activeSelf))
                    Call(script, method);
            if (SceneManager.pending != null)
            {
                Objects.Clear();
                SceneManager.active = SceneManager.pending.Value;
                SceneManager.pending = null;
                Console.WriteLine($"Scene {SceneManager.active} loads");
            }
        }

        static void Call(MonoBehaviour script, string method) => script.GetType().GetMethod(method, Any)?.Invoke(script, null);

        // Empties the scene and puts back what the scripts change, so that each test starts afresh.
        public static void Reset()
        {
            Objects.Clear();
            SceneManager.active = 0;
            SceneManager.pending = null;
            Input.Reset();
            Time.deltaTime = Time.time = 0;
            Time.timeScale = 1;
            Cursor.lockState = CursorLockMode.None;
            AudioListener.volume = 1;
            QualitySettings.SetQualityLevel(0);
            Screen.SetResolution(0, 0, true);
        }
    }
}
