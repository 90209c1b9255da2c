// Stand-in for the Unity engine (UnityEngine): a plain replacement of only what the game's scripts
// call, with no renderer, physics or sound. Host runs its frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>
        /// Only a GameObject can be passed here, while Unity's Destroy also takes a component; in
        /// both, removal waits for the end of the frame.
        /// </summary>
        public static void Destroy(GameObject obj) => Host.destroyQueue.Add(obj);

        // Copies the object, its components and children; references inside the copy point into the copy.
        public static GameObject Instantiate(GameObject original, Transform parent = null)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, map);
            foreach (Object o in map.Values)
                for (Type t = o.GetType(); t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(o) is Object v && map.TryGetValue(v, out Object mapped)) f.SetValue(o, mapped);
            copy.name = original.name + "(Clone)";
            copy.transform.parentT = null;
            copy.transform.SetParent(parent);
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> map)
        {
            var copy = (GameObject)original.MemberwiseClone();
            map[original] = copy;
            copy.components = original.components.Select(c => (Component)(map[c] = (Object)c.MemberwiseClone())).ToList();
            foreach (MonoBehaviour b in copy.components.OfType<MonoBehaviour>()) { b.started = false; b.coroutines = new List<Coroutine>(); }
            Transform t = copy.components.OfType<Transform>().First();
            t.children = original.transform.children.Select(c => Copy(c.gameObject, map).transform).ToList();
            return copy;
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.roots.Add(transform);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here: no OnEnable or OnDisable runs, as Unity would send.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            Application.constructing = true;
            var component = new T();
            Application.constructing = false;
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // What the host's show command prints of this component, or null.
        internal virtual string Describe() => null;

        public void BroadcastMessage(string methodName)
        {
            foreach (Component c in gameObject.components.ToList()) Host.Call(c, methodName);
            foreach (Transform child in transform.children.ToList()) child.BroadcastMessage(methodName);
        }
    }

    // World position and local position only: no rotation or scale.
    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform parentT;
        public Vector3 localPosition;

        public Transform parent
        {
            get => parentT;
            set { Vector3 p = position; SetParent(value); position = p; }
        }

        internal void SetParent(Transform value)
        {
            (parentT == null ? Host.roots : parentT.children).Remove(this);
            parentT = value;
            (value == null ? Host.roots : value.children).Add(this);
        }

        public Vector3 position
        {
            get => parentT == null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT == null ? value : value - parentT.position;
        }

        internal override string Describe() => position.magnitude == 0 ? null : $"at ({Host.F(position.x)}, {Host.F(position.y)}, {Host.F(position.z)})";
    }

    /// <summary>
    /// Unlike Unity's RectTransform, this one does not derive from Transform and has no position or
    /// size.
    /// </summary>
    public class RectTransform : Component { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { routine = routine };
            coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine coroutine) => coroutine.done = true;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal bool done;
        int frame = -1;

        internal void Step()
        {
            // Only a CustomYieldInstruction holds a coroutine back here; any other yielded value,
            // a nested coroutine included, resumes it on the next frame, where Unity would wait
            // for a yielded coroutine to finish.
            if (done || frame == Host.frameCount || routine.Current is CustomYieldInstruction y && y.keepWaiting) return;
            frame = Host.frameCount;
            done = !routine.MoveNext();
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float end;
        public WaitForSecondsRealtime(float time) => end = Time.realtimeSinceStartup + time;
        public override bool keepWaiting => Time.realtimeSinceStartup < end - 0.0001f;
    }

    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) => this.predicate = predicate;
        public override bool keepWaiting => predicate();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float deltaTime => Host.frameTime;
        /// <summary>
        /// Both values come from the simulated clock, so realtimeSinceStartup advances only as
        /// frames run, not with wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => Host.time;
    }

    public static class Random
    {
        /// <summary>
        /// The float range here never returns max, while Unity's float Range includes it.
        /// </summary>
        public static float Range(float min, float max) => min + (float)System.Random.Shared.NextDouble() * (max - min);
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180f;
        public static float Abs(float f) => MathF.Abs(f);
        public static float Tan(float f) => MathF.Tan(f);
        public static int Max(int a, int b) => Math.Max(a, b);
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static Vector2 ClampMagnitude(Vector2 v, float max) => v.magnitude > max ? new Vector2(v.x / v.magnitude * max, v.y / v.magnitude * max) : v;
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0f, 0f, 0f);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude == 0 ? zero : this / magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp01(t);
        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta) =>
            (target - current).magnitude <= maxDistanceDelta ? target : current + (target - current).normalized * maxDistanceDelta;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    // A named blank placeholder for the game's art.
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        internal override string Describe() => sprite == null ? null : "sprite=" + sprite.name;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true;
        internal override string Describe() => alpha < 1f ? "alpha=" + Host.F(alpha) : null;
    }

    // Plays on awake, as the scene's music does; makes no sound.
    public class AudioSource : MonoBehaviour
    {
        public bool mute;
        public bool isPlaying;
        void Start() => Play();
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        internal override string Describe() => (isPlaying ? "playing" : "stopped") + (mute ? " muted" : "");
    }

    public class Camera : Component
    {
        public float fieldOfView = 60f;
        public float aspect => (float)Screen.width / Screen.height;
        /// <summary>
        /// The first active camera is taken whatever its tag, while Unity's Camera.main looks for
        /// an enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Host.All().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed portrait size, where Unity reports the device's screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    // A plain projection for a camera that looks straight down the y axis, screen up along z.
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            Vector3 c = cam.transform.position;
            float scale = Screen.height / 2f / ((c.y - worldPoint.y) * Mathf.Tan(cam.fieldOfView / 2 * Mathf.Deg2Rad));
            return new Vector2(Screen.width / 2f + (worldPoint.x - c.x) * scale, Screen.height / 2f + (worldPoint.z - c.z) * scale);
        }

        // With no camera (a Screen Space Overlay canvas) the screen point is the world point.
        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            // rect and cam are ignored and the result is always true, while Unity intersects the
            // ray with the rectangle's plane and can return false.
            worldPoint = new Vector3(screenPoint.x, screenPoint.y, 0f);
            return true;
        }
    }

    public static class Application
    {
        internal static bool constructing;

        // The folder that UNITY_PERSISTENT_DATA_PATH names, else SaveData in the current directory.
        // As in Unity, a component's constructor or field initialiser may not read it.
        public static string persistentDataPath => constructing
            ? throw new InvalidOperationException("persistentDataPath may not be read while a component is constructed; read it in Awake or Start")
            : Directory.CreateDirectory(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "SaveData").FullName;

        public static void Quit() => Host.quit = true;
    }

    // Keeps its keys in PlayerPrefs.json in the persistent data folder.
    public static class PlayerPrefs
    {
        /// <summary>
        /// Each call reads or rewrites the file at once, while Unity keeps the prefs in memory and
        /// writes them on Save or on quitting.
        /// </summary>
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        static Dictionary<string, string> Load() =>
            File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();

        public static bool HasKey(string key) => Load().ContainsKey(key);
        public static string GetString(string key) => Load().TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Load();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    // Public fields only; no constructor runs on load; empty text gives null.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { FieldsOnly } }
        };

        static void FieldsOnly(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.CreateObject = () => RuntimeHelpers.GetUninitializedObject(info.Type);
            foreach (JsonPropertyInfo p in info.Properties.ToList())
                if (!(p.AttributeProvider is FieldInfo f) || f.IsDefined(typeof(NonSerializedAttribute))) info.Properties.Remove(p);
        }

        public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, options);
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>
    /// A missing file throws here, where Unity's Resources.Load gives null.
    /// </summary>
    public static class Resources
    {
        // Reads Resources/<path>.json beside the program.
        public static T Load<T>(string path) where T : TextAsset, new() =>
            new T { name = path, text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json")) };
    }
}
