// A plain stand-in for the parts of Unity (UnityEngine) that the scripts in src/ call, with the
// engine's frame loop; written from those callers, not from Unity.
using System.Reflection;
using System.Text.Json;

namespace UnityEngine;

/// <summary>Base of all scene objects; false when null or destroyed.</summary>
public class Object
{
    bool destroyed;

    public virtual string name { get; set; }

    public static implicit operator bool(Object o) => o != null && !o.destroyed;

    /// <summary>Copies the hierarchy under parent, then sends Awake to the copies.</summary>
    public static GameObject Instantiate(GameObject original, Transform parent)
    {
        GameObject copy = Copy(original);
        copy.transform.SetParent(parent);
        foreach (MonoBehaviour b in copy.transform.GetComponentsInChildren<MonoBehaviour>())
        {
            b.Send("Awake");
        }
        return copy;
    }

    static GameObject Copy(GameObject original)
    {
        GameObject copy = new GameObject(original.name);
        foreach (Component c in original.components)
        {
            copy.Add((Component)c.MemberwiseClone());
        }
        foreach (Transform t in original.transform.children)
        {
            Copy(t.gameObject).transform.SetParent(copy.transform);
        }
        return copy;
    }

    /// <summary>A destroyed component leaves its GameObject and gets no more messages.</summary>
    public static void Destroy(Object o)
    {
        o.destroyed = true;
        if (o is Component c)
        {
            c.gameObject.components.Remove(c);
        }
    }
}

/// <summary>A named object with a transform and components.</summary>
public class GameObject : Object
{
    internal readonly List<Component> components = new();

    /// <summary>Always a RectTransform, as on a UI canvas.</summary>
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = new RectTransform { gameObject = this };
    }

    /// <summary>Adds a component and sends it Awake at once, as the engine does.</summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T c = Add(new T());
        (c as MonoBehaviour)?.Send("Awake");
        return c;
    }

    internal T Add<T>(T c) where T : Component
    {
        c.gameObject = this;
        components.Add(c);
        return c;
    }
}

/// <summary>A part of a GameObject, named as it is.</summary>
public class Component : Object
{
    public GameObject gameObject { get; internal set; }

    public Transform transform => gameObject.transform;

    public override string name { get => gameObject.name; set => gameObject.name = value; }

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();

    /// <summary>Its own, then its descendants' depth first in child order.</summary>
    public T[] GetComponentsInChildren<T>() => Walk(transform).OfType<T>().ToArray();

    static IEnumerable<Component> Walk(Transform t) => t.gameObject.components.Concat(t.children.SelectMany(Walk));
}

public class Transform : Component
{
    Transform parent;
    internal readonly List<Transform> children = new();

    public void SetParent(Transform p)
    {
        parent?.children.Remove(this);
        (parent = p)?.children.Add(this);
    }

    /// <summary>A direct child by name.</summary>
    public Transform Find(string n) => children.Find(c => c.name == n);
}

public class RectTransform : Transform
{
    public Vector2 sizeDelta;
}

public record struct Vector2(float x, float y);

public record struct Color(float r, float g, float b, float a = 1)
{
    public static Color red => new(1, 0, 0);
    public static Color green => new(0, 1, 0);
}

/// <summary>A script; the loop sends it messages by name, private ones too.</summary>
public class MonoBehaviour : Component
{
    internal bool started;

    internal void Send(string message)
    {
        if (this)
        {
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
        }
    }

    public void Invoke(string methodName, float time) => PlayerLoop.Schedule(this, methodName, time);
}

public enum KeyCode { M, O, Z }

/// <summary>Keys held and pressed for the next frame; the loop lets go of them after it.</summary>
public static class Input
{
    public static readonly HashSet<KeyCode> held = new(), pressed = new();

    public static bool GetKey(KeyCode key) => held.Contains(key);

    public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
}

public static class Application
{
    public static string dataPath, persistentDataPath;
    internal static bool quitting;

    public static void Quit() => quitting = true;
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
}

public static class Mathf
{
    public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);

    public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
}

public class HeaderAttribute : Attribute
{
    public HeaderAttribute(string header) { }
}

/// <summary>JSON of a script's own public fields, through System.Text.Json.</summary>
public static class JsonUtility
{
    static FieldInfo[] Fields(object o) => o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public);

    public static string ToJson(object o) => JsonSerializer.Serialize(Fields(o).ToDictionary(f => f.Name, f => f.GetValue(o)));

    public static void FromJsonOverwrite(string json, object o)
    {
        JsonElement root = JsonDocument.Parse(json).RootElement;
        foreach (FieldInfo f in Fields(o))
        {
            if (root.TryGetProperty(f.Name, out JsonElement value))
            {
                f.SetValue(o, value.Deserialize(f.FieldType));
            }
        }
    }
}

/// <summary>The engine's frame loop over a scene, on its own clock of 1/32 s a frame.</summary>
public static class PlayerLoop
{
    static GameObject[] scene;
    static float time;
    static readonly List<(float at, MonoBehaviour b, string m)> invokes = new();

    /// <summary>Plays the scene under these roots from time 0.</summary>
    public static void Begin(params GameObject[] roots)
    {
        scene = roots;
        time = 0;
        invokes.Clear();
        Application.quitting = false;
    }

    internal static void Schedule(MonoBehaviour b, string m, float delay) => invokes.Add((time + delay, b, m));

    static MonoBehaviour[] Behaviours() => scene.SelectMany(r => r.transform.GetComponentsInChildren<MonoBehaviour>()).ToArray();

    /// <summary>Plays a frame, then more while an Invoke is pending; false once the application has quit.</summary>
    public static bool Play()
    {
        do
        {
            time += 1 / 32f;
            // Start before a behaviour's first Update, then Update, then the Invoke calls come due.
            MonoBehaviour[] all = Behaviours();
            foreach (MonoBehaviour b in all.Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            foreach (MonoBehaviour b in all)
            {
                b.Send("Update");
            }
            Input.held.Clear();
            Input.pressed.Clear();
            foreach (var i in invokes.Where(i => i.at <= time).ToList())
            {
                invokes.Remove(i);
                i.b.Send(i.m);
            }
            if (Application.quitting)
            {
                foreach (MonoBehaviour b in Behaviours())
                {
                    b.Send("OnApplicationQuit");
                }
                return false;
            }
        }
        while (invokes.Count > 0);
        return true;
    }
}
