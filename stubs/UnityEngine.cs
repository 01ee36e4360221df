// A stand-in for the Unity engine, not Unity: only the members that the game's scripts call,
// each doing its plain work, and the engine's frame loop (Engine.Frame) with keys set by the start.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public enum KeyCode { W, A, S, D, UpArrow, LeftArrow, DownArrow, RightArrow }

public class HideInInspector : System.Attribute
{
}

public class Object
{
    /// <summary>
    /// Unity removes the object after the frame's updates; here it is only flagged, stays in
    /// GameObject.all, and Engine.Frame skips its scripts.
    /// </summary>
    public static void Destroy(GameObject target) => target.destroyed = true;

    // The stand-in loads no scenes, so every object stays already.
    public static void DontDestroyOnLoad(GameObject target)
    {
    }
}

public class GameObject : Object
{
    public static readonly List<GameObject> all = new();
    public readonly Transform transform = new Transform();
    public readonly List<Component> components = new();
    public bool destroyed;

    public GameObject() => all.Add(this);

    /// <summary>
    /// Unity runs Awake inside AddComponent; here Awake and Start wait for the next Engine.Frame.
    /// </summary>
    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;

    public T GetComponent<T>() => gameObject.components.OfType<T>().FirstOrDefault();
}

public class MonoBehaviour : Component
{
    internal readonly HashSet<string> called = new();

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Transform
{
    /// <summary>
    /// Unlike Unity, local values are not tied to world ones; each field changes only when set.
    /// </summary>
    public Vector3 position, eulerAngles, localEulerAngles, localPosition;
}

public class Animator : Component
{
    public string trigger;

    public void SetTrigger(string name) => trigger = name;
}

public class BoxCollider2D : Component
{
}

public class Rigidbody2D : Component
{
    public Vector2 position => transform.position;

    public void MovePosition(Vector2 position) => transform.position = new Vector3(position.x, position.y, transform.position.z);
}

public class Camera : Component
{
    public static Camera main => GameObject.all.SelectMany(o => o.components).OfType<Camera>().FirstOrDefault();
}

public class AudioClip : Object
{
    public string name;
}

public class AudioSource : Component
{
    public AudioClip clip;
    public float volume = 1, pitch = 1;
    public bool isPlaying;

    /// <summary>
    /// Unity clears isPlaying when the clip ends; here it stays true.
    /// </summary>
    public void Play() => isPlaying = true;
}

public struct Vector2(float x, float y)
{
    public float x = x, y = y;

    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3(float x, float y, float z)
{
    public float x = x, y = y, z = z;
    public float sqrMagnitude => x * x + y * y + z * z;

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + new Vector3(-b.x, -b.y, -b.z);
    public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
    public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

    public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
    {
        Vector3 rest = target - current;
        float part = maxDistanceDelta / (float)System.Math.Sqrt(rest.sqrMagnitude);
        return part >= 1 ? target : current + new Vector3(rest.x * part, rest.y * part, rest.z * part);
    }
}

public static class Mathf
{
    public static float Floor(float f) => (float)System.Math.Floor(f);
    public static float Max(float a, float b) => System.Math.Max(a, b);
}

public static class Time
{
    /// <summary>
    /// Unity's deltaTime is read-only and measured per frame; here it is a fixed, settable step.
    /// </summary>
    public static float deltaTime = 0.02f, time;
}

public class WaitForSeconds(float seconds)
{
    public float seconds = seconds;
}

public static class Random
{
    static readonly System.Random random = new System.Random();

    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
}

public static class Input
{
    static List<(KeyCode, bool)> keys = new(), next = new();

    public static bool GetKeyDown(KeyCode key) => keys.Contains((key, true));
    public static bool GetKeyUp(KeyCode key) => keys.Contains((key, false));

    // The key goes down (or up) in the next frame.
    public static void SetKey(KeyCode key, bool down) => next.Add((key, down));

    internal static void NextFrame() => (keys, next) = (next, new List<(KeyCode, bool)>());
}

public static class Engine
{
    static readonly List<(IEnumerator, float)> routines = new();

    // One frame: each script's Awake and Start once, each Update, then the coroutines that are due.
    public static void Frame()
    {
        Time.time += Time.deltaTime;
        Input.NextFrame();
        List<MonoBehaviour> scripts = GameObject.all.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
        foreach (string name in new[] { "Awake", "Start", "Update" })
        {
            foreach (MonoBehaviour script in scripts.Where(s => !s.gameObject.destroyed && (s.called.Add(name) || name == "Update")))
            {
                script.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            }
        }
        foreach ((IEnumerator routine, float resume) in routines.ToList().Where(r => r.Item2 < Time.time))
        {
            routines.Remove((routine, resume));
            Resume(routine);
        }
    }

    // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds that much time.
    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }
}
