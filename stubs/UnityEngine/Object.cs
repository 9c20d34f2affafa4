// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and
// MonoBehaviour with the script lifecycle and coroutines. Not Unity's code; written from the calls
// that the game's scripts make. The frame loop that drives it is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        [NonSerialized] readonly int m_id = ++s_nextId;
        [NonSerialized] internal bool m_destroyed;
        [NonSerialized] string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID() { return m_id; }

        static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.m_destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (!Alive(a) || !Alive(b)) return Alive(a) == Alive(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return Alive(o); }

        /// <summary>
        /// Plain reference equality; Unity's Equals compares as its == does, so there a destroyed
        /// object also Equals null, while here it does not.
        /// </summary>
        public override bool Equals(object o) { return base.Equals(o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { Host.Destroy(obj); }

        public static T Instantiate<T>(T original) where T : Object { return Host.Clone(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Host.Clone(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var found = Host.FindAll<T>();
            return found.Count > 0 ? found[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object { return Host.FindAll<T>().ToArray(); }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        public int layer;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)AddRaw(typeof(Transform));
            Host.Register(this);
        }

        public Transform transform { get; private set; }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            Host.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_type) == null) AddComponent(required.m_type);
            var component = AddRaw(type);
            Host.InitSerialized(component);
            if (activeInHierarchy) Host.Wake(component);
            return component;
        }

        internal Component AddRaw(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = this;
            m_components.Add(component);
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            var all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Depth first, on active GameObjects only, as Unity does without includeInactive.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var result = new List<T>();
            Collect(this, result);
            return result.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> result)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.m_components)
                if (c is T t && !c.m_destroyed) result.Add(t);
            foreach (var child in go.transform.m_children.ToArray())
                Collect(child.gameObject, result);
        }

        /// <summary>
        /// Walks up through inactive parents too; Unity's GetComponentInParent without
        /// includeInactive only returns components on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject m_gameObject;
        [NonSerialized] internal bool m_awoken;
        [NonSerialized] internal bool m_enableCalled;
        [NonSerialized] internal bool m_started;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.transform; } }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }

        internal virtual bool isEnabled { get { return true; } }

        /// <summary>Delivers a lifecycle message (Awake, OnEnable, Update...) to this component.</summary>
        internal virtual void Call(string message) { }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (!gameObject.activeInHierarchy || !m_awoken) return;
                if (value) Host.Wake(this);
                else if (m_enableCalled)
                {
                    m_enableCalled = false;
                    Call("OnDisable");
                }
            }
        }

        internal override bool isEnabled { get { return m_enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal List<Coroutine> m_routines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield at once; none starts on an inactive object.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { m_owner = this, m_routine = routine };
            m_routines.Add(coroutine);
            Host.Step(coroutine);
            return coroutine;
        }

        /// <summary>
        /// Matches only the enumerator instance that was passed to StartCoroutine; Unity also
        /// offers overloads that stop by Coroutine handle or by method name, which this stub does
        /// not have.
        /// </summary>
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in m_routines.ToArray())
                if (c.m_routine == routine) c.Stop();
        }

        public void StopAllCoroutines()
        {
            foreach (var c in m_routines.ToArray()) c.Stop();
        }

        internal override void Call(string message)
        {
            var method = Host.FindMessage(GetType(), message);
            if (method != null) Host.Guard(() => method.Invoke(this, null));
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_routine;
        internal bool m_done;
        internal object m_waitFor;
        internal int m_frame;
        internal int m_endOfFrame;
        internal double m_resumeAt;

        internal void Stop()
        {
            m_done = true;
            m_owner.m_routines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// Takes one type; Unity's RequireComponent also has constructors for two and three types, so a
    /// class here needs one attribute per required type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal Type m_type;
        public RequireComponent(Type type) { m_type = type; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public readonly float min;
        public readonly float max;
        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }
}
