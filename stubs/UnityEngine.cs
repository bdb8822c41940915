// Stand-in for the Unity engine, which cannot run here: game objects, components, transforms, frames,
// Invoke, Instantiate, textures read from Resources/, and the device calls the game makes (they print
// what they were asked to do). Only the members that the game's scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using StbImageSharp;

namespace UnityEngine;

public class Object
{
    public string name;

    public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

    /// <summary>Components of that type on active objects, oldest object first.</summary>
    public static T[] FindObjectsOfType<T>() where T : Object =>
        GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

    /// <summary>
    /// Unity delays Destroy until after the current frame's updates; this stub removes the object
    /// and its children immediately.
    /// </summary>
    public static void Destroy(GameObject obj) => DestroyImmediate(obj);

    public static void DestroyImmediate(GameObject obj)
    {
        foreach (Transform child in obj.transform.children.ToArray())
            DestroyImmediate(child.gameObject);
        obj.transform.SetParent(null);
        GameObject.all.Remove(obj);
    }

    /// <summary>Copies the hierarchy; the copies' references to objects inside it point at the copies.</summary>
    public static GameObject Instantiate(GameObject original)
    {
        var copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject copy = Copy(original, null, copies);
        foreach (KeyValuePair<object, object> pair in copies.Where(p => p.Key is Component))
            foreach (FieldInfo field in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                field.SetValue(pair.Value, Remap(field.GetValue(pair.Key), copies));
        return copy;
    }

    static GameObject Copy(GameObject original, Transform parent, Dictionary<object, object> copies)
    {
        // Unity names a clone with "(Clone)" appended; here the copy keeps the original's name.
        var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
        copy.transform.SetParent(parent);
        copies[original.transform] = copy.transform;
        foreach (Component component in original.components)
            copies[component] = copy.AddComponent(component.GetType());
        foreach (Transform child in original.transform)
            Copy(child.gameObject, copy.transform, copies);
        copies[original] = copy;
        return copy;
    }

    static object Remap(object value, Dictionary<object, object> copies)
    {
        if (value is Array array)
        {
            var copy = (Array)array.Clone();
            for (int i = 0; i < copy.Length; i++)
                copy.SetValue(Remap(array.GetValue(i), copies), i);
            return copy;
        }
        return value != null && copies.TryGetValue(value, out object copied) ? copied : value;
    }
}

public class GameObject : Object
{
    /// <summary>The scene: every object not destroyed, in the order they were made.</summary>
    internal static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    public readonly Transform transform;
    public bool activeSelf = true;

    public GameObject(string name = "GameObject")
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        all.Add(this);
    }

    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public void SetActive(bool value) => activeSelf = value;
    public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    /// <summary>The newest active object of that name.</summary>
    public static GameObject Find(string name) => all.LastOrDefault(g => g.name == name && g.activeInHierarchy);

    /// <summary>
    /// Unity calls Awake, and OnEnable on an active object, as a component is added; this stub
    /// calls neither, and Start waits for the next RunFrame.
    /// </summary>
    internal Component AddComponent(Type type)
    {
        var component = (Component)Activator.CreateInstance(type);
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
}

public class Behaviour : Component
{
    public bool enabled = true;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string methodName, float time) => Time.invokes.Add((this, methodName, Time.time + time));
}

/// <summary>Position, scale and rotation about z (the screen plane), and the children in order.</summary>
public class Transform : Component, IEnumerable
{
    public Vector3 localPosition, localEulerAngles, localScale = Vector3.one;
    internal readonly List<Transform> children = new List<Transform>();
    public Transform parent { get; private set; }
    public Transform GetChild(int index) => children[index];
    public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
    public Vector3 position => parent == null ? localPosition : parent.TransformPoint(localPosition);

    public void SetParent(Transform newParent)
    {
        // Unity's SetParent keeps the world position by default; this one keeps the local
        // position, so the world position changes with the new parent.
        parent?.children.Remove(this);
        parent = newParent;
        newParent?.children.Add(this);
    }

    public Vector3 TransformPoint(Vector3 point)
    {
        point = Rotate(new Vector3(point.x * localScale.x, point.y * localScale.y, point.z * localScale.z), localEulerAngles.z) + localPosition;
        return parent == null ? point : parent.TransformPoint(point);
    }

