/*
 * Singleton that spawns floating text hints from one prefab under a root transform and slides them
 * with iTween. Init stores the prefab and SetRoot stores the parent; until both are set, every
 * show method returns without acting. DelayHint queues text and schedules DelayShowHint, which
 * shows the oldest entry and then dequeues it. The queue counters stack queued hints into vertical
 * slots. BigHint and ShopHint bypass the queue and use fixed targets.
 */
using System;
using System.Collections.Generic;
using Object=UnityEngine.Object;
using UnityEngine;

public class MsgHintController
{
    private Object mObjHint;
    private bool mInited;
    private Transform mRoot;
    private List<string> mText;
    private int mTextCount;

    private MsgHintController()
    {
        mText = new List<string>();
    }
    private static MsgHintController _self = null;
    public static MsgHintController getInstance()
    {
        if (_self == null)
        {
            _self = new MsgHintController();
        }
        return _self;
    }

    public bool Inited
    {
        get { return mInited; }
    }

    public void Init(Object hint)
    {
        // Later calls are ignored, so the first prefab given is kept for the controller's
        // lifetime.
        if (mInited)
        {
            return;
        }
        mObjHint = hint;
        mInited = true;
    }

    public void SetRoot(Transform root)
    {
        mRoot = root;
    }

    /// <summary>
    /// 提示
    /// </summary>
    /// <param name="txt">文本</param>
    public void Hint(string txt)
    {
        if(mRoot  == null || mObjHint == null)
        {
            return;
        }
        GameObject go = Object.Instantiate(mObjHint) as GameObject;
        go.transform.parent = mRoot;
        go.transform.localScale = Vector3.one;
        MsgHint msg = go.GetComponent<MsgHint>();
        msg.Init(txt);
        msg.GetComponent<UIPanel>().depth = 1000;

        // The slot index counts how many queued hints have already left the queue since mTextCount
        // was last set. For example, three DelayHint calls set mTextCount to 3. The shows then see
        // counts 3, 2 and 1, giving indexes 0, 1 and 2 and target y values 180, 125 and 70. A
        // direct Hint with an empty queue gets index 0 and resets mTextCount.
        int index = 0;
        if (mText.Count != 0)
        {
            index = mTextCount - mText.Count;
        }
        else if(mText.Count == 0)
        {
            mTextCount = 0;
        }

        Vector3 pos = new Vector3(0, 180-55*index, 0);
        // Using "speed" rather than "time" makes iTween move at 150 units per second, so the
        // move's duration depends on the distance.
        iTween.MoveTo(go, iTween.Hash("speed", 150f, "islocal", true, "position", pos, "easeType", iTween.EaseType.linear));
    }

    //延迟执行
    public void DelayHint(string txt, float delay)
    {
        if(mText == null)
        {
            mText = new List<string>();
        }
        // Each call queues one entry and schedules one DelayShowHint, so scheduled calls and
        // queued texts pair one-to-one. mTextCount records the queue size after the latest add.
        mText.Add(txt);
        mTextCount = mText.Count;
        CSharpEnumerator.Instance.YieldReturn(delay, DelayShowHint);
    }

    private void DelayShowHint()
    {
        if (mRoot == null || mObjHint == null)
        {
            // If the root or prefab is missing, this call returns with its entry still in the
            // queue.
            return;
        }
        if(mText.Count == 0)
        {
            return;
        }
        string txt = mText[0];
        // Hint runs before RemoveAt, so the slot calculation still counts this entry.
        Hint(txt);
        mText.RemoveAt(0);
    }

    public void BigHint(string txt)
    {
        if (mRoot == null || mObjHint == null)
        {
            return;
        }
        GameObject go = Object.Instantiate(mObjHint) as GameObject;
        go.transform.parent = mRoot;
        // The big hint is scaled 1.8 times and moved to y 240, above every queued slot, over a
        // fixed 0.8 seconds.
        go.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
        MsgHint msg = go.GetComponent<MsgHint>();
        msg.Init(txt);
        msg.GetComponent<UIPanel>().depth = 1000;
        Vector3 pos = new Vector3(0, 240, 0);
        iTween.MoveTo(go, iTween.Hash("time", 0.8f, "islocal", true, "position", pos, "easeType", iTween.EaseType.linear));
    }

    public void ShopHint(string txt)
    {
        if (mRoot == null || mObjHint == null)
        {
            return;
        }
        GameObject go = Object.Instantiate(mObjHint) as GameObject;
        go.transform.parent = mRoot;
        go.transform.localScale = Vector3.one;
        MsgHint msg = go.GetComponent<MsgHint>();
        msg.Init(txt);
        msg.GetComponent<UIPanel>().depth = 1000;
        // The shop hint goes to y 180, the first slot position, with a fixed 0.6-second move and
        // without touching the queue counters.
        Vector3 pos = new Vector3(0, 180, 0);
        iTween.MoveTo(go, iTween.Hash("time", 0.6f, "islocal", true, "position", pos, "easeType", iTween.EaseType.linear));
   
    }



}
