/*
 * Shows a one-off charge bundle built from charge record 1001. Its item string is parsed into
 * reward entries, which fill either a two-slot or a three-slot layout, and clicking a slot opens a
 * detail popup for that reward. Both buy buttons start the same "NewPlayer_Charge" payment, and
 * the result arrives later through the global "Event_PayCallBack" event. A matching result marks
 * the bundle as bought, grants every parsed reward, queues delayed hints and closes the window.
 * OnInit must run first, because it resolves the child nodes, fills mGifts and registers the
 * listeners that Destroy removes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
///  新手礼包
/// </summary>
public class UINovicePackage : UIBase 
{

    private GameObject mCloseBtn;

    //tow
    private Transform mContent1;
    private GameObject mBtn1;

    //Three
    private Transform mContent2;
    private GameObject mBtn2;

    private UILabel mCharge;

    /// <summary>
    /// Record 1001 from the charge config; its sale value goes into the price label and its items
    /// string is the source of mGifts.
    /// </summary>
    private ChargeData mChargeData;

    /// <summary>
    /// Scratch value reused by SetDataTwo and SetDataThree for the gift being drawn, so afterwards
    /// it holds the last gift drawn.
    /// </summary>
    private CarbonReward mData;

    //额外奖励物品
    private List<CarbonReward> mGifts;
    private string mStr;
    /// <summary>
    /// Raw items string and its ';'-separated entries; mArrs.Length picks the layout and bounds the
    /// loop in Confirm, so it has to stay in step with mGifts.
    /// </summary>
    private string[] mArrs;

    public override void OnInit()
    {
        base.OnInit();
        Init();

    }

    private void Init()
    {
        // All paths are relative to this window's prefab; a renamed or moved node makes FindChild
        // return null and the following access throws.
        this.mCloseBtn = transform.FindChild("content/CC/bg/btn/closebtn").gameObject;

        mContent1 = transform.FindChild("content/CC/content1");
        mBtn1 = mContent1.transform.FindChild("btn").gameObject;

        mContent2 = transform.FindChild("content/CC/content2");
        mBtn2 = mContent2.transform.FindChild("btn").gameObject;

        mCharge = transform.FindChild("content/CC/bg/bbg/Label").GetComponent<UILabel>();

        mChargeData = new ChargeData();

        mGifts = new List<CarbonReward>();

        mData = new CarbonReward();
     
        // The same key 1001 is passed to SetAstrictshop after a successful payment.
        mChargeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1001);
        var tstr = TextItemManager.getInstance().GetText("packagecharge");
        // The localized "packagecharge" text is a format string whose {0} receives the sale value.
        mCharge.text = string.Format(tstr, mChargeData.sale);
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mBtn1.transform.FindChild("Sprite").GetComponent<UISprite>());
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mBtn2.transform.FindChild("Sprite").GetComponent<UISprite>());

        // Parsing and slot filling happen once here; nothing rebuilds the slots later.
        ChooseLength();

        RisEventListener();

    }

    private void ChooseLength()
    {
        mStr = mChargeData.items;
        // Entries are split on ';' and each entry on ',' into type, id and count; for example
        // "2,0,5000;3,2001,2" gives a type-2 gift of 5000 and a type-3 gift with id 2001 and count
        // 2.
        mArrs = mStr.Split(';');

        foreach (var s in mArrs)
        {
            CarbonReward temp = new CarbonReward();
            var ss = s.Split(',');
            // A non-numeric field makes int.Parse throw, and an entry with fewer than three fields
            // throws at ss[2], so one malformed entry stops Init before the listeners are
            // registered.
            temp.type = int.Parse(ss[0]);
            temp.id = int.Parse(ss[1]);
            temp.num = int.Parse(ss[2]);
            mGifts.Add(temp);
           
        }

        // Only exactly two entries select the two-slot layout. Any other count falls to the
        // three-slot layout, which reads mGifts[0] to mGifts[2], so it throws with fewer than
        // three entries and ignores any beyond the third.
        if (mArrs.Length == 2)
        {
            //显示两个
            SetDataTwo();
        }
        else
        {
            SetDataThree();
        }
    }

    /// <summary>
    /// Fills child slots "0" and "1" of content1 from mGifts in order. Each slot holds a frame
    /// child named after its own index, which shows the quality frame and also receives the click,
    /// so the clicked object's name equals the gift index.
    /// </summary>
    private void SetDataTwo()
    {
        mContent1.gameObject.SetActive(true);
        mContent2.gameObject.SetActive(false);

        for (int i = 0; i < 2; i++)
        {
            Transform trans1 = mContent1.transform.FindChild(i.ToString());

            AsynTexture icon1 = trans1.transform.FindChild("icon").GetComponent<AsynTexture>();
            UISprite kuang1 = trans1.transform.FindChild(i.ToString()).GetComponent<UISprite>();
            UISprite kuangback1 = trans1.transform.FindChild("kuangbg").GetComponent<UISprite>();
            Transform start1 = trans1.transform.FindChild("star");
            GameObject effect1 = trans1.transform.FindChild("effect").gameObject;
            UILabel name1 = trans1.transform.FindChild("num").GetComponent<UILabel>();
            mData = mGifts[i];
            // Types 2 and 1 use fixed icons and fixed qualities 3 and 6 for the frame and name
            // color, and show the count after a localized label; types 3 and 4 take icon, quality
            // and name from the item or hero config.
            if (mData.type == 2)
            {
                //金币
                icon1.SetData("force/icons/item/coin", Vector3.one);
                kuang1.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                kuangback1.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                start1.gameObject.SetActive(false);
                name1.color = LHelp.GetNameColorByQuality(3);
                name1.text = TextItemManager.getInstance().GetText("gold") + mData.num;

            }
            else if (mData.type == 1)
            {
                //钻石
                icon1.SetData("force/icons/item/gold", Vector3.one);
                kuang1.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
                kuangback1.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
                start1.gameObject.SetActive(false);
                name1.color = LHelp.GetNameColorByQuality(6);
                name1.text = TextItemManager.getInstance().GetText("diamond") + mData.num;
            }
            else if (mData.type == 3)
            {
                //物品
                ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
                icon1.SetData(itemdata.icon, Vector3.one);
                kuang1.spriteName = LHelp.GetFrameSpriteNameByQuality(itemdata.quality);
                kuangback1.spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemdata.quality);
                name1.color = LHelp.GetNameColorByQuality(itemdata.quality);
                name1.text = itemdata.name;

                // Only items whose config type is 2 show stars; any other item hides the star row.
                if (itemdata.type == 2)
                {
                    int q = itemdata.quality;
                    // Turns on star children "0" to "q-1", at most five; stars at or above q are
                    // not turned off here and keep whatever state the prefab gave them.
                    for (int j = 0; j < 5; j++)
                    {
                        if (q > j)
                        {
                            start1.FindChild(j.ToString()).gameObject.SetActive(true);
                        }
                    }
                    var sp = start1.localPosition;
                    // Shifts the star row left by 10 units per star short of five, so quality 3
                    // moves it 20 units left; the shift is subtracted from the current position
                    // rather than set.
                    sp.x -= (5 - q) * 10;
                    start1.localPosition = sp;
                    start1.gameObject.SetActive(true);
                }
                else
                {
                    start1.gameObject.SetActive(false);
                }
            }
            else if (mData.type == 4)
            {
                //英雄
                HeroData provideData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
                icon1.SetData(provideData.icon, Vector3.one);
                kuang1.spriteName = LHelp.GetFrameSpriteNameByQuality(provideData.quality);
                kuangback1.spriteName = LHelp.GetFrameBackSpriteNameByQuality(provideData.quality);
                name1.color = LHelp.GetNameColorByQuality(provideData.quality);
                name1.text = provideData.name;
                // Heroes always show stars, unlike items, using the same five-star loop and
                // 10-unit offset as the item branch.
                int q = provideData.quality;
                for (int j = 0; j < 5; j++)
                {
                    if (q > j)
                    {
                        start1.FindChild(j.ToString()).gameObject.SetActive(true);
                    }
                }
                var sp = start1.localPosition;
                sp.x -= (5 - q) * 10;
                start1.localPosition = sp;
                start1.gameObject.SetActive(true);

            }
            //设置事件
            UIEventListener.Get(trans1.transform.FindChild(i.ToString()).gameObject).onClick = ClickIconEvnt;
        }


    }

    /// <summary>
    /// Same steps as SetDataTwo, but for content2 with slots "0" to "2"; any change to how a slot
    /// is filled has to be made in both methods.
    /// </summary>
    private void SetDataThree()
    {
        mContent1.gameObject.SetActive(false);
        mContent2.gameObject.SetActive(true);
        for (int i = 0; i < 3; i++)
        {
            Transform trans = mContent2.transform.FindChild(i.ToString());

             AsynTexture icon = trans.transform.FindChild("icon").GetComponent<AsynTexture>();
            UISprite kuang = trans.transform.FindChild(i.ToString()).GetComponent<UISprite>();
            UISprite kuangback = trans.transform.FindChild("kuangbg").GetComponent<UISprite>();
            Transform start = trans.transform.FindChild("star");
            GameObject effect = trans.transform.FindChild("effect").gameObject;
            UILabel name = trans.transform.FindChild("num").GetComponent<UILabel>();
            mData = mGifts[i];
            if (mData.type == 2)
            {
                //金币
                 icon.SetData("force/icons/item/coin", Vector3.one);
                kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                kuangback.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
                start.gameObject.SetActive(false);
                name.color = LHelp.GetNameColorByQuality(3);
                name.text = TextItemManager.getInstance().GetText("gold") + mData.num;

            }
            else if (mData.type == 1)
            {
                //钻石
                 icon.SetData("force/icons/item/gold", Vector3.one);
                kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
                kuangback.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
                start.gameObject.SetActive(false);
                name.color = LHelp.GetNameColorByQuality(6);
                name.text = TextItemManager.getInstance().GetText("diamond") + mData.num;

            }
            else if (mData.type == 3)
            {
                //物品
                ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
                 icon.SetData(itemdata.icon, Vector3.one);
                kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(itemdata.quality);
                kuangback.spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemdata.quality);
                name.color = LHelp.GetNameColorByQuality(itemdata.quality);
                name.text = itemdata.name;

                if (itemdata.type == 2)
                {
                    int q = itemdata.quality;
                    for (int j = 0; j < 5; j++)
                    {
                        if (q > j)
                        {
                            start.FindChild(j.ToString()).gameObject.SetActive(true);
                        }
                    }
                    var sp = start.localPosition;
                    sp.x -= (5 - q) * 10;
                    start.localPosition = sp;
                    start.gameObject.SetActive(true);
                }
                else
                {
                    start.gameObject.SetActive(false);
                }

            }
            else if (mData.type == 4)
            {
                //英雄
                HeroData provideData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
                 icon.SetData(provideData.icon, Vector3.one);
                kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(provideData.quality);
                kuangback.spriteName = LHelp.GetFrameBackSpriteNameByQuality(provideData.quality);
                name.color = LHelp.GetNameColorByQuality(provideData.quality);
                name.text = provideData.name;
                int q = provideData.quality;
                for (int j = 0; j < 5; j++)
                {
                    if (q > j)
                    {
                        start.FindChild(j.ToString()).gameObject.SetActive(true);
                    }
                }
                var sp = start.localPosition;
                sp.x -= (5 - q) * 10;
                start.localPosition = sp;
                start.gameObject.SetActive(true);

            }

            //设置事件
            UIEventListener.Get(trans.transform.FindChild(i.ToString()).gameObject).onClick = ClickIconEvnt;
        }

    }


    /// <summary>
    /// 播放购买音效
    /// </summary>
    public void PlayBuySuccessedSound()
    {
        // Plays the AudioSource on content/CC 0.2 seconds late, and only when IHelp.GetSound()
        // returns 1; without a source nothing plays.
        AudioSource audioSource = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (audioSource != null && IHelp.GetSound() == 1)
        {
            audioSource.PlayDelayed(0.2f);
        }
    }


    /// <summary>
    /// The clicked object is the frame child named after its slot index, so its name parses to an
    /// index into mGifts. Types 2 and 1 open the prop detail in modes 2 and 3 with the count. Items
    /// of config type 2 open the equipment detail and other items the prop detail, both with the
    /// item id. Heroes open the hero detail with the hero id.
    /// </summary>
    private void ClickIconEvnt(GameObject go)
    {
        var index = int.Parse(go.name);

        CarbonReward data = mGifts[index];

        if (data.type == 2)
        {
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(data.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (data.type == 1)
        {
            PropDetailController.getInstance().SetType(3);
            PropDetailController.getInstance().SetData(data.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (data.type == 3)
        {

            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(data.id);
            if (itemData.type == 2)
            {

                EquitmentDetailController.getInstance().SetType(4);
                EquitmentDetailController.getInstance().SetData(itemData.id);
                EquitmentDetailController.getInstance().InitUi();

            }
            else
            {
                PropDetailController.getInstance().SetType(1);
                PropDetailController.getInstance().SetData(itemData.id);
                PropDetailController.getInstance().InitUi();

            }
        }
        else if (data.type == 4)
        {

            HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.id);
            HeroDetailController.getInstance().SetType(4);
            HeroDetailController.getInstance().SetData(heroData.id);
            HeroDetailController.getInstance().InitUi();
        }
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
        UIEventListener.Get(mBtn1).onClick = mShopBtntwo;
        UIEventListener.Get(mBtn2).onClick = mShopBtnThree;
        // The pay listener is global, so RemoveListener must drop the same handler when the window
        // is destroyed, or callbacks would still reach this object.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mCloseBtn).onClick = null;
        UIEventListener.Get(mBtn1).onClick = null;
        UIEventListener.Get(mBtn2).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }

    /// <summary>
    /// Results for other purchases are ignored; only ids matching "NewPlayer_Charge" mark shop
    /// entry "1001" on the main role and grant the rewards through Confirm.
    /// </summary>
    private void OnPayCallBack(object obj)
    {

        string iapID = (string)obj;
        if (IAPPropID.IDContrains("NewPlayer_Charge", iapID))
        {
            ServiceManager.ServiceScene.GetMainRole().SetAstrictshop("1001");
            Confirm();
        }
    }

    /// <summary>
    /// Rewards are not granted here but in OnPayCallBack, once the payment event comes back.
    /// </summary>
    private void mShopBtntwo(GameObject go)
    {
        //调用购买接口
        NovicePackageController.getInstance().PlayBuySuccessedSound();
        DXIGame.Pay("NewPlayer_Charge");
    }

    private void mShopBtnThree(GameObject go)
    {
        //调用购买接口
        NovicePackageController.getInstance().PlayBuySuccessedSound();
        DXIGame.Pay("NewPlayer_Charge");
    }

    //确认购买
    private void Confirm()
    {
        // Each matching branch overwrites str, so a gift with an unknown type reuses the previous
        // gift's text, or an empty one for the first gift.
        string str = string.Empty;
        // Bounded by mArrs.Length rather than mGifts.Count; both are equal because ChooseLength
        // adds one gift per entry.
        for (int i = 0; i < mArrs.Length; i++)
        {
            CarbonReward temp = mGifts[i];
            if (temp.type == 2)
            {
                // Type 2 is credited through AddCoin and type 1 through AddGold, each with the
                // parsed count; items use id and count, heroes only the id.
                ServiceManager.AddCoin(temp.num);
                str = string.Format(TextItemManager.getInstance().GetText("coin_formation"), temp.num);
            }
            else if (temp.type == 1)
            {
                ServiceManager.AddGold(temp.num);
                str = string.Format(TextItemManager.getInstance().GetText("gold_formation"), temp.num);
            }
            else if (temp.type == 3)
            {
                ServiceManager.AddItem(temp.id, temp.num);
                ItemsData itemData=ConfigManager.Instance.ItemsConfigClass.GetItemData(temp.id);
                str = itemData.name;
            }
            else if (temp.type == 4)
            {
                ServiceManager.AddNPC(temp.id);
                HeroData hd = ConfigManager.Instance.HeroConfigClass.GetHeroData(temp.id);
                str = hd.name;
            }
            string logString = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
            logString = string.Format(logString, str);
            // Each hint is delayed 0.4 seconds more than the one before, so three gifts show their
            // hints at 0, 0.4 and 0.8 seconds, after the window below has already been closed.
            MsgHintController.getInstance().DelayHint(logString, 0.4f * i);
        }
        CloseBtn(null);
    }

    private void CloseBtn(GameObject go)
    {
        // Used both by the close button and after a successful purchase.
        UIManager.CloseUI("force/ui/chargeui/novicepackage");
    }

    public override void Destroy()
    {
        // Unhooks the button handlers and the global pay event from this window before base
        // teardown.
        RemoveListener();
        base.Destroy();
    }

}
