/*
 * Shows one NpcObject in a draggable team-formation list and reports clicks on it as client
 * events. CreateItem stores the index and NpcObject, then builds the drag item. Init looks up the
 * child widgets, fills them from the NpcObject's hero data through SetData, and hooks the icon's
 * click to HeroClick. The same mData drives both what is displayed and the event payloads.
 */
using System;
using UnityEngine;

public class TeamFormationItem : UIDragItem
{
    private int mIndex;
    public NpcObject mData;

    private GameObject mLock;
    private UITexture mHeroIcon;
    private UISprite mHeroKuang;
    private UISprite mHeroBack;
    private GameObject mState;

    public TeamFormationItem()
    {

    }

    public NpcObject GetNpcObject()
    {
        return mData;
    }

    /// <summary>
    /// mIndex and mData are assigned before CreatDragItem, so they are already set for anything it
    /// triggers; SetData, run from Init, reads mData.
    /// </summary>
    public static TeamFormationItem CreateItem(int _index, NpcObject _data,DragItemData _parameter)
    {
        TeamFormationItem dragItem = new TeamFormationItem();
        dragItem.mIndex = _index;
        dragItem.mData = _data;
        dragItem.CreatDragItem(_parameter);
        return dragItem;
    }

    public override void Init()
    {
        base.Init();
        mLock = ef.FindChild("lockbg").gameObject;
        mHeroIcon = ef.FindChild("heroicon").GetComponent<UITexture>();
        mHeroKuang = ef.FindChild("bg").GetComponent<UISprite>();
        mHeroBack = ef.FindChild("back").GetComponent<UISprite>();
        mState = ef.FindChild("state").gameObject;
        // The argument is ignored; SetData reads everything from mData.
        SetData(null);
        RisEventListener();
    }

    private void SetData(object go)
    {
        UnityEngine.Object obj = Resources.Load(mData.GetHeroData().icon);
        mHeroIcon.mainTexture = obj as Texture2D;

        mHeroKuang.spriteName = LHelp.GetFrameSpriteNameByQuality(mData.GetHeroData().quality);
        mHeroBack.spriteName = LHelp.GetFrameBackSpriteNameByQuality(mData.GetHeroData().quality);
        // The lock overlay shows if either test holds. For example, id 50 with isLock 1 still
        // shows it, while id 150 with isLock 1 hides it.
        if (mData.isLock == 0 || mData.id<100)
        {
            mLock.SetActive(true);
        }
        else
        {
            mLock.SetActive(false);
        }

        // The state marker shows for any positive isFormation; zero or a negative value hides it.
        if(mData.isFormation>0)
        {
            mState.SetActive(true);
        }
        else
        {
            mState.SetActive(false);
        }
    }

    private void HeroClick(GameObject go)
    {
        // The generic item event fires on every click. A second, specific event follows only when
        // isBaby is 0 or 1, so any other value sends just the first event.
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationItemClick", mData);
        if (mData.isBaby == 0)
        {
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationHeroClick", mData);
        }
        else if(mData.isBaby==1)
        {
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_TeamFormationBabyClick", mData);
        }
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mHeroIcon.gameObject).onClick = HeroClick;

    }

    private void RemoveListener()
    {
        UIEventListener.Get(mHeroIcon.gameObject).onClick = null;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }
}
