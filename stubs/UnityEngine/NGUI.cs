// Stand-in for the NGUI plug-in (global namespace, as NGUI is): widgets keep what the code sets
// (text, sprite, texture, colour, depth), UIEventListener holds the handlers that the player's
// click / press / drag call, tweens reach their end values over their duration.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    protected Color mColor = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public Pivot pivot = Pivot.Center;
    public int minWidth { get { return 2; } }
    public int minHeight { get { return 2; } }
    public virtual Color color { get { return mColor; } set { mColor = value; } }
    public virtual float alpha { get { return mColor.a; } set { mColor.a = value; } }
    public Vector2 localSize { get { return new Vector2(width, height); } }
    public void MarkAsChanged() { }
    public virtual void MakePixelPerfect() { }
    public void ResizeCollider() { }
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }
    public enum Effect { None, Shadow, Outline }
    string mText = string.Empty;
    public int fontSize = 20;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public Color effectColor = Color.black;
    public Effect effectStyle;
    public Overflow overflowMethod;
    public int maxLineCount;
    public int spacingX, spacingY;
    public bool supportEncoding = true;
    public Font trueTypeFont;
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
    public Vector2 printedSize { get { return new Vector2(mText.Length * fontSize * 0.5f, fontSize); } }
}

public class UIAtlas : MonoBehaviour { }

/// <summary>NGUI's root: scales the UI so that its height in pixels (manualHeight) is two world units.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 640;
    void Awake() { transform.localScale = Vector3.one * (2f / manualHeight); }
}

public class UISprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }
    string mSpriteName = string.Empty;
    float mFill = 1f;
    public Type type;
    public FillDirection fillDirection;
    public bool invert;
    public UIAtlas atlas;
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Material material;
    public Shader shader;
    public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIPanel : MonoBehaviour
{
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
    public int depth;
    public int sortingOrder;
    public float alpha = 1f;
    public Clipping clipping;
    public Vector2 clipOffset;
    public Vector4 baseClipRegion;
    public Vector2 clipSoftness;
    public bool widgetsAreStatic;
    public int startingRenderQueue = 3000;
    public void Refresh() { }
    public void SetDirty() { }
    public static UIPanel Find(Transform t) { return t.GetComponentInParent<UIPanel>(); }
}

/// <summary>Scrolls its panel: moves its transform and offsets the panel's clip by the opposite amount.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }
    public enum DragEffect { None, Momentum, MomentumAndSpring }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public DragEffect dragEffect = DragEffect.MomentumAndSpring;
    public float scrollWheelFactor = 0.25f;
    public float momentumAmount = 35f;
    public bool restrictWithinPanel = true;
    public bool disableDragIfFits;
    public Vector3 currentMomentum;
    public UIScrollBar horizontalScrollBar, verticalScrollBar;
    public OnDragNotification onDragStarted, onDragFinished, onMomentumMove, onStoppedMoving;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }
    public bool isDragging { get { return false; } }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        if (onMomentumMove != null) onMomentumMove();
    }
    public void Scroll(float delta)
    {
        float d = delta * 100f;
        MoveRelative(movement == Movement.Horizontal ? new Vector3(d, 0, 0) : new Vector3(0, d, 0));
    }
    public void ResetPosition()
    {
        UIPanel p = panel;
        if (p != null) { transform.localPosition -= new Vector3(-p.clipOffset.x, -p.clipOffset.y, 0); p.clipOffset = Vector2.zero; }
    }
    public void SetDragAmount(float x, float y, bool updateScrollbars) { }
    public void RestrictWithinBounds(bool instant) { }
    public void UpdatePosition() { }
    public void UpdateScrollbars(bool recalculateBounds) { }
    public void DisableSpring() { }
}

public class UIScrollBar : MonoBehaviour
{
    float mValue;
    public float barSize = 1f;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    public float value
    {
        get { return mValue; }
        set { float v = Mathf.Clamp01(value); if (v == mValue) return; mValue = v; EventDelegate.Execute(onChange); }
    }
}

/// <summary>NGUI's callback list entry: a parameterless callback.</summary>
public class EventDelegate
{
    public delegate void Callback();
    readonly Callback mCallback;
    public bool oneShot;
    public EventDelegate(Callback call) { mCallback = call; }
    public void Execute() { if (mCallback != null) mCallback(); }
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray()) { d.Execute(); if (d.oneShot) list.Remove(d); }
    }
    public static void Add(List<EventDelegate> list, Callback call) { list.Add(new EventDelegate(call)); }
    public static void Set(List<EventDelegate> list, Callback call) { list.Clear(); Add(list, call); }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void FloatDelegate(GameObject go, float delta);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);
    public delegate void ObjectDelegate(GameObject go, GameObject obj);

    public object parameter;
    public VoidDelegate onSubmit, onClick, onDoubleClick, onDragStart, onDragEnd, onDragOver, onDragOut;
    public BoolDelegate onHover, onPress, onSelect;
    public FloatDelegate onScroll;
    public VectorDelegate onDrag;
    public ObjectDelegate onDrop;

    public static UIEventListener Get(GameObject go)
    {
        UIEventListener l = go.GetComponent<UIEventListener>();
        if (l == null) l = go.AddComponent<UIEventListener>();
        return l;
    }

    void OnClick() { if (onClick != null) onClick(gameObject); }
    void OnDoubleClick() { if (onDoubleClick != null) onDoubleClick(gameObject); }
    void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
    void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
    void OnDragOver(GameObject dragged) { if (onDragOver != null) onDragOver(gameObject); }
}

public class UIPlaySound : MonoBehaviour
{
    public AudioClip audioClip;
    public float volume = 1f;
}

