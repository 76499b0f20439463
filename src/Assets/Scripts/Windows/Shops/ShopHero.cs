/*
 * Builds one hero shop entry from the id in data. Init reads the shop and hero config for that id
 * and fills the icon, name, power digits, element, price and quality frame. It shows the disabled
 * buy button if the main role owns the id, and hooks the click handlers. A buy click checks the
 * coin and gold prices against the role's balances and opens either a confirm box or a
 * GameConfig-driven top-up path. The confirm callback deducts the prices, adds the NPC and
 * triggers a hero-quality task check. The icon opens the hero detail window, and OnDestroy removes
 * the handlers.
 */
using UnityEngine;
using System.Collections.Generic;
using Math = System.Math;

public class ShopHero : UIDragItem
{
    /// <summary>
    /// Config id shared by the shop and hero lookups and compared with owned npcId values.
    /// </summary>
    private int data;
    //框
    private UISprite mTopLbg;
    private UISprite mTopRbg;
    private UISprite mCenterbg;
    private UISprite mBtmLbg;
    private UISprite mBtmRbg;
    private UISprite mFightPic;
    private Transform mFights;
    /// <summary>
    /// Digit sprites stored in reverse of their child names: mFight[0] is child "4" and mFight[4]
    /// is child "0".
    /// </summary>
    private UISprite[] mFight;
    private AsynTexture mIcon;
    private UILabel mName;
    private UISprite mSalepic;
    private UILabel mSalenum;
    private UISprite mNature;
    /// <summary>
    /// Star objects one to six; ShowStar only turns stars on, never off.
    /// </summary>
    private List<GameObject> mStars;
    /// <summary>
    /// Only one of the buy button and its disabled twin is kept active, starting with the buy
    /// button.
    /// </summary>
    private GameObject mShopBtn;
    private GameObject mShopBtnOff;
    private GameObject mHot;


    /// <summary>
    /// data is assigned before the drag item is built, so it is already set whenever Init's config
    /// lookups by it run.
    /// </summary>
    public static ShopHero CreateHeroItem(int _data, DragItemData _parameter)
    {
        ShopHero script = new ShopHero();
        script.data = _data;
        script.CreatDragItem(_parameter);

        return script;
    }


