// Stand-in for the Unity engine, which cannot run here: only the members that the game's scripts call.
// Engine plays the host's part: the scene, a frame loop at a fixed 0.02 s step, coroutines, destroying
// and the inspector. There is no sound device: AudioSource records what it plays instead.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static readonly List<GameObject> scene = new();
    internal static readonly List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new();
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    // Empties the scene for a new one.
    public static void Clear()
    {
        scene.Clear();
        routines.Clear();
        AudioSource.played.Clear();
        Time.frame = 0;
    }

    // A prefab is kept out of the scene: it is only there to be instantiated.
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        scene.Remove(prefab);
        return prefab;
    }

    // Sets a field, private ones too, as the inspector does.
    public static void Set(object target, string field, object value) => target.GetType().GetField(field, Members).SetValue(target, value);

    public static void Run(float seconds)
    {
        for (int i = (int)Math.Round(seconds / Time.deltaTime); i > 0; i--) Frame();
    }

    static List<MonoBehaviour> Live() => scene.SelectMany(obj => obj.components).OfType<MonoBehaviour>().ToList();

    static void Call(MonoBehaviour behaviour, string method) => behaviour.GetType().GetMethod(method, Members)?.Invoke(behaviour, null);

    static void Frame()
    {
        Time.frame++;
        // Every new behaviour wakes before any of them starts; objects made in Start join at once.
        for (List<MonoBehaviour> fresh; (fresh = Live().FindAll(b => !b.started)).Count > 0;)
        {
            // Awake here waits for the next frame's loop, whereas Unity calls it as soon as an
            // active object is instantiated or the component is added.
            fresh.ForEach(b => Call(b, "Awake"));
            fresh.ForEach(b => { b.started = true; Call(b, "Start"); });
        }
        Live().ForEach(b => Call(b, "FixedUpdate"));
        Live().ForEach(b => Call(b, "Update"));
        foreach (var waiting in routines.FindAll(r => r.at < Time.time))
        {
            routines.Remove(waiting);
            Step(waiting.owner, waiting.routine);
        }
        scene.FindAll(obj => obj.destroyAt <= Time.time).ForEach(Remove);
    }

    internal static void Step(MonoBehaviour owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((owner, routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
    }

    static void Remove(GameObject obj)
    {
        scene.Remove(obj);
        routines.RemoveAll(r => r.owner.gameObject == obj);
        obj.transform.children.ForEach(child => Remove(child.gameObject));
    }
}

public class Object
{
    public virtual string name { get; set; }

    /// <summary>
    /// Only the object's own components are copied, each one field by field and shallowly, so
    /// arrays stay shared with the original and children are not copied; Unity copies the
    /// serialized fields and the whole child hierarchy.
    /// </summary>
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
    {
        GameObject copy = new GameObject(original.name) { tag = original.tag };
        copy.transform.position = position;
        copy.transform.rotation = rotation;
        copy.transform.parent = parent;
        foreach (Component component in original.components)
        {
            Component clone = (Component)component.MemberwiseClone();
            clone.gameObject = copy;
            copy.components.Add(clone);
        }
        return copy;
    }

    public static void Destroy(GameObject obj, float t = 0) => obj.destroyAt = Time.time + t;

    public static T FindObjectOfType<T>() => Engine.scene.SelectMany(obj => obj.components).OfType<T>().FirstOrDefault();
}

public class GameObject : Object
{
    public string tag;
    internal float destroyAt = float.MaxValue;
    public readonly Transform transform;
    internal readonly List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.scene.Add(this);
    }

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>
    /// A tag that no object has gives an empty array here, whereas Unity throws for a tag not
    /// defined in the project.
    /// </summary>
    public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(obj => obj.tag == tag).ToArray();
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public override string name { get => gameObject.name; set => gameObject.name = value; }
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public T[] GetComponentsInChildren<T>() =>
        gameObject.components.OfType<T>().Concat(transform.children.SelectMany(child => child.GetComponentsInChildren<T>())).ToArray();
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void StartCoroutine(IEnumerator routine) => Engine.Step(this, routine);
    public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(r => r.routine == routine);
}

