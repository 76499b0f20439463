/*
 * Drives a step-by-step tutorial overlay: it shows a text panel with paged hints, then lifts a
 * target UI object into the overlay and waits for the player to click or drag it. ShowUserGuide
 * reads the current step and index from UserGuideController, loads that step's data from
 * ConfigManager, picks a panel layout, and either pages through the text or highlights at once.
 * Highlighting happens in ShowLightBtn, which reparents the target and records what it changed.
 * OnClickNext undoes those changes and asks the controller for the next step. Nothing is shown
 * until OnInit has finished and set mInited.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIUserGuide : UIBase
{
    /// <summary>
    /// Where the highlighted UI lived before ShowLightBtn moved it; OnClickNext puts it back.
    /// </summary>
    private Transform mOldParent;
    private Vector3 mClickOldPos;

    private Transform mContent;
    private GameObject mBtnPre;
    private GameObject mBtnNext;
    private GameObject mHintLabel;

    private GameObject mParent;
    private GameObject mMask;
    private GameObject mBlack;
    private GameObject mCicle;
    private GameObject mClick;
    private GameObject mArrow;

    private UILabel mTextLabel;

    private AsynTexture mPicTextrue;

    private int mStep;
    private int mMaxStep;

    private GameObject mClickUI;
    private UIScrollView mScrollView;
    /// <summary>
    /// The scroll view panel's sortingOrder before it was forced to 0, restored in OnClickNext.
    /// </summary>
    private int mScrollViewOrder;
    private string mClickPath;
    private string mLightPath;
    private int mIndex = 1;

    private UserGuideStepData mData;

    private int mTextIndex;
    private string[] mTextArr;

    private bool mInited = false;
    /// <summary>
    /// True when the lit widget already had a UIWidget; OnClickNext destroys a UIWidget only when
    /// this is false.
    /// </summary>
    private bool haveUIWidget = false;
    private int UIWidgetOld;
    /// <summary>
    /// Guards ShowLightBtn, so a second call before OnClickNext does not record the already moved
    /// parent as the original.
    /// </summary>
    private bool mShowBtn = false;
    /// <summary>
    /// Set by the first OnClickNext after a highlight, so a click and a drag on the same widget
    /// advance only once.
    /// </summary>
    private bool isNext = false;

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    void InitUI()
    {
        mContent = transform.FindChild("content/CC");
        mBlack = transform.FindChild("black").gameObject;
        mMask = transform.FindChild("mask").gameObject;
        mCicle = mContent.FindChild("quan").gameObject;
        mArrow = mContent.FindChild("shou").gameObject;
        mClick = mContent.FindChild("click").gameObject;
        mParent = mContent.FindChild("content").gameObject;
        mTextLabel = mParent.transform.FindChild("Label").GetComponent<UILabel>();
        mBtnNext = mParent.transform.FindChild("NextBtn").gameObject;
        mBtnPre = mParent.transform.FindChild("PreBtn").gameObject;
        mHintLabel = mParent.transform.FindChild("hint").gameObject;
        mPicTextrue = mParent.transform.FindChild("Pic").GetComponent<AsynTexture>();
        mMaxStep = ConfigManager.Instance.UserGuideClasee.GetTotalStepCount();

        transform.GetComponent<UIPanel>().sortingOrder = -1;

        // Starts hidden: the root, the mask and the next button stay off until ShowUserGuide shows
        // a step.
        mBtnNext.SetActive(false);
        UIRoot.SetActive(false);
        mMask.SetActive(false);

        RisEventListener();

        // Each of the nine anchor nodes is adapted once here; GetParentByAnchor later reparents
        // the highlight onto one of them.
        List<SetUIRoot> roots = new List<SetUIRoot>()
        {
            transform.FindChild("content/LT").GetComponent<SetUIRoot>(),
            transform.FindChild("content/LC").GetComponent<SetUIRoot>(),
            transform.FindChild("content/LB").GetComponent<SetUIRoot>(),
            transform.FindChild("content/CT").GetComponent<SetUIRoot>(),
            transform.FindChild("content/CC").GetComponent<SetUIRoot>(),
            transform.FindChild("content/CB").GetComponent<SetUIRoot>(),
            transform.FindChild("content/RT").GetComponent<SetUIRoot>(),
            transform.FindChild("content/RC").GetComponent<SetUIRoot>(),
            transform.FindChild("content/RB").GetComponent<SetUIRoot>()
        };
        Debug.LogError("roots get count :" + roots.Count);
        foreach (SetUIRoot node in roots)
        {
            node.SetAdapte();
        }
        Debug.LogError("user guide set over");
        mInited = true;
        // Dispatched only after mInited is set, so a ShowUserGuide call made in response is not
        // dropped.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UserGuideOpen", null);
    }

    void RisEventListener()
    {
        UIEventListener.Get(mBtnNext).onClick += OnClickNextText;
        UIEventListener.Get(mBtnPre).onClick += OnClickPreText;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mBtnNext).onClick = null;
        UIEventListener.Get(mBtnPre).onClick = null;
    }

    /// <summary>
    /// Steps back one text page. The previous button hides on page 0, and next and hint reappear
    /// when there is more than one page.
    /// </summary>
    void OnClickPreText(GameObject go)
    {
        if (mTextIndex <= 0)
        {
            return;
        }
        mTextIndex -= 1;
        string text = mTextArr[mTextIndex];

        mTextLabel.text = text;
        if (mTextIndex <= 0)
        {
            mBtnPre.SetActive(false);
        }

        if (mTextArr.Length > 1)
        {
            mHintLabel.SetActive(true);
            mBtnNext.SetActive(true);
        }
    }

    /// <summary>
    /// Steps forward one page, and reaching the last page hides next and hint and starts the
    /// highlight. For example, with three pages the second click lands on index 2 and calls
    /// ShowLightBtn.
    /// </summary>
    void OnClickNextText(GameObject go)
    {
        if (mTextIndex >= mTextArr.Length - 1)
        {
            return;
        }
        mTextIndex += 1;
        string text = mTextArr[mTextIndex];

        mTextLabel.text = text;

        if (mTextIndex >= mTextArr.Length - 1)
        {
            mBtnNext.SetActive(false);
            mHintLabel.SetActive(false);
            ShowLightBtn();
        }
        else
        {
            mHintLabel.SetActive(true);
        }

        if (mTextArr.Length > 1)
        {
            mBtnPre.SetActive(true);
        }
    }

    /// <summary>
    /// Moves the target UI under the anchor named by clickAnchor, onto the UserGuide layer and
    /// shifted by clickOffset, after recording its old parent and position for OnClickNext.
    /// </summary>
    void ShowLightBtn()
    {
        if (mShowBtn)
        {
            return;
        }

        mShowBtn = true;
        mBlack.SetActive(true);
        mOldParent = mClickUI.transform.parent;
        mClickOldPos = mClickUI.transform.localPosition;
        mClickUI.transform.parent = GetParentByAnchor(mData.clickAnchor);
        SetLayer(mClickUI, "UserGuide");

        mClickUI.transform.localPosition += mData.clickOffset;
        // GetComponentInChildren looks at the target and its descendants, so only a scroll view
        // inside the target is frozen and raised here.
        mScrollView = FindParentScrollViewView(mClickUI);

        if (mScrollView != null)
        {
            mScrollView.enabled = false;
            mScrollViewOrder = mScrollView.GetComponent<UIPanel>().sortingOrder;
            mScrollView.GetComponent<UIPanel>().sortingOrder = 0;
        }

        GameObject widgetGo = null;

        // lightPath names a child of the target to light and listen on; an empty path means the
        // target itself.
        if (mLightPath != string.Empty)
        {
            Debug.Log(mLightPath);
            widgetGo = mClickUI.transform.FindChild(mLightPath).gameObject;
        }
        else
        {
            widgetGo = mClickUI;
        }

        // A UIWidget is added when absent, one depth above this guide's UIDepth, and OnClickNext
        // removes it again.
        if (widgetGo.GetComponent<UIWidget>() != null)
        {
            haveUIWidget = true;
        }
        else
        {
            UIWidget widget = widgetGo.AddComponent<UIWidget>();
            widget.depth = UIDepth + 1;
        }
        mCicle.SetActive(true);
        mClick.SetActive(false);
        mArrow.SetActive(true);

        // 赋值随手指位置
        mArrow.transform.parent = GetParentByAnchor(mData.clickAnchor);
        mClick.transform.parent = GetParentByAnchor(mData.clickAnchor);
        mCicle.transform.parent = GetParentByAnchor(mData.clickAnchor);

        mArrow.transform.localPosition = mData.arrowPos;
        mCicle.transform.localPosition = mData.arrowPos;
        mClick.transform.localPosition = mData.arrowPos;

        mArrow.transform.localRotation = Quaternion.Euler(mData.arrowRotation);
        mArrow.transform.localScale = Vector3.one;
        isNext = false;
        // triggertype is a '|' list. "click|drag" subscribes OnClickNext to both onClick and
        // onDragOver, and other entries are ignored.
        string[] arr = mData.triggertype.Split('|');
        foreach (string type in arr)
        {
            if (type == "click")
            {
                UIEventListener.Get(widgetGo).onClick += OnClickNext;
            }
            else if (type == "drag")
            {
                UIEventListener.Get(widgetGo).onDragOver += OnClickNext;
            }
        }
    }

    /// <summary>
    /// Picks the text layout from texttype written as "first-second". For "2-3", the content2 panel
    /// is used with only type3 shown, while a first value of 1 uses content and hides content2.
    /// Both parts must parse as integers.
    /// </summary>
    void CheckContent()
    {
        string[] textarr = mData.texttype.Split('-');
        int ftype = int.Parse(textarr[0]);
        int stype = int.Parse(textarr[1]);

        if (ftype == 1)
        {
            mParent = mContent.FindChild("content").gameObject;
            mContent.FindChild("content2").gameObject.SetActive(false);
            mTextLabel = mParent.transform.FindChild("Label").GetComponent<UILabel>();

        }
        else if (ftype == 2)
        {
            mParent = mContent.FindChild("content2").gameObject;
            mContent.FindChild("content").gameObject.SetActive(false);
            if (stype == 1)
            {
                mParent.transform.FindChild("type1").gameObject.SetActive(true);
                mParent.transform.FindChild("type2").gameObject.SetActive(false);
                mParent.transform.FindChild("type3").gameObject.SetActive(false);
                mParent.transform.FindChild("type4").gameObject.SetActive(false);
            }
            else if (stype == 2)
            {
                mParent.transform.FindChild("type1").gameObject.SetActive(false);
                mParent.transform.FindChild("type2").gameObject.SetActive(true);
                mParent.transform.FindChild("type3").gameObject.SetActive(false);
                mParent.transform.FindChild("type4").gameObject.SetActive(false);
            }
            else if (stype == 3)
            {
                mParent.transform.FindChild("type1").gameObject.SetActive(false);
                mParent.transform.FindChild("type2").gameObject.SetActive(false);
                mParent.transform.FindChild("type3").gameObject.SetActive(true);
                mParent.transform.FindChild("type4").gameObject.SetActive(false);
            }
            else if (stype == 4)
            {
                mParent.transform.FindChild("type1").gameObject.SetActive(false);
                mParent.transform.FindChild("type2").gameObject.SetActive(false);
                mParent.transform.FindChild("type3").gameObject.SetActive(false);
                mParent.transform.FindChild("type4").gameObject.SetActive(true);
            }
            mTextLabel = mParent.transform.FindChild("Label").GetComponent<UILabel>();
        }
        // Handlers are cleared on the old buttons before the chosen panel's buttons are found and
        // wired, so only the visible layout responds.
        RemoveListener();
        mBtnNext = mParent.transform.FindChild("NextBtn").gameObject;
        mBtnPre = mParent.transform.FindChild("PreBtn").gameObject;
        RisEventListener();
        mHintLabel = mParent.transform.FindChild("hint").gameObject;
        // The picture always comes from the content panel, whichever layout was chosen.
        mPicTextrue = mContent.transform.FindChild("content/Pic").GetComponent<AsynTexture>();
    }

    /// <summary>
    /// 显示用户引导
    /// </summary>
    public void ShowUserGuide(GameObject clickui)
    {
        Debug.Log("UIUserGuide was inited:" + mInited);
        if (mInited == false)
        {
            return;
        }
        // Step and index are read from UserGuideController at call time, so the controller must
        // already hold the step to show.
        mStep = UserGuideController.getInstance().GetStep();
        mIndex = UserGuideController.getInstance().GetCurIndex();
        mData = ConfigManager.Instance.UserGuideClasee.GetIndexData(mStep, mIndex);

        CheckContent();
        mClickPath = mData.clickPath;
        mLightPath = mData.lightPath;
        mClickUI = clickui;

        // With no target object, the controller's StartUserGuide is called instead of showing
        // anything.
        if (mClickUI == null)
        {
            UserGuideController.getInstance().StartUserGuide();
        }
        else
        {
            UIRoot.SetActive(true);
            mMask.SetActive(true);

            // An empty text goes straight to the highlight. Otherwise the text is split on '|'
            // into pages; for example, "a|b" gives two pages, shows next and hint, and leaves the
            // highlight for the last page.
            if (mData.text == string.Empty)
            {
                mParent.SetActive(false);
                ShowLightBtn();
            }
            else
            {
                mParent.SetActive(true);
                mParent.transform.localPosition = mData.textPos;

                mPicTextrue.ClearData();
                mPicTextrue.SetData(mData.picpath, Vector3.one);

                mTextArr = mData.text.Split('|');

                if (mTextArr.Length > 1)
                {
                    mBtnNext.SetActive(true);
                    mBtnPre.SetActive(false);
                    mHintLabel.SetActive(true);
                }
                else
                {
                    mBtnNext.SetActive(false);
                    mBtnPre.SetActive(false);
                    ShowLightBtn();
                }

                // In the one-page case ShowLightBtn has already run, but the page index and the
                // label are still set here.
                mTextIndex = 0;
                mTextLabel.text = mTextArr[mTextIndex];
            }
        }
    }


    /// <summary>
    /// 隐藏用户引导
    /// </summary>
    public void HideUserGuide()
    {
        // Each node is null-checked, and the markers are returned under mContent so the next step
        // can reparent them.
        if (mInited == false)
        {
            return;
        }

        if (UIRoot != null)
        {
            UIRoot.SetActive(false);
        }

        if (mParent != null)
        {
            mParent.SetActive(false);
        }

        if (mMask != null)
        {
            mMask.SetActive(false);
        }

        if (mArrow != null)
        {
            mArrow.SetActive(false);
            mClick.SetActive(false);
            mCicle.SetActive(false);
            mBlack.SetActive(false);
            mArrow.transform.parent = mContent;
            mClick.transform.parent = mContent;
            mCicle.transform.parent = mContent;
        }
    }

    /// <summary>
    /// 点击了引导的UI
    /// </summary>
    void OnClickNext(GameObject go)
    {
        // Hides the markers, drops any UIWidget added by ShowLightBtn, restores the target's
        // parent, position, UI layer and scroll view, then asks the controller to move on after
        // clickDelay.
        if (isNext)
        {
            return;
        }
        isNext = true;

        mArrow.SetActive(false);
        mCicle.SetActive(false);
        mParent.SetActive(false);
        mBlack.SetActive(false);


        if (go.GetComponent<UIWidget>() != null)
        {
            if (!haveUIWidget)
            {
                Object.Destroy(go.GetComponent<UIWidget>());
            }
        }

        // Handlers are removed from go, the widget that raised the event, which is the one
        // ShowLightBtn subscribed.
        if (mOldParent != null && mClickUI != null)
        {
            foreach (string type in mData.triggertype.Split('|'))
            {
                if (type == "click")
                {
                    UIEventListener.Get(go).onClick -= OnClickNext;
                }
                else if (type == "drag")
                {
                    UIEventListener.Get(go).onDragOver -= OnClickNext;
                }
            }
            mClickUI.transform.parent = mOldParent;
            mClickUI.transform.localPosition = mClickOldPos;
            SetLayer(mClickUI, "UI");

            mShowBtn = false;
            Debug.LogError("resume parent");
        }

        if (mScrollView != null)
        {
            mScrollView.GetComponent<UIPanel>().sortingOrder = mScrollViewOrder;
            mScrollView.enabled = true;
            mScrollView = null;
        }

        mClickUI = null;

        // sendOver marks this step's key as finished before the next step is requested.
        if (mData.sendOver)
        {
            UserGuideController.getInstance().CurrentKeyOver();
        }
        UserGuideController.getInstance().TakeNextStep(mData.clickDelay);
    }

    UIScrollView FindParentScrollViewView(GameObject obj)
    {
        UIScrollView view = obj.GetComponentInChildren<UIScrollView>();
        return view;
    }

    /// <summary>
    /// Sets layerName on the object and, recursively, on all its descendants; an active object is
    /// switched off during the change and back on afterwards.
    /// </summary>
    void SetLayer(GameObject go, string layerName)
    {
        bool goActive = go.activeSelf;
        if (goActive == true)
        {
            go.SetActive(false);
            goActive = true;
        }
        int layer = LayerMask.NameToLayer(layerName);
      
        Transform trans = go.transform;
        go.layer = layer;

        if (trans.childCount > 0)
        {
            for (int i = 0; i < trans.childCount; ++i)
            {
                SetLayer(trans.GetChild(i).gameObject, layerName);
            }

        }

        if (goActive)
        {
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Anchor names are child paths under content; for example, "CC" gives content/CC, one of the
    /// nine nodes adapted in InitUI.
    /// </summary>
    Transform GetParentByAnchor(string anchor)
    {
        return transform.FindChild("content/" + anchor);
    }

    public override void Destroy()
    {
        // Clears only the button handlers; OnClickNext handlers on a lit widget are removed by
        // OnClickNext itself.
        RemoveListener();

        base.Destroy();
    }
}
