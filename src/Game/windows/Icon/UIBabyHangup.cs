/*
 * Runs a baby hangup window with two horizontal lists and a popup for buying a baby. One list
 * holds baby tabs taken from hero config, and the other holds hangup scenes taken from hangup
 * config. Item scripts talk to the window through ClientDispatcher events. Choosing a scene
 * highlights it and plays the tab-list tween forward. Choosing a baby stores the choice in
 * BabyHangupController and re-clicks the selected scene. A risk event flips a baby's hangup flag
 * and reverses the tween. Buying checks and spends coins or diamonds, then rebuilds the tab list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 宝宝挂机类
/// </summary>
public class UIBabyHangup : UITop
{
    //英雄列表
    private UIScrollView mTabScrollView;
    private UIScrollBar mTabScrollBar;
    private Transform mTabListItem;
    private GameObject mTabItem;
    private List<NpcObject> mNpcObjList;   
    private List<BabyHangupTabItem> mBabyHangupTabItemList;

    /// <summary>
    /// The last baby tab accepted by ChoseBabyCallBack.
    /// </summary>
    private BabyHangupTabItem mPreTabItem;

    //场景列表
    private UIScrollView mSceneScrollView;
    private UIScrollBar mSceneScrollBar;
    private Transform mSceneListItem;
    private GameObject mSceneItem;
    private List<BabyHangupObj> mBabyHangupObjList;
    private List<BabyHangupSceneItem> mBabyHangupSceneItemList;

    //记录之前点击过的
    private BabyHangupSceneItem mPreSceneItem;


    //点开购买宝宝
    private PosBabyData mPosData;
    /// <summary>
    /// These are the buy popup and its parts. mPosData holds the offer last shown by BuyBaby, and
    /// OnBuyBabyBuy reads it again when the buy button is pressed.
    /// </summary>
    private GameObject mBuyBaby;
    private GameObject mBuyClose;
    private GameObject mBuyBtn;
    private UILabel mBuyPrice;
    private UILabel mBabyName;
    private UITexture mBabyIcon;

    /// <summary>
    /// Tween on the tab-list container. It plays forward when a scene is chosen and reverses after
    /// a risk event.
    /// </summary>
    private TweenPosition mTabItemListTween;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    #region Init
    private void Init()
    {
        mTabScrollView = transform.FindChild("content/CB/content/babyitemlist").GetComponent<UIScrollView>();
        mTabScrollBar = transform.FindChild("content/CB/content/babydropdown").GetComponent<UIScrollBar>();
        SetSortOrder(mTabScrollView.panel);
        mTabScrollBar.value = 0;
        mTabListItem = transform.FindChild("content/CB/content/babyitemlist/uigrid");
        mTabItem = mTabListItem.FindChild("babyitem").gameObject;
        mNpcObjList = new List<NpcObject>();
        mBabyHangupTabItemList = new List<BabyHangupTabItem>();


        mSceneScrollView = transform.FindChild("content/CC/content/sceneitemlist").GetComponent<UIScrollView>();
        mSceneScrollBar = transform.FindChild("content/CC/content/scenedropdown").GetComponent<UIScrollBar>();
        SetSortOrder(mSceneScrollView.panel);
        mSceneScrollBar.value = 0;
        mSceneListItem = transform.FindChild("content/CC/content/sceneitemlist/uigrid");
        // The scene template sits outside its grid, unlike the baby template, which is a child of
        // the tab grid.
        mSceneItem = transform.FindChild("content/CC/content/sceneitem").gameObject;


        mBuyBaby = transform.FindChild("content/CC/content/buybaby").gameObject;
        mBuyClose = transform.FindChild("content/CC/content/buybaby/closebtn").gameObject;
        mBuyBtn = transform.FindChild("content/CC/content/buybaby/buybtn").gameObject;
        mBuyPrice = transform.FindChild("content/CC/content/buybaby/buybtn/price").GetComponent<UILabel>();
        mBabyName = transform.FindChild("content/CC/content/buybaby/title/name").GetComponent<UILabel>();
        mBabyIcon = transform.FindChild("content/CC/content/buybaby/Texture").GetComponent<UITexture>();

        mBabyHangupSceneItemList = new List<BabyHangupSceneItem>();
        mBabyHangupObjList = new List<BabyHangupObj>();

        mTabItemListTween = transform.FindChild("content/CB/content").GetComponent<TweenPosition>();

        // The lists are built before the dispatcher listeners are added, so events that arrive
        // afterwards find the item lists filled.
        InitBabyItemList();
        InitSceneItemList();
        RisEventListener();
    }

    //初始化英雄的列表
    private void InitBabyItemList()
    {


        // Hero config and the main role's current hangups are read fresh on each call, so a
        // rebuild through FreshBabyList picks up newly added babies.
        List<NpcObject> mNpcObjList = ConfigManager.Instance.HeroConfigClass.GetAllHero();
        List<BabyHangupObj> mAllBabyList = ServiceManager.ServiceScene.GetMainRole().GetBabyHangups();

        int ItemWidth = 123;//排列间隔

        // k counts only babies, so the tabs sit side by side with no gaps. For example, if heroes
        // 0 and 3 are the only babies, their tabs get index 0 and 1, at x 0 and x 123.
        int k = 0;
        for (int i = 0; i < mNpcObjList.Count; i++)
        {
            if (mNpcObjList[i].isBaby == 1)
            {


                DragItemData mDragItemData = new DragItemData();
                mDragItemData.position = new Vector3(ItemWidth * k, 0f, 0f);
                mDragItemData.scale = Vector3.one;
                mDragItemData.parent = mTabListItem;
                mDragItemData.root = mTabItem;
                mDragItemData.index = k;

                // A baby found among the role's hangups is flagged as hung up before its tab is
                // created. This loop only ever sets the flag to true.
                for (int j = 0; j < mAllBabyList.Count; j++)
                {
                    if (mNpcObjList[i].npcId == mAllBabyList[j].babyid)
                    {
                        mNpcObjList[i].hangup = true;
                        break;
                    }
                }
                BabyHangupTabItem item = BabyHangupTabItem.CreateItem(mNpcObjList[i], mDragItemData);
                mBabyHangupTabItemList.Add(item);
                k++;
            }
        }
    }

    //初始化场景的列表
    private void InitSceneItemList()
    {

        // The field is replaced by the config list. Each scene item's index equals its position in
        // that list, which ChoseSceneBack relies on. Scene i sits at x = 298 * i, for example 596
        // for i = 2.
        mBabyHangupObjList = ConfigManager.Instance.BabyHangupConfigClass.GetAllBabyHangup();
        int ItemWidth = 298;//排列间隔
        for (int i = 0; i < mBabyHangupObjList.Count; i++)
        {
            DragItemData mDragItemData = new DragItemData();
            mDragItemData.position = new Vector3(ItemWidth * i, 0f, 0f);
            mDragItemData.scale = Vector3.one;
            mDragItemData.parent = mSceneListItem;
            mDragItemData.root = mSceneItem;
            mDragItemData.index = i;

            BabyHangupSceneItem item = BabyHangupSceneItem.CreateItem(mBabyHangupObjList[i], mDragItemData);
            mBabyHangupSceneItemList.Add(item);
        }
    }

    //选择宝宝回调
    private void ChoseBabyCallBack(object args)
    {
        // args is the tab index assigned in InitBabyItemList, and it is used directly as a list
        // index.
        int index = (int)args;
        BabyHangupTabItem item = mBabyHangupTabItemList[index];
        int id = item.mHeroData.id; //点击宝宝系的id

        // A baby whose hero id appears as babyid in any hangup config entry is refused with a
        // hint, and no state changes.
        for (int i=0;i<mBabyHangupObjList.Count;i++)
        {
            if (mBabyHangupObjList[i].babyid==id)
            {
                MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("babynowhangup"));
                return;
            }
        }
        

        // The controller state is set before the previously chosen scene item's ClickTypeBtn is
        // called. If no scene has been chosen yet, only the state is stored.
        BabyHangupController.GetInstance().isChooseBaby = true;
        BabyHangupController.GetInstance().ChooseBabyData = item.mHeroData;
        mPreTabItem = item;
        if (mPreSceneItem!=null)
        {
            mPreSceneItem.ClickTypeBtn(null);
        }
    }

    private void RepChooseBabyCallback(object args)
    {
        // Clears only the choice flag; ChooseBabyData is left as it was.
        BabyHangupController.GetInstance().isChooseBaby = false;
    }

    //选择场景的回调
    private void ChoseSceneBack(object args)
    {
        int index = (int)args;
        BabyHangupSceneItem item = mBabyHangupSceneItemList[index];
        // Keeps a single highlighted scene: the old one is un-chosen before the new one is chosen
        // and remembered.
        if (mPreSceneItem!=null)
        {
            mPreSceneItem.OffChoose();
        }
        item.OnChoose();
        mPreSceneItem = item;

        mTabItemListTween.PlayForward();
    }

	

    /// <summary>
    /// Linear search that returns true at the first entry whose babyid equals id, and false for an
    /// empty list.
    /// </summary>
    private bool WhetherHangup(List<BabyHangupObj> _list, int id)
    {
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].babyid == id)
            { 
                return true;
            }
        }
        return false;
    }
    #endregion

    public override void UIFresh(object args)
    {
        // args must be a boxed int; it is passed on as the unlock type.
        int type  = (int)args;
        UnLockTab(type);
    }

    /// <summary>
    /// Types 101 and 102 unlock one hero id each, and 103 unlocks four. Any other type does
    /// nothing. Every matching tab is unlocked, not just the first.
    /// </summary>
    void UnLockTab(int type)
    {
        int count = mBabyHangupTabItemList.Count;
        switch (type)
        {
            case 101:
                for (int i = 0; i < count; i++)
                {
                    if (mBabyHangupTabItemList[i].mHeroData.id == 3000012)
                    {
                        mBabyHangupTabItemList[i].UnLock();
                    }
                }
                break;
            case 102:
                for (int i = 0; i < count; i++)
                {
                    if (mBabyHangupTabItemList[i].mHeroData.id == 3000013)
                    {
                        mBabyHangupTabItemList[i].UnLock();
                    }
                }
                break;
            case 103:
                for (int i = 0; i < count; i++)
                {
                    if (mBabyHangupTabItemList[i].mHeroData.id == 3000011 || mBabyHangupTabItemList[i].mHeroData.id == 3000014
                        || mBabyHangupTabItemList[i].mHeroData.id == 3000015 || mBabyHangupTabItemList[i].mHeroData.id == 3000016)
                    {
                        mBabyHangupTabItemList[i].UnLock();
                    }
                }
                break;
        }
    }

    #region UIEvent
    /// <summary>
    /// Tears down every tab item and rebuilds the list from current config and role data. The list
    /// then reflects babies added since the window opened, including those granted by UIBabyGift.
    /// </summary>
    private void FreshBabyList(object ob)
    {
        for (int i = 0; i < mBabyHangupTabItemList.Count; i++)
        {
            mBabyHangupTabItemList[i].OnDestroy();
        }
        mBabyHangupTabItemList.Clear();

        InitBabyItemList();
    }

    private void UnRisk(object args)
    {
        // args is an npc id. Every tab with that id has its hangup flag flipped and its display
        // refreshed. The tween reverses even when no tab matches.
        int id = (int)args;
        for (int i = 0; i < mBabyHangupTabItemList.Count; i++)
        {
            if (mBabyHangupTabItemList[i].mNpcObject.npcId == id)
            {
                mBabyHangupTabItemList[i].mNpcObject.hangup = !mBabyHangupTabItemList[i].mNpcObject.hangup;
                mBabyHangupTabItemList[i].SetHangupState();
            }
        }

        mTabItemListTween.PlayReverse();
    }

    protected override void OnClickClose(GameObject go)
    {
        base.OnClickClose(go);
        // Closing the window also clears the pending baby choice in the controller.
        BabyHangupController.GetInstance().isChooseBaby = false;
    }

    private void BuyBaby(object ob)
    {
        // args must be a PosBabyData. If its baby has no hero config entry, the method returns and
        // the popup is not shown.
        mPosData = (PosBabyData)ob;
        HeroData mHeroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mPosData.BabyId);
        if (mHeroData == null) return;
        mBuyBaby.SetActive(true);

        mBabyName.text = mHeroData.name;

        // Only coin and diamond costs set the price text. For any other cost type, the label keeps
        // whatever it showed before.
        if (mPosData.CostType==EconomyTypeEnum.Type_Money)
        {
            mBuyPrice.text = mPosData.CostNum + "金币";
        }
        else if (mPosData.CostType == EconomyTypeEnum.Type_Diamond)
        {
            mBuyPrice.text = mPosData.CostNum + "钻石";
        }
        Texture mTexture = (Texture)Resources.Load(mHeroData.shopicon, typeof(Texture));
        mBabyIcon.mainTexture = mTexture;
    }

    private void OnBuyBabyCloce(GameObject go)
    {
        mBuyBaby.SetActive(false);
    }

    /// <summary>
    /// Acts on the offer last stored by BuyBaby. Cost types other than coins and diamonds do
    /// nothing.
    /// </summary>
    private void OnBuyBabyBuy(GameObject go)
    {
        if (mPosData.CostType == EconomyTypeEnum.Type_Money)
        {
            int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
            
            // The cost may equal the balance: with 100 coins and a cost of 100, the purchase goes
            // through and leaves 0. When coins are short, a hint shows and the coin shop opens,
            // and the popup stays open.
            if (mPosData.CostNum>coin)
            {
                MsgHintController.getInstance().Hint("金币不足，请充值！");
                GoldShopController.getInstance().InitUi();
                return;
            }
            else
            {
                // Coins are spent by adding the negative cost. The baby is then added, the tab
                // list rebuilt and the popup hidden.
                ServiceManager.ServiceScene.GetMainRole().AddCoin(-mPosData.CostNum);
                ServiceManager.AddNPC(mPosData.BabyId);
                MsgHintController.getInstance().Hint("购买成功");
                FreshBabyList(null);
                OnBuyBabyCloce(null);
            }
        }
        else if (mPosData.CostType == EconomyTypeEnum.Type_Diamond)
        {
            // Diamond costs are checked against GetGold and spent through AddGold, under the same
            // rules as coins.
            int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
            if (mPosData.CostNum > gold)
            {
                MsgHintController.getInstance().Hint("钻石不足，请充值！");
                DiamondShopController.getInstance().InitUi();
                return;
            }
            else
            {
                ServiceManager.ServiceScene.GetMainRole().AddGold(-mPosData.CostNum);
                ServiceManager.AddNPC(mPosData.BabyId);
                MsgHintController.getInstance().Hint("购买成功");
                FreshBabyList(null);
                OnBuyBabyCloce(null);
            }
        }
    }
    #endregion

    #region 事件管理
    /// <summary>
    /// Every listener added here has a matching removal in RemoveListener, so keep the two in step
    /// when events change.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mBuyBtn).onClick = OnBuyBabyBuy;
        UIEventListener.Get(mBuyClose).onClick = OnBuyBabyCloce;

        IClientEventManager.ClientDispatcher.AddEventListener(BabyHangupController.Event_ChangeBaby, ChoseBabyCallBack);
        IClientEventManager.ClientDispatcher.AddEventListener(BabyHangupController.Event_RepChooseBaby, RepChooseBabyCallback);
        IClientEventManager.ClientDispatcher.AddEventListener(BabyHangupController.Event_ChangeScene, ChoseSceneBack);
        IClientEventManager.ClientDispatcher.AddEventListener(BabyHangupController.Event_BabyRisk, UnRisk);
        IClientEventManager.ClientDispatcher.AddEventListener(BabyHangupController.Event_AddBaby, BuyBaby);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_FreshBabyHangup", FreshBabyList);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mBuyBtn).onClick = null;
        UIEventListener.Get(mBuyClose).onClick = null;

        IClientEventManager.ClientDispatcher.RemoveEventListener(BabyHangupController.Event_ChangeBaby, ChoseBabyCallBack);
        IClientEventManager.ClientDispatcher.RemoveEventListener(BabyHangupController.Event_RepChooseBaby, RepChooseBabyCallback);
        IClientEventManager.ClientDispatcher.RemoveEventListener(BabyHangupController.Event_ChangeScene, ChoseSceneBack);
        IClientEventManager.ClientDispatcher.RemoveEventListener(BabyHangupController.Event_BabyRisk, UnRisk);
        IClientEventManager.ClientDispatcher.RemoveEventListener(BabyHangupController.Event_AddBaby, BuyBaby);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_FreshBabyHangup", FreshBabyList);
    }
    #endregion

    #region Destroy

    /// <summary>
    /// Tears down the item scripts and resets the controller's scene name and the remembered
    /// selections. It then removes the dispatcher listeners so later events no longer reach this
    /// window.
    /// </summary>
    public override void Destroy()
    {
        base.Destroy();
        for (int i = 0; i < mBabyHangupSceneItemList.Count; i++)
        {
            mBabyHangupSceneItemList[i].OnDestroy();
        }
        mBabyHangupSceneItemList.Clear();
        for (int i = 0; i < mBabyHangupTabItemList.Count; i++)
        {
            mBabyHangupTabItemList[i].OnDestroy();
        }

        BabyHangupController.GetInstance().ChooseSceneName = String.Empty;
        mPreTabItem = null;
        mPreSceneItem = null;

        RemoveListener();
    }

    #endregion
}
