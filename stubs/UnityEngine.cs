// A stand-in for the Unity engine: what the scripts and the host use, in memory. Turns are about z only.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public static float Distance(Vector2 a, Vector2 b) => System.MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public struct Vector3
{
    public float x, y, z;
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 forward => new Vector3(0, 0, 1);

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public struct Quaternion
{
    public float angle;
    public static Quaternion identity => new Quaternion();

    public static Quaternion AngleAxis(float angle, Vector3 axis) => new Quaternion { angle = angle };
    /// <summary>
    /// Forward is ignored and only a z turn taken from upwards is kept, unlike Unity, which builds
    /// a full 3D rotation.
    /// </summary>
    public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) => new Quaternion { angle = (float)(System.Math.Atan2(-upwards.x, upwards.y) * 180 / System.Math.PI) };
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { angle = a.angle + b.angle };
}

public struct Color
{
    public float r, g, b, a;
    public static Color white => new Color(1, 1, 1, 1);
    public static Color red => new Color(1, 0, 0, 1);
    public static Color green => new Color(0, 1, 0, 1);

    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    public static float Abs(float value) => value < 0 ? -value : value;
}

public enum TextureFormat { ARGB32 }

public enum FilterMode { Point }

public class HeaderAttribute : System.Attribute { public HeaderAttribute(string header) { } }

public class Object
{
    public virtual string name { get; set; }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject clone = ((GameObject)original).Clone(null);
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        return clone;
    }

    /// <summary>
    /// The clone shares the original's pixel array until one of them gets SetPixels, unlike Unity,
    /// which copies the texture.
    /// </summary>
    public static T Instantiate<T>(T original) where T : Texture2D => (T)original.MemberwiseClone();
    public static void Destroy(Object obj) => Application.destroyed.Add((GameObject)obj);
}

public class ScriptableObject : Object { }

public class Texture2D : Object
{
    public int width, height;
    public FilterMode filterMode;
    Color[] pixels;

    public Texture2D(int width, int height, TextureFormat format, bool mipChain) => (this.width, this.height, pixels) = (width, height, new Color[width * height]);

    public Color[] GetPixels() => (Color[])pixels.Clone();
    /// <summary>
    /// Keeps the given array itself rather than copying it, unlike Unity, which copies the colours
    /// into the texture.
    /// </summary>
    public void SetPixels(Color[] colors) => pixels = colors;
    /// <summary>
    /// Points outside the texture throw here, unlike Unity, which clamps or wraps them by the
    /// texture's wrap mode.
    /// </summary>
    public Color GetPixel(int x, int y) => pixels[y * width + x];
    public void Apply() { }
}

public class Sprite : Object { public Texture2D texture; }

public class GameObject : Object
{
    public List<Component> components = new List<Component>();
    public RectTransform transform;
    public bool activeSelf = true;

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<RectTransform>();
        Application.roots.Add(transform);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T();
        component.gameObject = this;
        components.Add(component);
        return component;
    }

    public static GameObject Find(string name) => Application.All().FirstOrDefault(t => t.gameObject.activeInHierarchy && ("/" + t.Path()).EndsWith("/" + name))?.gameObject;

    internal GameObject Clone(Transform parent)
    {
        GameObject clone = new GameObject(name);
        clone.transform.SetParent(parent);
        clone.activeSelf = activeSelf;
        clone.transform.localPosition = transform.localPosition;
        clone.transform.localRotation = transform.localRotation;
        clone.transform.localScale = transform.localScale;
        clone.transform.sizeDelta = transform.sizeDelta;
        // Components are shallow copies whose fields still point at the original's objects, unlike
        // Unity, which redirects references within the cloned hierarchy.
        clone.components.AddRange(components.Skip(1).Select(c => c.Copy(clone)));
        transform.children.ForEach(child => child.gameObject.Clone(clone.transform));
        return clone;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    internal Component Copy(GameObject owner)
    {
        Component copy = (Component)MemberwiseClone();
        copy.gameObject = owner;
        return copy;
    }
}

public class Transform : Component
{
    public Transform parent { get; private set; }
    public List<Transform> children = new List<Transform>();
    public Vector3 localPosition;
    public Vector3 localScale = Vector3.one;
    public Quaternion localRotation;

    public int childCount => children.Count;
    public Transform GetChild(int index) => children[index];
    public int GetSiblingIndex() => Siblings().IndexOf(this);
    internal List<Transform> Siblings() => parent == null ? Application.roots : parent.children;
    internal string Path() => parent == null ? name : parent.Path() + "/" + name;

