/*
 * Drives the card-draw screen. Its select panel holds normal and super draw buttons (single or
 * ten), a free-ticket button and a strip showing progress toward two cumulative rewards, and its
 * draw panel plays the reveal. A click checks and deducts the price locally, switches to the draw
 * panel and asks LotteryController for the draw. The registered EventDrawSingleCard and
 * EventDrawTenCards handlers then fill the card views and start a timed state machine on the
 * LotteryGetCardMono delegate; it shares state, mtime, mFrame and the names list and ends on a tap
 * hint. Tapping runs ResumContent, which resets that shared state for the next draw.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns one LotteryGetCardMono for its whole life: it is created and registered in Init and
/// unregistered in Destroy.
/// </summary>
public class UILottery : UITop
{
    /// <summary>
    /// Shown while idle; ShowLottery and HideLottery swap it with mLotteryPanel.
    /// </summary>
    private Transform mSelectPanel;
    /// <summary>
    /// Parent of the single-draw view, the ten-draw grid and the tap-to-continue hint.
    /// </summary>
    private Transform mLotteryPanel;
    private Transform mSimplePanel;
    private Transform mTenPanel;

    /// <summary>
    /// Three views of a single-draw result. The coin, item and hero branches of GetSingleCard each
    /// turn one of them on and hide the other two.
    /// </summary>
    private Transform mItemCard;
    private Transform mHeroCard;
    private Transform mItemIcon;

    /**ten*/
    private Transform mTenItemContent;


    //equitment
    private Transform mTenShowContent;

    private GameObject mNormalLeftBtn;
    private GameObject mNormalRightBtn;
    /// <summary>
    /// Sits under drawcard2 and takes the place of mSuperLeftBtn while the role holds item 4004.
    /// </summary>
    private GameObject mNormalFreeBtn;
    private UILabel mFreeCount;
    private GameObject mSuperLeftBtn;
    private GameObject mSuperRightBtn;
    /// <summary>
    /// Tap-to-continue overlay shown at the end of every reveal; its click runs ResumContent.
    /// </summary>
    private GameObject mHint;

    /// <summary>
    /// Full-screen draw effect, on from the first reveal frame until the end hint appears.
    /// </summary>
    private GameObject mShowCardEffect;

    private GameObject mPreViewBtn1;
    private GameObject mPreViewBtn2;
    private int mLotteryType;
    /// <summary>
    /// Pool passed to LotteryController.LotteryReward: 1 for the normal buttons, 2 for the super
    /// and free buttons.
    /// </summary>
    private int mSeletType;
    /// <summary>
    /// True while the draw panel is shown; OnClickClose reads it to step back to the select panel
    /// instead of closing the UI.
    /// </summary>
    private bool islottery;
    private bool isdrawing;

    /// <summary>
    /// Reward strip with slots named "0" and "1" plus the hint1 and hint2 objects.
    /// </summary>
    private Transform mRewardPanel;

    /// <summary>
    /// Per-frame callback host; the reveal updates are attached with SetDelegate and detached with
    /// DelDelegate.
    /// </summary>
    private LotteryGetCardMono mGetCardMono;
    private bool mShowUserGuideNotice;

    /// <summary>
    /// Cached reward entries for slot "0" (nest) and slot "1" (last). ShowReward compares fresh
    /// lookups to these by reference to decide whether an icon must be redrawn.
    /// </summary>
    private LotteryRewardData nestreward;
    private LotteryRewardData lastreward;



    #region ani data
    /// <summary>
    /// Reveal phase: 1 opening effect, 2 card display, 3 end hint; -1 when no reveal is running.
    /// </summary>
    private int state = -1;

    /// <summary>
    /// Seconds spent in the current phase, advanced by Time.deltaTime at the end of each update
    /// call.
    /// </summary>
    private float mtime;
    /// <summary>
    /// One-shot flags: each phase does its setup on the first update where its flag is false and
    /// afterwards only waits on mtime.
    /// </summary>
    private bool mShowEffect;
    /// <summary>
    /// Phase durations keyed by state. ShowSimpeCard and ShowTenCard fill it with Add and
    /// ResumContent empties it, so a second reveal started before that clear would throw on the
    /// duplicate key.
    /// </summary>
    private Dictionary<int, float> mFrame = new Dictionary<int, float>();
    private bool mShowCard;
    private bool mShowHint;

    /// <summary>
    /// Next grid slot to reveal in a ten draw.
    /// </summary>
    private int mShowIndex;

    /// <summary>
    /// Ten-draw mode: 1 reveals grid slots one by one, 2 shows one hero or equipment card
    /// full-size. Locals and parameters named type in other methods hide this field.
    /// </summary>
    private int type;

    /// <summary>
    /// Showcase flags for the effect, the card scale-in and the hint binding; TenSimpleCardHint
    /// clears all three.
    /// </summary>
    private bool mShowHeroCardEffect;
    private bool mShowHeroCard;
    private bool mShowHeroCardHint;

    #endregion

    /// <summary>
    /// Items of the current draw as delivered by the controller event; index i matches grid slot i.
    /// </summary>
    private List<LotteryItem> mLotteryList;
    /// <summary>
    /// Display names queued in draw order for the get hints; ShowNameHint consumes them through
    /// name_index.
    /// </summary>
    private List<string> names;
    private int name_index;

    /// <summary>
    /// Set when a showcase is closed; tells the next grid tick to reveal that same slot with a
    /// drop-in instead of opening the showcase again.
    /// </summary>
    private bool isGet = false;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {

        // All lookups use fixed hierarchy paths. If a child is renamed, FindChild returns null and
        // the following .gameObject or GetComponent call throws.
        mSelectPanel = transform.FindChild("content/CC/selectpanel");
        mLotteryPanel = transform.FindChild("content/CC/drawcardpanel");

        mPreViewBtn1 = mSelectPanel.transform.FindChild("drawcard1/previewbtn").gameObject;
        mPreViewBtn2 = mSelectPanel.transform.FindChild("drawcard2/previewbtn").gameObject;


        mRewardPanel = mSelectPanel.FindChild("reward");

        mNormalLeftBtn = mSelectPanel.transform.FindChild("drawcard1/leftbtn").gameObject;
        mNormalRightBtn = mSelectPanel.transform.FindChild("drawcard1/rightbtn").gameObject;
        mNormalFreeBtn = mSelectPanel.transform.FindChild("drawcard2/freebtn").gameObject;
        mFreeCount = mNormalFreeBtn.transform.FindChild("text").GetComponent<UILabel>();
        mSuperLeftBtn = mSelectPanel.transform.FindChild("drawcard2/leftbtn").gameObject;
        mSuperRightBtn = mSelectPanel.transform.FindChild("drawcard2/rightbtn").gameObject;


        mSimplePanel = mLotteryPanel.FindChild("simple");
        mTenPanel = mLotteryPanel.FindChild("ten");

        mItemCard = mSimplePanel.FindChild("item");
        mItemIcon = mSimplePanel.FindChild("icon");
        mHeroCard = mSimplePanel.FindChild("hero");

        mTenItemContent = mTenPanel.FindChild("content");

        mHint = mLotteryPanel.FindChild("hint").gameObject;

        mShowCardEffect = transform.FindChild("content/CC/geteffect").gameObject;

        mTenShowContent = mTenPanel.FindChild("simple");
        //begin
        mSimplePanel.gameObject.SetActive(false);
        mTenPanel.gameObject.SetActive(false);
        mShowCardEffect.SetActive(false);
        names = new List<string>();

        HideLottery();

        // Each cost string is "currencyType-amount" as read by SetCostLabel, so "2-10000" gives
        // the gold sprite and 10000. The Check*Cost methods parse the same strings again, so a
        // price must be changed in both places.
        SetCostLabel("2-10000", mSelectPanel.transform.FindChild("drawcard1/leftbtn/cost"));
        SetCostLabel("2-90000", mSelectPanel.transform.FindChild("drawcard1/rightbtn/cost"));
        SetCostLabel("1-30", mSelectPanel.transform.FindChild("drawcard2/leftbtn/cost"));
        SetCostLabel("1-270", mSelectPanel.transform.FindChild("drawcard2/rightbtn/cost"));

        // The reveal updates add Time.deltaTime on every call, so they rely on this registered
        // mono calling its delegate once per frame.
        mGetCardMono = new LotteryGetCardMono();
        mGetCardMono.ClassName = "mGetCardMono";
        SceneScriptManager.Reg(mGetCardMono);


        // Draws the reward strip for the current count before any listener is bound.
        ShowReward();

        RisEventListener();

        if (UserGuideController.getInstance().GetStep() == 8)
        {
            mShowUserGuideNotice = true;
        }
    }


    /// <summary>
    /// Refreshes the reward strip from the role's lottery count. Slot "0" shows the next reward and
    /// slot "1" the last one from LotteryConfigClass, each with a count of the draws left.
    /// </summary>
    private void ShowReward()
    {
        // Every refresh puts the strip back at its start position and replays the slide-in tween.
        mRewardPanel.localPosition = new Vector3(666, 121, 0);
        mRewardPanel.GetComponent<UITweener>().ResetToBeginning();
        mRewardPanel.GetComponent<UITweener>().enabled = true;
        int count = ServiceManager.ServiceScene.GetMainRole().GetLotteryCount();
        Debug.LogError("lottery count :" + count);
        bool nestchange = false;
        bool lastchange = false;

        LotteryRewardData last = ConfigManager.Instance.LotteryConfigClass.GetLastRewardItem();
        LotteryRewardData nest = ConfigManager.Instance.LotteryConfigClass.GetNestRewardItem(count);
        // Reference comparison: an icon is redrawn only when the config returns a different object
        // than the one cached.
        if (nestreward == null || nestreward != nest)
        {
            nestreward = nest;
            nestchange = true;
        }
        if (lastreward == null || lastreward != last)
        {
            lastreward = last;
            Debug.LogError(last.id);
            lastchange = true;
        }

        Debug.LogError("change :" + nestchange + "  " + lastchange);



        // Two different rewards, so both slots show with their own countdown. With count 7, nest
        // cout 10 and last cout 50, left1 is 3 and left2 is 43, and both are formatted into
        // lottery_rewardleft.
        if (lastreward != nestreward)
        {
            Transform t1 = mRewardPanel.FindChild("0");
            Transform t2 = mRewardPanel.FindChild("1");

            mRewardPanel.FindChild("hint1").gameObject.SetActive(false);
            mRewardPanel.FindChild("hint2").gameObject.SetActive(false);
            mRewardPanel.FindChild("0").gameObject.SetActive(true);
            mRewardPanel.FindChild("1").gameObject.SetActive(true);

            int left1 = nestreward.cout - count;
            int left2 = lastreward.cout - count;
            string text = string.Empty;
            // When zero or fewer draws are left, the text switches to lottery_rewardnext with no
            // number.
            if (left1 > 0)
            {
                text = TextItemManager.getInstance().GetText("lottery_rewardleft");
                text = string.Format(text, left1);
                t1.FindChild("hint/text").GetComponent<UILabel>().text = text;
            }
            else
            {
                text = TextItemManager.getInstance().GetText("lottery_rewardnext");
                t1.FindChild("hint/text").GetComponent<UILabel>().text = text;
            }

            if (left2 > 0)
            {
                text = TextItemManager.getInstance().GetText("lottery_rewardleft");
                text = string.Format(text, left2);
                t2.FindChild("hint/text").GetComponent<UILabel>().text = text;
            }
            else
            {
                text = TextItemManager.getInstance().GetText("lottery_rewardnext");
                t2.FindChild("hint/text").GetComponent<UILabel>().text = text;
            }

            // Icons are redrawn only for slots whose reward changed; the hint texts are rewritten
            // on every refresh.
            if (nestchange)
            {
                SetRewardIcon(nestreward, t1.FindChild("icon"));
            }



            if (lastchange)
            {
                SetRewardIcon(lastreward, t2.FindChild("icon"));
            }
        }
        else
        {
            // Next and last are the same entry, so only slot "1" is used while the count has not
            // passed it. Count 50 with cout 50 still shows slot "1", with the rewardnext text
            // because left is 0.
            if (count <= lastreward.cout)
            {
                //just show 2
                mRewardPanel.FindChild("hint1").gameObject.SetActive(true);
                mRewardPanel.FindChild("hint2").gameObject.SetActive(false);
                mRewardPanel.FindChild("0").gameObject.SetActive(false);
                mRewardPanel.FindChild("1").gameObject.SetActive(true);


                // Same countdown rule as the two-slot branch, written to slot "1" by path.
                int left = lastreward.cout - count;
                string text = string.Empty;
                if (left > 0)
                {
                    text = TextItemManager.getInstance().GetText("lottery_rewardleft");
                    text = string.Format(text, left);
                    mRewardPanel.FindChild("1/hint/text").GetComponent<UILabel>().text = text;
                }
                else
                {
                    text = TextItemManager.getInstance().GetText("lottery_rewardnext");
                    mRewardPanel.FindChild("1/hint/text").GetComponent<UILabel>().text = text;
                }


                if (lastchange)
                {
                    SetRewardIcon(lastreward, mRewardPanel.FindChild("1/icon"));
                }
            }
            else
            {
                //show nothing
                mRewardPanel.FindChild("hint1").gameObject.SetActive(true);
                // Past the last threshold both slots hide and both hint objects show instead.
                mRewardPanel.FindChild("hint2").gameObject.SetActive(true);
                mRewardPanel.FindChild("0").gameObject.SetActive(false);
                mRewardPanel.FindChild("1").gameObject.SetActive(false);
            }
        }


    }

    /// <summary>
    /// Fills an icon widget (back, bg, pic and stars) by reward type. Type 2 is coin with quality-3
    /// frames and no stars, type 3 is an item from ItemsConfigClass and type 4 a hero from
    /// HeroConfigClass.
    /// </summary>
    private void SetRewardIcon(LotteryRewardData data, Transform icon)
    {
        UISprite back = icon.FindChild("back").GetComponent<UISprite>();
        UISprite bg = icon.FindChild("bg").GetComponent<UISprite>();
        AsynTexture pic = icon.FindChild("pic").GetComponent<AsynTexture>();
        Transform stars = icon.FindChild("stars");

        string backname = string.Empty;
        string picname = string.Empty;
        string bgname = string.Empty;

        Debug.Log("UILottery :" + data.itemid + "<------>" + data.type);

        if (data.type == 2)
        {
            //coin

            picname = "force/icons/item/coin";
            // Coins have no quality of their own, so the frame helpers get quality 3.
            bgname = LHelp.GetFrameSpriteNameByQuality(3);
            backname = LHelp.GetFrameBackSpriteNameByQuality(3);

            stars.gameObject.SetActive(false);
        }
        else if (data.type == 3)
        {
            //item
            ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.itemid);
            picname = item.icon;
            backname = LHelp.GetFrameBackSpriteNameByQuality(item.quality);
            // Item types 3 and 4 use the piece frame instead of the normal frame; GetSingleCard
            // and GetTenCard apply the same rule.
            if (item.type == 3 || item.type == 4)
            {
                bgname = LHelp.GetPieceFrameSpriteNameByQuality(item.quality);
            }
            else
            {
                bgname = LHelp.GetFrameSpriteNameByQuality(item.quality);
            }
            stars.gameObject.SetActive(true);
            // Stars are shown for items and heroes and laid out from their quality by
            // LHelp.SetStarPosition.
            LHelp.SetStarPosition(item.quality, stars, stars.childCount, 10);
        }
        else if (data.type == 4)
        {
            //hero
            HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.itemid);
            picname = hero.icon;
            backname = LHelp.GetFrameBackSpriteNameByQuality(hero.quality);
            bgname = LHelp.GetFrameSpriteNameByQuality(hero.quality);
            stars.gameObject.SetActive(true);
            LHelp.SetStarPosition(hero.quality, stars, stars.childCount, 10);
        }
        // ClearData runs before SetData, the order used for every AsynTexture in this class.
        pic.ClearData();
        pic.SetData(picname, Vector3.one);
        bg.spriteName = bgname;
        back.spriteName = backname;
    }

    /// <summary>
    /// Click handler for the two reward icons. The parent's name, which must parse as an integer,
    /// picks nestreward for "0" or lastreward for "1". A null entry returns at once, and any other
    /// index leaves type at 0 so no popup opens.
    /// </summary>
    private void ShowRewardInfo(GameObject go)
    {
        int index = int.Parse(go.transform.parent.name);
        int type = 0;
        int count = 0;
        int itemid = 0;
        if (index == 0)
        {
            if (nestreward != null)
            {
                type = nestreward.type;
                count = nestreward.num;
                itemid = nestreward.itemid;
            }
            else
            {
                return;
            }
        }
        else if (index == 1)
        {
            if (lastreward != null)
            {
                type = lastreward.type;
                count = lastreward.num;
                itemid = lastreward.itemid;
            }
            else
            {
                return;
            }
        }
        // Type 2 opens the prop popup with the coin amount; type 3 opens equipment detail for item
        // type 2 and prop detail otherwise; type 4 opens hero detail.
        if (type == 2)
        {
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(count);
            PropDetailController.getInstance().InitUi();
        }
        else if (type == 3)
        {
            ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemid);
            // A missing item id is logged and no popup opens.
            if (item == null)
            {
                Debug.LogError("item lack id : " + itemid);
                return;
            }
            if (item.type == 2)
            {
                EquitmentDetailController.getInstance().SetType(4);
                EquitmentDetailController.getInstance().SetData(item.id);
                EquitmentDetailController.getInstance().InitUi();
            }
            else
            {
                PropDetailController.getInstance().SetType(1);
                PropDetailController.getInstance().SetData(item.id);
                PropDetailController.getInstance().InitUi();
            }
        }
        else if (type == 4)
        {
            HeroData hero = ConfigManager.Instance.HeroConfigClass.GetHeroData(itemid);
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(hero.id);
            HeroDetailController.getInstance().InitUi();
        }
    }

    /// <summary>
    /// Parses "type-count". Type 1 sets the diamond sprite and type 2 gold; any other type keeps
    /// the current sprite but still writes the count. A string without '-' or with non-numeric
    /// parts throws in the split index or int.Parse.
    /// </summary>
    private void SetCostLabel(string str, Transform cost)
    {
        UILabel text = cost.FindChild("text").GetComponent<UILabel>();
        UISprite pic = cost.FindChild("pic").GetComponent<UISprite>();
        string[] temp = str.Split('-');
        int type = int.Parse(temp[0]);
        int count = int.Parse(temp[1]);
        if (type == 1)
        {
            pic.spriteName = "diamond";
        }
        else if (type == 2)
        {
            pic.spriteName = "gold";
        }
        text.text = count.ToString();
    }

    /// <summary>
    /// Wires every button plus the two controller draw events. RemoveListener undoes each binding,
    /// and Destroy runs it before teardown.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mPreViewBtn1).onClick = ClickPreView1;
        UIEventListener.Get(mPreViewBtn2).onClick = ClickPreView2;
        UIEventListener.Get(mNormalLeftBtn).onClick = ClickNormaolLotteryOnceBtn;
        UIEventListener.Get(mNormalRightBtn).onClick = ClickNormaolLotteryTenBtn;
        UIEventListener.Get(mNormalFreeBtn).onClick = ClickDrawCardFree;
        UIEventListener.Get(mSuperLeftBtn).onClick = ClickSupterLotteryOnceBtn;
        UIEventListener.Get(mSuperRightBtn).onClick = ClickSupterLotteryTenBtn;

        // Both reward icons share ShowRewardInfo, which tells them apart by parent name.
        UIEventListener.Get(mRewardPanel.FindChild("0/icon").gameObject).onClick = ShowRewardInfo;
        UIEventListener.Get(mRewardPanel.FindChild("1/icon").gameObject).onClick = ShowRewardInfo;

        // The end hint is the only way back from a finished reveal; its handler resets the shared
        // reveal state.
        UIEventListener.Get(mHint).onClick = ResumContent;

        // Draw results arrive here: a single draw is shown by GetSingleCard and a ten draw by
        // GetTenCard.
        LotteryController.getInstance().AddEventListener("EventDrawSingleCard", GetSingleCard);
        LotteryController.getInstance().AddEventListener("EventDrawTenCards", GetTenCard);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mPreViewBtn1).onClick = null;
        UIEventListener.Get(mPreViewBtn2).onClick = null;

        UIEventListener.Get(mRewardPanel.FindChild("0/icon").gameObject).onClick = null;
        UIEventListener.Get(mRewardPanel.FindChild("1/icon").gameObject).onClick = null;

        UIEventListener.Get(mHint).onClick = null;
        LotteryController.getInstance().RemoveEventListener("EventDrawSingleCard", GetSingleCard);
        LotteryController.getInstance().RemoveEventListener("EventDrawTenCards", GetTenCard);
        UIEventListener.Get(mNormalLeftBtn).onClick = null;
        UIEventListener.Get(mNormalRightBtn).onClick = null;
        UIEventListener.Get(mNormalFreeBtn).onClick = null;
        UIEventListener.Get(mSuperLeftBtn).onClick = null;
        UIEventListener.Get(mSuperRightBtn).onClick = null;

    }

    /// <summary>
    /// Normal single draw. CheckCost deducts the price before the draw is asked for, then the panel
    /// switches and DrawCard calls the controller. Each paid button sends its own event string
    /// through CSharpRoot.SendEvent.
    /// </summary>
    private void ClickNormaolLotteryOnceBtn(GameObject go)
    {
        if (CheckNormalOnceCost())
        {
            mSeletType = 1;
            ShowLottery();
            DrawCard(1, 1);
            CSharpRoot.Instance.SendEvent("event_009");
        }
        else
        {
            Debug.LogError("cant draw card 1 since no coin");
        }
    }

    /// <summary>
    /// Normal ten draw: same order as the single draw, with count 10 and the "2-90000" price.
    /// </summary>
    private void ClickNormaolLotteryTenBtn(GameObject go)
    {
        if (CheckNormalTenCost())
        {
            mSeletType = 1;
            ShowLottery();
            DrawCard(1, 10);
            CSharpRoot.Instance.SendEvent("event_010");
        }
        else
        {
            Debug.LogError("cant draw card 10 since no coin");
        }

    }

    /// <summary>
    /// Super draws use pool 2 and currency type 1 prices.
    /// </summary>
    private void ClickSupterLotteryOnceBtn(GameObject go)
    {
        if (CheckSuperOnceCost())
        {
            mSeletType = 2;
            ShowLottery();
            DrawCard(2, 1);
            CSharpRoot.Instance.SendEvent("event_011");
        }
        else
        {
            Debug.LogError("cant draw card 1 since no coin");
        }
    }

    private void ClickSupterLotteryTenBtn(GameObject go)
    {
        if (CheckSuperTenCost())
        {
            mSeletType = 2;
            ShowLottery();
            DrawCard(2, 10);
            CSharpRoot.Instance.SendEvent("event_012");
        }
        else
        {
            Debug.LogError("cant draw card 10 since no coin");
        }
    }

    /// <summary>
    /// Uses one item-4004 ticket and asks for pool type 3 while mSeletType is 2, so LotteryReward
    /// gets (3, 2, 1). No SendEvent call is made here.
    /// </summary>
    private void ClickDrawCardFree(GameObject go)
    {
        if (CheckFreeCost())
        {
            mSeletType = 2;
            ShowLottery();
            DrawCard(3, 1);
        }
        else
        {
            Debug.LogError("cant draw card free since no free");
        }
    }

    /// <summary>
    /// Switches to the draw panel with selection 3 but asks for no draw.
    /// </summary>
    private void ClickSelectBtn3(GameObject go)
    {
        mSeletType = 3;
        ShowLottery();
    }

    private void ShowLottery()
    {
        islottery = true;
        mSelectPanel.gameObject.SetActive(false);
        mLotteryPanel.gameObject.SetActive(true);
    }

    /// <summary>
    /// Returns to the select panel and rebuilds the super single slot. With any 4004 tickets the
    /// free button replaces mSuperLeftBtn and shows the count through lottery_hint_free_count; with
    /// none the paid button comes back.
    /// </summary>
    private void HideLottery()
    {
        islottery = false;
        mSelectPanel.gameObject.SetActive(true);
        mLotteryPanel.gameObject.SetActive(false);

        int num = ServiceManager.ServiceScene.GetMainRole().GetItemNum(4004);
        if (num > 0)
        {
            mNormalFreeBtn.SetActive(true);

            string text = TextItemManager.getInstance().GetText("lottery_hint_free_count");
            mFreeCount.text = string.Format(text, num);

            mSuperLeftBtn.SetActive(false);
        }
        else
        {
            mNormalFreeBtn.SetActive(false);
            mSuperLeftBtn.SetActive(true);
        }
    }

    /// <summary>
    /// Checks and pays a price in one step. Type 1 reads GetGold and deducts with AddGold(-cost);
    /// type 2 reads GetCoin and deducts with AddCoin(-cost). A balance equal to the cost is enough:
    /// 30 against 30 leaves 0 and returns true. When short, a shop opens and false is returned; any
    /// other type logs and returns false.
    /// </summary>
    private bool CheckCost(int type, int num)
    {
        if (type == 1)
        {
            //diamond
            int count = ServiceManager.ServiceScene.GetMainRole().GetGold();
            int cost = num;
            if (count >= cost)
            {
                ServiceManager.ServiceScene.GetMainRole().AddGold(-cost);
                return true;
            }
            else
            {
                // Charge type 1 opens NotDiamondshop with type 1, charge type 2 opens DiamondShop,
                // and other values open nothing.
                if (GameConfig.GetChargeDiamondType() == 1)
                {
                    NotDiamondshopController.getInstance().SetType(1);
                    NotDiamondshopController.getInstance().InitUI();
                }
                else if (GameConfig.GetChargeDiamondType() == 2)
                {
                    DiamondShopController.getInstance().InitUi();
                }
                return false;
            }
        }
        else if (type == 2)
        {
            //gold
            int count = ServiceManager.ServiceScene.GetMainRole().GetCoin();
            int cost = num;
            if (count >= cost)
            {
                ServiceManager.ServiceScene.GetMainRole().AddCoin(-cost);
                return true;
            }
            else
            {
                // Same shop choice for the coin currency, using GetChargeCoinType, NotDiamondshop
                // type 2 and GoldShop.
                if (GameConfig.GetChargeCoinType() == 1)
                {
                    NotDiamondshopController.getInstance().SetType(2);
                    NotDiamondshopController.getInstance().InitUI();
                }
                else if (GameConfig.GetChargeCoinType() == 2)
                {
                    GoldShopController.getInstance().InitUi();
                }
                return false;
            }
        }
        Debug.LogError("type is wrong");
        return false;
    }



    /// <summary>
    /// Must match the drawcard1/leftbtn label string set in Init: type 2, cost 10000.
    /// </summary>
    private bool CheckNormalOnceCost()
    {
        string temp = "2-10000";
        string[] str = temp.Split('-');
        int type = int.Parse(str[0]);
        int cost = int.Parse(str[1]);
        return CheckCost(type, cost);
    }
    /// <summary>
    /// Must match the drawcard1/rightbtn label: type 2, cost 90000.
    /// </summary>
    private bool CheckNormalTenCost()
    {
        string temp = "2-90000";
        string[] str = temp.Split('-');
        int type = int.Parse(str[0]);
        int cost = int.Parse(str[1]);
        return CheckCost(type, cost);
    }


    /// <summary>
    /// Must match the drawcard2/leftbtn label: type 1, cost 30.
    /// </summary>
    private bool CheckSuperOnceCost()
    {
        string temp = "1-30";
        string[] str = temp.Split('-');
        int type = int.Parse(str[0]);
        int cost = int.Parse(str[1]);
        return CheckCost(type, cost);
    }

    /// <summary>
    /// Must match the drawcard2/rightbtn label: type 1, cost 270.
    /// </summary>
    private bool CheckSuperTenCost()
    {
        string temp = "1-270";
        string[] str = temp.Split('-');
        int type = int.Parse(str[0]);
        int cost = int.Parse(str[1]);
        return CheckCost(type, cost);
    }

    /// <summary>
    /// Consumes one 4004 ticket, reporting the use through CSharpRoot.UseItem and removing it from
    /// the role. Returns false without side effects when itemnum is 0.
    /// </summary>
    private bool CheckFreeCost()
    {
        ItemObject item = ServiceManager.ServiceScene.GetMainRole().GetItem(4004);
        if (item.itemnum > 0)
        {
            CSharpRoot.Instance.UseItem("choujiangquan", 1, 1);
            ServiceManager.ServiceScene.GetMainRole().DelItem(item.itemid, 1);
            return true;
        }
        return false;
    }

    private void goldshop()
    {
        DiamondShopController.getInstance().InitUi();
    }

    private void cancel()
    {

    }

    /// <summary>
    /// Hands the list from LotteryReward to SetDrawCardList. The panels are filled only in
    /// GetSingleCard and GetTenCard, the handlers for the controller events registered in
    /// RisEventListener.
    /// </summary>
    private void DrawCard(int type, int count)
    {
        isdrawing = true;
        List<LotteryItem> list = LotteryController.getInstance().LotteryReward(type, mSeletType, count);
        LotteryController.getInstance().SetDrawCardList(list);
    }

    /// <summary>
    /// While the draw panel is open, close means going back to the select panel; otherwise the base
    /// class closes the UI.
    /// </summary>
    protected override void OnClickClose(GameObject go)
    {
        if (islottery)
        {
            HideLottery();
        }
        else
        {
            base.OnClickClose(go);
        }
    }

    /// <summary>
    /// Preview buttons open the preview popup for pool 1 or 2.
    /// </summary>
    private void ClickPreView1(GameObject go)
    {
        LotterPreViewController.getInstance().SetData(1);
        LotterPreViewController.getInstance().InitUI();
    }

    private void ClickPreView2(GameObject go)
    {
        LotterPreViewController.getInstance().SetData(2);
        LotterPreViewController.getInstance().InitUI();
    }

    /// <summary>
    /// Handler for EventDrawSingleCard. args is the drawn list and only element 0 is shown. The
    /// item goes to AddItemInBack, one of the three views is filled by type, and ShowSimpeCard
    /// starts the reveal.
    /// </summary>
    private void GetSingleCard(object args)
    {
        mLotteryList = (List<LotteryItem>)args;
        LotteryItem item = mLotteryList[0];
        LotteryController.getInstance().AddItemInBack(item);
        Debug.LogError(" type :" + item.type + " id :" + item.itemid);
        // Coin result goes to the icon view with the amount. No name is queued, so ShowNameHint
        // shows no hint for it.
        if (item.type == 2)
        {
            mItemCard.gameObject.SetActive(false);
            mItemIcon.gameObject.SetActive(true);
            mHeroCard.gameObject.SetActive(false);
            mItemIcon.FindChild("num").GetComponent<UILabel>().text = item.num + string.Empty;

            mItemIcon.FindChild("pic").GetComponent<AsynTexture>().ClearData();
            mItemIcon.FindChild("pic").GetComponent<AsynTexture>().SetData("force/icons/item/coin", Vector3.one);
            mItemIcon.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(3);
            mItemIcon.FindChild("back").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
        }
        else if (item.type == 3)
        {
            ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(item.itemid);
            // Item type 2 gets the large card with stars and card art; other items use the small
            // icon view.
            if (itemdata.type == 2)
            {
                mItemCard.gameObject.SetActive(true);
                mItemIcon.gameObject.SetActive(false);
                mHeroCard.gameObject.SetActive(false);
                int star = itemdata.quality;
                Debug.LogError("item " + item.itemid + "star :" + star);
                mItemCard.FindChild("name").GetComponent<UILabel>().text = itemdata.name;
                // Stars 1 to 6 are toggled so that the first "quality" of them are on: quality 4
                // shows stars 1 to 4 and hides 5 and 6, and quality above 6 shows all six.
                for (int j = 1; j <= 6; j++)
                {
                    if (star >= j)
                    {
                        mItemCard.FindChild("stars/" + j.ToString()).gameObject.SetActive(true);
                    }
                    else
                    {
                        mItemCard.FindChild("stars/" + j.ToString()).gameObject.SetActive(false);
                    }
                }

                Transform t = mItemCard.transform.FindChild("bg");
                t.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(itemdata.quality);
                mItemCard.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                mItemCard.FindChild("pic").GetComponent<AsynTexture>().SetData(itemdata.cardmode, Vector3.one);
            }
            else if (itemdata.type != 2)
            {
                mItemCard.gameObject.SetActive(false);
                mItemIcon.gameObject.SetActive(true);
                mHeroCard.gameObject.SetActive(false);
                mItemIcon.FindChild("num").GetComponent<UILabel>().text = item.num + string.Empty;

                mItemIcon.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                mItemIcon.FindChild("pic").GetComponent<AsynTexture>().SetData(itemdata.icon, Vector3.one);
                mItemIcon.FindChild("back").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemdata.quality);
                if (itemdata.type == 3 || itemdata.type == 4)
                {
                    mItemIcon.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetPieceFrameSpriteNameByQuality(itemdata.quality);
                }
                else
                {
                    mItemIcon.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(itemdata.quality);
                }
            }
            // Names are queued for both item views, equipment or not.
            names.Add(itemdata.name);
        }
        else if (item.type == 4)
        {
            mItemCard.gameObject.SetActive(false);
            mItemIcon.gameObject.SetActive(false);
            mHeroCard.gameObject.SetActive(true);
            HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(item.itemid);
            names.Add(data.name);
            int star = data.quality;
            Debug.LogError("hero " + item.itemid + "star :" + star);
            mHeroCard.FindChild("name").GetComponent<UILabel>().text = data.name;
            mHeroCard.FindChild("pic").GetComponent<AsynTexture>().ClearData();
            mHeroCard.FindChild("pic").GetComponent<AsynTexture>().SetData(data.modelicon, Vector3.one);
            Transform t = mHeroCard.transform.FindChild("bg");
            t.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(data.quality);

            // Power digits: ns[0] is the child named "4" and ns[4] the child "0", so the array
            // runs opposite to the child names when passed to SetFightPowerNum.
            Transform n = mHeroCard.FindChild("power/num");
            UISprite[] ns = new UISprite[5];
            ns[0] = n.FindChild("4").GetComponent<UISprite>();
            ns[1] = n.FindChild("3").GetComponent<UISprite>();
            ns[2] = n.FindChild("2").GetComponent<UISprite>();
            ns[3] = n.FindChild("1").GetComponent<UISprite>();
            ns[4] = n.FindChild("0").GetComponent<UISprite>();

            int num = LHelp.GetHeroPower(data.attack, data.hp);

            // Shifts the digit row left by 17 for each unused place out of five. Power 1234 has
            // four digits, so len is 1 and x is -17; a five-digit power keeps x at 0.
            int len = 5 - num.ToString().Length;
            Vector3 temp = n.localPosition;
            temp.x = 0;
            temp.x -= len * 17;
            n.localPosition = temp;
            LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(num), ns);
            for (int j = 1; j <= 6; j++)
            {
                if (star >= j)
                {
                    mHeroCard.FindChild("stars/" + j.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    mHeroCard.FindChild("stars/" + j.ToString()).gameObject.SetActive(false);
                }
            }
        }
        // Starts the reveal only after every view is filled.
        ShowSimpeCard();
    }

    /// <summary>
    /// Durations are 2.6 s for the opening effect (state 1) and 0.8 s for the card (state 2);
    /// ShowSimpleCardeUpdata never reads the 0.5 stored for state 3.
    /// </summary>
    private void ShowSimpeCard()
    {
        mFrame.Add(1, 2.6f);
        mFrame.Add(2, 0.8f);
        mFrame.Add(3, 0.5f);
        mtime = 0f;
        state = 1;
        mGetCardMono.SetDelegate(ShowSimpleCardeUpdata);
    }

    /// <summary>
    /// Per-frame update of a single reveal. Each state does its setup on its first call, then waits
    /// until mtime passes its duration, checked with a strict greater-than. The hint appears after
    /// about 2.6 s of effect plus 0.8 s of card.
    /// </summary>
    private void ShowSimpleCardeUpdata()
    {
        if (state == 1)
        {
            if (!mShowEffect)
            {
                mShowEffect = true;
                mShowCardEffect.gameObject.SetActive(true);
                SceneBGSoundManager.Instance.Pause();
                // ResumContent undoes HideContent and the paused background sound.
                HideContent();
            }
            else
            {
                if (mtime > mFrame[state])
                {
                    state = 2;
                    mtime = 0f;
                    // The flag is cleared on leaving the phase so the next reveal runs its setup
                    // again.
                    mShowEffect = false;
                }
            }
        }
        else if (state == 2)
        {
            if (!mShowCard)
            {
                mShowCard = true;
                mSimplePanel.gameObject.SetActive(true);
                // The card grows from 0.4 scale over 0.5 s, within the 0.8 s the phase waits.
                iTween.ScaleFrom(mSimplePanel.gameObject, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.5f));
            }
            else
            {
                if (mtime > mFrame[state])
                {
                    state = 3;
                    mtime = 0f;
                    // Shows the name hint as the card phase ends; a coin draw queued no name, so
                    // nothing shows.
                    ShowNameHint();
                    mShowCard = false;
                }
            }
        }
        else if (state == 3)
        {
            if (!mShowHint)
            {
                mShowHint = true;

                mShowCardEffect.gameObject.SetActive(false);

                mHint.gameObject.SetActive(true);
                // state -1 and removing the delegate stop further updates. mShowHint stays true
                // until ResumContent resets it.
                state = -1;
                mGetCardMono.DelDelegate(ShowSimpleCardeUpdata);
            }
        }
        // Incremented after the checks, so a phase's first frame sees mtime as 0.
        mtime += Time.deltaTime;
    }


    #region ten
    /// <summary>
    /// Ten-draw timing: 2.6 s of effect, then one grid slot every 0.6 s, starting in grid mode at
    /// slot 0.
    /// </summary>
    private void ShowTenCard()
    {
        mFrame.Add(1, 2.6f);
        mFrame.Add(2, 0.6f);
        mFrame.Add(3, 0.5f);
        mtime = 0f;
        mShowIndex = 0;
        state = 1;
        type = 1;
        mGetCardMono.SetDelegate(ShowTenCardeUpdata);
    }

    /// <summary>
    /// Per-frame update for a ten draw. In grid mode slots appear one by one. A hero or equipment
    /// slot pauses the grid in showcase mode (type 2) until its hint is tapped; TenSimpleCardHint
    /// then returns to grid mode and the same slot is revealed.
    /// </summary>
    private void ShowTenCardeUpdata()
    {
        if (type == 1)
        {
            if (state == 1)
            {
                if (!mShowEffect)
                {
                    mShowEffect = true;
                    mShowCardEffect.gameObject.SetActive(true);
                    SceneBGSoundManager.Instance.Pause();
                    HideContent();
                }
                else
                {
                    if (mtime > mFrame[state])
                    {
                        state = 2;
                        mtime = 0f;
                        mShowEffect = false;
                    }
                }
            }
            else if (state == 2)
            {
                if (!mShowCard)
                {
                    mShowCard = true;
                    mTenPanel.gameObject.SetActive(true);
                    // Starting mtime at the duration makes the first slot appear on the next frame
                    // instead of after 0.6 s.
                    mtime = mFrame[state];
                }
                else
                {
                    if (mtime >= mFrame[state])
                    {
                        // GetTenCard queues one name per item of type 2, 3 or 4, so this bound
                        // equals the list size when every item has one of those types.
                        if (mShowIndex < names.Count)
                        {
                            if (!isGet)
                            {
                                LotteryItem item = mLotteryList[mShowIndex];
                                if (item.type == 4)
                                {
                                    // Hero: switch to the showcase without advancing mShowIndex.
                                    // The return also skips this frame's mtime increment.
                                    type = 2;
                                    mtime = 0f;
                                    return;
                                }
                                else if (item.type == 3)
                                {
                                    ItemsData it = ConfigManager.Instance.ItemsConfigClass.GetItemData(item.itemid);
                                    // Equipment (item type 2) gets the showcase too; other items
                                    // and coins fall through to the grid reveal.
                                    if (it.type == 2)
                                    {
                                        type = 2;
                                        mtime = 0f;
                                        return;
                                    }
                                }
                                GameObject go = mTenItemContent.FindChild(mShowIndex + "").gameObject;
                                // The slot grows from the zero scale set in GetTenCard to full
                                // size over 0.3 s.
                                iTween.ScaleTo(go, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "EaseType", iTween.EaseType.easeOutBack));
                                ShowNameHint();
                                mShowIndex++;
                            }
                            else
                            {
                                // Back from a showcase: the slot is set to full scale and then
                                // scales in from 3x over 0.15 s.
                                isGet = false;
                                GameObject go = mTenItemContent.FindChild(mShowIndex + "").gameObject;
                                go.transform.localScale = Vector3.one;
                                iTween.ScaleFrom(go, iTween.Hash("x", 3, "y", 3, "time", 0.15f, "EaseType", iTween.EaseType.easeOutBack));
                                ShowNameHint();
                                mShowIndex++;
                            }
                            // Resets the timer so the next slot waits the full 0.6 s.
                            mtime = 0f;
                        }
                        else
                        {
                            mShowCard = false;
                            // Every slot has been revealed, so the update moves on to the end
                            // hint.
                            state = 3;
                            mtime = 0f;
                        }
                    }
                }

            }
            else if (state == 3)
            {
                if (!mShowHint)
                {
                    mShowHint = true;
                    mShowCardEffect.gameObject.SetActive(false);

                    mHint.gameObject.SetActive(true);
                    state = -1;
                    mGetCardMono.DelDelegate(ShowTenCardeUpdata);
                    // The slot pictures become clickable only after the whole grid is shown;
                    // ResumContent removes these handlers.
                    for (int i = 0; i < mLotteryList.Count; i++)
                    {
                        GameObject item = mTenItemContent.FindChild(i.ToString() + "/pic").gameObject;
                        UIEventListener.Get(item).onClick = SimpleCardItemClickEvent;
                    }
                }
            }
        }
        else if (type == 2)
        {
            //ten show equitment or hero
            if (!mShowHeroCard)
            {
                mShowHeroCard = true;
                // First showcase frame: the showcase panel and its effect turn on.
                mTenShowContent.gameObject.SetActive(true);
                mTenShowContent.FindChild("geteffect").gameObject.SetActive(true);
                Transform hero = mTenShowContent.FindChild("hero");
                Transform item = mTenShowContent.FindChild("item");
                LotteryItem l = mLotteryList[mShowIndex];
                // Both cards start hidden; the matching one turns on after 0.3 s below, so the
                // effect plays alone at first.
                hero.gameObject.SetActive(false);
                item.gameObject.SetActive(false);
                if (l.type == 4)
                {
                    HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(l.itemid);
                    int star = data.quality;
                    hero.FindChild("name").GetComponent<UILabel>().text = data.name;
                    hero.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                    hero.FindChild("pic").GetComponent<AsynTexture>().SetData(data.modelicon, Vector3.one);
                    Transform t = hero.transform.FindChild("bg");
                    t.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(data.quality);

                    // Same power-digit layout as in GetSingleCard: children "4" to "0" in array
                    // order, shifted 17 for each unused place.
                    Transform n = hero.FindChild("power/num");
                    UISprite[] ns = new UISprite[5];
                    ns[0] = n.FindChild("4").GetComponent<UISprite>();
                    ns[1] = n.FindChild("3").GetComponent<UISprite>();
                    ns[2] = n.FindChild("2").GetComponent<UISprite>();
                    ns[3] = n.FindChild("1").GetComponent<UISprite>();
                    ns[4] = n.FindChild("0").GetComponent<UISprite>();

                    int num = LHelp.GetHeroPower(data.attack, data.hp);

                    int len = 5 - num.ToString().Length;
                    Vector3 temp = n.localPosition;
                    temp.x = 0;
                    temp.x -= len * 17;
                    n.localPosition = temp;


                    LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(num), ns);
                    for (int j = 1; j <= 6; j++)
                    {
                        if (star >= j)
                        {
                            hero.FindChild("stars/" + j.ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            hero.FindChild("stars/" + j.ToString()).gameObject.SetActive(false);
                        }
                    }
                }
                else if (l.type == 3)
                {
                    ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(l.itemid);
                    int star = data.quality;
                    item.FindChild("name").GetComponent<UILabel>().text = data.name;
                    for (int j = 1; j <= 6; j++)
                    {
                        if (star >= j)
                        {
                            item.FindChild("stars/" + j.ToString()).gameObject.SetActive(true);
                        }
                        else
                        {
                            item.FindChild("stars/" + j.ToString()).gameObject.SetActive(false);
                        }
                    }
                    Transform t = item.transform.FindChild("bg");
                    t.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(data.quality);
                    item.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                    item.FindChild("pic").GetComponent<AsynTexture>().SetData(data.cardmode, Vector3.one);
                }
            }
            // At 0.3 s the matching card turns on and scales in from 0.4 over 0.5 s.
            if (mtime > 0.3f)
            {
                if (!mShowHeroCardEffect)
                {
                    mShowHeroCardEffect = true;
                    LotteryItem l = mLotteryList[mShowIndex];
                    Transform t = null;

                    if (l.type == 4)
                    {
                        t = mTenShowContent.FindChild("hero");
                    }
                    else
                    {
                        t = mTenShowContent.FindChild("item");
                    }

                    t.gameObject.SetActive(true);
                    iTween.ScaleFrom(t.gameObject, iTween.Hash("x", 0.4f, "y", 0.4f, "time", 0.5f));
                }
            }
            // The hint is bound at 1 s, after the scale-in that started at 0.3 s and ends at 0.8
            // s.
            if (mtime > 1)
            {
                if (!mShowHeroCardHint)
                {
                    mShowHeroCardHint = true;
                    GameObject hint = mTenShowContent.FindChild("hint").gameObject;
                    UIEventListener.Get(hint).onClick = TenSimpleCardHint;
                }
            }

        }
        // Runs in both modes, except after the early returns in grid mode.
        mtime += Time.deltaTime;
    }

    /// <summary>
    /// Ends a showcase. It unbinds the hint, clears the three showcase flags and sets isGet.
    /// Setting mtime to mFrame[state], where state is still 2 and the value 0.6, makes the next
    /// grid tick run at once and reveal the same slot through the isGet branch.
    /// </summary>
    private void TenSimpleCardHint(GameObject go)
    {
        GameObject hint = mTenShowContent.FindChild("hint").gameObject;
        UIEventListener.Get(hint).onClick = null;
        mShowHeroCard = false;
        mShowHeroCardEffect = false;
        mShowHeroCardHint = false;
        isGet = true;
        mTenShowContent.gameObject.SetActive(false);
        mTenShowContent.FindChild("geteffect").gameObject.SetActive(false);
        type = 1;
        mtime = mFrame[state];
    }

    /// <summary>
    /// Shows the next queued name in a lottery_hint_get_hint message and advances name_index; it
    /// does nothing once every queued name has been shown. In a ten draw it runs once per revealed
    /// slot, so it stays in step with mShowIndex.
    /// </summary>
    private void ShowNameHint()
    {
        if (name_index < names.Count)
        {
            string text = TextItemManager.getInstance().GetText("lottery_hint_get_hint");

            MsgHintController.getInstance().Hint(string.Format(text, names[name_index]));
            name_index++;
        }
    }

    private void ShowHint()
    {
        mHint.gameObject.SetActive(true);
    }
    #endregion

    /// <summary>
    /// Click handler of mHint. It undoes the reveal (sound, effect, panels, hidden content), goes
    /// back to the select panel and resets names, name_index, mFrame, mtime and mShowHint for the
    /// next reveal. ShowReward then redraws the strip with the new count.
    /// </summary>
    private void ResumContent(GameObject go)
    {
        SceneBGSoundManager.Instance.Resume();
        mShowCardEffect.gameObject.SetActive(false);
        mHint.gameObject.SetActive(false);
        mSimplePanel.gameObject.SetActive(false);
        mTenPanel.gameObject.SetActive(false);

        ShowContent();
        HideLottery();
        names.Clear();
        name_index = 0;
        mFrame.Clear();
        mtime = 0;
        mShowHint = false;
        ShowReward();

        // Any count other than 1 counts as a ten draw: its slot handlers are removed and the list
        // is cleared. A single-draw list stays assigned until the next event replaces it.
        if (mLotteryList.Count != 1)
        {
            for (int i = 0; i < mLotteryList.Count; i++)
            {
                GameObject item = mTenItemContent.FindChild(i.ToString() + "/pic").gameObject;
                UIEventListener.Get(item).onClick = null;
            }
            mLotteryList.Clear();

        }
    }

    /// <summary>
    /// Handler for EventDrawTenCards. Slot i under mTenItemContent is filled from list item i,
    /// names are queued in the same order and each item goes to AddItemInBack; then ShowTenCard
    /// starts the reveal. A list with more entries than slots makes FindChild return null and
    /// throw.
    /// </summary>
    private void GetTenCard(object args)
    {
        Debug.LogError("show ten card !!!!");
        LotteryItem item;
        mLotteryList = (List<LotteryItem>)args;
        for (int i = 0; i < mLotteryList.Count; i++)
        {
            item = mLotteryList[i];
            Transform t = mTenItemContent.FindChild(i.ToString());
            AsynTexture pic = t.FindChild("pic").GetComponent<AsynTexture>();
            UILabel num = t.FindChild("num").GetComponent<UILabel>();
            UISprite bg = t.FindChild("bg").GetComponent<UISprite>();
            UISprite back = t.FindChild("back").GetComponent<UISprite>();

            Transform stars = t.FindChild("stars");
            string picname = string.Empty;
            Debug.LogError(" type :" + item.type + " id :" + item.itemid);
            if (item.type == 2)
            {
                picname = "force/icons/item/coin";
                bg.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                stars.gameObject.SetActive(false);
                // Coins are named by amount plus a fixed suffix so that their hint still has text.
                names.Add(item.num + "金币");
            }
            else if (item.type == 3)
            {
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(item.itemid);
                picname = data.icon;
                back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                if (data.type == 3 || data.type == 4)
                {
                    bg.spriteName = LHelp.GetPieceFrameSpriteNameByQuality(data.quality);
                }
                else
                {
                    bg.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                }
                stars.gameObject.SetActive(true);
                LHelp.SetStarPosition(data.quality, stars, stars.childCount, 10);
                names.Add(data.name);
            }
            else if (item.type == 4)
            {
                HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(item.itemid);
                picname = data.icon;
                back.spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
                bg.spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);
                stars.gameObject.SetActive(true);
                LHelp.SetStarPosition(data.quality, stars, stars.childCount, 10);
                names.Add(data.name);
            }
            num.text = string.Empty + item.num;
            pic.ClearData();
            pic.SetData(picname, Vector3.one);
            // Scale zero hides the slot until the grid reveal scales it up.
            t.localScale = Vector3.zero;
            LotteryController.getInstance().AddItemInBack(item);
        }
        Debug.Log("step 1");
        ShowTenCard();
    }

    /// <summary>
    /// Click on a grid picture after the reveal. The slot name gives the list index, and indexes
    /// past the end of the list are ignored. Opens the same detail popups as ShowRewardInfo for the
    /// drawn item.
    /// </summary>
    private void SimpleCardItemClickEvent(GameObject go)
    {
        int index = int.Parse(go.transform.parent.name);
        if (index < mLotteryList.Count)
        {
            LotteryItem l = mLotteryList[index];
            if (l.type == 2)
            {
                PropDetailController.getInstance().SetType(2);
                PropDetailController.getInstance().SetData(l.num);
                PropDetailController.getInstance().InitUi();
            }
            else if (l.type == 3)
            {
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(l.itemid);
                if (data.type == 2)
                {
                    EquitmentDetailController.getInstance().SetType(4);
                    EquitmentDetailController.getInstance().SetData(data.id);
                    EquitmentDetailController.getInstance().InitUi();
                }
                else
                {
			        PropDetailController.getInstance().SetType(1);
			        PropDetailController.getInstance().SetData(data.id);
			        PropDetailController.getInstance().InitUi();
                }
            }
            else if (l.type == 4)
            {
                HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(l.itemid);
                HeroDetailController.getInstance().SetType(4);
                HeroDetailController.getInstance().SetData(data.id);
                HeroDetailController.getInstance().InitUi();
            }
        }
    }

    /// <summary>
    /// Unbinds every listener and unregisters the mono so no reveal delegate runs after teardown,
    /// then lets the base class finish.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        if (mGetCardMono != null)
        {
            SceneScriptManager.UnReg(mGetCardMono);
            mGetCardMono = null;
        }
        base.Destroy();
    }


}
