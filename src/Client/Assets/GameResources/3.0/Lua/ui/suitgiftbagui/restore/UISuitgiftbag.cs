/*
 * Shows the suit gift bags from the charge config as a horizontal carousel. CreateSuit clones a
 * card template once per id, 500 units apart under mGrid1, and wraps each clone in a SuitgiftBag
 * keyed by its index. The arrow buttons tween mGrid1 by 500 and move one card to the far side, so
 * the row wraps, while mBtnPos tracks the lit card. SuitgiftMono ticks the controller countdown
 * about once a second, and UpdataTime steps right at 0. A matching Event_PayCallBack grants the
 * lit card's rewards and closes the popup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISuitgiftbag : UIBase
{
    UIScrollView mScrollerView;
    private Transform mGrid1;
    private Transform mGrid2;
    private GameObject mSuitgiftbadli;
    private GameObject mCloseBtn;
    private GameObject mLBtn;
    private GameObject mRBtn;
    /// <summary>
    /// Cards keyed by creation index 0..n-1; the same index is the card GameObject's name under
    /// mGrid1.
    /// </summary>
    private Dictionary<int ,SuitgiftBag> mGifts;
    /// <summary>
    /// Target local x of mGrid1; starts at 0 and moves by 500 on each arrow click.
    /// </summary>
    private int mXPos;
    /// <summary>
    /// Card that the next arrow click repositions and highlights; both arrow handlers step it
    /// within 0..Count-1.
    /// </summary>
    private int centerID = 1;
    private SuitgiftMono mSuitGiftMono;
    private GameObject mShopBtn;
    /// <summary>
    /// Index of the highlighted card; Confirm grants the rewards of mGifts[mBtnPos].
    /// </summary>
    private int mBtnPos;
    private string mStr;
    private string[] mArrs;
    private CarbonReward mData;
    private bool isLeft = false;
    private bool isRight = false;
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
        mScrollerView = transform.FindChild("content/CC/content/scrollview").GetComponent<UIScrollView>();
		base.SetSortOrder(mScrollerView.panel);
		mGrid1 = mScrollerView.transform.FindChild("uigrid1");
		mGrid2 = mScrollerView.transform.FindChild("uigrid2");
		mSuitgiftbadli = mScrollerView.transform.FindChild("case").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/bg/btn/closebtn").gameObject;
		mLBtn = transform.FindChild("content/CC/content/btn/Lbtn").gameObject;
		mRBtn = transform.FindChild("content/CC/content/btn/Rbtn").gameObject;
        mShopBtn = transform.FindChild("content/CC/content/btn/btn").gameObject;

        mGifts = new Dictionary<int, SuitgiftBag>();
        mBtnPos = 0;

        // In full-screen mode the buy button's collider becomes a fixed 540 by 566 box centred 256
        // units up.
        if (GameConfig.GetFullScreen() == 1)
        {
            mShopBtn.GetComponent<BoxCollider>().center = new Vector3(0, 256, 0);
            mShopBtn.GetComponent<BoxCollider>().size = new Vector3(540, 566, 0);
        }

        // A failed limit check tints the buy button black; ShopBtn then shows a hint instead of
        // paying.
        if(!ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
        {
            mShopBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
        }

        // ShowEffect iterates mGifts, so CreateSuit must run before it.
        StartTime();
        InitMono();
        CreateSuit();
        ShowEffect();
        RisEventListener();
    }
    #endregion

    #region Suitgiftbagline
    public void InitMono()
    {
        // Its Update drives the controller countdown once registered; Destroy unregisters it.
        mSuitGiftMono = new SuitgiftMono();
        mSuitGiftMono.ClassName = "SuitgiftMono";
        SceneScriptManager.Reg(mSuitGiftMono);
    }
    #endregion

    private void ShowEffect()
    {
        // Lights only the card whose key equals mBtnPos; mBtnPos starts at 0, so card 0 is lit and
        // the rest are hidden.
        foreach (int i in mGifts.Keys)
        {
            if (i == mBtnPos)
                mGifts[i].ShowEffect();
            else
                mGifts[i].HideEffect();
        }
    }

    /// <summary>
    /// Turns on the three effect nodes of card 0 and off those of cards 1 and 2; it expects mGrid1
    /// to hold cards named 0, 1 and 2, each with children 0, 1 and 2 that own an effect node.
    /// </summary>
    private void SetEffect0()
    { 
       for(int i = 0; i < 3; i ++)
       {
           if (i != 0)
           {
               for (int j = 0; j < 3 ; j ++)
               {
                   mGrid1.FindChild(i + "/" + j + "/effect").gameObject.SetActive(false);
               }
           }
           else
           {   
                for (int j = 0; j < 3 ; j++)
                {
                    mGrid1.FindChild(i + "/" + j + "/effect").gameObject.SetActive(true);
                }
           }
       }
    }

     /// <summary>
     /// Lights card 1 only, with the same layout requirement as SetEffect0.
     /// </summary>
     private void SetEffect1()
    { 
       for(int i = 0; i < 3; i ++)
       {
           if (i != 1)
           {
               for (int j = 0; j < 3 ; j ++)
               {
                   mGrid1.FindChild(i + "/" + j + "/effect").gameObject.SetActive(false);
               }
           }
           else
           {   
                for (int j = 0; j < 3 ; j++)
                {
                    mGrid1.FindChild(i + "/" + j + "/effect").gameObject.SetActive(true);
                }
           }
       }
    }

     /// <summary>
     /// Lights card 2 only, with the same layout requirement.
     /// </summary>
     private void SetEffect2()
    { 
       for(int i = 0; i < 3; i ++)
       {
           if (i != 2)
           {
               for (int j = 0; j < 3 ; j ++)
               {
                   mGrid1.FindChild(i + "/" + j + "/effect").gameObject.SetActive(false);
               }
           }
           else
           {   
                for (int j = 0; j < 3 ; j++)
                {
                    mGrid1.FindChild(i + "/" + j + "/effect").gameObject.SetActive(true);
                }
           }
       }
    }


    /// <summary>
    /// Links UpdataTime to the controller so every countdown tick reaches this view.
    /// </summary>
    private void StartTime()
    {
        int i = SuitgiftbagController.getInstance().GetTime();
        SuitgiftbagController.getInstance().SetTimerCallBack(UpdataTime);
    }

    private void UpdataTime()
    {
       int i = SuitgiftbagController.getInstance().GetTime();
	   // Runs on the tick that brings the count to 0. It steps the carousel right and restarts the
	   // countdown at 300, so with no clicks the row advances every 300 ticks.
	   if(i == 00)
       {
           RightBtn(null);
           SuitgiftbagController.getInstance().ReseTime();
       }
    }


    #region listener
    void RisEventListener()
    {
		// The pay listener is the only subscription outside this view's widgets; RemoveListener
		// removes it with the same event name and handler.
		UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
		UIEventListener.Get(mLBtn.gameObject).onClick = LeftBtn;
        UIEventListener.Get(mRBtn.gameObject).onClick = RightBtn;
        UIEventListener.Get(mShopBtn.gameObject).onClick = ShopBtn;
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    void RemoveListener()
    {
		UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
		UIEventListener.Get(mLBtn.gameObject).onClick = null;
        UIEventListener.Get(mRBtn.gameObject).onClick = null;
        UIEventListener.Get(mShopBtn.gameObject).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
    #endregion

    #region CreatePlayer
    void CreateSuit()
    {
        List<int> listId = ConfigManager.Instance.ChargeConfigClass.GetSuitGiftbagId();
        for (int i = 0; i < listId.Count; i++)
        {
            // Example with three ids: clones named 0, 1 and 2 sit at local x 0, 500 and 1000 under
            // mGrid1.
            GameObject item = GameObjectTool.Instantiate(mSuitgiftbadli);
            item.SetActive(true);
            item.name = i + "";
            Vector3 mPos = new Vector3(i * 500, 0, 0);
            item.transform.parent = mGrid1;
            item.transform.localPosition = mPos;
            item.transform.localScale = Vector3.one;


            SuitgiftBag itemLogic = SuitgiftBag.CreateSuitgiftBag(listId[i], item);
            mGifts.Add(i, itemLogic);
        }
        CheckLeftRightBtn();
    }




    void CheckLeftRightBtn()
    {
        // Only a single card hides both arrows; with zero or several cards they stay visible.
        if (mGifts.Count == 1)
        {
            mLBtn.gameObject.SetActive(false);
            mRBtn.gameObject.SetActive(false);
        }
    }
    #endregion

    #region Btn
    void LeftBtn(GameObject go)
    {
        // Acts only while this view's transform still exists, since the countdown can also call
        // RightBtn through UpdataTime.
        if (transform != null)
        {
            isLeft = true;
            if (isRight)
            {
                isRight = false;
            }
            // A manual move restarts the countdown, which postpones the next automatic step.
            SuitgiftbagController.getInstance().ReseTime();
            mXPos += 500;
            // iTween moves mGrid1's local x to mXPos over one second.
            iTween.MoveTo(mGrid1.gameObject, iTween.Hash("x", mXPos, "time", 1, "islocal", true));

            int currentId = centerID;
            // isShowId is the card before centerID, wrapping from 0 to the last index; setShowId
            // is centerID itself, wrapped to 0 if it is out of range.
            int isShowId = centerID - 1;
            if (isShowId < 0)
            {
                isShowId = mGifts.Count - 1;
            }
            int setShowId = currentId;

            if (setShowId > mGifts.Count - 1)
            {
                setShowId = 0;
            }
            Debug.Log("LeftBtn:" + setShowId + "=" + isShowId + "-500;centerID=" + centerID + "");
            // Trace with three cards at x 0, 500, 1000 and centerID 1: card 1 moves to x -500,
            // mBtnPos becomes 1 with SetEffect1, and centerID steps to 2.
            mGifts[setShowId].root.transform.localPosition = mGifts[isShowId].root.transform.localPosition - new Vector3(500, 0, 0);
            // Only centerID 0, 1 and 2 change the highlight; other values leave mBtnPos and the
            // effects as they were.
            if (centerID == 0)
            {
                mBtnPos = 0;
                SetEffect0();
            }
            else if (centerID == 1)
            {
                mBtnPos = 1;
                SetEffect1();
            }
            else if (centerID == 2)
            {
                mBtnPos = 2;
                SetEffect2();
            }

            // Advances with wrap-around; with three cards the sequence is 0, 1, 2, 0.
            centerID++;
            if (centerID > mGifts.Count - 1)
            {
                centerID = 0;
            }
        }

    }

    void RightBtn(GameObject go)
    {
        if (transform != null)
        {
            isRight = true;
            if (isLeft)
            {
                isLeft = false;
            }
            SuitgiftbagController.getInstance().ReseTime();
            // Shifts the row 500 to the left, the opposite of LeftBtn.
            mXPos -= 500;
            iTween.MoveTo(mGrid1.gameObject, iTween.Hash("x", mXPos, "time", 1, "islocal", true));

            int currentId = centerID ;
            int isShowId = centerID - 1;
            if (isShowId < 0)
            {
                isShowId = mGifts.Count - 1;
            }
            int setShowId = currentId ;

            if (setShowId > mGifts.Count - 1)
            {
                setShowId = 0;
            }
            Debug.Log("RightBtn:" + setShowId + "=" + isShowId + "+500;centerID=" + centerID + "");
            // The card at centerID is placed 500 right of the card before it; e.g. with centerID
            // 1, card 1 goes 500 right of card 0.
            mGifts[setShowId].root.transform.localPosition = mGifts[isShowId].root.transform.localPosition + new Vector3(500, 0, 0);
            if (centerID == 0)
            {
                mBtnPos = 0;
                SetEffect0();
            }
            else if (centerID == 1)
            {
                mBtnPos = 1;
                SetEffect1();
            }
            else if (centerID == 2)
            {
                mBtnPos = 2;
                SetEffect2();
            }


            // Remaps after the decrement. Traced with three cards: 1 goes to 0 and then becomes 2,
            // 2 goes to 1 and then becomes 0, and 0 goes to -1 and then becomes 1.
            centerID--;
            if (centerID == 1)
            {
                centerID = 0;
            }
            else if (centerID == 0)
            {
                centerID = mGifts.Count - 1;
            }
            else if (centerID < 0)
            {
                centerID = mGifts.Count - 2;
            }
        }
    }
    #endregion

    #region Charge
    private void OnPayCallBack(object obj)
    {
        // The payload is cast to string, so a payload of any other type throws here.
        string itemId = (string)obj;
        Debug.Log("get pay : " + itemId);

        // Only ids matching Suit_Charge grant the gift; other purchases are ignored by this view.
        if (IAPPropID.IDContrains("Suit_Charge", itemId))
        {
            // Confirm runs before closing because it reads mGifts, which Destroy clears and sets
            // to null.
            Confirm();
            CloseBtn(null);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UserUserBuyGift", null);
        }
    }
    private void ShopBtn(GameObject go)
    {
        // When the limit check fails, the purchase is refused with a hint and payment is never
        // started.
        if(!ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
        {
            MsgHintController.getInstance().Hint("你已购买该套装礼包！！");
            return;
        }

        DXIGame.Pay("Suit_Charge");
    }

    void Confirm()
    {
        // The highlighted card's charge config id selects the rewards and is also recorded through
        // SetAstrictshop.
        int itemtype = mGifts[mBtnPos].data;
        GetGiftData(itemtype);
        ServiceManager.ServiceScene.GetMainRole().SetAstrictshop(itemtype + "");
    }

    void GetGiftData(int giftid)
    {
        ChargeData dates = ConfigManager.Instance.ChargeConfigClass.GetChargeData(giftid);
        List<CarbonReward> list = new List<CarbonReward>();
        mStr = dates.items;
        // items is a ';'-separated list of 'type,id,num' triples; each part needs three integers,
        // or int.Parse or the array index throws.
        mArrs = mStr.Split(';');
        foreach (string item in mArrs)
        {
            CarbonReward r = new CarbonReward();
            string[] vStrs = item.Split(',');
            r.type = int.Parse(vStrs[0]);
            r.id = int.Parse(vStrs[1]);
            r.num = int.Parse(vStrs[2]);
            list.Add(r);
        }
        string info = string.Empty;
        // Types 2, 1, 3 and 4 grant coins, gold, an item or a hero; any other type grants nothing
        // and reuses the previous hint text.
        for (int i = 0; i < mArrs.Length; i++)
        {
            mData = list[i];
            if (mData.type == 2)
            {
                ServiceManager.AddCoin(mData.num);
                info = string.Format(TextItemManager.getInstance().GetText("coin_formation"), mData.num);
            }
            else if (mData.type == 1)
            {
                ServiceManager.AddGold(mData.num);
                info = string.Format(TextItemManager.getInstance().GetText("gold_formation"), mData.num);
            }
            else if (mData.type == 3)
            {
                ServiceManager.AddItem(mData.id, mData.num);
                ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
                info = itemData.name;
            }
            else if (mData.type == 4)
            {
                ServiceManager.AddNPC(mData.id);
                HeroData nameData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
                info = nameData.name;
            }
            string hint = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
            hint = string.Format(hint, info);
            // Hints are staggered 0.4 seconds apart, so three rewards appear at 0, 0.4 and 0.8
            // seconds.
            MsgHintController.getInstance().DelayHint(hint, 0.4f * i);
        }
    }
    #endregion


    #region BtnCallback

    void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/suitgiftbagui/suitgiftbagui");
    }
    #endregion


    public override void Destroy()
    {
        // Listeners and the ticking SuitgiftMono are released before the cards, and base cleanup
        // runs last.
        RemoveListener();
        if (mSuitGiftMono != null)
        {
            SceneScriptManager.UnReg(mSuitGiftMono);
            mSuitGiftMono = null;
        }
        foreach (var item in mGifts.Values)
        {
            item.OnDestroy();
        }
        mGifts.Clear();
        mGifts = null;
        base.Destroy();
    }
}

/// <summary>
/// Feeds frame time into the shared SuitgiftbagController countdown.
/// </summary>
public class SuitgiftMono : IMonoBase
{
    private float mIndex;

    public SuitgiftMono()
        : base()
    {

    }

    public override void Update()
    {
        base.Update();

        mIndex += Time.deltaTime;
        // Calls Timer about once a second; the excess over 1 is dropped, e.g. an accumulated 1.02
        // resets to 0.
        if (mIndex >= 1)
        {
            mIndex = 0;
            SuitgiftbagController.getInstance().Timer();
        }
    }
}


/// <summary>
/// One carousel card: it wraps a cloned template, loads its charge config entry by id, and fills
/// the name, price label, icon and three reward slots.
/// </summary>
public class SuitgiftBag
{

    public GameObject root;
    private AsynTexture mIcon;
    private UILabel mName;
    private GameObject mShopBtn;
    private UILabel mLabel;
    /// <summary>
    /// Charge config id for this card, set by CreateSuitgiftBag before Init reads it.
    /// </summary>
    public int
        data;
    private ChargeData chargedata;
    private string[] mArr;
    private string str;
    private CarbonReward mReward;
    private List<CarbonReward> mGifts;
    private GameObject[] mStar;
    private List<GameObject> mEffects;
    public SuitgiftBag()
    {

    }

    public static SuitgiftBag CreateSuitgiftBag(int _data, GameObject _root)
    {
        SuitgiftBag cell = new SuitgiftBag();
        cell.root = _root;
        cell.data = _data;
        // Init must follow the root and data assignments, since it finds child nodes under root
        // and loads config by data.
        cell.Init();
        return cell;
    }

    private void Init()
    {
        mIcon = root.transform.FindChild("head/icon").GetComponent<AsynTexture>();
        mName = root.transform.FindChild("kuangbg/name").GetComponent<UILabel>();
        mShopBtn = root.transform.FindChild("btn").gameObject;
        mLabel = root.transform.FindChild("Label").GetComponent<UILabel>();
        mEffects = new List<GameObject>();
        for (int i = 0; i < 3; i++)
            mEffects.Add(root.transform.FindChild(i + "/effect").gameObject);


        mReward = new CarbonReward();
        mGifts = new List<CarbonReward>();
        SetData();
    }

    private void SetData()
    {
        chargedata = ConfigManager.Instance.ChargeConfigClass.GetChargeData(data);

        // The card's buy button is tinted black for charge id 1025 or when the limit check fails.
        if(chargedata.id == 1025 ||  !ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
        {
            mShopBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
        }

        str = chargedata.items;
        // Same 'type,id,num' triple format as GetGiftData parses.
        mArr = str.Split(';');
        foreach (string text in mArr)
        {
            CarbonReward reward = new CarbonReward();
            string[] vStrs = text.Split(',');
            reward.type = int.Parse(vStrs[0]);
            reward.id = int.Parse(vStrs[1]);
            reward.num = int.Parse(vStrs[2]);
            mGifts.Add(reward);
        }

        string url = chargedata.giftpic;
        mIcon.SetData(url, Vector3.one);

        // Fills slot nodes 0, 1 and 2 from the first three rewards, so items must hold at least
        // three entries. For types 3 and 4 the frame and back sprites follow the reward's quality.
        for (int i = 0; i < 3; i++)
        {
            Transform item = root.transform.FindChild(i + "");
            AsynTexture icon = item.transform.FindChild("headpic").GetComponent<AsynTexture>();
            UISprite iconKuang = item.transform.FindChild("kuang").GetComponent<UISprite>();
            UISprite iconback = item.transform.FindChild("back").GetComponent<UISprite>();
            mReward = mGifts[i];
            if (mReward.type == 3)
            {
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(mReward.id);
                iconKuang.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                iconback.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                icon.SetData(data.icon, Vector3.one);

            }
            else if (mReward.type == 4)
            {
                HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mReward.id);
                iconKuang.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                iconback.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                icon.SetData(data.icon, Vector3.one);
            }
            // Every slot icon gets the click handler, including slots whose reward is neither an
            // item nor a hero.
            UIEventListener.Get(icon.gameObject).onClick = ClickIconEvent;
        }
        string format = TextItemManager.getInstance().GetText("packagecharge");
        mLabel.text = string.Format(format, chargedata.sale);
        mName.text = chargedata.name;
        Debug.LogError(chargedata.name);
    }

    public void ShowEffect()
    {
        foreach (var item in mEffects)
        {
            item.SetActive(true);
        }

    }

    public void HideEffect()
    {
        foreach (var item in mEffects)
        {
            item.SetActive(false);
        }
    }

    private void ClickIconEvent(GameObject go)
    {
        // Sets the countdown to 800, a longer pause than the 300 the arrows use.
        SuitgiftbagController.getInstance().ReseTimeTitle();
        // The icon sits under a slot named 0, 1 or 2, so the parent's name is the index into
        // mGifts.
        int itemId = int.Parse(go.transform.parent.name);
        CarbonReward v_data = mGifts[itemId];

        if (v_data.type == 3)
        {
            ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(v_data.id);
            EquitmentDetailController.getInstance().SetType(4);
            EquitmentDetailController.getInstance().SetData(item.id);
            EquitmentDetailController.getInstance().InitUi();
        }
        else if (v_data.type == 4)
        {
            // Heroes are previewed as an NpcObject with isFormation 0 and level 1.
            NpcObject obj = new NpcObject();
            obj.npcId = v_data.id;
            obj.isFormation = 0;
            obj.level = 1;
            HeroDetailController.getInstance().SetType(3);
            HeroDetailController.getInstance().SetData(obj);
            HeroDetailController.getInstance().InitUi();
        }
    }
    //显示星星
    private void ShowStar(int quality)
    {
        for (int i = 0; i < quality; i++)
        {
            mStar[i].gameObject.SetActive(true);  
        }
    }

    #region listener
    void RisEventListener()
    {
        UIEventListener.Get(mShopBtn.gameObject).onClick = ShopBtn;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mShopBtn.gameObject).onClick = null;
    }
    #endregion

    private void ShopBtn(GameObject go)
    {
        Debug.Log(data);
    }

    /// <summary>
    /// Drops references and empties the lists; the card's GameObject is not destroyed here.
    /// </summary>
    public void OnDestroy()
    {
        root = null;
        mIcon = null;
        mName = null;
        mShopBtn = null;
        mLabel = null;
        chargedata = null;
        mReward = null;
        mArr = null;
        mGifts.Clear();
        mGifts = null;
        mStar = null;
        mEffects.Clear();
        mEffects = null;
    }
}
