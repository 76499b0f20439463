/*
 * Shows a paid offer to raise one hero or one piece of equipment to its top level. The left side
 * shows the current level and value, and the right side shows the value after the upgrade.
 * MaxUpgradeController supplies the mode and the target object, and it handles the upgrade click.
 * A global pay callback closes the window when the payment id matches the mode's product.
 */
using UnityEngine;


public class UIMaxUpgrade : UIBase
{

    private UISprite mTitleName = null;

    private AsynTexture mLIcon = null;
    private UISprite mLPic = null;
    private UILabel mLNum = null;
    private UILabel mLLv = null;

    private AsynTexture mRIcon = null;
    private UISprite mRPic = null;
    private UILabel mRNum = null;

    private UILabel mDiamond = null;


    private GameObject mUpgrateBtn = null;
    private GameObject mCloseBtn = null;


    private NpcObject mHeroData = null;
    private ItemObject mEquipData = null;
    /// <summary>
    /// Level shown on the left for equipment: addlevel + 1.
    /// </summary>
    private int mCurrentLv;

    /// <summary>
    /// Set to false here and not used again.
    /// </summary>
    private bool isUpGrade = false;

    /// <summary>
    /// Mode read from the controller: 1 means hero, and any other value means equipment.
    /// </summary>
    private int Type;

    /// <summary>
    /// Charge entry 1022 for heroes or 1023 for equipment; its sale value is the displayed price.
    /// </summary>
    private ChargeData mChanrgeData = null;

    #region InitMethod
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mTitleName = transform.FindChild("content/CC/content/tbg/biaotoufont").GetComponent<UISprite>();
        mLIcon = transform.FindChild("content/CC/content/L/icon").GetComponent<AsynTexture>();
        mLPic = transform.FindChild("content/CC/content/L/pic").GetComponent<UISprite>();
        mLNum = transform.FindChild("content/CC/content/L/num").GetComponent<UILabel>();
        mLLv = transform.FindChild("content/CC/content/L/lv").GetComponent<UILabel>();

        mRIcon = transform.FindChild("content/CC/content/R/icon").GetComponent<AsynTexture>();
        mRPic = transform.FindChild("content/CC/content/R/pic").GetComponent<UISprite>();
        mRNum = transform.FindChild("content/CC/content/R/num").GetComponent<UILabel>();

        mDiamond = transform.FindChild("content/CC/content/bbg/Sprite/num").GetComponent<UILabel>();

        mUpgrateBtn = transform.FindChild("content/CC/content/btn").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/closebtn").gameObject;

        mChanrgeData = new ChargeData();
        mHeroData = new NpcObject();
        mEquipData = new ItemObject();

