/*
 * Shows a one-click star upgrade offer for either a hero or a piece of equipment, as chosen by
 * UpStarController.GetType. The panel shows current and next-star stars and stats side by side,
 * computing the next values from config differences, and shows a price taken from CostConfigClass.
 * The upgrade button starts a payment with a pay code picked from the current quality, then
 * invokes the controller's callback. A pay callback for a hero code closes the panel, and Destroy
 * removes the listeners.
 */
using UnityEngine;

public class UIUpStar : UIBase {

    UILabel mTitle;
    //左边图标，升级前的
    AsynTexture mLIcon;

    //右边图标，升级后的
    AsynTexture mRIcon;

    //左边星级
    Transform mLStarTrans;

    //右边星级
    Transform mRStarTrans;

    //左边数值
    UILabel mLNum;

    //右边数值
    UILabel mRNum;

    //剩余费用
    UILabel mCostLabel;

    //升级按钮
    GameObject mUpgrateBtn;

    //关闭按钮
    GameObject mCloseBtn;

    NpcObject mHeroData;
    ItemObject mEquipData;

    bool isUpGrade;

    /// <summary>
    /// 1 selects the hero layout; any other value selects equipment.
    /// </summary>
    int Type;

    /// <summary>
    /// Set by SetHeroInfo or SetEquipment: quality 3 gives an Evo4 code and quality 4 an Evo5 code.
    /// UpgradeBtn pays with it.
    /// </summary>
    string mPayCode;
 
    public UIUpStar() { }

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    void Init()
    {
        mTitle = transform.FindChild("content/CC/content/tbg/title").GetComponent<UILabel>();
        mLIcon = transform.FindChild("content/CC/content/L/icon").GetComponent<AsynTexture>();
        mLNum = transform.FindChild("content/CC/content/L/power/num").GetComponent<UILabel>();

        mRIcon = transform.FindChild("content/CC/content/R/icon").GetComponent<AsynTexture>();
        mRNum = transform.FindChild("content/CC/content/R/power/num").GetComponent<UILabel>();

        mCostLabel = transform.FindChild("content/CC/content/bbg/Sprite/num").GetComponent<UILabel>();

        mUpgrateBtn = transform.FindChild("content/CC/content/btn").gameObject;

        mCloseBtn = transform.FindChild("content/CC/content/closebtn").gameObject;

        mLStarTrans = transform.FindChild("content/CC/content/L/stars");

        mRStarTrans = transform.FindChild("content/CC/content/R/stars");

        // These defaults are replaced by controller data in whichever branch below runs.
        mHeroData = new NpcObject();
        mEquipData = new ItemObject();

        Type = UpStarController.getInstance().GetType();


        // The hero layout enables the "pic" stat sprites and the equipment layout enables "pic2";
        // each setter then fills the shared labels.
        if (Type==1)
        {
            transform.FindChild("content/CC/content/R/power/pic").gameObject.SetActive(true);
            transform.FindChild("content/CC/content/L/power/pic").gameObject.SetActive(true);
            mHeroData = UpStarController.getInstance().GetNpcdata();
            SetHeroInfo(mHeroData);
        }
        else
        {
            transform.FindChild("content/CC/content/R/power/pic2").gameObject.SetActive(true);
            transform.FindChild("content/CC/content/L/power/pic2").gameObject.SetActive(true);
            mEquipData = UpStarController.getInstance().GetItemObject();
            SetEquipment(mEquipData);
        }
        RisEventListener();
    }

    void SetHeroInfo(NpcObject data)
    {
        // Skips filling when the UI root is already gone.
        if( UIRoot == null)
        {
            return ;
        }

        HeroData mHeroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);

        //右边升星后的
        HeroData mHeroDataNext = ConfigManager.Instance.HeroConfigClass.GetHeroData(mHeroData.evolutionId);//升星后英雄数据

        // Both sides use the current hero's icon; only the stars and numbers differ.
        mLIcon.SetData(mHeroData.icon, Vector3.one);

        mRIcon.SetData(mHeroData.icon, Vector3.one);

        Debug.Log("level :" + mHeroData.quality+" level 2: "+mHeroDataNext.quality);

        // Star rows are laid out from each quality over all star children, with spacing 15.
        LHelp.SetStarPosition(mHeroData.quality, mLStarTrans, mLStarTrans.childCount, 15);
        LHelp.SetStarPosition(mHeroDataNext.quality, mRStarTrans, mRStarTrans.childCount, 15);

