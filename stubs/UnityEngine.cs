// Stand-in for the Unity engine (UnityEngine): the scene objects, components, coroutines and
// frame loop that the game's panels use, plus Engine.Frame, the frame step the host calls.
// Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // Copies the object with its children and components; references inside the copy point into the copy
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity calls Awake on an active clone during Instantiate. Here the copies start
            // unwoken and get Awake and Start on the next Engine.Frame.
            Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            source.CopyTo(null, copies);
            foreach (Component copy in copies.Values.OfType<MonoBehaviour>())
            {
                for (Type type = copy.GetType(); type != null; type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (field.GetValue(copy) is Object value && copies.ContainsKey(value))
                        {
                            field.SetValue(copy, copies[value]);
                        }
                    }
                }
            }
            return (T)copies[original];
        }

        // Takes effect at the end of the frame
        public static void Destroy(Object obj)
        {
            // Only GameObjects can be destroyed here, and a component throws InvalidCastException.
            // Unity's Destroy also removes a single component.
            Engine.destroying.Add((GameObject)obj);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.objects.Add(this);
        }

        public Transform transform { get; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            active = value;
            // Objects that are no longer active lose their coroutines
            Engine.routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake inside AddComponent on an active object. Here Awake and Start wait
            // for the next Engine.Frame, so fields set right after AddComponent are already in
            // place by then.
            return Attach(new T());
        }

        private T Attach<T>(T component) where T : Component
        {
            component.go = this;
            components.Add(component);
            return component;
        }

        internal void CopyTo(Transform parent, Dictionary<Object, Object> copies)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name);
            copy.active = active;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.localRotation = transform.localRotation;
            copies[this] = copy;
            copies[transform] = copy.transform;
            foreach (Component component in components.Skip(1))
            {
                copies[component] = copy.Attach(component.Copy());
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.CopyTo(copy.transform, copies);
            }
        }

        internal void Remove()
        {
            transform.parent = null;
            List<GameObject> gone = new List<GameObject>();
            Collect(gone);
            Engine.objects.RemoveAll(gone.Contains);
            Engine.routines.RemoveAll(r => gone.Contains(r.owner.gameObject));
        }

        private void Collect(List<GameObject> list)
        {
            list.Add(this);
            foreach (Transform child in transform.children)
            {
                child.gameObject.Collect(list);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        internal virtual Component Copy()
        {
            return (Component)MemberwiseClone();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                // Setting parent keeps localPosition, so the world position moves with the new
                // parent. Unity's parent setter keeps the world position instead.
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // World position here is only the sum of local positions up the chain, ignoring parent
            // rotation and scale, unlike Unity.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake;
        internal bool started;

        internal override Component Copy()
        {
            MonoBehaviour copy = (MonoBehaviour)base.Copy();
            copy.awake = copy.started = false;
            return copy;
        }

        // Runs at once to the first yield; an inactive object starts none
        public void StartCoroutine(IEnumerator routine)
        {
            // Unity logs an error when a coroutine is started on an inactive object; here the
            // coroutine is silently not started.
            if (gameObject.activeInHierarchy)
            {
                Routine started = new Routine { owner = this, body = routine };
                Engine.routines.Add(started);
                started.Next();
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Engine.routines.RemoveAll(r => r.body == routine);
        }
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        private object wait;
        private double until;

        // null and numbers wait a frame, WaitForSeconds game time, AsyncOperation until it is done
        internal bool Ready()
        {
            if (wait is WaitForSeconds)
            {
                return Engine.now >= until - 1e-6;
            }
            return !(wait is AsyncOperation load) || load.isDone;
        }

        internal void Next()
        {
            if (!body.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }
            wait = body.Current;
            if (wait is WaitForSeconds seconds)
            {
                until = Engine.now + seconds.seconds;
            }
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static AsyncOperation loading;
        internal static double now;

        // One frame: the scene load moves on, new behaviours wake and start, coroutines resume, destroyed objects go
        public static void Frame(float deltaTime)
        {
            // A frame here runs only Awake, Start and coroutines. No Update, LateUpdate, OnEnable
            // or OnDisable is ever called, unlike in Unity.
            Time.deltaTime = deltaTime;
            now += deltaTime;
            Routine[] waiting = routines.ToArray();
            loading?.Step();
            MonoBehaviour[] live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in live.Where(b => !b.awake))
            {
                behaviour.awake = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in live.Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (Routine routine in waiting.Where(r => routines.Contains(r) && r.Ready()))
            {
                routine.Next();
            }
            foreach (GameObject gone in destroying)
            {
                gone.Remove();
            }
            destroying.Clear();
        }

        // Every component in the scene, for the host to find what it taps and prints
        public static IEnumerable<Component> Components()
        {
            return objects.SelectMany(o => o.components).ToArray();
        }

        // Drops the whole scene; with it the saved settings and the clock
        public static void Reset()
        {
            Clear();
            PlayerPrefs.Clear();
            now = 0;
        }

        internal static void Clear()
        {
            objects.Clear();
            routines.Clear();
            destroying.Clear();
            loading = null;
        }

        private static void Call(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(behaviour, null);
        }
    }
}
