/*
 * Base for UI windows. UIManager sets UIRoot, UIPath, depth and Inited, then calls OnInit, which
 * caches the root transform and subscribes UIFresh to "Event_UIReFresh" so that ReReFreshUI runs
 * on each refresh event. Show and Hide toggle the root object and track Hided. Destroy undoes all
 * of this: it destroys the instance, unloads the resource at UIPath and removes the listener.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBase {

    public int UIDepth;

    public GameObject UIRoot;

    public Transform transform;

    public bool Inited;

    public int UISortOrder;//Unity新的排序

    public VoidDelegate ReReFreshUI;

    public bool Hided = false;

    public string UIPath = "UI/UIBase";

    public bool PopUI = true;

    public bool NeedSortOrder = true;

    public virtual void OnInit()
    {
        transform = this.UIRoot.GetComponent<Transform>();
        IClientEventManager.ClientDispatcher.AddEventListener("Event_UIReFresh", UIFresh);
    }

    public T GetComponent<T>() { return UIRoot.GetComponent<T>(); }

    public virtual void SetSortOrder(UIPanel panel)
    {
        panel.depth = UIDepth + 1;
        // Puts a child panel 5 sorting steps above this window's own panel; for a window at 20 the
        // child gets 25. UISortOrder also grows by 5 on every call.
        panel.sortingOrder = transform.GetComponent<UIPanel>().sortingOrder + 5;
        UISortOrder += 5;
    }

    public virtual void ReSetDepth(int depth)
    {
        UIPanel panel = this.UIRoot.GetComponent<UIPanel>();
        panel.depth = depth;
    }

    public virtual void Hide()
    {
        this.UIRoot.SetActive(false);
        Hided = true;
    }

    public virtual void Show()
    {
        this.UIRoot.SetActive(true);
        Hided = false;
    }

    public virtual void UIFresh(object args)
    {
        if (ReReFreshUI != null) {
            ReReFreshUI();
        }
    }

    public virtual void OnClientNotification(string notification, object data)
    {
        // Both notification paths re-dispatch on the shared client dispatcher, so a listener
        // registered there receives the message once per open window.
        IClientEventManager.ClientDispatcher.DispatchEvent(notification, data);
    }

    public virtual void Notification(string notification, object data)
    {
        IClientEventManager.ClientDispatcher.DispatchEvent(notification, data);
    }

   public virtual void Destroy()
    {
        Inited = false;
        UIDepth = 0;
        transform = null;
        GameObjectTool.Destroy(this.UIRoot);
        // UIPath is unloaded before being cleared, so Destroy must run only once per window.
        List<string> resPaths = new List<string>();
        resPaths.Add(UIPath);
        IResManager.Instance.UnLoadRes(resPaths);
        this.UIRoot = null;
        UIPath = string.Empty;
        ReReFreshUI = null;
        // Removing the listener here balances OnInit; a destroyed window whose handler stayed
        // registered would still receive refresh events after its fields were cleared.
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_UIReFresh", UIFresh);
    }

}
