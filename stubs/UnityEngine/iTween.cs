// Stand-in for the iTween plug-in: MoveTo/MoveFrom, ScaleTo/ScaleFrom, RotateTo and Stop, driven
// by a component that eases the transform to its end value over "time" (or at "speed"), after
// "delay", then sends "oncomplete" to "oncompletetarget".
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInCubic, easeOutCubic, easeOutQuart,
        easeOutQuint, easeInSine, easeOutSine, easeInOutSine,
        easeOutExpo, easeInOutCirc, linear, spring,
        easeOutBack
    }
    enum Kind { Move, Scale, Rotate }

    Kind mKind;
    Vector3 mFrom, mTo;
    bool mLocal;
    float mDelay, mTime, mElapsed;
    EaseType mEase = EaseType.easeOutExpo;
    Hashtable mArgs;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i].ToString().ToLowerInvariant()] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false); }
    public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false); }
    public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true); }
    /// <summary>
    /// Each Euler angle is interpolated straight in this stub, so 350° to 10° turns 340° back;
    /// iTween takes the shorter way round.
    /// </summary>
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false); }

    public static void Stop(GameObject target)
    {
        foreach (iTween t in target.GetComponents<iTween>()) Destroy(t);
    }

    static float F(object o) { return Convert.ToSingle(o); }

    static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
    {
        Hashtable a = new Hashtable();
        foreach (DictionaryEntry e in args) a[e.Key.ToString().ToLowerInvariant()] = e.Value;
        Transform t = target.transform;
        bool local = a.ContainsKey("islocal") && (bool)a["islocal"];
        if (kind != Kind.Move) local = kind == Kind.Scale || local;
        Vector3 current = kind == Kind.Move ? (local ? t.localPosition : t.position)
            : kind == Kind.Scale ? t.localScale : (local ? t.localEulerAngles : t.eulerAngles);
        string key = kind == Kind.Move ? "position" : kind == Kind.Scale ? "scale" : "rotation";
        Vector3 given = current;
        if (a.ContainsKey(key))
        {
            object v = a[key];
            if (v is Transform)
            {
                Transform vt = (Transform)v;
                given = kind == Kind.Move ? (local ? vt.localPosition : vt.position) : kind == Kind.Scale ? vt.localScale : (local ? vt.localEulerAngles : vt.eulerAngles);
            }
            else given = (Vector3)v;
        }
        if (a.ContainsKey("x")) given.x = F(a["x"]);
        if (a.ContainsKey("y")) given.y = F(a["y"]);
        if (a.ContainsKey("z")) given.z = F(a["z"]);

        iTween tween = target.AddComponent<iTween>();
        tween.mKind = kind;
        tween.mLocal = local;
        // Only position, scale, rotation, x, y, z, islocal, time, speed, delay, easetype and the
        // oncomplete keys are read here; iTween also honours looptype, onstart and onupdate.
        tween.mArgs = a;
        tween.mFrom = from ? given : current;
        tween.mTo = from ? current : given;
        if (kind == Kind.Rotate && !from)
            for (int i = 0; i < 3; i++) if (!a.ContainsKey(new[] { "x", "y", "z" }[i]) && !a.ContainsKey("rotation")) tween.mTo[i] = current[i];
        tween.mDelay = a.ContainsKey("delay") ? F(a["delay"]) : 0f;
        if (a.ContainsKey("time")) tween.mTime = F(a["time"]);
        else if (a.ContainsKey("speed")) tween.mTime = Vector3.Distance(tween.mFrom, tween.mTo) / Math.Max(F(a["speed"]), 1e-4f);
        else tween.mTime = 1f;
        if (a.ContainsKey("easetype"))
        {
            object e = a["easetype"];
            tween.mEase = e is EaseType ? (EaseType)e : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
        }
        if (from) tween.Apply(tween.mFrom);
    }

    void Apply(Vector3 v)
    {
        Transform t = transform;
        if (mKind == Kind.Move) { if (mLocal) t.localPosition = v; else t.position = v; }
        else if (mKind == Kind.Scale) t.localScale = v;
        else if (mLocal) t.localEulerAngles = v; else t.eulerAngles = v;
    }

    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1f - (1f - t) * (1f - t);
            case EaseType.easeInCubic: return t * t * t;
            case EaseType.easeOutCubic: return 1f - Mathf.Pow(1f - t, 3f);
            case EaseType.easeOutQuart: return 1f - Mathf.Pow(1f - t, 4f);
            case EaseType.easeOutQuint: return 1f - Mathf.Pow(1f - t, 5f);
            case EaseType.easeInSine: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case EaseType.easeOutSine: return Mathf.Sin(t * Mathf.PI / 2f);
            case EaseType.easeOutExpo: return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeOutBack: { float s = 1.70158f; t -= 1f; return t * t * ((s + 1f) * t + s) + 1f; }
            case EaseType.spring: return (Mathf.Sin(t * Mathf.PI * (0.2f + 2.5f * t * t * t)) * Mathf.Pow(1f - t, 2.2f) + t) * (1f + 1.2f * (1f - t));
            // easeInOutSine and easeInOutCirc both end here as smoothstep (0.25 gives 0.15625),
            // unlike iTween's sine and circular curves.
            default: return t * t * (3f - 2f * t);
        }
    }

    void Update()
    {
        mElapsed += Time.deltaTime;
        if (mElapsed < mDelay) return;
        float f = mTime <= 0f ? 1f : Mathf.Clamp01((mElapsed - mDelay) / mTime);
        if (f < 1f) { Apply(mFrom + (mTo - mFrom) * Ease(mEase, f)); return; }
        Apply(mTo);
        Destroy(this);
        if (mArgs.ContainsKey("oncomplete"))
        {
            GameObject target = mArgs.ContainsKey("oncompletetarget") ? (GameObject)mArgs["oncompletetarget"] : gameObject;
            target.SendMessage((string)mArgs["oncomplete"], mArgs["oncompleteparams"]);
        }
    }
}
