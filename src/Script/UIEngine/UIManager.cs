/*
 * Opens, tracks and closes UI windows in two dictionaries keyed by resource path. Pop-ups are
 * queued and requested through IResManager, and each "Event_UILoadComplete" opens the oldest
 * queued request. Static UIs go straight to RealOpen, which drops the open if the resource is not
 * available. RealOpen parents the instance under the UI root, assigns depth and sorting order,
 * registers it, then calls OnInit. Init and then SetContainer must run before any UI opens.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One queued pop-up request that holds RealOpen's arguments until its resource has loaded.
/// </summary>
public class UIData
{
    public string path;
    public UIBase uiBase;
    public bool pop;
    public Vector3 offset;
    public int popEffect;
}

public static class UIManager
{
    private static Dictionary<string, UIBase> mPopUIDic;//弹出式，居上

    private static Dictionary<string, UIBase> mStaticUIDic;//静态UI，取代FormsManager

    private static string mRoot = "UI Root";

    private static Transform mUIRoot;//双UIRoot

    private static int UIDepthMax = 10000;

    /// <summary>
    /// Base depth that puts pop-ups above static UIs, whose depth is only their count.
    /// </summary>
    private static int UIDivide = 20;

    private static int UIDepthOffset = 1;//UI间错位操作

    /// <summary>
    /// Running sorting order: it grows by 10 for each pop-up opened with NeedSortOrder and shrinks
    /// when pop-ups close.
    /// </summary>
    private static int UIPanelSortOrder = 0;

    private static List<UIData> mListOpening;//排队显示的UI

    public static void Init()
    {
        DebugTool.LogWithTime("UIManager->Init");

        mPopUIDic = new Dictionary<string, UIBase>();
        mStaticUIDic = new Dictionary<string, UIBase>();
        mListOpening = new List<UIData>();

        IClientEventManager.ClientDispatcher.AddEventListener("Event_UILoadComplete", OnUILoadComplete);

        
    }

    private static void InitAnchor()
    {
    }

    public static void SetContainer()
    {
        DebugTool.LogWithTime("UIManager->SetContainer");
        // The "UI Root" object must exist when this runs; every window opened later is parented to
        // it.
        GameObject container = GameObjectTool.Find(mRoot);
        mUIRoot = container.GetComponent<Transform>();
    }

    private static void OnUILoadComplete(object cea)
    {
        // Completions are matched to requests only by order: each event opens the oldest queued
        // request, whichever resource actually finished.
        if (mListOpening.Count == 0) return;
        UIData task = mListOpening[0];
        mListOpening.RemoveAt(0);
        RealOpen(task.path, task.uiBase, task.pop, task.offset, task.popEffect);
    }

    private static void RealOpen(string uiPath, UIBase ui, bool pop, Vector3 offset, int popEffect)
    {
        Dictionary<string, UIBase> dic = null;
        if (pop) dic = mPopUIDic;
        else dic = mStaticUIDic;
        // A path already open in its dictionary is left as it is, and the passed ui is ignored.
        if (!dic.ContainsKey(uiPath))
        {
            string abName = ComTool.GetABNameByPath(uiPath);
            UnityEngine.Object obj1 = IResManager.Instance.GetRes(uiPath, abName);
            if (obj1 == null)
            {
                return;
            }
            UnityEngine.GameObject go = GameObjectTool.Instantiate(obj1) as UnityEngine.GameObject;
            ui.UIRoot = go;
            ui.UIPath = uiPath;
            ui.Inited = true;
            go.transform.parent = mUIRoot.GetComponent<Transform>();
            go.transform.localPosition = offset;//2014-9-20 UIAnchor使然
            go.transform.localScale = Vector3.one;
            UIPanel panel = go.GetComponent<UIPanel>();
            if (panel == null) panel = go.AddComponent<UIPanel>();

            if (!pop)
            {
                // Static depth is the number of static UIs open before this one: 0 for the first,
                // 1 for the second.
                panel.depth = mStaticUIDic.Count;//不太理想，页面间重叠
            }
            else
            {
                // With two pop-ups open, the third gets depth 20 + 2*10 + 1 = 41.
                panel.depth = UIDivide + mPopUIDic.Count * 10 + UIDepthOffset; 
                if (ui.NeedSortOrder)
                {
                    // Two such pop-ups open in a row get sorting orders 10 and 20.
                    UIPanelSortOrder += 10;
                    ui.UISortOrder = UIPanelSortOrder;
                    panel.sortingOrder = UIPanelSortOrder;
               }
                // Effect 1 scales the "content" child up from 0.4 over 0.3 s. Effect 2 scales and
                // moves "content/CC/content" from zero over 1 s. For either effect that child must
                // exist in the prefab; other values add no effect.
                if (popEffect == 1)
                {
                    GameObject transform = go.transform.Find("content").gameObject;
                    iTween.ScaleFrom(transform, iTween.Hash("x", 0.4, "y", 0.4, "time", 0.3f, "EaseType", iTween.EaseType.spring));
                }
                else if (popEffect == 2)
                {
                    GameObject transform =go.transform.Find("content/CC/content").gameObject;
                    iTween.ScaleFrom(transform, iTween.Hash("x", 0, "y", 0, "time", 1, "EaseType", iTween.EaseType.spring));
                    iTween.MoveTo(transform, iTween.Hash("x", 0, "y", 0, "time", 1, "EaseType", iTween.EaseType.spring));
                }

            }


            // The depth is stored before OnInit so the window's own code, such as SetSortOrder,
            // can read it.
            ui.UIDepth = panel.depth;
            dic.Add(uiPath, ui);
            ui.OnInit();
        }
    }

    public static void OpenUI(string uiPath, UIBase ui, bool pop, Vector3 offset, int popEffect)
    {
        if (pop)
        {
            // A path already queued is not queued again; a path already open is still queued, and
            // RealOpen then skips it.
            if (!HasOpeningTask(uiPath))
            {
                UIData data = new UIData();
                data.path = uiPath;
                data.uiBase = ui;
                data.pop = pop;
                data.offset = offset;
                data.popEffect = popEffect;
                mListOpening.Add(data);
                List<string> resPaths = new List<string>();
                resPaths.Add(uiPath);
                IResManager.Instance.AddResTask(resPaths, "Event_UILoadComplete");
            }
        }
        else
        {
            RealOpen(uiPath, ui, pop, offset, popEffect);
        }
    }

    private static bool HasOpeningTask(string uipath)
    {
        for (int i = 0; i < mListOpening.Count; i++)
        {
            if (mListOpening[i].path == uipath)
                return true;
        }
        return false;
    }

    public static void CloseUI(string uiPath)
    {
        if (mPopUIDic.ContainsKey(uiPath))
        {
            UIBase ui = mPopUIDic[uiPath];
            mPopUIDic.Remove(uiPath);
            int depth = ui.UIDepth;
            // Subtracts 10 whichever pop-up closes, clamped at 0, so the next opened pop-up may
            // reuse a sorting order still in use.
            if (ui.NeedSortOrder) UIPanelSortOrder -= 10;
            if (UIPanelSortOrder < 0) UIPanelSortOrder = 0;
            // Pop-ups above the closed depth move down by one. Closing depth 31 with others at 21
            // and 41 leaves 21 and 40. Only values change, so iterating the keys stays valid.
            foreach (string key in mPopUIDic.Keys)
            {
                if (mPopUIDic[key].UIDepth > depth)
                {
                    int tmpDepth = mPopUIDic[key].UIDepth - 1;
                    mPopUIDic[key].ReSetDepth(tmpDepth);
                }
            }//为了解决移除后，弹框层级过多问题
            ui.Destroy();
            ui = null;
            // Only pop-ups close here; a path in the static dictionary is left open.
            IController.Remove(uiPath);
        }
    }

    public static void CloseAllUI()
    {
        // Returns without action if Init has not run.
        if (mPopUIDic == null || mStaticUIDic == null) return;
        foreach (string key in mPopUIDic.Keys)
        {
            UIBase ui = mPopUIDic[key];
            // Subtracts each pop-up's own sort order, clamped at 0; pop-ups at 10 and 20 bring 30
            // down to 0.
            UIPanelSortOrder -= ui.UISortOrder;
            if (UIPanelSortOrder < 0) UIPanelSortOrder = 0;
            ui.Destroy();
            ui = null;
            IController.Remove(key);
        }
        foreach (string key in mStaticUIDic.Keys)
        {
            UIBase ui = mStaticUIDic[key];
            ui.Destroy();
            ui = null;
            IController.Remove(key);
        }
        // Clearing happens after the loops because removing entries inside a foreach over Keys
        // would throw. Dropping the queue means load completions that arrive later find it empty
        // and return.
        mPopUIDic.Clear();
        mStaticUIDic.Clear();
        mListOpening.Clear();
    }

    public static void HideAllPopUI()
    {
        foreach(string key in mPopUIDic.Keys)
        {
            UIBase ui = mPopUIDic[key];
            ui.Hide();
        }
    }

    public static void ShowAllPopUI()
    {
        foreach (string key in mPopUIDic.Keys)
        {
            UIBase ui = mPopUIDic[key];
            ui.Show();
        }
    }

    public static void HideAllStaticUI()
    {
        foreach(string key in mStaticUIDic.Keys)
        {
            UIBase ui = mStaticUIDic[key];
            ui.Hide();
        }
    }

    public static void ShowAllStaticUI()
    {
        foreach (string key in mStaticUIDic.Keys)
        {
            UIBase ui = mStaticUIDic[key];
            ui.Show();
        }
    }

    public static void HideAllUI()
    {
        HideAllPopUI();
        HideAllStaticUI();
    }

    public static void ShowAllUI()
    {
        ShowAllPopUI();
        ShowAllStaticUI();
    }

    /// <summary>
    /// A path present in both dictionaries is hidden in both.
    /// </summary>
    public static void HideUI(string path)
    {
        if (mPopUIDic.ContainsKey(path)) {
            UIBase ui = mPopUIDic[path];
            ui.Hide();
        }
        if (mStaticUIDic.ContainsKey(path)) {
            UIBase ui = mStaticUIDic[path];
            ui.Hide();
        }
    }

    public static void ShowUI(string path)
    {
        if (mPopUIDic.ContainsKey(path)) {
            UIBase ui = mPopUIDic[path];
            ui.Show();
        }
        if (mStaticUIDic.ContainsKey(path)) {
            UIBase ui = mStaticUIDic[path];
            ui.Show();
        }
    }

    public static void OnNotification(ClientEventArgs cea)
    {
        // Static UIs are notified before pop-ups, and each window re-dispatches the message on the
        // client dispatcher.
        IServiceNotificationData data = cea.data as IServiceNotificationData;
        foreach (string key in mStaticUIDic.Keys) {
            UIBase ui = mStaticUIDic[key];
            ui.Notification(data.msg, data.data);
        }
        foreach (string key in mPopUIDic.Keys) {
            UIBase ui = mPopUIDic[key];
            ui.Notification(data.msg, data.data);
        }
    }

    public static void OnClientNotification(object cea)
    {
        ClientNotificationArgs data = cea as ClientNotificationArgs;
        foreach (string key in mStaticUIDic.Keys) {
            UIBase ui = mStaticUIDic[key];
            ui.OnClientNotification(data.msg, data.data);
        }
        foreach (string key in mPopUIDic.Keys) {
            UIBase ui = mPopUIDic[key];
            ui.OnClientNotification(data.msg, data.data);
        }
    }
}
