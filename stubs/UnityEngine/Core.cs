// Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Transform,
// Behaviour, MonoBehaviour): a real Transform tree, components, activation, Instantiate as a
// deep copy, Destroy at the end of the frame, coroutines, run by Engine's frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal static int sNextId = 1;
        internal bool mDestroyed;
        internal int mId = sNextId++;
        string mName = string.Empty;

        public virtual string name { get { return mName; } set { mName = value; } }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.mDestroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
        public override int GetHashCode() { return mId; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go != null) go.transform.root.gameObject.mKeep = true;
        }

        public static Object Instantiate(Object original) { return Instantiator.Clone(original, null); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiator.Clone(original, null); }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mAsset;
        internal bool mKeep;
        Transform mTransform;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            mAsset = Engine.BuildingAsset;
            mTransform = new Transform();
            mTransform.mGameObject = this;
            mComponents.Add(mTransform);
            Engine.AddRoot(this);
            foreach (Type t in components) AddComponent(t);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.mGameObject.mActive) return false;
                return !mAsset && !mDestroyed;
            }
        }

        public void SetActive(bool value)
        {
            if (mActive == value) return;
            bool was = activeInHierarchy;
            mActive = value;
            if (was != activeInHierarchy) Engine.ActivationChanged(this, !was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            if (c is MonoBehaviour) Engine.InitSerializedFields(c);
            mComponents.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents) if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents) if (!c.mDestroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            foreach (GameObject go in mTransform.Walk(includeInactive)) list.AddRange(go.GetComponents<T>());
            return list.ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = mTransform; t != null; t = t.mParent)
            {
                T c = t.mGameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string method, object value, SendMessageOptions options)
        {
            // The options argument is ignored, so nothing is reported when no behaviour has the
            // method, unlike Unity's RequireReceiver, which logs an error.
            foreach (Component c in mComponents.ToArray())
                if (c is MonoBehaviour) Engine.Call(c, method, value);
        }

        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            foreach (GameObject go in Engine.AllSceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                if (path.IndexOf('/') < 0) { if (go.name == path) return go; continue; }
                if (go.transform.mParent == null || !name.StartsWith("/"))
                {
                    string first = path.Substring(0, path.IndexOf('/'));
                    if (go.name != first) continue;
                    Transform t = go.transform.Find(path.Substring(first.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject == null ? null : mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }

        /// <summary>Called on the copy that Instantiate made, before its references are remapped.</summary>
        internal virtual void ResetCopy() { }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (mGameObject != null && mGameObject.activeInHierarchy) Engine.EnabledChanged(this, value);
            }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float mSeconds;
        public WaitForSeconds(float seconds) { mSeconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal float mWaitUntil = -1f;
        internal Coroutine mWaitFor;
        internal AsyncOperation mWaitOp;
        internal bool mDone;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;
        internal List<Coroutine> mCoroutines = new List<Coroutine>();

        internal override void ResetCopy()
        {
            mAwoken = mStarted = false;
            mCoroutines = new List<Coroutine>();
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The coroutine runs even when the object is inactive, whereas Unity refuses to start
            // it and logs an error.
            Coroutine c = new Coroutine();
            c.mStack.Push(routine);
            Engine.Step(c);
            if (!c.mDone) mCoroutines.Add(c);
            return c;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        public Vector3 localPosition = Vector3.zero;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get { return mParent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.mParent != null) t = t.mParent; return t; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == mParent) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            bool was = mGameObject.activeInHierarchy;
            if (mParent != null) mParent.mChildren.Remove(this); else Engine.RemoveRoot(mGameObject);
            mParent = p;
            if (p != null) p.mChildren.Add(this); else Engine.AddRoot(mGameObject);
            if (p != null && p.mGameObject.mAsset != mGameObject.mAsset) Engine.SetAsset(mGameObject, p.mGameObject.mAsset);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? scale.x : scale.x / ps.x, ps.y == 0 ? scale.y : scale.y / ps.y, ps.z == 0 ? scale.z : scale.z / ps.z);
            }
            if (was != mGameObject.activeInHierarchy) Engine.ActivationChanged(mGameObject, !was);
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
            set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void Translate(Vector3 v) { position += rotation * v; }
        public void Rotate(Vector3 euler) { localRotation = localRotation * Quaternion.Euler(euler); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void LookAt(Transform target) { LookAt(target.position); }
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        /// <summary>Finds a child by a path of names; inactive children count, as in Unity.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.mChildren) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }

        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

        /// <summary>This object and every descendant, in hierarchy order.</summary>
        internal IEnumerable<GameObject> Walk(bool includeInactive)
        {
            if (!includeInactive && !mGameObject.mActive) yield break;
            yield return mGameObject;
            foreach (Transform c in mChildren.ToArray())
                foreach (GameObject g in c.Walk(includeInactive)) yield return g;
        }
    }

    /// <summary>Instantiate: a deep copy of a hierarchy with its components, references inside it remapped.</summary>
    static class Instantiator
    {
        internal static Object Clone(Object original, Transform parent)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Copy(src, null, map, true);
            foreach (Object o in map.Values)
                if (o is Component) Remap((Component)o, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            Engine.Instantiated(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject Copy(GameObject src, Transform parent, Dictionary<Object, Object> map, bool top)
        {
            bool building = Engine.BuildingAsset;
            Engine.BuildingAsset = false;
            GameObject go = new GameObject(top ? src.name + "(Clone)" : src.name);
            Engine.BuildingAsset = building;
            go.mActive = src.mActive;
            go.layer = src.layer;
            go.tag = src.tag;
            go.mActive = src.mActive;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) { Engine.RemoveRoot(go); go.transform.mParent = parent; parent.mChildren.Add(go.transform); }
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                // Every field is copied, private and unserialized ones included, whereas Unity's
                // Instantiate carries over only serialized fields.
                Component n = (Component)Engine.MemberwiseCopy(c);
                n.mId = Object.sNextId++;
                n.mGameObject = go;
                n.mDestroyed = false;
                n.ResetCopy();
                go.mComponents.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.mChildren) Copy(child.gameObject, go.transform, map, false);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v == null || f.IsInitOnly) continue;
                    if (v is Delegate) f.SetValue(c, null);
                    else if (v is Object) { Object m; if (map.TryGetValue((Object)v, out m)) f.SetValue(c, m); }
                    else if (v is Array && typeof(Object).IsAssignableFrom(v.GetType().GetElementType()))
                    {
                        Array a = (Array)((Array)v).Clone();
                        for (int i = 0; i < a.Length; i++) { Object m; object e = a.GetValue(i); if (e is Object && map.TryGetValue((Object)e, out m)) a.SetValue(m, i); }
                        f.SetValue(c, a);
                    }
                    else if (v is IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList l = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in (IList)v) { Object m; l.Add(e is Object && map.TryGetValue((Object)e, out m) ? m : e); }
                        f.SetValue(c, l);
                    }
                }
            }
        }
    }
}