        // The mode must be read before choosing which setter fills the window and which product
        // the pay callback accepts.
        Type = MaxUpgradeController.getInstance().GetType();

        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mUpgrateBtn.transform.FindChild("Sprite").GetComponent<UISprite>());

        if (Type == 1)
        {
            mHeroData = MaxUpgradeController.getInstance().GetNpcdata();
            SetHeroInfo(mHeroData);
        }
        else
        {
            mEquipData = MaxUpgradeController.getInstance().GetItemObject();
            SetEquipment(mEquipData);

        }
        RisEventListener();

    }


    private void SetHeroInfo(NpcObject data)
    {
        // Returns early, leaving the widgets unfilled, when UIRoot is null.
        if (UIRoot == null) return;

        mTitleName.spriteName = "yijianmanji";


        HeroData mSource = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);

        mLIcon.SetData(mSource.icon, Vector3.one);
        mRIcon.SetData(mSource.icon, Vector3.one);

        mLPic.spriteName = "weapon";
        mRPic.spriteName = "weapon";
        mLLv.text = string.Format(TextItemManager.getInstance().GetText("levelformal1"), data.level);

        // Left power comes from the main role's live hp and attack for this hero.
        int hp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);
        int attack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);
        mLNum.text = string.Empty + LHelp.GetHeroPower(attack, hp);

        // Base plus 59 increments, so the right side shows the stats 59 levels above base.
        int hp1 = mSource.hp + mSource.hp_inc * 59;
        int attack1 = mSource.attack + mSource.attack_inc * 59;
        mRNum.text = string.Empty + LHelp.GetHeroPower(attack1, hp1);

        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1022);
        float changs = mChanrgeData.sale;

        string WWW = TextItemManager.getInstance().GetText("packagecharge");
        WWW = string.Format(WWW, changs);
        mDiamond.text = WWW;
    }

    private void SetEquipment(ItemObject data)
    {
        if (UIRoot == null) return;

        mTitleName.spriteName = "equipupgrade";

        EquitmentData mSource = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(data.itemid);

        mLIcon.SetData(mSource.icon, Vector3.one);
        mRIcon.SetData(mSource.icon, Vector3.one);

		// addlevel counts from 0, so addlevel 0 shows level 1.
		mCurrentLv = data.addlevel+1;
        mLLv.text = string.Format(TextItemManager.getInstance().GetText("levelformal1"), mCurrentLv);

        mChanrgeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1023);
        float changs = mChanrgeData.sale;

        string WWW = TextItemManager.getInstance().GetText("packagecharge");
        WWW = string.Format(WWW, changs);
        mDiamond.text = WWW;

        // 1 攻击   2  魔法  3 硬防   4 魔防

        if (mSource.subtype == 1)
        {
            mLPic.spriteName = "nicon02";
            mRPic.spriteName = "nicon02";

			// Stat at the current level: base + inc * (level - 1). For example, base 100, inc 5
			// and level 3 give 110. Both property lists need at least one entry.
			int LNum =mSource.baseprops[0].PropValue +mSource.inc_props[0].PropValue*(mCurrentLv - 1);

			// Same formula at level 60: 100 + 5 * 59 = 395 with the numbers above.
			int RNum = mSource.baseprops[0].PropValue + mSource.inc_props[0].PropValue * 59;

            mLNum.text = string.Empty + LNum;
            mRNum.text = string.Empty + RNum;
        }
        else
        {
            // Subtypes other than 1 get the "nicon01" icon. The numbers use the same formulas as
            // the subtype 1 branch.
            mLPic.spriteName = "nicon01";
            mRPic.spriteName = "nicon01";

			int LNum =mSource.baseprops[0].PropValue +mSource.inc_props[0].PropValue*(mCurrentLv - 1);
			
			int RNum = mSource.baseprops[0].PropValue + mSource.inc_props[0].PropValue * 59;
            mLNum.text = string.Empty + LNum;
            mRNum.text = string.Empty + RNum;
        }
    }
    #endregion

    /// <summary>
    /// The pay listener is global, so RemoveListener must unhook it on Destroy.
    /// </summary>
    private void RisEventListener()
    {
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);


        UIEventListener.Get(mUpgrateBtn.gameObject).onClick = UpgradeBtn;
        UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;

    }

    private void RemoveListener()
    {
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);

        UIEventListener.Get(mUpgrateBtn.gameObject).onClick = null;
        UIEventListener.Get(mCloseBtn.gameObject).onClick = null;
    }
    private void OnPayCallBack(object obj)
    {
        string Pwd = (string)obj;

        // Hero mode accepts a "Hero_Max" payment and equipment mode accepts an "Equip_Max"
        // payment. Any other id leaves the window open.
        if ((Type == 1 && IAPPropID.IDContrains("Hero_Max", Pwd)) || (Type != 1 && IAPPropID.IDContrains("Equip_Max", Pwd)))
        {
            UIManager.CloseUI("force/ui/growupui/upgrade");
        }
    }

    private void UpgradeBtn(GameObject go)
    {
        // The upgrade or purchase is handled by MaxUpgradeController. This window only closes when
        // the payment callback arrives.
        MaxUpgradeController.getInstance().mOnClick();
    }

    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/growupui/upgrade");
    }
    /// <summary>
    /// Listeners are removed first, because RemoveListener dereferences the buttons.
    /// </summary>
    public override void Destroy()
    {

        RemoveListener();

        mLIcon = null;
        mLNum = null;
        mLLv =null;
		
		mRIcon =null;
		mRNum =null;

        base.Destroy();
    }
}