        // Current HP and attack come from the main role's stats for this hero, and power is
        // derived from both.
        int Hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);
        int Attack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);

        mLNum.text =string.Empty + LHelp.GetHeroPower(Attack, Hp);

        // The next-star value adds the base difference plus the growth difference times (level-1).
        // For example, hp 100→120 and hp_inc 10→14 at level 5 give 20 + 4*4 = 36 extra HP.
        int Hp1 = Hp + (mHeroDataNext.hp - mHeroData.hp + (mHeroDataNext.hp_inc - mHeroData.hp_inc) * (data.level - 1));
        int Attack1 = Attack + (mHeroDataNext.attack - mHeroData.attack + (mHeroDataNext.attack_inc - mHeroData.attack_inc) * (data.level - 1));

        mRNum.text = string.Empty + LHelp.GetHeroPower(Attack1, Hp1); ;


        GiftCostData costdata = null;

        // Only quality 3 and 4 have cost entries and pay codes; those branches also set the title.
        if (mHeroData.quality == 3)
        {
            costdata = ConfigManager.Instance.CostConfigClass.GetData("Hero_Evo4");
            mPayCode = "Hero_Evo4";

            mTitle.text = "英雄一键四星";
        }
        else if (mHeroData.quality == 4)
        {
            costdata = ConfigManager.Instance.CostConfigClass.GetData("Hero_Evo5");
            mPayCode = "Hero_Evo5";

            mTitle.text = "英雄一键五星";
        }

        var mcost = costdata.sale;

        // The sale price is formatted into the "packagecharge" text, as in the upgrade reward
        // popup.
        string desc = TextItemManager.getInstance().GetText("packagecharge");

        desc = string.Format(desc, mcost);

        mCostLabel.text = desc;
    }

     void SetEquipment(ItemObject data)
    {
        if (UIRoot == null)
        {
            return ;
        }
        //获取当前装备信息
        EquitmentData mEquData = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(data.itemid);

        //获取升星后装备的信息
        EquitmentData mDataNext = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(mEquData.evolutionId);

        // Both sides use the current equipment icon; frames, stars and numbers differ.
        mLIcon.SetData(mEquData.icon, Vector3.one);

        mRIcon.SetData(mEquData.icon, Vector3.one);

        GiftCostData costdata = null;

        if (mEquData.quality == 3)
        {
            costdata = ConfigManager.Instance.CostConfigClass.GetData("Equip_Evo4");
            mPayCode = "Equip_Evo4";
        }
        else if (mEquData.quality == 4)
        {
            costdata = ConfigManager.Instance.CostConfigClass.GetData("Equip_Evo5");
            mPayCode = "Equip_Evo5";
        }

        var mcost = costdata.sale;

        Debug.Log("level :" + mEquData.quality + " level 2: " + mDataNext.quality);
        //设置星级状态
        LHelp.SetStarPosition(mEquData.quality, mLStarTrans, mLStarTrans.childCount, 15);
        LHelp.SetStarPosition(mDataNext.quality, mRStarTrans, mRStarTrans.childCount, 15);

        string desc = TextItemManager.getInstance().GetText("packagecharge");

        desc = string.Format(desc, mcost);

        mCostLabel.text = desc;

        transform.FindChild("content/CC/content/L/kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(mEquData.quality);

        transform.FindChild("content/CC/content/R/kuang").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(mDataNext.quality);

        transform.FindChild("content/CC/content/L/kuangbg").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(mEquData.quality);

        transform.FindChild("content/CC/content/R/kuangbg").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(mDataNext.quality);

        // Subtype 1 compares attack and uses "nicon02"; every other subtype compares HP and uses
        // "nicon01". The next value adds the difference in the first base prop plus the first
        // increment difference times addlevel, not addlevel-1 as for heroes. For example, base
        // 50→70 and inc 5→8 at addlevel 3 add 20 + 3*3 = 29.
        if (mEquData.subtype == 1)
        {
            transform.FindChild("content/CC/content/R/power/pic2").GetComponent<UISprite>().spriteName = "nicon02";
            transform.FindChild("content/CC/content/L/power/pic2").GetComponent<UISprite>().spriteName = "nicon02";
            //获取当前装备属性
            int Att1 = data.GetEquitAttack();
            //获取升阶后装备属性
            int Att2 = data.GetEquitAttack() + (mDataNext.baseprops[0].PropValue - mEquData.baseprops[0].PropValue + (mDataNext.inc_props[0].PropValue - mEquData.inc_props[0].PropValue) * data.addlevel);

            mLNum.text = string.Empty + Att1;
            mRNum.text = string.Empty + Att2;
        }
        else
        {
            transform.FindChild("content/CC/content/R/power/pic2").GetComponent<UISprite>().spriteName = "nicon01";
            transform.FindChild("content/CC/content/L/power/pic2").GetComponent<UISprite>().spriteName = "nicon01";
            int mHp1 = data.GetEquitHp();
            // Same delta rule as the attack branch, applied to the equipment's HP.
            int mHp2 = data.GetEquitHp() + (mDataNext.baseprops[0].PropValue - mEquData.baseprops[0].PropValue + (mDataNext.inc_props[0].PropValue - mEquData.inc_props[0].PropValue) * data.addlevel);

            mLNum.text = string.Empty + mHp1;
            mRNum.text = string.Empty + mHp2;
        }
    }

    /// <summary>
    /// The pay callback is registered on the global dispatcher, so it must be removed in Destroy.
    /// </summary>
    void RisEventListener()
    {
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
        UIEventListener.Get(mUpgrateBtn.gameObject).onClick = UpgradeBtn;
        UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
    }

    void RemoveListener()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
        UIEventListener.Get(mUpgrateBtn.gameObject).onClick = null;
        UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
    }

    void OnPayCallBack(object obj)
    {
        string id = (string)obj;
        // && binds tighter than ||, so both hero codes close the panel only when Type is 1.
        if (Type == 1 && IAPPropID.IDContrains("Hero_Evo4", id) || Type == 1 && IAPPropID.IDContrains("Hero_Evo5", id))
        {
            UIManager.CloseUI("force/ui/growupui/upstar");
        }

    }

    /// <summary>
    /// Invokes the controller's mOnClick right after starting the payment, without waiting for the
    /// pay callback.
    /// </summary>
    void UpgradeBtn(GameObject go)
    {
        DXIGame.Pay(mPayCode);
        UpStarController.getInstance().mOnClick.Invoke();
    }

    void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/growupui/upstar");
    }

    /// <summary>
    /// Removes the listeners before base teardown, so pay callbacks stop reaching this panel.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        mLIcon = null;
        mLNum = null;
        mRIcon = null;
        mRNum = null;
        base.Destroy();
    }
}
