// Stand-in for the Unity engine, which can't be had here: only the members that the scripts in src/
// call, and the engine's own part that they rely on. Objects have a name, components, children and an
// active flag; Engine calls each behaviour's Start once and then FixedUpdate at each fixed step.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public class GameObject
    {
        public string name;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name, GameObject parent = null)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            if (parent != null)
            {
                transform.parent = parent.transform;
                parent.transform.children.Add(transform);
            }
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class
        {
            foreach (Component component in components)
            {
                if (component is T found)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// This object first, then its children depth first.
        /// </summary>
        public T GetComponentInChildren<T>() where T : class
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.children.Count; i++)
                found = transform.children[i].gameObject.GetComponentInChildren<T>();
            return found;
        }

        public void SetActive(bool value)
        {
            active = value;
        }

        /// <summary>
        /// An inactive parent hides its children.
        /// </summary>
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }

        /// <summary>
        /// Finds an active object by name.
        /// </summary>
        public static GameObject Find(string name)
        {
            return Engine.objects.Find(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : class
        {
            return gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : class
        {
            return gameObject.GetComponentInChildren<T>();
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public readonly List<Transform> children = new List<Transform>();

        public Transform FindChild(string name)
        {
            return children.Find(c => c.gameObject.name == name);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        /// <summary>
        /// True during the one step after the key was pressed.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Ends Engine.Run's loop; the process goes on.
        /// </summary>
        public static void Quit()
        {
            Engine.QuitRequested = true;
        }
    }

    public static class Resources
    {
        public static void UnloadUnusedAssets()
        {
        }
    }

    /// <summary>
    /// The engine's loop, driven by the host that builds the objects (example/).
    /// </summary>
    public static class Engine
    {
        public const int FixedStepMilliseconds = 20;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static bool QuitRequested { get; internal set; }

        /// <summary>
        /// Drops every object, as loading a new scene does.
        /// </summary>
        public static void Clear()
        {
            objects.Clear();
            keysDown.Clear();
            QuitRequested = false;
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>
        /// One frame with one fixed step: Start on each behaviour of an active object that has not
        /// started yet, then FixedUpdate and then Update on each behaviour of an active object.
        /// </summary>
        public static void Step()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject o in objects)
            {
                foreach (Component component in o.components)
                {
                    if (component is MonoBehaviour behaviour)
                        behaviours.Add(behaviour);
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "FixedUpdate");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            }
            keysDown.Clear();
        }

        /// <summary>
        /// Steps every 0.02 s, calling betweenSteps after each step, until it returns false or
        /// Application.Quit is called.
        /// </summary>
        public static void Run(Func<bool> betweenSteps)
        {
            while (!QuitRequested)
            {
                Step();
                if (QuitRequested || !betweenSteps())
                    break;
                Thread.Sleep(FixedStepMilliseconds);
            }
        }

        private static void Call(MonoBehaviour behaviour, string method)
        {
            MethodInfo m = behaviour.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                m.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}
