/*
 * Plays a story as a run of speaker lines. Init loads the entries for the id held by
 * StoryController and shows the first one 0.8 seconds later. Each entry sets the name and
 * portrait, then hands its text to a StoryMono registered with SceneScriptManager. That object
 * reveals the text one character per tick and reports the end through AllShowCallBack. Next first
 * completes a half-typed line and then advances mIndex; past the last entry the panels tween back
 * and the UI closes after another 0.8 seconds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIStory : UIBase
{
    private GameObject mTop;
    private GameObject mBottom;
    private GameObject mContent;
    private UILabel mText;
    private UILabel mName;
    private AsynTexture mTexture;
    private GameObject mNext;

    private int mId = 0;
    /// <summary>
    /// Position of the shown entry in mStoryList; only OnClickNext advances it, and ShowText treats
    /// any value at or past Count as the end of the story.
    /// </summary>
    private int mIndex = 0;
    private List<StoryData> mStoryList;
    private StoryMono mStoryMono;

    /// <summary>
    /// True once the current line is fully visible, set by the typewriter callback or by a forcing
    /// click; ShowText sets it back to false for each entry.
    /// </summary>
    private bool mAllShowed = false;

    #region UIBase callback execute
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    #endregion
    
    #region init
    void Init()
    {
        mTop = transform.FindChild("content/CT/top").gameObject;
        mBottom = transform.FindChild("content/CB/bottom").gameObject;
        mContent = transform.FindChild("content/CB/content").gameObject;
        mText = transform.FindChild("content/CB/content/Label").GetComponent<UILabel>();
        mName = transform.FindChild("content/CB/content/Name").GetComponent<UILabel>();
        mTexture = transform.FindChild("content/CB/content/Texture").GetComponent<AsynTexture>();
        mNext = transform.FindChild("content/CB/content/Next").gameObject;

        mId = StoryController.getInstance().GetStoryId();
        mStoryList = ConfigManager.Instance.StoryConfigClass.GetStory(mId);

        CSharpEnumerator.Instance.YieldReturn(0.8f, DelayShowContent);

        RisEventListener();
    }
    #endregion

    void DelayShowContent()
    {
        // Unity's null comparison is also true for a destroyed GameObject, so nothing runs if the
        // UI was removed during the delay.
        if (null != mContent)
        {
            mContent.SetActive(true);
            ShowText();
        }
    }

    void ShowText()
    {
        mAllShowed = false;
        // Reached on the click after the last entry, e.g. mIndex 3 with three entries, or on the
        // first call if the story list is empty.
        if (mStoryList.Count <= mIndex)
        {
            mContent.SetActive(false);
            mTop.GetComponent<TweenPosition>().PlayReverse();
            mBottom.GetComponent<TweenPosition>().PlayReverse();
            CSharpEnumerator.Instance.YieldReturn(0.8f, DelayClose);
        }
        else
        {
            if (null == mStoryMono)
            {
                mStoryMono = new StoryMono();
                mStoryMono.ClassName = "StoryMono";
                SceneScriptManager.Reg(mStoryMono);
            }
            else
            {
                // SetData keeps the character count and timer, so a reused typewriter must be
                // reset first or the next line would start at the previous line's length.
                mStoryMono.Reset();
            }
            mName.text = mStoryList[mIndex].name;
            mStoryMono.SetData(mText, mStoryList[mIndex].text, AllShowCallBack);
            mTexture.ClearData();
            mTexture.SetData(mStoryList[mIndex].icon, Vector3.one);
        }
    }

    void DelayClose()
    {
        if (null != mContent)
        {
            mContent.SetActive(true);
            SceneScriptManager.UnReg(mStoryMono);
            UIManager.CloseUI("force/ui/storyui/storyui");
        }
    }

    void AllShowCallBack()
    {
        mAllShowed = true;
    }

    #region listener
    void RisEventListener()
    {
        UIEventListener.Get(mNext).onClick = OnClickNext;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mNext).onClick = null;
    }
    #endregion

    #region envet handler
    void OnClickNext(GameObject go)
    {
        // A click during typing only completes the line; ShowComplete never runs the callback, so
        // the flag is set here instead.
        if (!mAllShowed)
        {
            mStoryMono.ShowComplete();
            mAllShowed = true;
            return;
        }
        mIndex ++;
        ShowText();
    }
    #endregion

    public override void Destroy()
    {
        base.Destroy();
        RemoveListener();
        mStoryMono = null;
    }
}

public class StoryMono : IMonoBase
{
    private UILabel mLabel;
    private string mText;
    private VoidDelegate mCallBack;
    private int mIndex = 0;
    private bool mExcute;

	public StoryMono() : base()
	{
    }

    public void SetData(UILabel label, string txt, VoidDelegate callback)
    {
        mLabel = label;
        mText = txt;
        mCallBack = callback;
        mExcute = true;
    }

    public void Reset()
    {
        time = 0;
        mIndex = 0;
        mExcute = true;
    }

    public void ShowComplete()
    {
        mIndex = 0;
        time = 0;
        mLabel.text = mText;
        mExcute = false;
    }

    public override void Update()
    {
        base.Update();
        if (!mExcute)
            return;

        // time is the inherited IMonoBase field; each time it exceeds 0.06 it is zeroed and one
        // more character is revealed.
        if (time > 0.06f)
        {
            time = 0;
            mIndex ++;
            // Example with "Hi": ticks 1 and 2 show "H" and "Hi", tick 3 runs the callback and
            // clears it so it fires once, and later ticks change nothing.
            if (mIndex <= mText.Length)
            {
                mLabel.text = mText.Substring(0, mIndex);
            }else if (null != mCallBack)
            {
                mCallBack();
                mCallBack = null;
            }
        }
    }
}
