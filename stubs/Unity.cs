// Stand-in for the Unity engine: the members the mods call, a scene of objects, and the host's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static readonly List<Object> live = new(), doomed = new();
        bool gone;
        public string name;

        public Object() => live.Add(this);

        public static implicit operator bool(Object o) => o is { gone: false };

        public static T[] FindObjectsOfType<T>() where T : Object => live.OfType<T>().ToArray();

        public static T FindObjectOfType<T>() where T : Object => live.OfType<T>().FirstOrDefault();

        public static void Destroy(Object o) => doomed.Add(o);

        internal virtual void Remove()
        {
            gone = true;
            live.Remove(this);
        }
    }

    public sealed class GameObject : Object
    {
        // Host side: a mod loader's class replacement
        public static Func<Type, Type> ClassFor = type => type;
        readonly List<Component> components = new();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public Component AddComponent(Type type)
        {
            // Unity would also call the new component's Awake and OnEnable, and Start before its
            // first Update. This stub calls none of them, only Update and OnGUI in Engine.Frame.
            var component = (Component)Activator.CreateInstance(ClassFor(type), true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal override void Remove()
        {
            base.Remove();
            transform.SetParent(null);
            // Unity destroys a GameObject's children along with it. This stub only detaches the
            // transform from its parent and leaves the child objects live.
            components.ForEach(c => c.Remove());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour { }

    public class Transform : Component, IEnumerable
    {
        readonly List<Transform> children = new();
        Transform parent;
        public Vector3 position;

        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            (parent = newParent)?.children.Add(this);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public record struct Vector3(float x, float y, float z);

    public record struct Rect(float x, float y, float width, float height);

    public class GUIStyle
    {
        public int fontSize;

        public GUIStyle() { }

        public GUIStyle(GUIStyle other) => fontSize = other.fontSize;
    }

    public class GUISkin
    {
        public GUIStyle label = new();
    }

    public static class GUI
    {
        public static GUISkin skin = new();

        // The screen: a label is its text, printed
        public static void Label(Rect position, string text, GUIStyle style) => Console.WriteLine(text);
    }

    public static class Screen
    {
        /// <summary>
        /// This width is fixed, where Unity reports the real screen's width.
        /// </summary>
        public static int width = 1920;
    }

    public static class Time
    {
        public static float deltaTime;
        public static int frameCount;
    }

    public static class Mathf
    {
        public static float Max(float a, float b) => Math.Max(a, b);
    }

    // Host side: a fresh scene, and one frame: Update, then OnGUI, on every enabled behaviour, then what Destroy marked goes
    public static class Engine
    {
        public static void NewScene()
        {
            Object.live.Clear();
            Object.doomed.Clear();
        }

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds;
            Time.frameCount++;
            foreach (var method in new[] { "Update", "OnGUI" })
                foreach (var behaviour in Object.FindObjectsOfType<Behaviour>().Where(b => b.enabled))
                    behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
            Object.doomed.ForEach(o => o.Remove());
            Object.doomed.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // horde_mode names this namespace and uses nothing from it
    public static class SceneManager { }
}
