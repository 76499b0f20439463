/*
 * Base class for the popup controllers. Subclasses give the prefab path and layout through the
 * virtual getters, InitUI opens the window through UIManager and records the controller in a
 * static registry keyed by path, and DestroyUI resets the per-window state. Remove takes a
 * controller out of the registry: it tears the controller down and then drops its entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class IController : ClientEventDispatcher
{
    /// <summary>
    /// Holds one controller per UI path and is shared by all subclasses.
    /// </summary>
    private static Dictionary<string, IController> mDic = new Dictionary<string, IController>();
    private bool mUIInited = false;
    private object mData;
    VoidDelegate mCloseCallBack;

    public IController()
    {
    }

    #region static functions
    public static void Push(string path, IController controller)
    {
        // A second Push for the same path keeps the first controller.
        if (!mDic.ContainsKey(path))
        {
            mDic.Add(path, controller);
        }
    }

    public static void Remove(string path)
    {
        if (mDic.ContainsKey(path))
        {
            IController controller = mDic[path];
            // Torn down before the entry is dropped, so the close callback fires during removal.
            controller.DestroyUI();
            mDic.Remove(path);
        }
    }
    #endregion

    public void SetCloseCallBack(VoidDelegate _callback)
    {
        mCloseCallBack = _callback;
    }

    public void SetData(object data)
    {
        mData = data;
    }

    public object GetData()
    {
        return mData;
    }

    public virtual string GetUIPath()
    {
        return string.Empty;
    }
    public virtual bool GetPop()
    {
        return true;
    }
    public virtual bool GetHide()
    {
        return false;
    }
    public virtual int GetAnchor()
    {
        return 4;
    }
    public virtual Vector3 GetOffset()
    {
        return Vector3.zero;
    }
    public virtual int GetPopEffect()
    {
        return 0;
    }

    public virtual void InitUI(UIBase uiBase)
    {
        string path = GetUIPath();
        bool pop = GetPop();
        int popEffect = GetPopEffect();
        Vector3 offset = GetOffset();
        UIManager.OpenUI(path, uiBase, pop, offset, popEffect);
        // Subclass InitUI methods check this flag so they do not open a second window.
        mUIInited = true;

        Push(path, this);
    }

    public bool GetUIInited
    {
        get { return mUIInited; }
        set { mUIInited = value; }
    }

    /// <summary>
    /// 显示UI窗口
    /// </summary>
    public virtual void ShowUI()
    {
        string path = GetUIPath();
        UIManager.ShowUI(path);
    }

    public void HideUI()
    {
        string path = GetUIPath();
        UIManager.HideUI(path);
    }

    public virtual void DestroyUI()
    {
        mData = null;
        mUIInited = false;
        // The callback fires at most once for each time it is set, because it is cleared after
        // running.
        if (mCloseCallBack != null)
        {
            mCloseCallBack();
            mCloseCallBack = null;
        }
    }
}
