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
        public static void LogError(object message) { Write("error: ", message); }
        public static void LogException(Exception e) { Write("exception: ", e); }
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

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            string v; int i;
            return sValues.TryGetValue(key, out v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { string v; return sValues.TryGetValue(key, out v) ? v : defaultValue ?? string.Empty; }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed, writable fields here. In Unity they are read-only properties that
        /// report the real screen or window size in pixels.
        /// </summary>
        public static int width = 1280;
        public static int height = 720;
    }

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
    }

    public static class Input
    {
        /// <summary>Where the last press or click was; the player sets it.</summary>
        public static Vector3 mousePosition;
    }

    public struct LayerMask
    {
        static readonly List<string> sLayers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string name)
        {
            int i = sLayers.IndexOf(name);
            // Unity returns -1 for any name that is not a defined layer. This stub returns -1 only
            // for null or empty names. Any other unknown name is appended as a new layer, so the
            // first one gets index 8, the next 9, and so on.
            if (i >= 0 || string.IsNullOrEmpty(name)) return i;
            sLayers.Add(name);
            return sLayers.Count - 1;
        }
    }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public bool orthographic;
        public float orthographicSize = 5f;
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
    }

    public enum WrapMode { Default = 0, Loop = 2, PingPong = 4, ClampForever = 8 }

    /// <summary>An animation's clip: a model's clips are not drawn art, each is one second at 30 frames.</summary>
    public class AnimationClip : Object
    {
        public float length = 1f;
        public float frameRate = 30f;
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
        public WrapMode wrapMode;
    }

    /// <summary>Plays a clip for its length (scaled by its state's speed); loops when the clip loops.</summary>
    public class Animation : MonoBehaviour, System.Collections.IEnumerable
    {
        Dictionary<string, AnimationState> mStates = new Dictionary<string, AnimationState>();
        AnimationState mPlaying;
        public AnimationClip clip;
        public WrapMode wrapMode;

        internal override void ResetCopy() { base.ResetCopy(); mStates = new Dictionary<string, AnimationState>(); mPlaying = null; }

        public AnimationClip GetClip(string name) { return this[name].clip; }
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                // Unity's indexer gives null for a name with no state. This stub creates a state
                // with a one-second clip for any name on first access.
                if (!mStates.TryGetValue(name, out s))
                {
                    s = new AnimationState { name = name, clip = new AnimationClip { name = name } };
                    mStates[name] = s;
                }
                return s;
            }
        }
        public bool Play() { return clip != null && Play(clip.name); }
        /// <summary>
        /// Unity returns false when no clip of that name exists. Here the indexer creates one, so
        /// this always returns true.
        /// </summary>
        public bool Play(string name)
        {
            mPlaying = this[name];
            mPlaying.time = 0f;
            mPlaying.enabled = true;
            clip = mPlaying.clip;
            return true;
        }
        public void Stop() { if (mPlaying != null) mPlaying.enabled = false; mPlaying = null; }
        public bool IsPlaying(string name) { return mPlaying != null && mPlaying.name == name; }
        public System.Collections.IEnumerator GetEnumerator() { return mStates.Values.GetEnumerator(); }

        void Update()
        {
            if (mPlaying == null) return;
            mPlaying.time += Time.deltaTime * mPlaying.speed;
            WrapMode w = mPlaying.wrapMode != WrapMode.Default ? mPlaying.wrapMode : wrapMode;
            if (mPlaying.time >= mPlaying.clip.length && w != WrapMode.Loop && w != WrapMode.PingPong && w != WrapMode.ClampForever) Stop();
        }
    }

    public class AudioSource : Behaviour
    {
        float mPlayStart = -1f;
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        public void Play() { mPlayStart = Time.time; }
        public void PlayDelayed(float delay) { mPlayStart = Time.time + delay; }
        public void Stop() { mPlayStart = -1f; }
        public void Pause() { mPlayStart = -1f; }
        public bool isPlaying
        {
            get
            {
                if (mPlayStart < 0f || Time.time < mPlayStart) return false;
                return loop || clip == null || Time.time - mPlayStart < clip.length;
            }
        }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Does nothing here, since there are no particles. Unity's Play starts the system
        /// emitting.
        /// </summary>
        public void Play() { }
        public void Clear() { }
    }

    /// <summary>Moves its transform straight towards its destination at its speed each frame.</summary>
    public class NavMeshAgent : MonoBehaviour
    {
        Vector3 mDestination;
        bool mHasPath, mStopped;
        public float speed = 3.5f;
        public float stoppingDistance;
        public float radius = 0.5f;
        public float baseOffset;
        public bool updateRotation = true;
        public bool updatePosition = true;
        public int avoidancePriority = 50;

        public bool SetDestination(Vector3 target) { mDestination = target; mHasPath = true; mStopped = false; return true; }
        public void Stop() { mStopped = true; }
        public void Resume() { mStopped = false; }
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
    }
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }
    public class SphereCollider : Collider { public float radius = 0.5f; }
    public class CapsuleCollider : Collider { public float radius = 0.5f; }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> mValues = new Dictionary<string, object>();
        public Shader shader;
        public Texture mainTexture;
        public Color color = Color.white;
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(string name, float value) { mValues[name] = value; }
        public void SetTexture(string name, Texture value) { mValues[name] = value; }
    }

    public class Renderer : Component
    {
        Material mMaterial;
        /// <summary>
        /// Unity's material getter returns a per-renderer copy of the shared material. This stub
        /// instead creates a new material with a null shader on the first read.
        /// </summary>
        public Material material { get { if (mMaterial == null) mMaterial = new Material((Shader)null); return mMaterial; } set { mMaterial = value; } }
    }
    public class SkinnedMeshRenderer : Renderer { }

    public class Font : Object
    {
        Material mMaterial;
        public Material material { get { if (mMaterial == null) mMaterial = new Material((Shader)null) { mainTexture = new Texture2D(256, 256) }; return mMaterial; } set { mMaterial = value; } }
        public void RequestCharactersInTexture(string characters) { }
    }

    /// <summary>Android's Java bridge: there is no Java here; a static call is logged and answers the default.</summary>
    public class AndroidJavaClass : IDisposable
    {
        readonly string mClass;
        public AndroidJavaClass(string className) { mClass = className; }
        public void CallStatic(string method, params object[] args) { Debug.Log("AndroidJavaClass " + mClass + "." + method); }
        public T CallStatic<T>(string method, params object[] args) { Debug.Log("AndroidJavaClass " + mClass + "." + method); return default(T); }
        public void Dispose() { }
    }
}
