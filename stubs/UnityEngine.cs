// Stand-in for the Unity engine, which is not rebuilt here: only the members that the game's
// scripts and its example call, so that the scripts run in a console host. Host is the engine's
// own side: the loaded scene, its frames and its Invokes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        // A destroyed object leaves the scene: Find no longer sees it and frames no longer run it.
        public static void Destroy(Object obj)
        {
            Host.Scene.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public bool activeSelf = true;
        public Transform transform;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Host.Scene.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Host.Scene.Find(o => o.activeSelf && o.name == name);

        public void SendMessage(string methodName)
        {
            if (!Call(methodName))
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        // Calls the named method, public or private, on each component that has one.
        internal bool Call(string methodName)
        {
            bool received = false;
            foreach (var component in components.ToArray())
            {
                received |= Host.Call(component, methodName);
            }
            return received;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
    }

    public class MonoBehaviour : Component
    {
        public void Invoke(string methodName, float time) => Host.Invokes.Add((this, methodName, Host.time + time));
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    }

    public struct Quaternion
    {
    }

    // Kept in memory for the whole run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static void LoadLevel(string name) => Host.Load(name);

        // There is no browser here: the address is printed.
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    public static class Time
    {
        // Every frame is one fiftieth of a second long.
        public static float deltaTime = 0.02f;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Host
    {
        public static readonly List<GameObject> Scene = new List<GameObject>();
        public static string SceneName;
        // Builds the named scene's objects, as the editor saved them.
        public static Action<string> Build;
        internal static float time;
        internal static readonly List<(MonoBehaviour target, string method, float due)> Invokes =
            new List<(MonoBehaviour, string, float)>();

        // The current scene's objects go, the named one is built, and its active objects start.
        public static void Load(string name)
        {
            Scene.Clear();
            Invokes.Clear();
            SceneName = name;
            Build(name);
            foreach (var o in Scene.ToArray())
            {
                if (o.activeSelf) o.Call("Start");
            }
        }

        // One frame: Update on every active object of the scene, then each Invoke that is due.
        public static void Frame()
        {
            time += Time.deltaTime;
            foreach (var o in Scene.ToArray())
            {
                if (o.activeSelf && Scene.Contains(o)) o.Call("Update");
            }
            foreach (var invoke in Invokes.Where(i => i.due <= time).ToArray())
            {
                if (Invokes.Remove(invoke)) Call(invoke.target, invoke.method);
            }
        }

        internal static bool Call(object target, string methodName)
        {
            var method = target.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            return method != null;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}
