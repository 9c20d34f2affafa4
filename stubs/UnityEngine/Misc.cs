// Stand-in for the Unity engine (UnityEngine): input, time, PlayerPrefs, Debug, Application,
// Resources, audio, particles, Animator and the canvas components. Not Unity's code; written from
// the calls that the game's scripts make.
using System;
using System.Collections.Generic;
using UnityHost;

namespace UnityEngine
{
    public enum KeyCode { O = 111, T = 116 }

    public enum TextAnchor { LowerCenter = 7 }

    public enum RuntimePlatform { Android = 11 }

    public enum SystemLanguage { Chinese = 6, English = 10 }

    /// <summary>What the host set for this frame.</summary>
    public static class Input
    {
        public static Vector3 mousePosition { get { return Host.m_pointer; } }
        /// <summary>
        /// Only button 0 is ever reported, for both calls; Unity also reports the right and middle
        /// buttons (1 and 2).
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && Host.m_pointerHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Host.m_pointerReleased; }
        public static bool GetButtonDown(string buttonName) { return Host.m_buttons.Contains(buttonName); }
        public static bool GetKeyDown(KeyCode key) { return Host.m_keys.Contains(key); }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Host.m_time; } }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> s_ints = new Dictionary<string, int>();

        public static int GetInt(string key)
        {
            int value;
            return s_ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value) { s_ints[key] = value; }

        public static void DeleteAll() { s_ints.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Host.Log(Convert.ToString(message)); }
        public static void LogError(object message) { Host.Log("Error: " + message); }
        /// <summary>
        /// Draws nothing; Unity draws the ray in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
    }

    public static class Application
    {
        /// <summary>
        /// Always Android, whatever the machine; Unity reports the platform the player actually
        /// runs on.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static SystemLanguage systemLanguage { get { return Host.systemLanguage; } }

        /// <summary>Ends the run after this frame.</summary>
        public static void Quit() { Host.m_quitRequested = true; }
    }

    public static class Resources
    {
        /// <summary>Finds what the host registered under that path.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object found;
            if (!Host.m_resources.TryGetValue(path, out found)) return null;
            if (found is GameObject go && typeof(Component).IsAssignableFrom(systemTypeInstance))
                return go.GetComponent(systemTypeInstance);
            return systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool playOnAwake = true;
        [NonSerialized] double m_startTime = double.NegativeInfinity;
        [NonSerialized] AudioClip m_playing;

        public void Play()
        {
            m_playing = clip;
            m_startTime = Host.m_time;
            if (clip != null) Host.Log("sound: " + clip.name);
        }

        /// <summary>Until the clip's length has passed since Play.</summary>
        public bool isPlaying
        {
            get { return m_playing != null && gameObject.activeInHierarchy && Host.m_time - m_startTime < m_playing.length; }
        }

        internal override void Call(string message)
        {
            if (message == "OnEnable" && playOnAwake) Play();
        }
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        [NonSerialized] double m_startTime = double.NegativeInfinity;

        /// <summary>Until its duration has passed since it was enabled.</summary>
        public bool isPlaying
        {
            get { return gameObject.activeInHierarchy && Host.m_time - m_startTime < duration; }
        }

        internal override void Call(string message)
        {
            if (message == "OnEnable") m_startTime = Host.m_time;
        }
    }

    public struct AnimatorStateInfo
    {
        public float length;
    }

    public class Animator : Behaviour
    {
        Dictionary<int, float> m_stateLengths = new Dictionary<int, float>();
        [NonSerialized] int m_current;

        /// <summary>Host side: a state as the controller asset would hold it.</summary>
        public void AddState(string stateName, float length) { m_stateLengths[StringToHash(stateName)] = length; }

        /// <summary>
        /// Not Unity's hash: the same name gives another number than Unity's StringToHash, so only
        /// hashes made by this method match the states added through AddState.
        /// </summary>
        public static int StringToHash(string name)
        {
            int hash = 17;
            foreach (char c in name) hash = hash * 31 + c;
            return hash;
        }

        public bool HasState(int layerIndex, int stateID) { return layerIndex == 0 && m_stateLengths.ContainsKey(stateID); }

        /// <summary>
        /// normalizedTime is ignored here; Unity starts the state at that point of its length.
        /// </summary>
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            if (HasState(layer, stateNameHash)) m_current = stateNameHash;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float length;
            m_stateLengths.TryGetValue(m_current, out length);
            return new AnimatorStateInfo { length = length };
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1;
    }
}
