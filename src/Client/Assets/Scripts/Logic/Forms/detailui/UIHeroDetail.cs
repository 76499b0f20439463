/*
 * Fills a hero detail panel from the data held by HeroDetailController. OnInit runs Init once.
 * Init finds child widgets by fixed hierarchy paths, resolves an NpcObject and looks up its hero
 * config. It then writes attack, hp, card frame, fight-power digits, level bar, description, stars
 * and nature tag. The controller's type code decides both how the data is read and which action
 * buttons ShowBtn shows. Click handlers are attached at the end of Init and cleared in Destroy.
 * Every handler closes the panel through UIManager, and unload and level-up then act on the same
 * data object.
 */
using UnityEngine;

public class UIHeroDetail : UIBase {
    private Transform mCardTran;
    private UILabel mLevel;
    private UISprite mPowerBar;
    private GameObject mAttack;
    private GameObject mHp;
    private UILabel mInfo;
    private GameObject mChangeBtn;
    private GameObject mUnLoadBtn;
    private GameObject mLevelUpBtn;
    private GameObject mCloseBtn;
    /// <summary>
    /// Full width of the level bar; Init scales it by current level over max level to size
    /// mPowerBar.
    /// </summary>
    private int mBarLength = 274;
    /// <summary>
    /// The hero being shown; set in Init and reused later by the unload and level-up handlers.
    /// </summary>
    private NpcObject data;

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }
    private void Init()
    {
        // Sorting order and depth of 1000 place this panel above panels that use lower values.
        transform.GetComponent<UIPanel>().sortingOrder = 1000;
        transform.GetComponent<UIPanel>().depth = 1000;
        mCardTran = transform.FindChild("content/CC/content/carditem");
        mLevel = transform.FindChild("content/CC/content/level/num").GetComponent<UILabel>();
        mPowerBar = transform.FindChild("content/CC/content/level/power/bar").GetComponent<UISprite>();


        mAttack = transform.FindChild("content/CC/content/prop/attack").gameObject;
        mHp = transform.FindChild("content/CC/content/prop/hp").gameObject;
        mInfo = transform.FindChild("content/CC/content/info").GetComponent<UILabel>();


        mChangeBtn = transform.FindChild("content/CC/content/btn/change").gameObject;
        mUnLoadBtn = transform.FindChild("content/CC/content/btn/unload").gameObject;
        mLevelUpBtn = transform.FindChild("content/CC/content/btn/level").gameObject;
        mCloseBtn = transform.FindChild("content/CC/content/btn/close").gameObject;


        // Type 4 means the controller holds only an NPC id, so a level-1 NpcObject with id -1 is
        // built locally. Any other type casts the data straight to NpcObject, so the controller
        // must hold one in those cases.
        int dataType = HeroDetailController.getInstance().GetType();
        if (dataType == 4)
        {
            int npcId = (int)(HeroDetailController.getInstance().GetData());
            data = new NpcObject();
            data.level = 1;
            data.npcId = npcId;
            data.id = -1;
        }
        else
        {
            data = (NpcObject)HeroDetailController.getInstance().GetData();
        }

        // Config entry for the hero; quality, isbaby, levelmax, desc, name, modelicon and natural
        // below all come from it.
        HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);
        int curLevel = data.level;

        // Attack and hp come from the main role for this hero, and both are reused below to
        // compute fight power.
        int curAttack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);
        mAttack.transform.FindChild("num").GetComponent<UILabel>().text = "" + curAttack;

        int curHp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);
        mHp.transform.FindChild("num").GetComponent<UILabel>().text = "" + curHp;


        Transform transBg = mCardTran.transform.FindChild("bg");
        transBg.FindChild("top/l").GetComponent<UISprite>().spriteName = LHelp.GetQualityTopSpriteName(herodata.quality);
        transBg.FindChild("top/r").GetComponent<UISprite>().spriteName = LHelp.GetQualityTopSpriteName(herodata.quality);
        transBg.FindChild("btm/l").GetComponent<UISprite>().spriteName = LHelp.GetQualityBtmSpriteName(herodata.quality);
        transBg.FindChild("btm/r").GetComponent<UISprite>().spriteName = LHelp.GetQualityBtmSpriteName(herodata.quality);
        transBg.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(herodata.quality);

        //power
        Transform transPower = mCardTran.FindChild("power/num");
        // The slots are filled in reverse child order: sprPower[0] is the child named "5" and
        // sprPower[5] is the child named "0".
        UISprite[] sprPower = new UISprite[6];
        sprPower[0] = transPower.FindChild("5").GetComponent<UISprite>();
        sprPower[1] = transPower.FindChild("4").GetComponent<UISprite>();
        sprPower[2] = transPower.FindChild("3").GetComponent<UISprite>();
        sprPower[3] = transPower.FindChild("2").GetComponent<UISprite>();
        sprPower[4] = transPower.FindChild("1").GetComponent<UISprite>();
        sprPower[5] = transPower.FindChild("0").GetComponent<UISprite>();
        int fightPower = LHelp.GetHeroPower(curAttack, curHp);
        // power is the number of unused digit slots: six minus the digit count. For example,
        // fightPower 1234 has 4 digits, so power is 2 and the digit row's x is set to -34, 17
        // units per unused slot.
        int power = sprPower.Length - fightPower.ToString().Length;
        Vector3 vec = transPower.localPosition;
        vec.x = 0;
        vec.x = vec.x - power * 17;
        transPower.localPosition = vec;
        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(fightPower), sprPower);

        if (herodata.isbaby == 0)//非妻子
        {
            transform.FindChild("content/CC/content/level").gameObject.SetActive(true);
            transform.FindChild("content/CC/content/babyhint").gameObject.SetActive(false);

            int maxLevel = herodata.levelmax;//最高级
            // Float division keeps the ratio fractional. For example, level 10 of max 40 gives
            // 0.25, and 274 * 0.25 = 68.5 is truncated to a width of 68.
            float curW = (float)curLevel / (float)maxLevel;
            mPowerBar.width = (int)(mBarLength * curW);//等级条的长度

            string strLevel = string.Empty;
            // The localized format receives the current level as {0} and the max level as {1}.
            strLevel = TextItemManager.getInstance().GetText("levelformal2");
            mLevel.text = string.Format(strLevel, curLevel, maxLevel);
        }
        else //妻子
        {
            // For this hero kind the level block is hidden and babyhint is shown instead, so
            // mLevel and mPowerBar are left untouched.
            transform.FindChild("content/CC/content/level").gameObject.SetActive(false);
            transform.FindChild("content/CC/content/babyhint").gameObject.SetActive(true);
        }
        mInfo.text = herodata.desc;

        //stars
        Transform qualityRoot = mCardTran.FindChild("stars");
        int quality = herodata.quality;
        // Star i is shown when quality is at least i. Quality 3 shows stars 1–3 and hides 4–6,
        // quality 0 or less hides all six, and above 6 shows all six.
        for (int i = 1; i <= 6; i++)
        {
            if (quality >= i)
            {
                qualityRoot.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                qualityRoot.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }

        mCardTran.FindChild("name").GetComponent<UILabel>().text = herodata.name;
        mCardTran.FindChild("pic").GetComponent<AsynTexture>().SetData(herodata.modelicon, Vector3.one);


        // A natural value of 0 hides the tag; any other value shows it with the sprite LHelp maps
        // from that value.
        if (herodata.natural == 0)
        {
            mCardTran.FindChild("tag").gameObject.SetActive(false);

        }
        else
        {
            mCardTran.FindChild("tag").gameObject.SetActive(true);

            mCardTran.FindChild("tag/nature").GetComponent<UISprite>().spriteName = LHelp.GetNatualSpriteName(herodata.natural);
        }

        // Buttons are configured and wired only after data is set, because the unload and level-up
        // handlers read it.
        ShowBtn();
        RisEventListener();
    }
    private void ShowBtn()
    {
        // Type 1 shows change, unload and level-up; type 2 shows only level-up; types 3 and 4 hide
        // all three. Any other type leaves them as they are. The close button is never toggled
        // here.
        int dataType = HeroDetailController.getInstance().GetType();
        if (dataType == 1)//在阵上
        {
            mChangeBtn.SetActive(true);
            mUnLoadBtn.SetActive(true);
            mLevelUpBtn.SetActive(true);
        }
        else if (dataType == 2)//不在阵上
        {
            mChangeBtn.SetActive(false);
            mUnLoadBtn.SetActive(false);
            mLevelUpBtn.SetActive(true);
        }
        else if (dataType == 3 || dataType == 4)
        {
            mChangeBtn.SetActive(false);
            mUnLoadBtn.SetActive(false);
            mLevelUpBtn.SetActive(false);
        }

    }
    private void ClickChangeBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/detailui/herodetailui");
    }
    private void ClickUnLoadBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/detailui/herodetailui");
        // Takes the shown hero off the formation through the main role after the close request.
        ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOff(data);
    }
    private void ClickLevelUpBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/detailui/herodetailui");

        // Passes the same data, plus its id and npcId, to HeroInfoController before calling its
        // InitUI. The value 1 is used both as SetHerodata's third argument and as the get-in type.
        HeroInfoController.getInstance().SetData(data);
        HeroInfoController.getInstance().SetHerodata(data.id, data.npcId, 1);
        HeroInfoController.getInstance().SetGetInType(1);
        HeroInfoController.getInstance().InitUI();
    }
    private void ClickSetInBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/detailui/herodetailui");
    }
    private void ClickCloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/detailui/herodetailui");
    }
    /// <summary>
    /// Only the change, unload, level-up and close buttons get handlers; RemoveListener clears
    /// exactly these four.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mChangeBtn).onClick = ClickChangeBtn;
        UIEventListener.Get(mUnLoadBtn).onClick = ClickUnLoadBtn;
        UIEventListener.Get(mLevelUpBtn).onClick = ClickLevelUpBtn;
        UIEventListener.Get(mCloseBtn).onClick = ClickCloseBtn;
    }
    private void RemoveListener()
    {
        UIEventListener.Get(mChangeBtn).onClick = null;
        UIEventListener.Get(mUnLoadBtn).onClick = null;
        UIEventListener.Get(mLevelUpBtn).onClick = null;
        UIEventListener.Get(mCloseBtn).onClick = null;
    }

    private void CloseBtn(GameObject gO)
    {
        UIManager.CloseUI("force/ui/detailui/herodetailui");
    }

    public override void Destroy()
    {
        // Handlers are cleared before base cleanup so that the button objects no longer hold
        // delegates to this panel.
        RemoveListener();
        base.Destroy();
    }

}