public class UIButtonScale : MonoBehaviour
{
    public Transform tweenTarget;
    public Vector3 hover = new Vector3(1.1f, 1.1f, 1.1f);
    public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
    public float duration = 0.2f;
}

/// <summary>Applies its alpha to the widget or panel on the same object every frame.</summary>
public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1f;
    void LateUpdate()
    {
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = alpha;
        UIPanel p = GetComponent<UIPanel>();
        if (p != null) p.alpha = alpha;
    }
}

public class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
    public enum Style { Once, Loop, PingPong }

    float mFactor;
    float mStartTime = -1f;
    int mDirection = 1;
    public Method method;
    public Style style;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public int tweenGroup;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); Sample(mFactor, false); } }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        mStartTime = -1f;
        enabled = true;
    }
    public void Toggle() { Play(mDirection < 0); }
    public void ResetToBeginning()
    {
        mStartTime = -1f;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }
    public void Sample(float factor, bool isFinished)
    {
        float v = Mathf.Clamp01(factor);
        if (method == Method.EaseIn) v = v * v;
        else if (method == Method.EaseOut) v = 1f - (1f - v) * (1f - v);
        else if (method == Method.EaseInOut) v = v * v * (3f - 2f * v);
        OnUpdate(v, isFinished);
    }
    protected virtual void OnUpdate(float factor, bool isFinished) { }

    void Update()
    {
        float now = ignoreTimeScale ? Time.unscaledTime : Time.time;
        if (mStartTime < 0f) mStartTime = now + delay;
        if (now < mStartTime) return;
        float step = duration > 0f ? (ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) / duration : 1f;
        mFactor += step * mDirection;
        bool finished = false;
        if (style == Style.Loop) { if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor); }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f) { mFactor = 1f - (mFactor - 1f); mDirection = -1; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = 1; }
        }
        else if (mFactor >= 1f || mFactor <= 0f) { mFactor = Mathf.Clamp01(mFactor); finished = true; }
        Sample(mFactor, finished);
        if (finished)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    public void SetOnFinished(EventDelegate.Callback call) { EventDelegate.Set(onFinished, call); }
    public void AddOnFinished(EventDelegate.Callback call) { EventDelegate.Add(onFinished, call); }

    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T t = go.GetComponent<T>();
        if (t == null) t = go.AddComponent<T>();
        t.duration = duration;
        t.mFactor = 0f;
        t.Play(true);
        return t;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value { get { return worldSpace ? transform.position : transform.localPosition; } set { if (worldSpace) transform.position = value; else transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition t = Begin<TweenPosition>(go, duration);
        t.from = t.value;
        t.to = pos;
        return t;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
    public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
    {
        TweenScale t = Begin<TweenScale>(go, duration);
        t.from = t.value;
        t.to = scale;
        return t;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;
    public float value
    {
        get { UIWidget w = GetComponent<UIWidget>(); if (w != null) return w.alpha; UIPanel p = GetComponent<UIPanel>(); return p != null ? p.alpha : 1f; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = value; UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = value; }
    }
    protected override void OnUpdate(float f, bool finished) { value = Mathf.Lerp(from, to, f); }
    public static TweenAlpha Begin(GameObject go, float duration, float alpha)
    {
        TweenAlpha t = Begin<TweenAlpha>(go, duration);
        t.from = t.value;
        t.to = alpha;
        return t;
    }
}

public class TweenRotation : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool finished) { transform.localRotation = Quaternion.Euler(from * (1f - f) + to * f); }
}

/// <summary>NGUI's list: a List with a public size and buffer.</summary>
public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer = new T[0];
    public int size;

    public T this[int i] { get { return buffer[i]; } set { buffer[i] = value; } }
    public void Add(T item)
    {
        if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
        buffer[size++] = item;
    }
    public void Insert(int index, T item) { Add(item); Array.Copy(buffer, index, buffer, index + 1, size - 1 - index); buffer[index] = item; }
    public bool Contains(T item) { return IndexOf(item) >= 0; }
    public int IndexOf(T item) { for (int i = 0; i < size; i++) if (Equals(buffer[i], item)) return i; return -1; }
    public bool Remove(T item) { int i = IndexOf(item); if (i < 0) return false; RemoveAt(i); return true; }
    public void RemoveAt(int index) { size--; Array.Copy(buffer, index + 1, buffer, index, size - index); buffer[size] = default(T); }
    public void Clear() { size = 0; }
    public void Release() { size = 0; buffer = new T[0]; }
    public T[] ToArray() { T[] a = new T[size]; Array.Copy(buffer, a, size); return a; }
    public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : go.GetComponentInParent<T>(); }
    public static T FindInParents<T>(Transform t) where T : Component { return t == null ? null : t.gameObject.GetComponentInParent<T>(); }
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }
    public static GameObject AddChild(GameObject parent)
    {
        GameObject go = new GameObject("GameObject");
        go.transform.SetParent(parent.transform, false);
        go.layer = parent.layer;
        return go;
    }
    public static void SetActive(GameObject go, bool state) { if (go != null) go.SetActive(state); }
    public static void SetActiveChildren(GameObject go, bool state) { foreach (Transform t in go.transform) t.gameObject.SetActive(state); }
    public static void Destroy(UnityEngine.Object obj) { if (obj != null) UnityEngine.Object.Destroy(obj); }
    public static void DestroyImmediate(UnityEngine.Object obj) { if (obj != null) UnityEngine.Object.DestroyImmediate(obj); }
    public static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform t in go.transform) SetLayer(t.gameObject, layer);
    }
    public static AudioSource PlaySound(AudioClip clip) { return null; }
    public static AudioSource PlaySound(AudioClip clip, float volume) { return null; }
    public static void MarkParentAsChanged(GameObject go) { }
}
