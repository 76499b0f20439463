/*
 * Keeps a registry of IMonoBase objects in two lists and drives their lifecycle from the engine's
 * fixed and per-frame ticks. One list is emptied on every scene load and the other persists across
 * scenes. Reg calls Awake and files each object by its DontDestroyOnLoad flag. The tick methods
 * call Start on an object's first active tick and FixedUpdate or Update after that. UnReg,
 * OnSceneLoad and Destroy call OnDestroy. Init must run before any other method, because all of
 * them read the lists; OnUpdate also runs a one-shot delayed callback and ends a TimeSlow by
 * restoring Time.timeScale.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SceneScriptManager {
    
    /// <summary>
    /// Objects that are destroyed and dropped on every OnSceneLoad.
    /// </summary>
    private static List<IMonoBase> mSceneScriptList;

    /// <summary>
    /// Objects that outlive OnSceneLoad; only UnReg or Destroy removes them.
    /// </summary>
    private static List<IMonoBase> mSceneScriptListDontDestroyOnLoad;

    private static bool mShowDelay;//显示delay的时间

    private static bool mLoadingScene;//是否处于加载场景的过程

    /// <summary>
    /// One-shot callback that OnUpdate fires once mDelayIndex, which accumulates scaled frame time,
    /// reaches mDelayTime.
    /// </summary>
    private static VoidDelegate mDelayDelegate;

    private static float mDelayIndex;

    private static float mDelayTime;

    /// <summary>
    /// Slow-motion timer state: mSlowIndex counts real seconds since TimeSlow, and mSlowTime is the
    /// length of the slow.
    /// </summary>
    private static float mSlowIndex;

    private static bool mSlowing;

    private static float mSlowTime = 1.0f;

    /// <summary>
    /// 必须先init，再orther
    /// </summary>
    public static void Init()
    {
        mSceneScriptList = new List<IMonoBase>();
        mSceneScriptListDontDestroyOnLoad = new List<IMonoBase>();
    }

    public static void SetLoadingState(bool state)
    {
        mLoadingScene = state;
    }

    public static void Reg(IMonoBase mono)
    {
        // An object whose ClassName is still "IMonoBase" is logged and never registered, so Awake
        // is not called on it.
        if (mono.ClassName == "IMonoBase") {
            DebugTool.Log("Error:IMonoBase Class UNamed");
            return;
        }
        // Awake runs at registration, while Start waits for the first tick on which Activate is
        // true.
        mono.Awake();
        if (mono.DontDestroyOnLoad) {
            mSceneScriptListDontDestroyOnLoad.Add(mono);
        } else {
            mSceneScriptList.Add(mono);
        }
    }

    public static void UnReg(IMonoBase mono)
    {
        // Only an object found in one of the lists gets OnDestroy; an unknown object is ignored.
        if (mSceneScriptList.Contains(mono)) {
            mSceneScriptList.Remove(mono);
            mono.OnDestroy();
        } else if (mSceneScriptListDontDestroyOnLoad.Contains(mono)) {
            mSceneScriptListDontDestroyOnLoad.Remove(mono);
            mono.OnDestroy();
        }
    }

    public static void UnReg(string className)
    {
        // Returns early if Init has not run, but only the scene list is checked for null.
        if (mSceneScriptList == null) {
            return;
        }
        int len = mSceneScriptList.Count;
        IMonoBase tempMono = null;
        // Only the first match in each list is removed; breaking right after Remove also stops the
        // loop from indexing past the now shorter list.
        for (int i = 0; i < len; i++) {
            if (mSceneScriptList[i].ClassName == className) {
                tempMono = mSceneScriptList[i];
                mSceneScriptList.Remove(tempMono);
                break;
            }
        }
        len = mSceneScriptListDontDestroyOnLoad.Count;
        for (int i = 0; i < len; i++) {
            if (mSceneScriptListDontDestroyOnLoad[i].ClassName == className) {
                tempMono = mSceneScriptListDontDestroyOnLoad[i];
                mSceneScriptListDontDestroyOnLoad.Remove(tempMono);
                break;
            }
        }
        // tempMono holds the persistent-list match if there was one, otherwise the scene-list
        // match, and only that object gets OnDestroy.
        if (tempMono != null) {
            tempMono.OnDestroy();
            tempMono = null;
        }
    }

    /// <summary>
    /// The scene list is searched first, so a name present in both lists returns the scene object;
    /// returns null if neither list has it.
    /// </summary>
    public static IMonoBase GetIMonoBase(string className)
    {
        int len = mSceneScriptList.Count;
        IMonoBase imonoBase = null;
        for (int i = 0; i < len; i++) {
            if (mSceneScriptList[i].ClassName == className) {
                imonoBase = mSceneScriptList[i];
                break;
            }
        }
        if (imonoBase == null) {
            len = mSceneScriptListDontDestroyOnLoad.Count;
            for (int i = 0; i < len; i++) {
                if (mSceneScriptListDontDestroyOnLoad[i].ClassName == className) {
                    imonoBase = mSceneScriptListDontDestroyOnLoad[i];
                    break;
                }
            }
        }
        return imonoBase;
    }

    /// <summary>
    /// 判断某IMonoBase是否存在
    /// </summary>
    public static bool HasIMonoBase(string className)
    {
        bool b = false;
        int len = mSceneScriptList.Count;

        for (int i = 0; i < len; i++) {
            if (mSceneScriptList[i].ClassName == className) {
                b = true;
                break;
            }
        }
        // If the scene list has no match, this falls back to GetIMonoBase, which searches both
        // lists.
        return b || GetIMonoBase(className) != null;
    }

    public static void OnSceneLoad()
    {
        // Sets the loading flag so OnUpdate skips everything until SetLoadingState(false) is
        // called; OnFixedUpdate does not check this flag.
        mLoadingScene = true;
        int len = mSceneScriptList.Count;
        for (int i = 0; i < len; i++) {
            mSceneScriptList[i].OnDestroy();
            mSceneScriptList[i] = null;
        }
        mSceneScriptList.Clear();
    }

    public static void OnFixedUpdate()
    {
        //场景的IMonoBase
        for (int i = 0; i < mSceneScriptList.Count; i++) {
            // Inactive objects get neither Start nor FixedUpdate. On an object's first active tick
            // only Start is called. Count is re-read on each pass, so objects added during the
            // loop are visited in the same pass.
            if (mSceneScriptList[i].Activate) {
                if (!mSceneScriptList[i].Started) {
                    mSceneScriptList[i].Start();
                } else {
                    mSceneScriptList[i].FixedUpdate();
                }
            }
        }
        //不销毁的IMonoBase
        for (int i = 0; i < mSceneScriptListDontDestroyOnLoad.Count; i++) {
            if (mSceneScriptListDontDestroyOnLoad[i].Activate) {
                if (!mSceneScriptListDontDestroyOnLoad[i].Started) {
                    mSceneScriptListDontDestroyOnLoad[i].Start();
                } else {
                    mSceneScriptListDontDestroyOnLoad[i].FixedUpdate();
                }
            }
        }
    }

    public static void OnUpdate()
    {
        // While loading, no Update runs and the delay and slow timers are also paused.
        if (mLoadingScene) {
            return;
        }
        // Measures real time spent in the update loops for the debug log; a 0.004 s difference is
        // logged as 4 ms.
        float begin = Time.realtimeSinceStartup;
        string classNames = string.Empty;
        //场景的IMonoBase
        for (int i = 0; i < mSceneScriptList.Count; i++) {
            if (mSceneScriptList[i].Activate) {
                if (!mSceneScriptList[i].Started) {
                    mSceneScriptList[i].Start();
                } else {
                    classNames += mSceneScriptList[i].ClassName + ";";
                    mSceneScriptList[i].Update();
                }
            }
        }
        //不销毁的IMonoBase
        for (int i = 0; i < mSceneScriptListDontDestroyOnLoad.Count; i++) {
            if (mSceneScriptListDontDestroyOnLoad[i].Activate) {
                if (!mSceneScriptListDontDestroyOnLoad[i].Started) {
                    mSceneScriptListDontDestroyOnLoad[i].Start();
                } else {
                    classNames += mSceneScriptListDontDestroyOnLoad[i].ClassName + ";";
                    mSceneScriptListDontDestroyOnLoad[i].Update();
                }
            }
        }
        if (mShowDelay) {
            float over = Time.realtimeSinceStartup;
            float dealyTime = (1000 * (over - begin));
            DebugTool.Log("IMonoBase-->Num: " + (mSceneScriptList.Count + mSceneScriptListDontDestroyOnLoad.Count) + " DelayTime:" + dealyTime + " ms  classes:" + classNames);
        }

        if (mDelayDelegate != null) {
            // deltaTime is scaled, so under TimeSlow(x, 0.5f) a 2-second delay takes about 4 real
            // seconds.
            mDelayIndex += Time.deltaTime;
            if (mDelayIndex >= mDelayTime) {
                mDelayDelegate();
                // Cleared after firing so the callback runs only once.
                mDelayDelegate = null;
                mDelayIndex = 0;
            }
        }

        if (mSlowing) {
            // unscaledDeltaTime makes the slow last the given number of real seconds whatever the
            // time scale is.
            mSlowIndex += Time.unscaledDeltaTime;
            if (mSlowIndex >= mSlowTime) {
                mSlowIndex = 0;
                mSlowing = false;
                // The scale is always restored to 1, not to whatever it was before TimeSlow.
                Time.timeScale = 1;
            }
        }
    }

    public static void TimeSlow(float duration, float timescale)
    {
        // A call made while a slow is active is ignored; it does not extend or change the current
        // slow.
        if (mSlowing) {
            return;
        }
        Time.timeScale = timescale;
        mSlowing = true;
        mSlowIndex = 0;
        mSlowTime = duration;
    }

    /// <summary>
    /// Destroys and nulls both lists. Init must run again before any other method; UnReg(string)
    /// returns early, but the other methods dereference the lists.
    /// </summary>
    public static void Destroy()
    {
        int len = mSceneScriptList.Count;
        for (int i = 0; i < len; i++) {
            mSceneScriptList[i].OnDestroy();
            mSceneScriptList[i] = null;
        }
        mSceneScriptList.Clear();
        mSceneScriptList = null;
        len = mSceneScriptListDontDestroyOnLoad.Count;
        for (int i = 0; i < len; i++) {
            mSceneScriptListDontDestroyOnLoad[i].OnDestroy();
            mSceneScriptListDontDestroyOnLoad[i] = null;
        }
        mSceneScriptListDontDestroyOnLoad.Clear();
        mSceneScriptListDontDestroyOnLoad = null;
    }
}