    public Vector3 position
    {
        // Adds parent positions only and ignores parent rotation and scale, unlike Unity.
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public Quaternion rotation
    {
        get => parent == null ? localRotation : parent.rotation * localRotation;
        set => localRotation = new Quaternion { angle = parent == null ? value.angle : value.angle - parent.rotation.angle };
    }

    public void SetParent(Transform newParent)
    {
        Vector3 keptPosition = position;
        Quaternion keptRotation = rotation;
        Siblings().Remove(this);
        parent = newParent;
        Siblings().Add(this);
        position = keptPosition;
        rotation = keptRotation;
    }
}

public class RectTransform : Transform { public Vector2 sizeDelta; }

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    public void StartCoroutine(string methodName) => Application.StartRoutine(this, methodName);
    public void StopCoroutine(string methodName) => Application.routines.RemoveAll(r => r.owner == this && r.name == methodName);
}

public class Animator : Behaviour
{
    public string state;

    public void Play(string stateName) => state = stateName;
}

public class Camera
{
    public static Camera main = new Camera();

    /// <summary>
    /// Returns the point unchanged, unlike Unity, which projects it through the camera.
    /// </summary>
    public Vector3 WorldToScreenPoint(Vector3 position) => position;
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public static class Input
{
    public static Vector3 mousePosition;
    public static bool mouseButtonDown;

    public static bool GetMouseButtonDown(int button) => button == 0 && mouseButtonDown;
}

public static class PlayerPrefs
{
    static Dictionary<string, string> strings = new Dictionary<string, string>();

    public static bool HasKey(string key) => strings.ContainsKey(key);
    /// <summary>
    /// A missing key throws here, unlike Unity, which returns a default value.
    /// </summary>
    public static string GetString(string key) => strings[key];
    public static void SetString(string key, string value) => strings[key] = value;
    public static void Save() { }
}

public static class Debug
{
    public static void Log(object message) => System.Console.WriteLine(message);
}

public class WaitForSeconds
{
    public double until;

    public WaitForSeconds(float seconds) => until = Application.time + seconds;
}

public static class Application
{
    public static string loadedLevelName;
    public static System.Action<string> sceneBuilder;
    public static List<Transform> roots = new List<Transform>();
    internal static List<GameObject> destroyed = new List<GameObject>();
    internal static List<(MonoBehaviour owner, string name, IEnumerator steps)> routines = new List<(MonoBehaviour, string, IEnumerator)>();
    static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
    internal static double time;
    const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    public static void LoadLevel(string name)
    {
        roots.Clear();
        destroyed.Clear();
        routines.Clear();
        started.Clear();
        loadedLevelName = name;
        sceneBuilder(name);
    }

    internal static List<Transform> All() => roots.SelectMany(Tree).ToList();
    static IEnumerable<Transform> Tree(Transform t) => new[] { t }.Concat(t.children.SelectMany(Tree));

    public static void RunFrame(float deltaTime)
    {
        time += deltaTime;
        List<MonoBehaviour> fresh = Behaviours().Where(started.Add).ToList();
        fresh.ForEach(b => Call(b, "Awake"));
        fresh.ForEach(b => Call(b, "Start"));
        // Disabled behaviours get Update too, unlike Unity, which skips them.
        Behaviours().ForEach(b => Call(b, "Update"));
        foreach (var routine in routines.ToList())
        {
            bool waiting = routine.steps.Current is WaitForSeconds wait && time < wait.until;
            // Coroutines of inactive objects are kept and resume once the object is active again,
            // unlike Unity, which stops them on deactivation.
            if (!waiting && routines.Contains(routine) && routine.owner.gameObject.activeInHierarchy && !routine.steps.MoveNext())
            {
                routines.Remove(routine);
            }
        }
        Behaviours().ForEach(b => Call(b, "LateUpdate"));
        destroyed.ForEach(g => g.transform.Siblings().Remove(g.transform));
        destroyed.Clear();
    }

    static List<MonoBehaviour> Behaviours() => All().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<MonoBehaviour>()).ToList();
    static void Call(MonoBehaviour b, string method) => b.GetType().GetMethod(method, anyInstance)?.Invoke(b, null);

    internal static void StartRoutine(MonoBehaviour owner, string name)
    {
        IEnumerator steps = (IEnumerator)owner.GetType().GetMethod(name, anyInstance).Invoke(owner, null);
        if (steps.MoveNext())
        {
            routines.Add((owner, name, steps));
        }
    }
}
