// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.Advertisements): the members
// the game's scripts call, a scene kept as one list of objects, and Engine.Step, the frame step that a
// host calls to advance time, bodies, coroutines, tweens and animators. Contacts are reported by the host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static double time;
        static int frame;
        static readonly List<(IEnumerator routine, double resumeAt, int frame)> routines = new List<(IEnumerator, double, int)>();

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            foreach (var body in Components<Rigidbody2D>().Where(b => !b.isKinematic))
            {
                // Every non-kinematic body falls at a fixed 9.81 with no gravity scale, drag or
                // collisions, moved by the frame delta rather than a fixed physics step.
                body.velocity += Vector2.down * 9.81f * deltaTime;
                body.transform.position += (Vector3)(body.velocity * deltaTime);
            }
            foreach (var routine in routines.ToList())
            {
                // Any yield but WaitForSeconds resumes on the next Step, so WaitForEndOfFrame
                // waits a whole frame and a yielded coroutine is not awaited, unlike Unity.
                if (routine.frame < frame && routine.resumeAt <= time + 1e-6)
                {
                    routines.Remove(routine);
                    Run(routine.routine);
                }
            }
            DG.Tweening.DOTween.Step(deltaTime);
            foreach (var animator in Components<Animator>())
            {
                animator.Step(deltaTime);
            }
            Input.keysDown.Clear();
            Input.mouseDown = Input.mouseUp = false;
            frame++;
        }

        public static void Reset()
        {
            GameObject.Scene.Clear();
            routines.Clear();
            DG.Tweening.DOTween.tweens.Clear();
            time = 0;
            PlayerPrefs.values = null;
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                var wait = routine.Current as WaitForSeconds;
                routines.Add((routine, time + (wait == null ? 0 : wait.seconds), frame));
            }
        }

        static List<T> Components<T>() where T : Component
        {
            return GameObject.Scene.SelectMany(o => o.components).OfType<T>().ToList();
        }
    }

    public class Object
    {
        public virtual string name { get; set; }

        public static implicit operator bool(Object obj)
        {
            // Only null reads false here; Unity also gives false for a destroyed object.
            return obj != null;
        }
    }

    public class GameObject : Object
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            activeSelf = true;
            AddComponent<Transform>();
            Scene.Add(this);
        }

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; }
        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            // Only the flag changes; Unity would also call OnEnable or OnDisable on the object's
            // scripts.
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            // Unity would call Awake on a new MonoBehaviour; this stub only creates it.
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            if (component is Transform)
            {
                components.Remove(transform);
                transform = (Transform)component;
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInChildren<T>()
        {
            // Inactive objects are searched too, unlike Unity's default, which skips them.
            return transform.children.Select(c => c.GetComponentInChildren<T>()).Prepend(GetComponent<T>()).FirstOrDefault(c => c != null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                // If no component has the method, nothing happens here, where Unity's default
                // options log an error.
                behaviour.GetType().GetMethod(methodName, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic)?.Invoke(behaviour, new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// Positions are stored as given, so moving a parent does not carry its children along as
        /// it would in Unity.
        /// </summary>
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
            }
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToList().GetEnumerator();
        }
    }

    public class RectTransform : Transform
    {
    }

    public class Behaviour : Component
    {
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 down { get { return new Vector2(0, -1); } }

        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static bool operator ==(Vector2 a, Vector2 b) { return Math.Abs(a.x - b.x) < 1e-5f && Math.Abs(a.y - b.y) < 1e-5f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override bool Equals(object obj) { return obj is Vector2 && this == (Vector2)obj; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public override string ToString() { return $"({x:0.00}, {y:0.00})"; }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1, 1, 1); } }
        public static Vector3 right { get { return new Vector3(1, 0, 0); } }
        public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
        public Vector3 normalized { get { return magnitude > 1e-5f ? this * (1 / magnitude) : new Vector3(0, 0, 0); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return a + (b - a) * Mathf.Clamp01(t);
        }

        public override string ToString() { return $"({x:0.00}, {y:0.00}, {z:0.00})"; }
    }

    public struct Quaternion
    {
        float angle;

        public static Quaternion Euler(float x, float y, float z)
        {
            // Only the z angle is kept; x and y are ignored.
            return new Quaternion { angle = z };
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float rad = q.angle * Mathf.Deg2Rad;
            float cos = (float)Math.Cos(rad), sin = (float)Math.Sin(rad);
            return new Vector3(v.x * cos - v.y * sin, v.x * sin + v.y * cos, v.z);
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public const float Rad2Deg = (float)(180 / Math.PI);
        public const float Deg2Rad = (float)(Math.PI / 180);

        public static float Abs(float f) { return Math.Abs(f); }
        public static int Abs(int i) { return Math.Abs(i); }
        public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
        public static float Clamp01(float t) { return Math.Max(0, Math.Min(1, t)); }
        public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }

        public static float PingPong(float t, float length)
        {
            t %= 2 * length;
            // A negative t comes back negative here, while Unity's PingPong always returns a value
            // from 0 to length.
            return t > length ? 2 * length - t : t;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static Vector3 insideUnitSphere
        {
            get
            {
                var v = new Vector3((float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1, (float)random.NextDouble() * 2 - 1);
                return v.magnitude > 1 ? insideUnitSphere : v;
            }
        }

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode
    {
        R,
        Space,
    }

    public static class Input
    {
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static bool mouseDown;
        public static bool mouseUp;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
    }

    public enum ForceMode2D
    {
        Force,
        Impulse,
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;
        public Vector2 velocity;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode)
        {
            // Both modes add force over mass to the velocity at once; Unity's Force mode spreads
            // it over the physics step.
            velocity += force * (1 / mass);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool enabled = true;
        public PhysicsMaterial2D sharedMaterial;
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public Collider2D collider;
    }

    public class PhysicsMaterial2D : Object
    {
    }

    public class TrailRenderer : Component
    {
        public bool emit;

        public void Clear()
        {
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public AudioClip clip;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null)
            {
                Console.WriteLine($"[sound] {clip.name} {volume * volumeScale:0.00}");
            }
        }

        public void Play()
        {
            PlayOneShot(clip, 1);
        }

        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
        public Sprite[] frames = new Sprite[0];
        readonly HashSet<string> bools = new HashSet<string>();
        float played;

        public void SetBool(string name, bool value)
        {
            // Every call restarts playback, even with an unchanged value, and any true flag plays
            // the one frames list; Unity's Animator only sets a controller parameter.
            played = 0;
            if (value) bools.Add(name); else bools.Remove(name);
        }

        internal void Step(float deltaTime)
        {
            if (bools.Count > 0 && gameObject.activeInHierarchy && frames.Length > 0)
            {
                GetComponent<SpriteRenderer>().sprite = frames[Math.Min((int)(played / 0.1f + 1e-4f), frames.Length - 1)];
                played += deltaTime;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 5;
        public float aspect = 16f / 9;

        /// <summary>
        /// The first Camera found wins; Unity picks a camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return GameObject.Scene.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); } }

        public Vector3 ViewportToWorldPoint(Vector3 point)
        {
            // Assumes an unrotated orthographic camera and passes z through unchanged, where Unity
            // measures it from the camera.
            return new Vector3(transform.position.x + (point.x - 0.5f) * 2 * orthographicSize * aspect,
                transform.position.y + (point.y - 0.5f) * 2 * orthographicSize, point.z);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        IPhonePlayer,
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }

        public static void OpenURL(string url)
        {
            Console.WriteLine($"[open] {url}");
        }
    }

    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void Save()
        {
            File.WriteAllLines(file, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine($"[error] {message}");
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1;
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished,
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId)
        {
            // Ads are always ready here, and Show reports Finished at once without playing
            // anything.
            return true;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine($"[video] {placementId}");
            options.resultCallback(ShowResult.Finished);
        }
    }
}
