// Stand-in for the Unity player (the engine's host side): the scene's objects, the frame loop,
// Instantiate and Destroy, input for the next frame, Resources, the draws of the last frame and the
// log. The example and the tests drive the game through it. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityHost
{
    public static class Host
    {
        static List<GameObject> s_objects = new List<GameObject>();
        static List<Object> s_pendingDestroy = new List<Object>();
        static Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        static int s_frame;
        static int s_endOfFrame;
        internal static double m_time;
        internal static Vector3 m_pointer;
        internal static bool m_pointerHeld;
        internal static bool m_pointerReleased;
        internal static HashSet<string> m_buttons = new HashSet<string>();
        internal static HashSet<KeyCode> m_keys = new HashSet<KeyCode>();
        internal static Dictionary<string, Object> m_resources = new Dictionary<string, Object>();
        internal static List<Texture> m_draws = new List<Texture>();
        internal static bool m_quitRequested;
        static bool s_loading;

        public static SystemLanguage systemLanguage = SystemLanguage.English;

        /// <summary>Every log line of the run, Debug.Log and the service stand-ins alike.</summary>
        public static List<string> log = new List<string>();

        public static event Action<string> onLog;

        public static bool hasQuit { get; private set; }

        /// <summary>What Graphics.DrawTexture drew in the last frame.</summary>
        public static IList<Texture> draws { get { return m_draws; } }

        /// <summary>Drops every object and all state, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (var go in s_objects.ToArray()) MarkDestroyed(go);
            s_objects.Clear();
            s_pendingDestroy.Clear();
            s_frame = s_endOfFrame = 0;
            m_time = 0;
            Time.deltaTime = 0;
            m_pointer = Vector3.zero;
            m_pointerHeld = m_pointerReleased = m_quitRequested = hasQuit = s_loading = false;
            m_buttons.Clear();
            m_keys.Clear();
            m_resources.Clear();
            m_draws.Clear();
            PlayerPrefs.s_ints.Clear();
            systemLanguage = SystemLanguage.English;
            log.Clear();
            onLog = null;
            Services.Reset();
        }

        public static void Log(string line)
        {
            log.Add(line);
            if (onLog != null) onLog(line);
        }

        /// <summary>Objects made until EndLoad run nothing, as a scene being loaded.</summary>
        public static void BeginLoad() { s_loading = true; }

        /// <summary>Activates the loaded scene: Awake and OnEnable, root by root.</summary>
        public static void EndLoad()
        {
            s_loading = false;
            foreach (var go in s_objects.ToArray())
                if (go.transform.parent == null && go.activeInHierarchy) Activate(go);
        }

        public static void RegisterResource(string path, Object asset) { m_resources[path] = asset; }

        /// <summary>Input for the next frame: the pointer's screen position and whether button 0 is held.</summary>
        public static void SetPointer(Vector3 screenPosition, bool held)
        {
            m_pointer = screenPosition;
            m_pointerReleased = m_pointerHeld && !held;
            m_pointerHeld = held;
        }

        public static void PressKey(KeyCode key) { m_keys.Add(key); }

        public static void PressButton(string buttonName) { m_buttons.Add(buttonName); }

        /// <summary>
        /// One frame: Start, Update, coroutines, LateUpdate, pending Destroys, OnGUI, end-of-frame
        /// coroutines, then OnApplicationQuit if Quit was called.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            m_time += deltaTime;
            s_frame++;
            m_draws.Clear();

            foreach (var c in Behaviours())
            {
                if (!c.m_started && Running(c))
                {
                    c.m_started = true;
                    c.Call("Start");
                }
            }
            // Only Start, Update, LateUpdate, OnGUI and OnApplicationQuit are sent. Unlike Unity,
            // no FixedUpdate runs in any frame.
            Send("Update");
            // Any yielded value other than WaitForSeconds and WaitForEndOfFrame resumes on the
            // next frame here. Unity instead waits for a yielded Coroutine to finish, and resumes
            // a WaitForFixedUpdate after FixedUpdate.
            foreach (var routine in Routines())
                if (!(routine.m_waitFor is WaitForEndOfFrame) && routine.m_frame < s_frame
                    && (!(routine.m_waitFor is WaitForSeconds) || m_time >= routine.m_resumeAt - 1e-6)) Step(routine);
            Send("LateUpdate");
            foreach (var obj in s_pendingDestroy.ToArray()) DestroyNow(obj);
            s_pendingDestroy.Clear();
            // OnGUI runs once per frame with a repaint event only. Unity calls it several times a
            // frame, for layout, repaint and each input event.
            Event.current = new Event { type = EventType.repaint };
            Send("OnGUI");
            s_endOfFrame++;
            foreach (var routine in Routines())
                if (routine.m_waitFor is WaitForEndOfFrame && routine.m_endOfFrame < s_endOfFrame) Step(routine);

            m_pointerReleased = false;
            m_buttons.Clear();
            m_keys.Clear();
            // Only OnApplicationQuit is sent on quitting. Unity then also disables and destroys
            // the scene's objects, calling OnDisable and OnDestroy on them.
            if (m_quitRequested && !hasQuit)
            {
                foreach (var c in Behaviours()) c.Call("OnApplicationQuit");
                hasQuit = true;
            }
        }

        /// <summary>Runs an input handler as the engine would, logging its exception instead of stopping.</summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                // Only the first line of the stack trace is logged, whereas Unity's console keeps
                // the whole trace.
                var trace = (e.StackTrace ?? "").Split('\n')[0].Trim();
                Log("Exception: " + e.GetType().Name + ": " + e.Message + " " + trace);
            }
        }

        static void Send(string message)
        {
            foreach (var c in Behaviours())
                if (c.m_started && Running(c)) c.Call(message);
        }

        static bool Running(Component c)
        {
            return !c.m_destroyed && c.m_awoken && c.isEnabled && c.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> Behaviours()
        {
            var result = new List<MonoBehaviour>();
            foreach (var go in s_objects.ToArray())
                foreach (var c in go.m_components)
                    if (c is MonoBehaviour mb) result.Add(mb);
            return result;
        }

        static List<Coroutine> Routines()
        {
            var result = new List<Coroutine>();
            foreach (var mb in Behaviours()) result.AddRange(mb.m_routines);
            return result;
        }

        internal static void Step(Coroutine routine)
        {
            if (routine.m_done) return;
            bool more = false;
            Guard(() => more = routine.m_routine.MoveNext());
            if (routine.m_done) return;
            if (!more)
            {
                routine.Stop();
                return;
            }
            routine.m_waitFor = routine.m_routine.Current;
            routine.m_frame = s_frame;
            routine.m_endOfFrame = s_endOfFrame;
            if (routine.m_waitFor is WaitForSeconds wait) routine.m_resumeAt = m_time + wait.m_seconds;
        }

        internal static MethodInfo FindMessage(Type type, string message)
        {
            MethodInfo method;
            if (s_messages.TryGetValue((type, message), out method)) return method;
            for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return s_messages[(type, message)] = method;
        }

        internal static void Register(GameObject go) { s_objects.Add(go); }

        /// <summary>Components of type T on active GameObjects, in creation order.</summary>
        internal static List<T> FindAll<T>() where T : Object
        {
            var result = new List<T>();
            foreach (var go in s_objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) result.Add(t);
                foreach (var c in go.m_components)
                    if (c is T tc && !c.m_destroyed) result.Add(tc);
            }
            return result;
        }

        /// <summary>Awake once, then OnEnable when enabled, for a component of an active GameObject.</summary>
        internal static void Wake(Component c)
        {
            if (s_loading || c.m_destroyed || !c.gameObject.activeInHierarchy) return;
            if (!c.m_awoken)
            {
                c.m_awoken = true;
                c.Call("Awake");
            }
            if (c.isEnabled && !c.m_enableCalled && c.gameObject.activeInHierarchy)
            {
                c.m_enableCalled = true;
                c.Call("OnEnable");
            }
        }

        internal static void ActiveChanged(GameObject go, bool wasActive)
        {
            bool isActive = go.activeInHierarchy;
            if (!wasActive && isActive) Activate(go);
            else if (wasActive && !isActive) Deactivate(go);
        }

        static void Activate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Wake(c);
            }
            foreach (var child in go.transform.m_children.ToArray())
                if (child.gameObject.activeInHierarchy) Activate(child.gameObject);
        }

        /// <summary>OnDisable for what was enabled, and the coroutines stop.</summary>
        static void Deactivate(GameObject go)
        {
            foreach (var c in go.m_components.ToArray())
            {
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                if (c.m_enableCalled)
                {
                    c.m_enableCalled = false;
                    c.Call("OnDisable");
                }
            }
            foreach (var child in go.transform.m_children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            var go = obj as GameObject;
            var component = obj as Component;
            if (go != null && go.activeInHierarchy) Deactivate(go);
            if (component != null && component.m_enableCalled)
            {
                component.m_enableCalled = false;
                component.Call("OnDisable");
            }
            if (go != null)
            {
                var parent = go.transform.parent;
                if (parent != null) parent.m_children.Remove(go.transform);
                MarkDestroyed(go);
            }
            else if (component != null)
            {
                MarkDestroyed(component);
                component.gameObject.m_components.Remove(component);
            }
            else obj.m_destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.m_children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.m_components) MarkDestroyed(c);
            go.m_destroyed = true;
            s_objects.Remove(go);
        }

        /// <summary>Coroutines stop and OnDestroy runs once, for a component that was awoken.</summary>
        static void MarkDestroyed(Component c)
        {
            if (c.m_destroyed) return;
            (c as MonoBehaviour)?.StopAllCoroutines();
            if (c.m_awoken) c.Call("OnDestroy");
            c.m_destroyed = true;
        }

        /// <summary>
        /// Instantiate: a material is copied; a GameObject is cloned with its children and components,
        /// serialized fields copied and references into the hierarchy pointed at the clone. The clone
        /// sits at the scene root with the source's activeSelf.
        /// </summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (original is Material material) return (T)(Object)new Material(material);
            var sourceGo = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(sourceGo, map);
            foreach (var pair in map)
                if (pair.Key is Component source) CopyFields(source, (Component)pair.Value, map);
            clone.name = sourceGo.name + "(Clone)";
            clone.transform.localPosition = position ?? sourceGo.transform.position;
            clone.transform.localRotation = rotation ?? sourceGo.transform.rotation;
            if (clone.activeInHierarchy) Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.m_activeSelf = source.m_activeSelf;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.m_components)
                if (!(c is Transform)) map[c] = go.AddRaw(c.GetType());
            foreach (var child in source.transform.m_children)
            {
                var childClone = CloneTree(child.gameObject, map).transform;
                childClone.m_parent = go.transform;
                go.transform.m_children.Add(childClone);
            }
            return go;
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != typeof(Component); t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly) continue;
                    bool engineState = t.Assembly == typeof(Host).Assembly;
                    if (engineState || ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType))) yield return f;
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && Serializable(t.GetGenericArguments()[0]);
            // Unity also serializes fields whose type is a class or struct marked Serializable.
            // Here a game field of such a type does not count as serialized, so this stub's
            // Instantiate does not copy it.
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && t.Namespace == "UnityEngine");
        }

        /// <summary>As Unity's serializer does, a serialized List or array field that is null gets an empty one.</summary>
        internal static void InitSerialized(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsGenericType) && f.DeclaringType.Assembly != typeof(Host).Assembly)
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        static void CopyFields(Component source, Component clone, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(source.GetType()))
            {
                var value = f.GetValue(source);
                if (value is Object o) value = map.TryGetValue(o, out var mapped) ? mapped : o;
                else if (value is IList list && f.DeclaringType.Assembly != typeof(Host).Assembly)
                {
                    var copy = value is Array array ? (IList)Array.CreateInstance(array.GetType().GetElementType(), array.Length) : (IList)Activator.CreateInstance(value.GetType());
                    for (int i = 0; i < list.Count; i++)
                    {
                        var item = list[i] is Object io && map.ContainsKey(io) ? map[io] : list[i];
                        if (copy is Array) copy[i] = item; else copy.Add(item);
                    }
                    value = copy;
                }
                f.SetValue(clone, value);
            }
            InitSerialized(clone);
        }
    }
}