    public override void Init()
    {
        base.Init();
        mTopLbg = ef.FindChild("content/kuangbg/top/l").GetComponent<UISprite>();
        mTopRbg = ef.FindChild("content/kuangbg/top/r").GetComponent<UISprite>();
        mCenterbg = ef.FindChild("content/kuangbg/centre").GetComponent<UISprite>();
        mBtmLbg = ef.FindChild("content/kuangbg/btm/l").GetComponent<UISprite>();
        mBtmRbg = ef.FindChild("content/kuangbg/btm/r").GetComponent<UISprite>();
        mFightPic = ef.FindChild("content/kuangbg/font").GetComponent<UISprite>();

        mIcon = ef.FindChild("content/head/icon").GetComponent<AsynTexture>();
        mName = ef.FindChild("content/kuangbg/name").GetComponent<UILabel>();
        mSalepic = ef.FindChild("content/btn/bg2").GetComponent<UISprite>();
        mSalenum = ef.FindChild("content/btn/goldnum").GetComponent<UILabel>();
        mNature = ef.FindChild("content/kuangbg/nature/nature").GetComponent<UISprite>();

        mShopBtn = ef.FindChild("content/btn").gameObject;
        mShopBtnOff = ef.FindChild("content/btnoff").gameObject;
        mHot = ef.FindChild("content/hot").gameObject;

        mStars = new List<GameObject>();
        mStars.Add(ef.FindChild("content/stars/star1").gameObject);
        mStars.Add(ef.FindChild("content/stars/star2").gameObject);
        mStars.Add(ef.FindChild("content/stars/star3").gameObject);
        mStars.Add(ef.FindChild("content/stars/star4").gameObject);
        mStars.Add(ef.FindChild("content/stars/star5").gameObject);
        mStars.Add(ef.FindChild("content/stars/star6").gameObject);
        mFight = new UISprite[5];
        mFights = ef.FindChild("content/kuangbg/fightnum");
        mFight[0] = ef.FindChild("content/kuangbg/fightnum/4").GetComponent<UISprite>();
        mFight[1] = ef.FindChild("content/kuangbg/fightnum/3").GetComponent<UISprite>();
        mFight[2] = ef.FindChild("content/kuangbg/fightnum/2").GetComponent<UISprite>();
        mFight[3] = ef.FindChild("content/kuangbg/fightnum/1").GetComponent<UISprite>();
        mFight[4] = ef.FindChild("content/kuangbg/fightnum/0").GetComponent<UISprite>();
        // Default state before the config is read: buy enabled, hot badge hidden.
        mShopBtn.SetActive(true);
        mShopBtnOff.SetActive(false);
        mHot.SetActive(false);
        ShopsData _shopData = GenericSingleton<ConfigManager>.Instance.ShopConfigClass.getShopsData(data);

        HeroData _data = GenericSingleton<ConfigManager>.Instance.HeroConfigClass.GetHeroData(data);

        //是否显示热卖
        if (_shopData.hot == 1)
        {
            mHot.SetActive(true);
        }
        //HeroIcon
        mIcon.ClearData();
        mIcon.SetData(_data.shopicon, Vector3.one);
        //name
        mName.text = _data.name;
        //fight
        int fight = LHelp.GetHeroPower((int)_data.attack, (int)_data.hp);
        // Unused digit slots: a power of 12345 fills all five, giving i = 0 and no shift, while
        // 950 gives i = 2.
        int i = 5 - fight.ToString().Length;//5为战力位数
        int w = i * 17;
        // Moves the digit row left by 17 units per unused slot, 34 for 950, relative to its
        // current position.
        mFights.localPosition = new Vector3(mFights.localPosition.x - w, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(fight));
        //nature
        mNature.spriteName = LHelp.GetNatualSpriteName(_data.natural);
        //sale
        if (_shopData.coin + "" == "0")
        {
            mSalepic.spriteName = "diamond";
            mSalenum.text = _shopData.gold + "";
        }
        else
        {
            mSalepic.spriteName = "gold";
            mSalenum.text = _shopData.coin + "";
        }
        //bg
        int starnum = _data.quality;
        mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(starnum);
        mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(starnum);
        mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(starnum);
        mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(starnum);
        mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(starnum);
        ShowStar(starnum);
        // Ownership is checked after the defaults are set, so an owned hero ends with the disabled
        // button.
        IsHave();
        RisEventListener();
    }
    /// <summary>
    /// Hides sprites from index 4 downward while their entry parses to zero, stopping at the first
    /// non-zero entry. Digits "0","0","7" at indexes 4, 3 and 2 hide mFight[4] and mFight[3]. Only
    /// sprites left active then receive head plus their digit as the sprite name.
    /// </summary>
    public void SetFight(string head, NumHelp num)
    {

        for (int i = 4; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                mFight[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i <= 4; i++)
        {
            if (mFight[i].gameObject.activeSelf)
            {
                mFight[i].spriteName = head + num.nums[i];

            }
        }
    }

    void ShowStar(int starnum)
    {
        for (int i = 0; i < starnum; i++)
        {
            mStars[i].gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Any owned NPC with npcId equal to data swaps in the disabled buy button.
    /// </summary>
    void IsHave()
    {
        List<NpcObject> list = ServiceManager.ServiceScene.GetMainRole().GetNpcs();
        for (int i = 0; i < list.Count; ++i)
        {
            if (list[i].npcId == data)
            {
                mShopBtn.SetActive(false);
                mShopBtnOff.SetActive(true);
            }
        }
    }

    void RisEventListener()
    {
        UIEventListener.Get(mShopBtn).onClick = ShopBtn;
        UIEventListener.Get(mIcon.gameObject).onClick = OpenInfo;
    }

    void RemoveListener()
    {
        UIEventListener.Get(mShopBtn).onClick = null;
        UIEventListener.Get(mIcon.gameObject).onClick = null;
    }

    void ShopBtn(GameObject go)
    {
        ShopsData _data = GenericSingleton<ConfigManager>.Instance.ShopConfigClass.getShopsData(data);

        int _maincoin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int _maingold = ServiceManager.ServiceScene.GetMainRole().GetGold();

        // Here the hero name is looked up by the shop record's id rather than by data.
        string _name = GenericSingleton<ConfigManager>.Instance.HeroConfigClass.GetHeroData(_data.id).name;

        // Both prices must be affordable for the confirm box. If both are short, the coin branch
        // is taken first.
        if (_data.coin <= _maincoin && _data.gold <= _maingold)
        {
            string value = TextItemManager.getInstance().GetText("confirmshop");
            // The price shown is coin, or gold when coin is 0, followed by the hero name.
            MsgBoxController.getInstance().SetContent(string.Format(value, _data.coin == 0 ? _data.gold : _data.coin, _name), confirm, cancel);
            MsgBoxController.getInstance().InitUI();
        }
        else if (_data.coin > _maincoin)
        {
            string value = TextItemManager.getInstance().GetText("notenoughgold");
            MsgBoxController.getInstance().SetContent(value, coinshop, cancel);
            MsgBoxController.getInstance().InitUI();
        }
        else if (_data.gold > _maingold)
        {
            // Charge type 1 goes straight to the top-up window. Type 2 first shows a message
            // formatted with the gold price and name, and other types do nothing.
            if (GameConfig.GetChargeDiamondType() == 1)
            {
                NotDiamondshopController.getInstance().SetType(1);
                NotDiamondshopController.getInstance().InitUI();
            }
            else if (GameConfig.GetChargeDiamondType() == 2)
            {
                string value = TextItemManager.getInstance().GetText("notenoughdiamond");
                MsgBoxController.getInstance().SetContent(string.Format(value, _data.gold, _name), goldshop, cancel);
                MsgBoxController.getInstance().InitUI();
            }
        }
    }
    /// <summary>
    /// Sets the carbon click info, then enters the carbon with an id of the form "1-data-0"; data
    /// 1005 gives "1-1005-0".
    /// </summary>
    void ProbationBtn(GameObject go)
    {
        //进入关卡，显示试用heroID，0代表试用
        CarbonMissionController.getInstance().SetClickCarbonInfo(-1, 1, 0, 0);

        string id = 1 + "-" + data + "-" + 0;
        CarbonMissionController.getInstance().GetInCarbon(id);
    }
    /// <summary>
    /// Confirm callback: hint, disabled buy button, price deduction, purchase sound, then the NPC
    /// is added and the hero-quality task is rechecked.
    /// </summary>
    void confirm()
    {
        //消息提示
        string value = TextItemManager.getInstance().GetText("Shoppingwin");
        MsgHintController.getInstance().ShopHint(value);
        mShopBtn.SetActive(false);
        mShopBtnOff.SetActive(true);

        //减去花费的钱
        ShopsData _data = GenericSingleton<ConfigManager>.Instance.ShopConfigClass.getShopsData(data);
        // Both prices are subtracted; whichever one is zero leaves its balance as it was.
        ServiceManager.ServiceScene.GetMainRole().AddCoin(-_data.coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(-_data.gold);
        ShopController.getInstance().PlayBuySuccessedSound();
        //添加到背包
        ServiceManager.AddNPC(data);

        ServiceManager.CheckUserTask(ETaskType.HERO_QUILITY);
    }

    /// <summary>
    /// Coin top-up route: type 1 opens the top-up window in mode 2, and type 2 opens the gold shop.
    /// </summary>
    void coinshop()
    {
        if (GameConfig.GetChargeCoinType() == 1)
        {
            NotDiamondshopController.getInstance().SetType(2);
            NotDiamondshopController.getInstance().InitUI();
        }
        else if (GameConfig.GetChargeCoinType() == 2)
        {
            GoldShopController.getInstance().InitUi();
        }
    }

    /// <summary>
    /// Gold top-up route: type 1 opens the top-up window in mode 1, and type 2 opens the diamond
    /// shop.
    /// </summary>
    void goldshop()
    {
        if (GameConfig.GetChargeDiamondType() == 1)
        {
            NotDiamondshopController.getInstance().SetType(1);
            NotDiamondshopController.getInstance().InitUI();
        }
        else if (GameConfig.GetChargeDiamondType() == 2)
        {
            DiamondShopController.getInstance().InitUi();
        }
    }
    /// <summary>
    /// Cancel callback shared by the message boxes; it does nothing.
    /// </summary>
    void cancel()
    {
    }
    /// <summary>
    /// Previews the hero as a level-1, non-formation NpcObject in detail mode 3. The local named
    /// data hides the field, so this.data is needed.
    /// </summary>
    void OpenInfo(GameObject go)
    {
        NpcObject data = new NpcObject();
        data.npcId = this.data;
        data.isFormation = 0;
        data.level = 1;

        HeroDetailController.getInstance().SetType(3);
        HeroDetailController.getInstance().SetData(data);
        HeroDetailController.getInstance().InitUi();
    }

    public override void OnDestroy()
    {
        // Handler removal and reference release happen only when isSpawn is set; base.OnDestroy
        // runs in every case.
        if (isSpawn)
        {
            RemoveListener();
            mName = null;
            mSalepic = null;
            mSalenum = null;
            mStars.Clear();
            mStars = null;
            mNature = null;
            mShopBtn = null;
        }
        base.OnDestroy();


    }

}
