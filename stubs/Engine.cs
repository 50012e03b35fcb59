// Stand-in for the Unity engine, written from this project's callers: objects, components, their
// messages, coroutines and the frame loop, in plain code. It has no renderer, physics or sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>
        /// Takes only a GameObject, unlike Unity's Destroy, which also takes components and other
        /// objects. The object goes on the dying list and is removed at the end of the first Step
        /// whose time reaches now plus the delay.
        /// </summary>
        public static void Destroy(GameObject obj, float delay = 0) => Engine.dying.Add((obj, Time.time + delay));

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            GameObject clone = Copy(original as GameObject ?? (original as Component).gameObject, map);
            foreach (Component c in map.Values.OfType<Component>())
                for (Type t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object to))
                            f.SetValue(c, to);
            clone.transform.parent = parent;
            Engine.Activate(clone);
            return (T)map[original];
        }

        /// <summary>Copies the object and its children with their components' field values.</summary>
        static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { activeSelf = source.activeSelf };
            clone.transform.position = source.transform.position;
            clone.transform.localScale = source.transform.localScale;
            clone.transform.eulerAngles = source.transform.eulerAngles;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components.Skip(1))
            {
                var copy = (Component)c.MemberwiseClone();
                if (copy is MonoBehaviour m) m.awake = m.enabled = m.started = false;
                clone.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children)
                Copy(child.gameObject, map).transform.parent = clone.transform;
            return clone;
        }
    }

    public class ScriptableObject : Object { }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        /// <summary>
        /// enabled is internal here, so a script cannot switch itself off as Unity's public enabled
        /// property allows; it changes only through activation and destruction.
        /// </summary>
        internal bool awake, enabled, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
    }

    public sealed class GameObject : Object
    {
        public readonly Transform transform = new Transform();
        internal readonly List<Component> components = new List<Component>();
        public bool activeSelf { get; internal set; } = true;
        internal bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Attach(transform);
            Engine.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            c.transform = transform;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            Attach(c);
            if (activeInHierarchy) Engine.Enable(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (!value) Engine.Disable(this);
            activeSelf = value;
            Engine.Activate(this);
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// Position is kept per object and never combined with the parent's, so moving a parent
        /// leaves its children in place, unlike Unity, where children follow.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>Moves along the object's own axes, turned by eulerAngles about y only.</summary>
        public void Translate(Vector3 v)
        {
            // Unity turns the step by the full rotation; x and z angles are ignored here.
            double a = eulerAngles.y * Math.PI / 180;
            position = new Vector3(position.x + (float)(v.x * Math.Cos(a) + v.z * Math.Sin(a)), position.y + v.y,
                position.z + (float)(v.z * Math.Cos(a) - v.x * Math.Sin(a)));
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>The host's side of the engine: frames, finding live components and a fresh scene.</summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float at;
            public int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject obj, float at)> dying = new List<(GameObject, float)>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frameCount;

        /// <summary>Runs one frame: Start and Update, then coroutines that are due, then destroys what is due.</summary>
        public static void Step(float deltaTime)
        {
            frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            foreach (MonoBehaviour m in Running<MonoBehaviour>())
            {
                if (!m.enabled) continue;
                if (!m.started) { m.started = true; Send(m, "Start"); }
                if (m.enabled) Send(m, "Update");
            }
            foreach (Routine r in routines.ToArray())
                if (!r.owner.enabled) routines.Remove(r);
                else if (frameCount > r.frame && Due(r.at)) Resume(r);
            foreach (var d in dying.ToArray())
                if (Due(d.at)) Kill(d.obj);
        }

        /// <summary>Whether game time has reached the given time, within the rounding of summed frames.</summary>
        static bool Due(float at) => Time.time + 1e-4f >= at;

        /// <summary>The components of type T on objects active in the hierarchy.</summary>
        public static List<T> Running<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        public static void Clear()
        {
            objects.Clear();
            dying.Clear();
            routines.Clear();
            Time.time = 0;
        }

        internal static void Resume(Routine r)
        {
            routines.Remove(r);
            if (!r.body.MoveNext()) return;
            r.frame = frameCount;
            r.at = Time.time + ((r.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(r);
        }

        internal static void Send(MonoBehaviour m, string message)
        {
            for (Type t = m.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (method != null)
                {
                    method.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null);
                    return;
                }
            }
        }

        internal static void Enable(Component c)
        {
            if (!(c is MonoBehaviour m) || m.enabled) return;
            if (!m.awake) { m.awake = true; Send(m, "Awake"); }
            m.enabled = true;
            Send(m, "OnEnable");
        }

        internal static void Activate(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (Component c in o.components.ToArray()) Enable(c);
            foreach (Transform child in o.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Disable(GameObject o)
        {
            if (!o.activeInHierarchy) return;
            foreach (MonoBehaviour m in o.components.OfType<MonoBehaviour>().ToArray())
                if (m.enabled) { m.enabled = false; Send(m, "OnDisable"); }
            foreach (Transform child in o.transform.children.ToArray()) Disable(child.gameObject);
        }

        static void Kill(GameObject o)
        {
            dying.RemoveAll(d => d.obj == o);
            if (o.destroyed) return;
            Disable(o);
            foreach (Transform child in o.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in o.components)
            {
                if (c is MonoBehaviour m && m.awake) Send(m, "OnDestroy");
                c.destroyed = true;
            }
            o.destroyed = true;
            o.transform.parent = null;
            objects.Remove(o);
        }
    }
}