public class Transform : Component
{
    /// <summary>
    /// position is in world space and is never updated when the parent moves, unlike Unity, where
    /// children follow their parent.
    /// </summary>
    public Vector3 position;
    public Quaternion rotation = Quaternion.identity;
    public Vector3 localScale = Vector3.one;
    public readonly List<Transform> children = new();
    Transform parentTransform;
    public Transform parent { get => parentTransform; set { parentTransform?.children.Remove(this); (parentTransform = value)?.children.Add(this); } }
}

/// <summary>
/// Added here as an extra component beside the object's Transform; in Unity a RectTransform
/// replaces the Transform.
/// </summary>
public class RectTransform : Transform { }

public class Renderer : Component
{
    public bool enabled = true;
    public Material sharedMaterial;
    bool ownMaterial;

    // Reading gives this renderer its own copy of the shared material.
    public Material material
    {
        get { if (!ownMaterial) sharedMaterial = new Material(sharedMaterial); ownMaterial = true; return sharedMaterial; }
        set { sharedMaterial = value; ownMaterial = true; }
    }
}

public class MeshRenderer : Renderer { }

public class Material : Object
{
    readonly Dictionary<string, Color> colors = new();
    public Material() { }
    public Material(Material source) { name = source.name; colors = new(source.colors); }
    public void SetColor(string property, Color color) => colors[property] = color;
    public Color GetColor(string property) => colors[property];
}

public class AudioClip : Object { }

public class AudioSource : Component
{
    // Everything played, with its effective volume, pitch and loop, instead of sounding.
    public static readonly List<(AudioClip clip, float volume, float pitch, bool loop)> played = new();
    public AudioClip clip;
    public float volume = 1, pitch = 1;
    public bool loop;
    public void Play() => played.Add((clip, volume, pitch, loop));
    public void PlayOneShot(AudioClip clip, float volumeScale = 1) => played.Add((clip, volume * volumeScale, pitch, false));
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 one => new(1, 1, 1);
    public static Vector3 operator *(Vector3 v, float f) => new(v.x * f, v.y * f, v.z * f);
    public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t));
}

public struct Vector4
{
    public float x, y, z, w;
    public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Vector4 Lerp(Vector4 a, Vector4 b, float t) =>
        new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t), Mathf.Lerp(a.w, b.w, t));
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color white => new(1, 1, 1);
    public static Color operator *(Color c, float f) => new(c.r * f, c.g * f, c.b * f, c.a * f);
    public static implicit operator Vector4(Color c) => new(c.r, c.g, c.b, c.a);
    public static implicit operator Color(Vector4 v) => new(v.x, v.y, v.z, v.w);
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    public static Quaternion identity => new(0, 0, 0, 1);

    // Degrees, turned about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => Turn(0, 1, 0, y) * Turn(1, 0, 0, x) * Turn(0, 0, 1, z);

    static Quaternion Turn(float ax, float ay, float az, float degrees)
    {
        float half = degrees * MathF.PI / 360, sin = MathF.Sin(half);
        return new(ax * sin, ay * sin, az * sin, MathF.Cos(half));
    }

    public static Quaternion operator *(Quaternion a, Quaternion b) => new(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
        a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

    static float Dot(Quaternion a, Quaternion b) => a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;

    public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
    {
        Quaternion q = new(Mathf.Lerp(a.x, b.x, t), Mathf.Lerp(a.y, b.y, t), Mathf.Lerp(a.z, b.z, t), Mathf.Lerp(a.w, b.w, t));
        float length = MathF.Sqrt(Dot(q, q));
        return new(q.x / length, q.y / length, q.z / length, q.w / length);
    }

    // The angle in degrees that turns one rotation into the other.
    public static float Angle(Quaternion a, Quaternion b) => MathF.Acos(Math.Min(Math.Abs(Dot(a, b)), 1)) * 360 / MathF.PI;
}

public static class Mathf
{
    public static int Min(params int[] values) => values.Min();
    public static float Pow(float f, float p) => MathF.Pow(f, p);
    public static float Clamp01(float value) => Math.Clamp(value, 0, 1);
    public static float Lerp(float a, float b, float t) => a * (1 - Clamp01(t)) + b * Clamp01(t);
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Time
{
    /// <summary>
    /// A fixed step for every frame, whereas Unity's deltaTime varies with the frame rate.
    /// </summary>
    public const float deltaTime = 0.02f;
    internal static int frame;
    internal static float time => frame * deltaTime;
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
