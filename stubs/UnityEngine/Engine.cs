// Stand-in for Unity's player loop, scene loading, Time and Application: frames of 1/30 s
// (FixedUpdate, Start, Update, coroutines, LateUpdate, scene loads, destroys),
// scenes built from text views in Scenes/, the data folder as persistentDataPath.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static bool BuildingAsset;
        static readonly List<GameObject> sRoots = new List<GameObject>();
        static readonly List<KeyValuePair<Object, float>> sDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        static readonly List<string> sSceneNames = new List<string>();
        static AsyncOperation sPendingLoad;
        static float sFixedAccum;

        /// <summary>The folder that holds Assets/Resources/ and Assets/Scenes/ (the build output).</summary>
        public static string ContentPath = AppContext.BaseDirectory;
        /// <summary>Application.persistentDataPath: the player's --data folder.</summary>
        public static string DataPath = Path.Combine(Path.GetTempPath(), "unity-data");
        public static string SceneName = string.Empty;

        /// <summary>Starts a new player: no objects, time 0, the first scene, a data folder.</summary>
        public static void Reset(string dataPath, string firstScene)
        {
            foreach (GameObject go in sRoots.ToArray()) DestroyNow(go);
            sRoots.Clear();
            sDestroy.Clear();
            sPendingLoad = null;
            sFixedAccum = 0f;
            HasQuit = false;
            Time.Reset();
            DataPath = dataPath;
            Directory.CreateDirectory(dataPath);
            PlayerPrefs.Load();
            SceneName = firstScene;
            sSceneNames.Clear();
            sSceneNames.Add(firstScene);
            Resources.ClearCache();
        }

        public static IEnumerable<GameObject> Roots { get { return sRoots.ToArray(); } }

        public static IEnumerable<GameObject> AllSceneObjects()
        {
            foreach (GameObject root in sRoots.ToArray())
                foreach (GameObject go in root.transform.Walk(true)) yield return go;
        }

        static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            foreach (GameObject go in AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.mComponents.ToArray())
                    if (c is MonoBehaviour && !c.mDestroyed) list.Add((MonoBehaviour)c);
            }
            return list;
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            Time.BeginFrame();
            sFixedAccum += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && sFixedAccum >= Time.fixedDeltaTime)
            {
                sFixedAccum -= Time.fixedDeltaTime;
                Time.sInFixed = true;
                foreach (MonoBehaviour b in LiveBehaviours()) if (b.enabled && b.mStarted) Call(b, "FixedUpdate", null);
                Time.sInFixed = false;
            }
            foreach (MonoBehaviour b in LiveBehaviours()) if (b.enabled && !b.mStarted && Alive(b)) { b.mStarted = true; Call(b, "Start", null); }
            foreach (MonoBehaviour b in LiveBehaviours()) if (b.enabled && Alive(b)) Call(b, "Update", null);
            foreach (MonoBehaviour b in LiveBehaviours())
            {
                if (!Alive(b)) continue;
                foreach (Coroutine c in b.mCoroutines.ToArray())
                {
                    Step(c);
                    if (c.mDone) b.mCoroutines.Remove(c);
                }
            }
            foreach (MonoBehaviour b in LiveBehaviours()) if (b.enabled && Alive(b)) Call(b, "LateUpdate", null);
            if (sPendingLoad != null)
            {
                AsyncOperation op = sPendingLoad;
                if (op.mFrames-- <= 0) { sPendingLoad = null; LoadNow(op); }
                else op.progress = 0.9f;
            }
            for (int i = 0; i < sDestroy.Count; i++)
            {
                if (sDestroy[i].Value > Time.time) continue;
                Object o = sDestroy[i].Key;
                sDestroy.RemoveAt(i--);
                DestroyNow(o);
            }
        }

        static bool Alive(Component c) { return !c.mDestroyed && c.gameObject != null && c.gameObject.activeInHierarchy; }

        /// <summary>Set once the application has quit (Application.Quit or the player's end).</summary>
        public static bool HasQuit;

        /// <summary>Sends OnApplicationQuit to every live behaviour and saves PlayerPrefs, once.</summary>
        public static void Quit()
        {
            if (HasQuit) return;
            HasQuit = true;
            foreach (MonoBehaviour b in LiveBehaviours()) Call(b, "OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        internal static AsyncOperation RequestLoad(string name, bool async)
        {
            AsyncOperation op = new AsyncOperation();
            op.mScene = name;
            op.mFrames = async ? 1 : 0;
            sPendingLoad = op;
            return op;
        }

        static void LoadNow(AsyncOperation op)
        {
            foreach (GameObject go in sRoots.ToArray()) if (!go.mKeep) DestroyNow(go);
            SceneName = op.mScene;
            if (!sSceneNames.Contains(op.mScene)) sSceneNames.Add(op.mScene);
            string file = Path.Combine(ContentPath, "Assets", "Scenes", op.mScene + ".prefab");
            if (File.Exists(file))
            {
                GameObject scene = ViewBuilder.Build(File.ReadAllText(file), op.mScene);
                List<Transform> tops = new List<Transform>();
                foreach (Transform t in scene.transform) tops.Add(t);
                foreach (Transform t in tops)
                {
                    t.mParent = null;
                    scene.transform.mChildren.Remove(t);
                    SetAsset(t.gameObject, false);
                    AddRoot(t.gameObject);
                    Instantiated(t.gameObject);
                }
            }
            op.progress = 1f;
            op.isDone = true;
            // The level index passed is the order in which scenes were first loaded in this run,
            // not a build-settings index as in Unity.
            foreach (MonoBehaviour b in LiveBehaviours()) Call(b, "OnLevelWasLoaded", LevelIndex);
        }

        public static int LevelIndex { get { return sSceneNames.IndexOf(SceneName); } }

        internal static void AddRoot(GameObject go) { if (!go.mAsset && !sRoots.Contains(go)) sRoots.Add(go); }
        internal static void RemoveRoot(GameObject go) { sRoots.Remove(go); }
        internal static void SetAsset(GameObject go, bool asset)
        {
            foreach (GameObject g in go.transform.Walk(true)) g.mAsset = asset;
        }

        internal static void ComponentAdded(Component c)
        {
            MonoBehaviour b = c as MonoBehaviour;
            if (b != null && c.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Instantiated(GameObject go)
        {
            foreach (GameObject g in go.transform.Walk(false))
                foreach (Component c in g.mComponents.ToArray())
                    if (c is MonoBehaviour && g.activeInHierarchy) Wake((MonoBehaviour)c);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.mAwoken) { b.mAwoken = true; Call(b, "Awake", null); }
            if (b.enabled && !b.mDestroyed) Call(b, "OnEnable", null);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            foreach (GameObject g in go.transform.Walk(false))
            {
                if (g != go && !g.mActive) continue;
                foreach (Component c in g.mComponents.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b == null || b.mDestroyed) continue;
                    if (nowActive) Wake(b);
                    else
                    {
                        if (b.enabled) Call(b, "OnDisable", null);
                        b.mCoroutines.Clear();
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool enabled)
        {
            MonoBehaviour m = b as MonoBehaviour;
            if (m == null) return;
            if (enabled) Wake(m); else Call(m, "OnDisable", null);
        }

        internal static void ScheduleDestroy(Object o, float t) { sDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (GameObject g in go.transform.Walk(true))
                {
                    foreach (Component c in g.mComponents.ToArray())
                    {
                        MonoBehaviour b = c as MonoBehaviour;
                        if (b != null && b.mAwoken && !b.mDestroyed)
                        {
                            if (g.activeInHierarchy && b.enabled) Call(b, "OnDisable", null);
                            Call(b, "OnDestroy", null);
                        }
                    }
                }
                foreach (GameObject g in go.transform.Walk(true))
                {
                    g.mDestroyed = true;
                    foreach (Component c in g.mComponents) c.mDestroyed = true;
                }
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                go.transform.mParent = null;
                sRoots.Remove(go);
                return;
            }
            Component comp = o as Component;
            if (comp != null)
            {
                if (comp is Transform) { DestroyNow(comp.gameObject); return; }
                MonoBehaviour b = comp as MonoBehaviour;
                // A single destroyed behaviour gets only OnDestroy here; Unity first calls
                // OnDisable on it if it was enabled and active.
                if (b != null && b.mAwoken) Call(b, "OnDestroy", null);
                comp.mDestroyed = true;
                comp.gameObject.mComponents.Remove(comp);
                return;
            }
            o.mDestroyed = true;
        }

        /// <summary>As Unity's serialization does: a behaviour's serialized strings, arrays and lists are never null.</summary>
        internal static void InitSerializedFields(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only strings, arrays and List<T> are filled in. A null field of a
                    // [Serializable] class type stays null here, whereas Unity's serializer gives
                    // it a new instance.
                    if (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetValue(c) != null) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, string.Empty);
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        internal static object MemberwiseCopy(object o)
        {
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            MethodInfo m;
            if (sMethods.TryGetValue(key, out m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && !mi.IsGenericMethod) { m = mi; break; }
            sMethods[key] = m;
            return m;
        }

        /// <summary>Calls a message method (Update, OnClick, ...) on a component, if it has one.</summary>
        internal static bool Call(Component c, string name, object arg)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object result;
            try
            {
                result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return true;
            }
            MonoBehaviour b = c as MonoBehaviour;
            if (result is IEnumerator && b != null) b.StartCoroutine((IEnumerator)result);
            return true;
        }

        /// <summary>Runs a coroutine until its next yield that waits.</summary>
        internal static void Step(Coroutine c)
        {
            while (c.mStack.Count > 0 && !c.mDone)
            {
                if (c.mWaitUntil >= 0f) { if (Time.time < c.mWaitUntil) return; c.mWaitUntil = -1f; }
                if (c.mWaitFor != null) { if (!c.mWaitFor.mDone) return; c.mWaitFor = null; }
                if (c.mWaitOp != null) { if (!c.mWaitOp.isDone) return; c.mWaitOp = null; }
                IEnumerator e = c.mStack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.mDone = true; return; }
                if (!more) { c.mStack.Pop(); continue; }
                object y = e.Current;
                if (y is WaitForSeconds) { c.mWaitUntil = Time.time + ((WaitForSeconds)y).mSeconds; return; }
                if (y is IEnumerator) { c.mStack.Push((IEnumerator)y); continue; }
                if (y is Coroutine) { c.mWaitFor = (Coroutine)y; return; }
                if (y is AsyncOperation) { c.mWaitOp = (AsyncOperation)y; return; }
                return;
            }
            c.mDone = true;
        }
    }

    public static class Time
    {
        internal static bool sInFixed;
        static float sTime, sReal, sFixedDelta = 0.02f;
        public static float timeScale = 1f;
        public static int frameCount;

        internal static void Reset() { sTime = sReal = 0f; frameCount = 0; timeScale = 1f; sFixedDelta = 0.02f; }
        internal static void BeginFrame() { sTime += Engine.FrameTime * timeScale; sReal += Engine.FrameTime; frameCount++; }

        /// <summary>
        /// deltaTime is always 1/30 s times timeScale, however much real time passed, whereas Unity
        /// measures the real frame time.
        /// </summary>
        public static float deltaTime { get { return sInFixed ? sFixedDelta : Engine.FrameTime * timeScale; } }
        public static float unscaledDeltaTime { get { return Engine.FrameTime; } }
        public static float fixedDeltaTime { get { return sFixedDelta; } set { sFixedDelta = value; } }
        public static float time { get { return sTime; } }
        public static float unscaledTime { get { return sReal; } }
        /// <summary>
        /// This advances by 1/30 s per frame and stays fixed within a frame, unlike Unity, which
        /// reads the clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return sReal; } }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string mScene;
        internal int mFrames;
        /// <summary>
        /// isDone and progress are plain writable fields here; in Unity they are read-only
        /// properties.
        /// </summary>
        public bool isDone;
        public float progress;
    }

    public static class Application
    {
        /// <summary>
        /// This starts at 30 here, while Unity's default is -1. Setting it changes nothing, because
        /// frames are always 1/30 s.
        /// </summary>
        public static int targetFrameRate = 30;
        /// <summary>
        /// This is a fixed string; Unity returns the version set in the player settings.
        /// </summary>
        public static string version = "1.0";

        public static string persistentDataPath { get { return Engine.DataPath; } }
        public static string loadedLevelName { get { return Engine.SceneName; } }

        public static void LoadLevel(string name) { Engine.RequestLoad(name, false); }
        public static AsyncOperation LoadLevelAsync(string name) { return Engine.RequestLoad(name, true); }
        public static void Quit() { Engine.Quit(); }
    }
}
