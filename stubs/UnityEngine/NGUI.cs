// Stand-in for the NGUI plug-in (global namespace, as NGUI is): widgets keep what the code sets
// (text, sprite, texture, colour, depth), UIEventListener holds the handlers that the player's
// click / press / drag call, tweens reach their end values over their duration.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center }

    protected Color mColor = Color.white;
    public int depth;
    public int width = 100;
    public int height = 100;
    public int minWidth { get { return 2; } }
    public virtual Color color { get { return mColor; } set { mColor = value; } }
    public virtual float alpha { get { return mColor.a; } set { mColor.a = value; } }
    /// <summary>
    /// Does nothing in this stub; NGUI resizes the widget to its content's native pixel size.
    /// </summary>
    public virtual void MakePixelPerfect() { }
    public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UILabel : UIWidget
{
    string mText = string.Empty;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public string text { get { return mText; } set { mText = value ?? string.Empty; } }
}

/// <summary>NGUI's root: scales the UI so that its height in pixels (manualHeight) is two world units.</summary>
public class UIRoot : MonoBehaviour
{
    public int manualHeight = 640;
    /// <summary>
    /// Set once in Awake in this stub, so later manualHeight changes do nothing; NGUI rescales
    /// every frame.
    /// </summary>
    void Awake() { transform.localScale = Vector3.one * (2f / manualHeight); }
}

public class UISprite : UIWidget
{
    string mSpriteName = string.Empty;
    float mFill = 1f;
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? string.Empty; } }
    public float fillAmount { get { return mFill; } set { mFill = Mathf.Clamp01(value); } }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

public class UIPanel : MonoBehaviour
{
    public int depth;
    public int sortingOrder;
    public float alpha = 1f;
    public Vector2 clipOffset;
}

/// <summary>Scrolls its panel: moves its transform and offsets the panel's clip by the opposite amount.</summary>
public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal }
    public delegate void OnDragNotification();

    public Movement movement = Movement.Horizontal;
    public OnDragNotification onDragStarted, onMomentumMove;

    public UIPanel panel { get { return GetComponent<UIPanel>(); } }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel p = panel;
        if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
        // Called on every move in this stub; NGUI raises onMomentumMove only while momentum keeps
        // the view moving.
        if (onMomentumMove != null) onMomentumMove();
    }
    public void Scroll(float delta)
    {
        // Moves at once by delta × 100 along x here (0.5 gives 50 units); NGUI builds wheel
        // momentum that it applies over later frames.
        float d = delta * 100f;
        MoveRelative(new Vector3(d, 0, 0));
    }
}

public class UIScrollBar : MonoBehaviour
{
    float mValue;
    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    public VoidDelegate onClick, onDoubleClick, onDragOver;
    public BoolDelegate onPress;
    public VectorDelegate onDrag;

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

/// <summary>
/// Empty in this stub, so no sound plays; NGUI's component plays its clip on its trigger, such as a
/// click.
/// </summary>
public class UIPlaySound : MonoBehaviour
{
}

/// <summary>
/// Empty here, so nothing scales on hover or press, unlike NGUI's component.
/// </summary>
public class UIButtonScale : MonoBehaviour
{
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
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut }
    public enum Style { Once, Loop, PingPong }

    float mFactor;
    float mStartTime = -1f;
    int mDirection = 1;
    public Method method;
    public Style style;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }
    public void Play(bool forward)
    {
        mDirection = forward ? 1 : -1;
        mStartTime = -1f;
        enabled = true;
    }
    public void ResetToBeginning()
    {
        mStartTime = -1f;
        mFactor = mDirection < 0 ? 1f : 0f;
        Sample(mFactor, false);
    }
    public void Sample(float factor, bool isFinished)
    {
        // Ease curves here are polynomial (EaseIn at 0.5 gives 0.25), whereas NGUI's are
        // sine-based and pass through its animationCurve, so midway values differ; 0 and 1 match.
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
        if (finished) enabled = false;
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public bool worldSpace;
    public Vector3 value { get { return worldSpace ? transform.position : transform.localPosition; } set { if (worldSpace) transform.position = value; else transform.localPosition = value; } }
    protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return transform.localScale; } set { transform.localScale = value; } }
    protected override void OnUpdate(float f, bool finished) { value = from * (1f - f) + to * f; }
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
}

/// <summary>NGUI's list: a List with a public size and buffer.</summary>
public class BetterList<T> : IEnumerable<T>
{
    public T[] buffer = new T[0];
    public int size;

    public void Add(T item)
    {
        if (size == buffer.Length) Array.Resize(ref buffer, Math.Max(8, buffer.Length * 2));
        buffer[size++] = item;
    }
    public void Clear() { size = 0; }
    public IEnumerator<T> GetEnumerator() { for (int i = 0; i < size; i++) yield return buffer[i]; }
    IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
}

public static class NGUITools
{
    public static T FindInParents<T>(Transform t) where T : Component { return t == null ? null : t.gameObject.GetComponentInParent<T>(); }
}
