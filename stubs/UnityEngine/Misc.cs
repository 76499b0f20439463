// Stand-in for the rest of Unity that the game touches: Debug (to standard error), PlayerPrefs
// (a file in the data folder), Screen, SystemInfo, Input, LayerMask, and the components that draw,
// play or move (Camera, Animation, AudioSource, ParticleSystem, NavMeshAgent, colliders,
// renderers, Material, Font): they keep what the code sets and reads; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool Quiet;
        static void Write(string kind, object message) { if (!Quiet) Console.Error.WriteLine(kind + message); }
        public static void Log(object message) { Write("", message); }
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("warning: ", message); }
        public static void LogWarning(object message, Object context) { Write("warning: ", message); }
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogError(object message, Object context) { Write("error: ", message); }
        public static void LogException(Exception e) { Write("exception: ", e); }
        public static void DrawLine(Vector3 a, Vector3 b) { }
        public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
        public static void Break() { }
        public static bool isDebugBuild { get { return false; } }
    }

    /// <summary>Kept in PlayerPrefs.txt in the data folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> sValues = new Dictionary<string, string>();
        static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }

        internal static void Load()
        {
            sValues.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                int tab = line.IndexOf('\t');
                if (tab > 0) sValues[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
            }
        }
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, string> p in sValues) sb.Append(Escape(p.Key)).Append('\t').Append(Escape(p.Value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }
        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
        static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
        static void Set(string key, string value) { sValues[key] = value; Save(); }

        public static bool HasKey(string key) { return sValues.ContainsKey(key); }
        public static void DeleteKey(string key) { sValues.Remove(key); Save(); }
        public static void DeleteAll() { sValues.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v; int i;
            return sValues.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            string v; float f;
            return sValues.TryGetValue(key, out v) && float.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out f) ? f : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { string v; return sValues.TryGetValue(key, out v) ? v : defaultValue ?? string.Empty; }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static int sleepTimeout;
        public static float dpi = 320f;
    }

    public static class SleepTimeout { public const int NeverSleep = -1; }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Engine.DataPath, "device.id");
                if (!File.Exists(file)) File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }
        public static string deviceModel { get { return "stand-in"; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return 2048; } }
    }

    public static class Input
    {
        /// <summary>Where the last press or click was; the player sets it.</summary>
        public static Vector3 mousePosition;
        public static int touchCount;
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public enum KeyCode { None = 0, Escape = 27, Space = 32 }

    public struct LayerMask
    {
        static readonly List<string> sLayers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public int value;
        public static int NameToLayer(string name)
        {
            int i = sLayers.IndexOf(name);
            if (i >= 0 || string.IsNullOrEmpty(name)) return i;
            sLayers.Add(name);
            return sLayers.Count - 1;
        }
        public static string LayerToName(int layer) { return layer >= 0 && layer < sLayers.Count ? sLayers[layer] : string.Empty; }
        public static implicit operator int(LayerMask m) { return m.value; }
        public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
    public class ExecuteInEditMode : Attribute { }
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menu) { } }
    public class RequireComponent : Attribute { public RequireComponent(Type t) { } }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float nearClipPlane = 0.3f, farClipPlane = 1000f;
        public float depth;
        public int cullingMask = -1;
        public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
        public Color backgroundColor = Color.black;
        public RenderTexture targetTexture;
        public float aspect { get { return (float)Screen.width / Screen.height; } }
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.AllSceneObjects())
                    if (go.activeInHierarchy && go.tag == "MainCamera") { Camera c = go.GetComponent<Camera>(); if (c != null) return c; }
                return null;
            }
        }

        /// <summary>Screen pixels of a world point: x, y from the bottom left; z the distance in front.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 v = transform.InverseTransformPoint(p);
            Vector3 s = transform.lossyScale;
            v = Vector3.Scale(v, s);
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * Mathf.Max(v.z, 1e-4f);
            return new Vector3(Screen.width * 0.5f + v.x / (h * aspect) * Screen.width * 0.5f, Screen.height * 0.5f + v.y / h * Screen.height * 0.5f, v.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * p.z;
            Vector3 v = new Vector3((p.x - Screen.width * 0.5f) / (Screen.width * 0.5f) * h * aspect, (p.y - Screen.height * 0.5f) / (Screen.height * 0.5f) * h, p.z);
            return transform.position + transform.rotation * v;
        }
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 s = WorldToScreenPoint(p);
            return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z);
        }
        public void Render() { }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>An animation's clip: a model's clips are not drawn art, each is one second at 30 frames.</summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
        public WrapMode wrapMode;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public float weight = 1f;
        public bool enabled;
        public WrapMode wrapMode;
        public float length { get { return clip.length; } }
        public float normalizedTime { get { return clip.length > 0 ? time / clip.length : 1f; } set { time = value * clip.length; } }
    }

    /// <summary>Plays a clip for its length (scaled by its state's speed); loops when the clip loops.</summary>
    public class Animation : MonoBehaviour, System.Collections.IEnumerable
    {
        Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        AnimationState mPlaying;
        public AnimationClip clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;

        internal override void ResetCopy() { base.ResetCopy(); mStates = new Dictionary<string, AnimationState>(); mPlaying = null; }

        public AnimationClip GetClip(string name) { return this[name].clip; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (!mStates.TryGetValue(name, out s))
                {
                    s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                    mStates[name] = s;
                }
                return s;
            }
        }
        public void AddClip(AnimationClip c, string name) { this[name].clip = c; }
        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(string name)
        {
            mPlaying = this[name];
            mPlaying.time = 0f;
            mPlaying.enabled = true;
            clip = mPlaying.clip;
            return true;
        }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string name, PlayMode mode) { return Play(name); }
        public void CrossFade(string name) { Play(name); }
        public void CrossFade(string name, float fade) { Play(name); }
        public void Stop() { if (mPlaying != null) mPlaying.enabled = false; mPlaying = null; }
        public void Stop(string name) { if (mPlaying != null && mPlaying.name == name) Stop(); }
        public bool isPlaying { get { return mPlaying != null; } }
        public bool IsPlaying(string name) { return mPlaying != null && mPlaying.name == name; }
        public void Sample() { }
        public System.Collections.IEnumerator GetEnumerator() { return mStates.Values.GetEnumerator(); }

        void Update()
        {
            if (mPlaying == null) return;
            mPlaying.time += Time.deltaTime * mPlaying.speed;
            WrapMode w = mPlaying.wrapMode != WrapMode.Default ? mPlaying.wrapMode : wrapMode;
            if (mPlaying.time >= mPlaying.clip.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) Stop();
        }
    }

    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

    public class AudioSource : Behaviour
    {
        float mPlayStart = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public void Play() { mPlayStart = Time.time; }
        public void PlayDelayed(float delay) { mPlayStart = Time.time + delay; }
        public void PlayOneShot(AudioClip c) { }
        public void PlayOneShot(AudioClip c, float volumeScale) { }
        public void Stop() { mPlayStart = -1f; }
        public void Pause() { mPlayStart = -1f; }
        public void UnPause() { Play(); }
        public bool isPlaying
        {
            get
            {
                if (mPlayStart < 0f || Time.time < mPlayStart) return false;
                return loop || clip == null || Time.time - mPlayStart < clip.length;
            }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class ParticleSystem : Component
    {
        bool mPlaying;
        public float duration = 1f;
        public bool loop;
        public float startDelay;
        public float playbackSpeed = 1f;
        public bool playOnAwake = true;
        public void Play() { mPlaying = true; }
        public void Play(bool withChildren) { Play(); if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) p.mPlaying = true; }
        public void Stop() { mPlaying = false; }
        public void Stop(bool withChildren) { Stop(); }
        public void Pause() { mPlaying = false; }
        public void Clear() { }
        public void Clear(bool withChildren) { }
        public void Simulate(float t) { }
        public bool isPlaying { get { return mPlaying; } }
        public bool isStopped { get { return !mPlaying; } }
    }

    /// <summary>Moves its transform straight towards its destination at its speed each frame.</summary>
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 mDestination;
        bool mHasPath, mStopped;
        public float speed = 3.5f;
        public float angularSpeed = 120f;
        public float acceleration = 8f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public bool autoBraking = true;
        public int avoidancePriority = 50;

        public Vector3 destination { get { return mDestination; } set { SetDestination(value); } }
        public bool SetDestination(Vector3 target) { mDestination = target; mHasPath = true; mStopped = false; return true; }
        public bool hasPath { get { return mHasPath; } }
        public bool isStopped { get { return mStopped; } set { mStopped = value; } }
        public bool pathPending { get { return false; } }
        public float remainingDistance { get { return mHasPath ? Vector3.Distance(Flat(transform.position), Flat(mDestination)) : 0f; } }
        public Vector3 velocity { get { return mHasPath && !mStopped ? (Flat(mDestination) - Flat(transform.position)).normalized * speed : Vector3.zero; } set { } }
        public void Stop() { mStopped = true; }
        public void Stop(bool stopUpdates) { mStopped = true; }
        public void Resume() { mStopped = false; }
        public void ResetPath() { mHasPath = false; }
        public bool Warp(Vector3 position) { transform.position = position; return true; }
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

        void Update()
        {
            if (!mHasPath || mStopped || !updatePosition) return;
            Vector3 pos = transform.position;
            Vector3 to = new Vector3(mDestination.x, pos.y, mDestination.z);
            float dist = Vector3.Distance(pos, to);
            if (dist <= stoppingDistance) return;
            Vector3 next = Vector3.MoveTowards(pos, to, Mathf.Min(speed * Time.deltaTime, dist - stoppingDistance));
            if (updateRotation && (to - pos).sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(to - pos);
            transform.position = next;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float radius = 0.5f; public float height = 2f; }
    public class CharacterController : Collider { }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public void AddForce(Vector3 force) { velocity += force / mass; }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public int renderQueue;
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; }
        public void SetFloat(string name, float value) { mValues[name] = value; }
        public float GetFloat(string name) { object v; return mValues.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetColor(string name, Color value) { mValues[name] = value; }
        public Color GetColor(string name) { object v; return mValues.TryGetValue(name, out v) && v is Color ? (Color)v : Color.white; }
        public void SetTexture(string name, Texture value) { mValues[name] = value; }
        public bool HasProperty(string name) { return mValues.ContainsKey(name); }
    }

    public class Renderer : Component
    {
        Material mMaterial;
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        public bool castShadows, receiveShadows;
        public Material material { get { if (mMaterial == null) mMaterial = new Material((Shader)null); return mMaterial; } set { mMaterial = value; } }
        public Material sharedMaterial { get { return material; } set { material = value; } }
        public Material[] materials { get { return new Material[] { material }; } set { if (value.Length > 0) material = value[0]; } }
        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time; }

    public class Font : Object
    {
        Material mMaterial;
        public Material material { get { if (mMaterial == null) mMaterial = new Material((Shader)null) { mainTexture = new Texture2D(256, 256) }; return mMaterial; } set { mMaterial = value; } }
        public void RequestCharactersInTexture(string characters) { }
        public void RequestCharactersInTexture(string characters, int size) { }
    }

    /// <summary>Android's Java bridge: there is no Java here; a static call is logged and answers the default.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string mClass;
        public AndroidJavaClass(string className) { mClass = className; }
        public void CallStatic(string method, params object[] args) { Debug.Log("AndroidJavaClass " + mClass + "." + method); }
        public T CallStatic<T>(string method, params object[] args) { Debug.Log("AndroidJavaClass " + mClass + "." + method); return default(T); }
        public T GetStatic<T>(string field) { return default(T); }
        public void Dispose() { }
    }
}
