// Stand-in for the Unity engine, not Unity: only the members that src/ and the host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class MonoBehaviour
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    bool started;
    List<Coroutine> timers = new();

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        var coroutine = new Coroutine { routine = routine };
        timers.Add(coroutine);
        Step(coroutine);
        return coroutine;
    }

    public void StopCoroutine(Coroutine routine) => timers.Remove(routine);

    public void Invoke(string methodName, float time) =>
        timers.Add(new Coroutine { routine = Call(methodName), due = Time.time + time });

    IEnumerator Call(string methodName)
    {
        GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(this, null);
        yield break;
    }

    void Step(Coroutine coroutine)
    {
        if (coroutine.routine.MoveNext())
        {
            // Each yield must be a WaitForSeconds; Unity also accepts null, which waits one frame,
            // and other yield instructions.
            coroutine.due = Time.time + ((WaitForSeconds)coroutine.routine.Current).seconds;
        }
        else
        {
            timers.Remove(coroutine);
        }
    }

    internal void Tick(string message)
    {
        if (message == null)
        {
            // The tolerance absorbs the rounding of 0.1 s frames.
            foreach (var coroutine in timers.Where(c => c.due <= Time.time + 1e-4).ToArray())
            {
                Step(coroutine);
            }
        }
        else if (message == "Update" || !started)
        {
            started = true;
            Call(message).MoveNext();
        }
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        var copy = new GameObject();
        copy.transform.position = position;
        foreach (var behaviour in original.behaviours)
        {
            var clone = (MonoBehaviour)behaviour.MemberwiseClone();
            clone.gameObject = copy;
            clone.timers = new();
            copy.behaviours.Add(clone);
        }
        return copy;
    }

    /// <summary>
    /// Removes the object at once; Unity destroys it after the current frame's Update loop.
    /// </summary>
    public static void Destroy(GameObject obj) => SceneManager.objects.Remove(obj);

    /// <summary>
    /// Includes components of inactive objects; Unity leaves those out.
    /// </summary>
    public static T[] FindObjectsOfType<T>() => SceneManager.objects.SelectMany(o => o.behaviours).OfType<T>().ToArray();
}

public class GameObject
{
    public bool activeSelf = true;
    public readonly Transform transform = new();
    internal readonly List<MonoBehaviour> behaviours = new();

    public GameObject(bool asset = false)
    {
        if (!asset)
        {
            SceneManager.objects.Add(this);
        }
    }

    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : MonoBehaviour, new()
    {
        var behaviour = new T { gameObject = this };
        behaviours.Add(behaviour);
        return behaviour;
    }
}

public class Transform
{
    public Vector3 position;

    /// <summary>
    /// Moves only y; Unity moves along all three axes, in local space by default.
    /// </summary>
    public void Translate(Vector3 translation) => position.y += translation.y;
}

public struct Vector3
{
    public float y;
    public static Vector3 up => new() { y = 1 };
    public static Vector3 operator *(Vector3 v, float f) => new() { y = v.y * f };
}

public struct Quaternion
{
    public static Quaternion identity;
}

public class Coroutine
{
    internal IEnumerator routine;
    internal double due;
}

public class WaitForSeconds(float seconds)
{
    internal readonly float seconds = seconds;
}

public static class Time
{
    public static float timeScale = 1f;
    public static float deltaTime;
    internal static double time;
}

public static class PlayerLoop
{
    public static void Frame(float seconds, KeyCode? key)
    {
        Input.down = key;
        Time.deltaTime = seconds * Time.timeScale;
        Time.time += Time.deltaTime;
        foreach (var message in new[] { "Start", "Update", null })
        {
            foreach (var behaviour in SceneManager.objects.Where(o => o.activeSelf).SelectMany(o => o.behaviours).ToArray())
            {
                behaviour.Tick(message);
            }
        }
    }
}

public static class Random
{
    static readonly System.Random random = new();
    public static int Range(int min, int max) => random.Next(min, max);
    public static float Range(float min, float max) => min + (max - min) * random.Next(16777217) / 16777216f;
}

public enum KeyCode
{
    Space
}

public static class Input
{
    internal static KeyCode? down;
    public static bool GetKeyDown(KeyCode key) => down == key;
}

public class AudioSource
{
    public string name;

    /// <summary>
    /// Prints a line; Unity plays the clip and writes nothing.
    /// </summary>
    public void Play() => Console.WriteLine("(sound: " + name + ")");
}

public static class PlayerPrefs
{
    static readonly Dictionary<string, int> unsaved = new();

    public static int GetInt(string key, int defaultValue) => unsaved.TryGetValue(key, out int value) ? value
        : File.Exists(key + ".pref") ? int.Parse(File.ReadAllText(key + ".pref")) : defaultValue;

    public static void SetInt(string key, int value) => unsaved[key] = value;

    public static void Save()
    {
        foreach (var pair in unsaved)
        {
            File.WriteAllText(pair.Key + ".pref", pair.Value.ToString());
        }
        unsaved.Clear();
    }
}

public static class Application
{
    public static bool quitting;
    /// <summary>
    /// Only sets a flag; Unity closes the built player.
    /// </summary>
    public static void Quit() => quitting = true;
}