    public Vector3 InverseTransformPoint(Vector3 point)
    {
        point = Rotate((parent == null ? point : parent.InverseTransformPoint(point)) - localPosition, -localEulerAngles.z);
        return new Vector3(point.x / localScale.x, point.y / localScale.y, point.z / localScale.z);
    }

    static Vector3 Rotate(Vector3 v, float degrees)
    {
        double radians = degrees * Math.PI / 180, cos = Math.Cos(radians), sin = Math.Sin(radians);
        return new Vector3((float)(v.x * cos - v.y * sin), (float)(v.x * sin + v.y * cos), v.z);
    }
}

/// <summary>The clock, and the frame that the host runs: Start once, Update, then the Invokes due.</summary>
public static class Time
{
    public static float time;
    internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();

    /// <summary>
    /// Of Unity's messages only Start and Update are sent; Awake, OnEnable, LateUpdate and the rest
    /// are never called here.
    /// </summary>
    public static void RunFrame(float deltaTime)
    {
        time += deltaTime;
        MonoBehaviour[] fresh;
        while ((fresh = Live().Where(b => !b.started).ToArray()).Length > 0)
        {
            foreach (MonoBehaviour behaviour in fresh)
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
        }
        foreach (MonoBehaviour behaviour in Live())
            Call(behaviour, "Update");
        foreach (var due in invokes.Where(i => i.due <= time).ToArray())
        {
            invokes.Remove(due);
            if (GameObject.all.Contains(due.target.gameObject))
                Call(due.target, due.method);
        }
    }

    static MonoBehaviour[] Live() => Object.FindObjectsOfType<MonoBehaviour>().Where(b => b.enabled).ToArray();

    /// <summary>An exception is printed, as Unity's console would, and the frame goes on.</summary>
    static void Call(MonoBehaviour target, string method)
    {
        try
        {
            target.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance)?.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            Console.WriteLine("error: " + e.InnerException.Message);
        }
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
}

public class Texture : Object
{
    public int width, height;
}

public class Texture2D : Texture
{
    Color[] pixels;

    public Texture2D(int width, int height)
    {
        this.width = width;
        this.height = height;
        pixels = new Color[width * height];
    }

    /// <summary>
    /// Unity clamps or repeats out-of-range coordinates by the wrap mode; here they index the flat
    /// array directly.
    /// </summary>
    public Color GetPixel(int x, int y) => pixels[y * width + x];
    public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
    public void SetPixels(Color[] colors) => pixels = (Color[])colors.Clone();
    /// <summary>
    /// Unity's Apply uploads changed pixels to the GPU; here the body is empty and pixels are read
    /// straight from the array, so a missing Apply changes nothing.
    /// </summary>
    public void Apply() { }
}

/// <summary>Reads the PNG files under Resources/ beside the program; null when there is none.</summary>
public static class Resources
{
    public static T Load<T>(string path) where T : Object
    {
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
        if (!File.Exists(file))
            return null;
        ImageResult image = ImageResult.FromMemory(File.ReadAllBytes(file), ColorComponents.RedGreenBlueAlpha);
        var texture = new Texture2D(image.Width, image.Height) { name = path };
        for (int i = 0; i < image.Width * image.Height; i++)
            texture.SetPixel(i % image.Width, image.Height - 1 - i / image.Width,
                new Color(image.Data[4 * i] / 255f, image.Data[4 * i + 1] / 255f, image.Data[4 * i + 2] / 255f, image.Data[4 * i + 3] / 255f));
        return texture as T;
    }

    public static void UnloadUnusedAssets() { }
}

public class Camera : Behaviour
{
    public float orthographicSize = 5;
    public static Camera main => Object.FindObjectOfType<Camera>();
}

public class Collider : Behaviour { }

public class BoxCollider : Collider { }

public class AudioSource : Behaviour
{
    public void Play() => Console.WriteLine("audio: play " + gameObject.name);
    public void Stop() => Console.WriteLine("audio: stop " + gameObject.name);
}

public class ParticleSystem : Component
{
    public void Play() => Console.WriteLine("particles: play " + gameObject.name);
}

public static class Application
{
    public static void OpenURL(string url) => Console.WriteLine("url: " + url);
}

public static class WWW
{
    public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
}

/// <summary>Values the game keeps; here in memory, for the run.</summary>
public static class PlayerPrefs
{
    static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
    public static void SetInt(string key, int value) => ints[key] = value;
    public static int GetInt(string key) => ints.GetValueOrDefault(key);
    public static void DeleteAll() => ints.Clear();
}
