/*
 * Runs a team formation screen: three hero slots at positions 1–3 and one baby slot at position 4
 * are built from the main role's formation NPCs and stored in mTeamPos, and the selected slot
 * drives the hero card, stat panel and weapon/equipment icons. Clicking change, weapon or
 * equipment slides the side panels away and raises a bottom scroll list chosen by ContentPage;
 * each list is built once and reused until a Clear method resets it. Placement and equip events
 * from the controllers, and UIFresh codes 12, 13 and 14, clear the affected lists and slide the
 * formation view back. The isFormation flag, position and preItem are shared by almost every
 * handler, so Init must run before any event arrives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UITeamFormation : UITop
{
    private Transform mFormationItemTran;

    private UIScrollBar mScrollBar;

    private Transform mHeroTran;

    private Transform mPartnerTrans;

    private Transform mBabyTrans;

    private Transform mWeaponTrans;

    private Transform mEquitmentTrans;

    private GameObject mFightBtn;

    private ParticleSystem mClickPs;

    private GameObject mHeroItem;

    private GameObject mPartnerItem;

    private GameObject mBabyItem;

    private GameObject mWeaponItem;

    private GameObject mEquitmentItem;

    /// <summary>
    /// Slot objects keyed by position: 1–3 hold HeroFormationItem, 4 holds BabyFormationItem;
    /// filled once in InitTeamFormation and looked up by key everywhere else.
    /// </summary>
    public Dictionary<int, FormationItem> mTeamPos;

    /// <summary>
    /// Slot the screen is acting on; 1–4 index mTeamPos, while 5 picks the partner list in
    /// ShowContent and the occ count in CardChangeClickEvent.
    /// </summary>
    private int position;

    /// <summary>
    /// Last slot really selected through ChangeSelcet; HideBtmContent falls back to it when the
    /// controller's chosen slot turned out to be empty.
    /// </summary>
    private int lastPosition;

    /// <summary>
    /// Read from the controller in Init: 1 hides the fight button and unloads the main city (and
    /// shows its model again on close), 2 shows the fight button.
    /// </summary>
    private int mUiType;

    /// <summary>
    /// Currently highlighted slot; its data must be an NpcObject for the hero refresh methods,
    /// which cast it without a check.
    /// </summary>
    private FormationItem preItem;

    private Transform mLightitem;

    private Transform mLeftContent;

    private Transform mRightContent;

    private Transform mBtmContent;

    /// <summary>
    /// True while the formation view is shown, false while a bottom list is raised; decides whether
    /// close exits the screen and whether Fresh* methods rebuild lists or refresh slots.
    /// </summary>
    private bool isFormation;

    /// <summary>
    /// Off-screen local targets the left, right and bottom panels tween to; the on-screen targets
    /// are 0.
    /// </summary>
    private float mLeftPositionX1 = -800f;

    private float mRightPositionX1 = 700f;

    private float mBtmtPositionY1 = -650f;

    private List<HeroCardItem> mHeroCardList;

    private List<PartnerCardItem> mPartnerCardList;

    private List<BabyCardItem> mBabyCardList;

    private List<WeaponCardItem> mWeaponCardList;

    private List<EquipCardItem> mEquipCardList;

    /// <summary>
    /// Each *Inited flag marks that its card list has been built; Init* methods then only refresh
    /// the cards, and Clear* methods reset the flag so the next Init* rebuilds.
    /// </summary>
    private bool mPartnerInited;

    private bool mHeroInited;

    private bool mBabyInited;

    private bool mWeaponInited;

    private bool mEquipmentInited;

    /// <summary>
    /// Index of the bottom list last opened by ContentPage (0 heroes, 1 babies, 2 partners, 3
    /// weapons, 4 equipment); -1 until the first one opens.
    /// </summary>
    private int mContentPage;

    private Transform mCardItem;

    private Transform mCardIconItem;

    private Transform mCardIconItem2;

    private GameObject mCardChangeBtn;

    private GameObject mCardUnLoadBtn;

    private GameObject mCardLevelHint;

    private Transform mCardItem2;

    private GameObject mCardChangeBtn2;

    private UILabel mCardName2;

    private Transform mCardStarTrans2;

    private AsynTexture mCardModePic2;

    private GameObject mSuit;

    private GameObject mSkill;

    private GameObject mBaoshi;

    private bool isLevel;

    /// <summary>
    /// Card widget for the selected hero, created on the first hero selection and then reused with
    /// new data; Destroy releases it.
    /// </summary>
    private HeroCardData mHeroCardUI;

    private Transform HeroInfoPanel;

    private UILabel mHeroName;

    private UILabel mHeroInfoText;

    private UILabel mHeroOriLevel;

    private UILabel mHeroOriAttack;

    private UILabel mHeroOriHp;

    private UILabel mHeroOriPower;

    private UILabel mHeroNextAttack;

    private UILabel mHeroNextHp;

    private UILabel mHeroNextPower;

    private GameObject mLevelUpEffect;

    private UISprite mLevelPower;

    private GameObject mBabyHint;

    public GameObject mCost;

    private GameObject mHeroLevelUpBtn;

    private GameObject mHeroLevelUpSuperBtn;

    private GameObject mHeroStarUpBtn;

    private UILabel mGoleCost;

    private UILabel mDemoCost;

    private Transform WeaponInfoPanel;

    private UILabel mWeaponOriLevel;

    private UILabel mWeaponOriAttack;

    private UILabel mWeaponOriPower;

    private UILabel mWeaponNextLevel;

    private UILabel mWeaponNextAttack;

    private UILabel mWeaponNextPower;

    private GameObject mWeaponLevelUpBtn;

    private GameObject mWeaponInSetBtn;

    private GameObject mWeaponStrengthBtn;

    private GameObject mWeaponChangeBtn;

    private Transform PartnerInfoPanel;

    private UILabel mPartnerSkillName;

    private UILabel mPartnerSkillInfo;

    private AsynTexture mPartnerSkillIcon;

    private bool mIsShow;

    /// <summary>
    /// Weapon and equipment worn by the selected hero, set in SetWeaponData together with
    /// haveWeapon and haveEquit, which switch icon clicks between opening details and picking an
    /// item.
    /// </summary>
    private ItemObject mPreWeapon;

    private ItemObject mPreEquipment;

    private bool haveWeapon;

    private bool haveEquit;

    public UITeamFormation()
        : base()
    {
    }

    /// <summary>
    /// Base initialisation runs first, then Init looks up widgets and builds the slots.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    /// <summary>
    /// Every path below is looked up once; a renamed child in the prefab makes FindChild return
    /// null and the following .gameObject or GetComponent throw. The last steps must run in this
    /// order: slots are built before the UI type and listeners, since listeners can fire
    /// ChangeSelcet against mTeamPos.
    /// </summary>
    private void Init()
    {
        mLeftContent = transform.FindChild("content/LC/leftcontent");
        mRightContent = transform.FindChild("content/RC/rightcibtetb");
        mBtmContent = transform.FindChild("content/CC/content");
        mCardItem = mLeftContent.FindChild("heroitem");
        mFormationItemTran = mLeftContent.FindChild("heros");
        mLightitem = mFormationItemTran.FindChild("light");
        mCardChangeBtn = mCardItem.FindChild("btn").gameObject;
        mCardUnLoadBtn = mCardItem.FindChild("btn2").gameObject;
        mCardIconItem = mCardItem.FindChild("weapon");
        mCardIconItem2 = mCardItem.FindChild("equitment");
        mSuit = transform.FindChild("content/RC/rightcibtetb/heroInfo/btnsuit").gameObject;
        mSkill = transform.FindChild("content/RC/rightcibtetb/heroInfo/btnskill").gameObject;
        mBaoshi = transform.FindChild("content/RC/rightcibtetb/heroInfo/btnbaoshi").gameObject;
        mCardItem2 = mLeftContent.FindChild("occitem");
        mCardChangeBtn2 = mCardItem2.FindChild("btn").gameObject;
        mCardName2 = mCardItem2.FindChild("name").GetComponent<UILabel>();
        mCardStarTrans2 = mCardItem2.FindChild("stars");
        mCardModePic2 = mCardItem2.FindChild("pic").GetComponent<AsynTexture>();
        HeroInfoPanel = mRightContent.transform.FindChild("heroInfo");
        WeaponInfoPanel = mRightContent.transform.FindChild("weaponInfo");
        PartnerInfoPanel = mRightContent.transform.FindChild("partnerInfo");
        mScrollBar = mBtmContent.FindChild("scroll/scrollbar").GetComponent<UIScrollBar>();
        mHeroTran = mBtmContent.FindChild("scroll/scrollview/herolist");
        mPartnerTrans = mBtmContent.FindChild("scroll/scrollview/parnterlist");
        // Sorting order is taken from the panel that parents all five list roots, so one call
        // covers heroes, partners, babies, weapons and equipment.
        SetSortOrder(mHeroTran.parent.GetComponent<UIPanel>());
        mBabyTrans = mBtmContent.FindChild("scroll/scrollview/fatherlist");
        mWeaponTrans = mBtmContent.FindChild("scroll/scrollview/weaponlist");
        mEquitmentTrans = mBtmContent.FindChild("scroll/scrollview/equipmentlist");
        mFightBtn = HeroInfoPanel.FindChild("fightbtn").gameObject;
        mClickPs = mFightBtn.transform.FindChild("Effect/dian ji/shandian").GetComponent<ParticleSystem>();
        mCardLevelHint = HeroInfoPanel.FindChild("hint").gameObject;
        mHeroInfoText = HeroInfoPanel.FindChild("info").GetComponent<UILabel>();
        mLevelUpEffect = HeroInfoPanel.FindChild("effect").gameObject;
        mHeroOriLevel = HeroInfoPanel.FindChild("level/num").GetComponent<UILabel>();
        mHeroOriAttack = HeroInfoPanel.FindChild("prop/attack/num").GetComponent<UILabel>();
        mHeroNextAttack = HeroInfoPanel.FindChild("prop/attack/num2").GetComponent<UILabel>();
        mHeroOriHp = HeroInfoPanel.FindChild("prop/hp/num").GetComponent<UILabel>();
        mHeroNextHp = HeroInfoPanel.FindChild("prop/hp/num2").GetComponent<UILabel>();
        mHeroOriPower = HeroInfoPanel.FindChild("prop/power/num").GetComponent<UILabel>();
        mHeroNextPower = HeroInfoPanel.FindChild("prop/power/num2").GetComponent<UILabel>();
        mLevelPower = HeroInfoPanel.FindChild("level/power/bar").GetComponent<UISprite>();
        mBabyHint = HeroInfoPanel.FindChild("babyhint").gameObject;
        mHeroLevelUpBtn = HeroInfoPanel.FindChild("btn").gameObject;
        mHeroLevelUpSuperBtn = HeroInfoPanel.FindChild("btn2").gameObject;
        mHeroStarUpBtn = HeroInfoPanel.FindChild("btn3").gameObject;
        mCost = HeroInfoPanel.FindChild("cost").gameObject;
        mGoleCost = HeroInfoPanel.FindChild("cost/money/num").GetComponent<UILabel>();
        mDemoCost = HeroInfoPanel.FindChild("cost/demo/num").GetComponent<UILabel>();
        mPartnerSkillName = PartnerInfoPanel.FindChild("prop/skill/name").GetComponent<UILabel>();
        mPartnerSkillInfo = PartnerInfoPanel.FindChild("prop/skill/desc").GetComponent<UILabel>();
        mPartnerSkillIcon = PartnerInfoPanel.FindChild("prop/skill/pic").GetComponent<AsynTexture>();
        mHeroItem = mHeroTran.FindChild("item").gameObject;
        mPartnerItem = mPartnerTrans.FindChild("item").gameObject;
        mBabyItem = mBabyTrans.FindChild("item").gameObject;
        mEquitmentItem = mEquitmentTrans.FindChild("item").gameObject;
        mWeaponItem = mWeaponTrans.FindChild("item").gameObject;
        // Lists start empty and unbuilt; they are filled only when ContentPage first opens them.
        mIsShow = true;
        mTeamPos = new Dictionary<int, FormationItem>();
        mHeroCardList = new List<HeroCardItem>();
        mPartnerCardList = new List<PartnerCardItem>();
        mBabyCardList = new List<BabyCardItem>();
        mWeaponCardList = new List<WeaponCardItem>();
        mEquipCardList = new List<EquipCardItem>();
        mUiType = TeamFormationControllerNew.GetInstance().GetType();
        position = 1;
        lastPosition = 1;
        // -1 matches no ContentPage index, so FreshSetEquit rebuilds nothing until a weapon or
        // equipment list has been opened.
        mContentPage = -1;
        InitTeamFormation();
        ApplyUiType();
        RisEventListener();
        ShowChargeBtn();
    }

    /// <summary>
    /// Each shop shortcut stays visible only if GameConfig.GetChargeBtn(1, n) is true, with n 0, 1
    /// and 2 for suit, skill and baoshi.
    /// </summary>
    private void ShowChargeBtn()
    {
        if (!GameConfig.GetChargeBtn(1, 0))
        {
            mSuit.gameObject.SetActive(false);
        }
        if (!GameConfig.GetChargeBtn(1, 1))
        {
            mSkill.gameObject.SetActive(false);
        }
        if (!GameConfig.GetChargeBtn(1, 2))
        {
            mBaoshi.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Values other than 1 or 2 leave the fight button in its prefab state.
    /// </summary>
    private void ApplyUiType()
    {
        if (mUiType == 1)
        {
            mFightBtn.gameObject.SetActive(false);
            MainCityController.getInstance().UnLoad();
        }
        else if (mUiType == 2)
        {
            mFightBtn.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The refresh code must be a boxed int or the cast throws. Codes 1 and 2 only redraw the
    /// selected hero; 13, 12 and 14 first destroy the hero, baby or both equipment lists so stale
    /// cards vanish, then rebuild or refresh slots; other codes only reach the base class.
    /// </summary>
    public override void UIFresh(object args)
    {
        int freshType = (int)args;
        if (freshType == 1)
        {
            FrushHeroCard();
        }
        else if (freshType == 13)
        {
            ClearHeroList();
            FreshSetHero();
        }
        else if (freshType == 14)
        {
            ClearEquitList();
            ClearWeaponList();
            FreshSetEquit();
        }
        else if (freshType == 2)
        {
            FrushHeroCard();
        }
        else if (freshType == 12)
        {
            ClearBabyList();
            FreshSetBaby();
        }
        base.UIFresh(args);
    }

    /// <summary>
    /// Redraws power, stats, level-up buttons and equipment icons for the hero in preItem; a baby
    /// or empty slot there fails the cast or the id read.
    /// </summary>
    private void FrushHeroCard()
    {
        int pos = preItem.Position;
        NpcObject data = preItem.data as NpcObject;
        mHeroCardUI.SetHeroCardPower();
        SetHeroInfoPanel(data);
        ShowHeroPanel(data);
        SetWeaponData(data.id);
    }

    /// <summary>
    /// Rebuilds only the list currently shown (3 weapons, 4 equipment) and only while it is raised;
    /// otherwise the cleared list waits for the next ContentPage call.
    /// </summary>
    private void FreshSetEquit()
    {
        if (!isFormation)
        {
            if (mContentPage == 3)
            {
                InitWeaponList();
            }
            if (mContentPage == 4)
            {
                InitEquipmentList();
            }
        }
    }

    /// <summary>
    /// No-op when never built; otherwise each card's OnDestroy runs before the list is emptied and
    /// the flag reset, so InitEquipmentList creates fresh cards next time.
    /// </summary>
    private void ClearEquitList()
    {
        if (mEquipmentInited)
        {
            mEquipmentInited = false;
            for (int i = 0; i < mEquipCardList.Count; i++)
            {
                mEquipCardList[i].OnDestroy();
                mEquipCardList[i] = null;
            }
            mEquipCardList.Clear();
        }
    }

    private void ClearWeaponList()
    {
        if (mWeaponInited)
        {
            mWeaponInited = false;
            for (int i = 0; i < mWeaponCardList.Count; i++)
            {
                mWeaponCardList[i].OnDestroy();
                mWeaponCardList[i] = null;
            }
            mWeaponCardList.Clear();
        }
    }

    private void ClearHeroList()
    {
        if (mHeroInited)
        {
            mHeroInited = false;
            for (int i = 0; i < mHeroCardList.Count; i++)
            {
                mHeroCardList[i].OnDestroy();
                mHeroCardList[i] = null;
            }
            mHeroCardList.Clear();
        }
    }

    /// <summary>
    /// With the list raised it is rebuilt at once from the current unplaced heroes; in formation
    /// view only slots 2 and 3 redraw, slot 1 is left as is.
    /// </summary>
    private void FreshSetHero()
    {
        if (!isFormation)
        {
            InitHeroCardList();
            return;
        }
        mTeamPos[2].Fresh();
        mTeamPos[3].Fresh();
    }

    private void ClearBabyList()
    {
        if (mBabyInited)
        {
            mBabyInited = false;
            for (int i = 0; i < mBabyCardList.Count; i++)
            {
                mBabyCardList[i].OnDestroy();
                mBabyCardList[i] = null;
            }
            mBabyCardList.Clear();
        }
    }

    /// <summary>
    /// Same pattern as FreshSetHero, for the baby list and slot 4.
    /// </summary>
    private void FreshSetBaby()
    {
        if (!isFormation)
        {
            InitFatherList();
            return;
        }
        mTeamPos[4].Fresh();
    }

    /// <summary>
    /// Hero slots are matched by NpcObject.isFormation equal to the slot number; when several NPCs
    /// match one slot, the item created for the last match is kept. The slot prefab child is named
    /// by the number alone, so slot 2 is found as child "2".
    /// </summary>
    private void InitTeamFormation()
    {
        List<NpcObject> formationNpc = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        for (int i = 1; i < 4; i++)
        {
            HeroFormationItem heroFormationItem = null;
            foreach (NpcObject current in formationNpc)
            {
                if (current.isFormation == i)
                {
                    heroFormationItem = HeroFormationItem.CreatItem(i, mFormationItemTran.FindChild(string.Concat(new object[]
                    {
                        i, 
                        string.Empty
                    })).gameObject);
                    heroFormationItem.SetData(current);
                }
            }
            // An empty slot still gets an item, so mTeamPos always has keys 1–3 and later lookups
            // never miss.
            if (heroFormationItem == null)
            {
                heroFormationItem = HeroFormationItem.CreatItem(i, mFormationItemTran.FindChild(string.Concat(new object[]
                {
                    i, 
                    string.Empty
                })).gameObject);
            }
            mTeamPos.Add(i, heroFormationItem);
        }
        // The baby slot is always created, and SetData receives null when no baby is placed.
        NpcObject formationBabyNpc = ServiceManager.ServiceScene.GetMainRole().GetFormationBabyNpc();
        BabyFormationItem babyFormationItem = BabyFormationItem.CreatItem(4, mFormationItemTran.FindChild(string.Concat(new object[]
        {
            4, 
            string.Empty
        })).gameObject);
        babyFormationItem.SetData(formationBabyNpc);
        mTeamPos.Add(4, babyFormationItem);
        // Slot 1 is marked shown first so ChangeSelcet has a previous item to hide; if no hero
        // slot is occupied nothing else runs and the card area stays unfilled.
        position = 1;
        preItem = mTeamPos[1];
        preItem.IsShow = true;
        isFormation = true;
        Debug.LogError(" team pos init : " + mTeamPos.Count);
        for (int j = 1; j < 4; j++)
        {
            if (mTeamPos[j].data != null)
            {
                ChangeSelcet(j);
                break;
            }
        }
    }

    /// <summary>
    /// Handler for ChangeHeroData and internal selection: moves the highlight, fills the card for
    /// the slot and tells the controller, which later reads it back in HideBtmContent.
    /// </summary>
    private void ChangeSelcet(object args)
    {
        position = (int)args;
        preItem.IsShow = false;
        preItem = mTeamPos[position];
        preItem.IsShow = true;
        SetCardItemData(preItem);
        lastPosition = position;
        // Slots are stacked 140 units apart, so slot 1 puts the light at y 0 and slot 3 at y -280.
        mLightitem.localPosition = new Vector3(-382f, (float)(-140 * (position - 1)), 0f);
        TeamFormationController.getInstance().SetPreItem(preItem);
    }

    /// <summary>
    /// Handler for ShowCard: records the target slot with the controller and raises the matching
    /// list, without changing the highlighted slot or preItem.
    /// </summary>
    private void SetSelect(object args)
    {
        position = (int)args;
        FormationItem item = mTeamPos[position];
        Debug.LogError("select pos :" + position);
        TeamFormationController.getInstance().SetPreItem(item);
        ShowContent();
    }

    /// <summary>
    /// Expects an ArrayList of slot number and NpcObject. The view slides back first; out-of-range
    /// numbers stop there. After placement, refresh 13 or 12 clears the stale list, and since
    /// HideBtmContent already set isFormation, FreshSetHero only redraws slots.
    /// </summary>
    public void SetPosHero(object args)
    {
        HideBtmContent();
        ArrayList arrayList = new ArrayList();
        arrayList = (ArrayList)args;
        int num = (int)arrayList[0];
        if (num >= 1 && num <= 4)
        {
            NpcObject npcObject = (NpcObject)arrayList[1];
            FormationItem formationItem = mTeamPos[num];
            formationItem.SetData(npcObject);
            Debug.LogError(" data 1 :" + npcObject.npcId);
            ChangeSelcet(num);
            if (CheckPosHero(num))
            {
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 13);
            }
            if (CheckPosBaby(num))
            {
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 12);
            }
        }
        Debug.LogError("dispatch");
    }

    /// <summary>
    /// Requires a non-null NpcObject in the slot, because the stat panel is filled for every slot,
    /// the baby included; the baby slot then swaps to ShowBabyPanel, which hides the hero-only
    /// widgets.
    /// </summary>
    private void SetCardItemData(FormationItem item)
    {
        int position = item.Position;
        NpcObject npcdata = item.data as NpcObject;
        HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcdata.npcId);
        SetHeroInfoPanel(npcdata);
        if (CheckPosHero(position))
        {
            // The card widget and its two callbacks are set up once; later selections only swap
            // the data.
            if (mHeroCardUI == null)
            {
                mHeroCardUI = HeroCardData.CreatHeroCard(mCardItem, npcdata);
                mHeroCardUI.SetLevelUpCallBack(FrushPanel);
                mHeroCardUI.SetStarUpCallBack(StarUpCallBack);
            }
            else
            {
                mHeroCardUI.SetNewCardData(npcdata);
            }
            ShowHeroPanel(npcdata);
            SetWeaponData(npcdata.id);
        }
        if (CheckPosBaby(position))
        {
            ShowBabyPanel();
        }
    }

    /// <summary>
    /// Level-up callback from the card; skipped when the screen root is gone, otherwise the
    /// level-up effect is hidden 0.3 seconds later.
    /// </summary>
    private void FrushPanel()
    {
        if (UIRoot == null)
        {
            return;
        }
        CSharpEnumerator.Instance.YieldReturn(0.3f, HideLevelEffect);
    }

    /// <summary>
    /// After a star-up every slot redraws, since the same NPC can appear in its formation item.
    /// </summary>
    private void StarUpCallBack()
    {
        if (UIRoot == null)
        {
            return;
        }
        foreach (FormationItem current in mTeamPos.Values)
        {
            current.Fresh();
        }
    }

    private void HideLevelEffect()
    {
        if (mLevelUpEffect != null)
        {
            mLevelUpEffect.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The level text uses the localized format with current and max level. The power bar is 217
    /// units at max level: level 30 of 60 gives 217 × 0.5 = 108.5, truncated to 108.
    /// </summary>
    private void SetHeroInfoPanel(NpcObject npcdata)
    {
        HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npcdata.npcId);
        mHeroInfoText.text = heroData.desc;
        string text = TextItemManager.getInstance().GetText("levelformal2");
        mHeroOriLevel.text = string.Format(text, npcdata.level, heroData.levelmax);
        mHeroOriAttack.text = npcdata.GetNpcAttack().ToString();
        mHeroNextAttack.text = npcdata.GetNpcNextAttack().ToString();
        mHeroOriHp.text = npcdata.GetNpcHp().ToString();
        mHeroNextHp.text = npcdata.GetNpcNextHp().ToString();
        float num = (float)npcdata.level / (float)heroData.levelmax;
        mLevelPower.width = (int)(217f * num);
    }

    /// <summary>
    /// Below max level the buttons, cost and next-value arrows are shown, with cost read for level
    /// type 1 at the current level (coin into the first label, gold into the second); at max they
    /// are hidden and the max-level hint shown. The star-up button is handled separately by
    /// isStarMax.
    /// </summary>
    private void ShowHeroPanel(NpcObject npcdata)
    {
        HeroInfoPanel.FindChild("level").gameObject.SetActive(true);
        mBabyHint.gameObject.SetActive(false);
        mCardIconItem.gameObject.SetActive(true);
        mCardIconItem2.gameObject.SetActive(true);
        if (!npcdata.isLevelMax())
        {
            mHeroLevelUpSuperBtn.SetActive(true);
            mHeroLevelUpBtn.SetActive(true);
            mCardLevelHint.SetActive(false);
            mCost.SetActive(true);
            UpGradeData updateCost = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, npcdata.level);
            mGoleCost.text = updateCost.coin + string.Empty;
            mDemoCost.text = updateCost.gold + string.Empty;
            mHeroNextAttack.gameObject.SetActive(true);
            mHeroNextHp.gameObject.SetActive(true);
            HeroInfoPanel.FindChild("prop/hp/arrow").gameObject.SetActive(true);
            HeroInfoPanel.FindChild("prop/attack/arrow").gameObject.SetActive(true);
        }
        else
        {
            mHeroLevelUpSuperBtn.SetActive(false);
            mHeroLevelUpBtn.SetActive(false);
            mCost.SetActive(false);
            mCardLevelHint.SetActive(true);
            HeroInfoPanel.FindChild("prop/hp/arrow").gameObject.SetActive(false);
            HeroInfoPanel.FindChild("prop/attack/arrow").gameObject.SetActive(false);
            mHeroNextAttack.gameObject.SetActive(false);
            mHeroNextHp.gameObject.SetActive(false);
        }
        if (npcdata.isStarMax())
        {
            mHeroStarUpBtn.SetActive(false);
            return;
        }
        mHeroStarUpBtn.SetActive(true);
    }

    /// <summary>
    /// Reverses what ShowHeroPanel shows, so a baby selection never leaves hero-only buttons, cost
    /// or arrows visible.
    /// </summary>
    private void ShowBabyPanel()
    {
        mCardIconItem.gameObject.SetActive(false);
        mCardIconItem2.gameObject.SetActive(false);
        mCost.SetActive(false);
        mHeroLevelUpBtn.gameObject.SetActive(false);
        mHeroLevelUpSuperBtn.gameObject.SetActive(false);
        mCardLevelHint.SetActive(false);
        HeroInfoPanel.FindChild("prop/hp/arrow").gameObject.SetActive(false);
        HeroInfoPanel.FindChild("prop/attack/arrow").gameObject.SetActive(false);
        HeroInfoPanel.FindChild("level").gameObject.SetActive(false);
        mHeroNextAttack.gameObject.SetActive(false);
        mHeroNextHp.gameObject.SetActive(false);
        mBabyHint.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hero slots are exactly 1–3; the baby check accepts only 4, so position 5 passes neither.
    /// </summary>
    private bool CheckPosHero(int pos)
    {
        return pos >= 1 && pos <= 3;
    }

    private bool CheckPosBaby(int pos)
    {
        return pos == 4;
    }

    /// <summary>
    /// Ids of 0 or below leave the icons and the haveWeapon and haveEquit flags unchanged. An empty
    /// slot shows the add picture with quality-1 frames; a filled one shows the item icon, quality
    /// frames, gems and addlevel + 1 as level, so addlevel 0 shows "1".
    /// </summary>
    public void SetWeaponData(int equiheroid)
    {
        if (equiheroid > 0)
        {
            mPreWeapon = ServiceManager.ServiceScene.GetMainRole().GetWeaponByEquitHeroId(equiheroid);
            mPreEquipment = ServiceManager.ServiceScene.GetMainRole().GetEquipmentByEquitHeroId(equiheroid);
            if (mPreWeapon == null)
            {
                haveWeapon = false;
                mCardIconItem.FindChild("addpic").gameObject.SetActive(true);
                mCardIconItem.FindChild("pic").gameObject.SetActive(false);
                mCardIconItem.FindChild("level").gameObject.SetActive(false);
                mCardIconItem.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(1);
                mCardIconItem.FindChild("back").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(1);
                mCardIconItem.FindChild("diamonds").gameObject.SetActive(false);
            }
            else
            {
                haveWeapon = true;
                Debug.LogError(" mPreWeapon :" + mPreWeapon.itemid);
                ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mPreWeapon.itemid);
                mCardIconItem.FindChild("pic").gameObject.SetActive(true);
                mCardIconItem.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                mCardIconItem.FindChild("pic").GetComponent<AsynTexture>().SetData(itemData.icon, Vector3.one);
                mCardIconItem.FindChild("addpic").gameObject.SetActive(false);
                mCardIconItem.FindChild("level").gameObject.SetActive(true);
                mCardIconItem.FindChild("level/num").GetComponent<UILabel>().text = string.Empty + (mPreWeapon.addlevel + 1);
                mCardIconItem.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(itemData.quality);
                mCardIconItem.FindChild("back").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemData.quality);
                mCardIconItem.FindChild("diamonds").gameObject.SetActive(true);
                SetCardGem(mCardIconItem.FindChild("diamonds"), mPreWeapon.id);
            }
            if (mPreEquipment == null)
            {
                haveEquit = false;
                mCardIconItem2.FindChild("addpic").gameObject.SetActive(true);
                mCardIconItem2.FindChild("pic").gameObject.SetActive(false);
                mCardIconItem2.FindChild("level").gameObject.SetActive(false);
                mCardIconItem2.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(1);
                mCardIconItem2.FindChild("back").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(1);
                mCardIconItem2.FindChild("diamonds").gameObject.SetActive(false);
            }
            else
            {
                haveEquit = true;
                Debug.LogError(" mPreEquipment :" + mPreEquipment.itemid);
                ItemsData itemData2 = ConfigManager.Instance.ItemsConfigClass.GetItemData(mPreEquipment.itemid);
                mCardIconItem2.FindChild("pic").gameObject.SetActive(true);
                mCardIconItem2.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                mCardIconItem2.FindChild("pic").GetComponent<AsynTexture>().SetData(itemData2.icon, Vector3.one);
                mCardIconItem2.FindChild("addpic").gameObject.SetActive(false);
                mCardIconItem2.FindChild("level").gameObject.SetActive(true);
                mCardIconItem2.FindChild("level/num").GetComponent<UILabel>().text = string.Empty + (mPreEquipment.addlevel + 1);
                mCardIconItem2.FindChild("bg").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(itemData2.quality);
                mCardIconItem2.FindChild("back").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemData2.quality);
                mCardIconItem2.FindChild("diamonds").gameObject.SetActive(true);
                SetCardGem(mCardIconItem2.FindChild("diamonds"), mPreEquipment.id);
            }
        }
    }

    /// <summary>
    /// The gem row has three children named "0", "1" and "2"; the first up to three gems fill them
    /// and any further gems are not shown.
    /// </summary>
    private void SetCardGem(Transform gemtrans, int id)
    {
        List<ItemObject> list = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(id);
        for (int i = 0; i < 3; i++)
        {
            if (i < list.Count)
            {
                ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(list[i].itemid);
                gemtrans.FindChild(i.ToString() + "/pic").gameObject.SetActive(true);
                gemtrans.FindChild(i.ToString() + "/pic").GetComponent<UISprite>().spriteName = LHelp.GetGemSpriteName(itemData.subtype);
            }
            else
            {
                gemtrans.FindChild(i.ToString() + "/pic").gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// With a weapon worn, details open in type 1; without one, ShowWeaponCard gets 1 to pass its
    /// own filter, then the event is sent.
    /// </summary>
    private void CardWeaponClickEvent(GameObject go)
    {
        if (haveWeapon)
        {
            EquitmentDetailController.getInstance().SetType(1);
            EquitmentDetailController.getInstance().SetData(mPreWeapon);
            EquitmentDetailController.getInstance().InitUi();
            return;
        }
        ShowWeaponCard(1);
        CSharpRoot.Instance.SendEvent("event_014");
    }

    /// <summary>
    /// Shared with ShowEquipCard on Event_SetHeroEquipChange, so the payload picks the handler:
    /// only 1 acts here. Unworn weapons open list 3; with none, the suit gift bag opens if
    /// CheckSuitLimt allows, else the shop.
    /// </summary>
    private void ShowWeaponCard(object go)
    {
        if ((int)go != 1)
        {
            return;
        }
        List<ItemObject> weapons = ServiceManager.ServiceScene.GetMainRole().GetWeapons();
        int num = 0;
        for (int i = 0; i < weapons.Count; i++)
        {
            if (weapons[i].equipheroid == 0)
            {
                num++;
            }
        }
        if (num > 0)
        {
            ShowBtmContent();
            ContentPage(3);
            return;
        }
        if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
        {
            SuitgiftbagController.getInstance().InitUI();
            return;
        }
        GoShop();
    }

    private void GoShop()
    {
        ShopController.getInstance().Setflay(3);
        ShopController.getInstance().InitUI();
    }

    private void CardEquitmentClickEvent(GameObject go)
    {
        if (haveEquit)
        {
            EquitmentDetailController.getInstance().SetType(1);
            EquitmentDetailController.getInstance().SetData(mPreEquipment);
            EquitmentDetailController.getInstance().InitUi();
            return;
        }
        ShowEquipCard(2);
        CSharpRoot.Instance.SendEvent("event_015");
    }

    /// <summary>
    /// Counts type 5 items not set into any item and gems already in this equipment. With neither,
    /// the gift shop tab from entry 3 of the gift shop ids opens if CheckDiamon is true, else
    /// GoShopGem; otherwise the set-in view opens in mode 2.
    /// </summary>
    private void CardEquitmentSetInEvent(GameObject go)
    {
        if (!haveEquit)
        {
            return;
        }
        List<ItemObject> gems = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(5);
        List<ItemObject> setGems = ServiceManager.ServiceScene.GetMainRole().GetDiamondByEquipid(mPreEquipment.id);
        int num = 0;
        for (int i = 0; i < gems.Count; i++)
        {
            if (gems[i].equipitemid == 0)
            {
                num++;
            }
        }
        if (num == 0 && setGems.Count == 0)
        {
            if (ServiceManager.ServiceScene.GetMainRole().CheckDiamon())
            {
                List<int> giftShopIds = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
                GiftShoppingController.getInstance().SetGiftShopTab(giftShopIds[3]);
                GiftShoppingController.getInstance().InitUI();
                return;
            }
            GoShopGem();
            return;
        }
        else
        {
            EquipmentInfoController.getInstance().SetEquipment(mPreEquipment, 2);
            EquipmentInfoController.getInstance().InitUI();
            return;
        }
    }

    /// <summary>
    /// Weapon twin of CardEquitmentSetInEvent, using mPreWeapon for the gem lookup and the set-in
    /// view.
    /// </summary>
    private void CardWeaponSetInEvent(GameObject go)
    {
        if (!haveWeapon)
        {
            return;
        }
        List<ItemObject> gems = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(5);
        List<ItemObject> setGems = ServiceManager.ServiceScene.GetMainRole().GetDiamondByEquipid(mPreWeapon.id);
        int num = 0;
        for (int i = 0; i < gems.Count; i++)
        {
            if (gems[i].equipitemid == 0)
            {
                num++;
            }
        }
        if (num == 0 && setGems.Count == 0)
        {
            if (ServiceManager.ServiceScene.GetMainRole().CheckDiamon())
            {
                List<int> giftShopIds = ConfigManager.Instance.ChargeShopConfigClass.GetAllGiftShopId();
                GiftShoppingController.getInstance().SetGiftShopTab(giftShopIds[3]);
                GiftShoppingController.getInstance().InitUI();
                return;
            }
            GoShopGem();
            return;
        }
        else
        {
            EquipmentInfoController.getInstance().SetEquipment(mPreWeapon, 2);
            EquipmentInfoController.getInstance().InitUI();
            return;
        }
    }

    /// <summary>
    /// Progress comes as chapter then section: [1, 9] and [2, 2] show the unlock hint, while [2, 3]
    /// or any chapter above 2 opens the integral shop.
    /// </summary>
    private void GoShopGem()
    {
        List<int> mainMissionChapterSection = ServiceManager.ServiceScene.GetMainRole().GetMissionChapterSection(0);
        if (mainMissionChapterSection[0] < 2 || (mainMissionChapterSection[0] == 2 && mainMissionChapterSection[1] < 3))
        {
            string text = TextItemManager.getInstance().GetText("guidelab_unlocksetin");
            MsgHintController.getInstance().Hint(text);
            return;
        }
        IntegralShopController.getInstance().InitUI();
    }

    /// <summary>
    /// Only payload 2 acts here; counts equipment with equipheroid 0 and otherwise falls back to
    /// the suit gift bag or the shop like ShowWeaponCard.
    /// </summary>
    private void ShowEquipCard(object go)
    {
        if ((int)go != 2)
        {
            return;
        }
        List<ItemObject> equipment = ServiceManager.ServiceScene.GetMainRole().GetEquipment();
        int num = 0;
        for (int i = 0; i < equipment.Count; i++)
        {
            if (equipment[i].equipheroid == 0)
            {
                num++;
            }
        }
        if (num > 0)
        {
            ShowBtmContent();
            ContentPage(4);
            return;
        }
        if (ServiceManager.ServiceScene.GetMainRole().CheckSuitLimt())
        {
            SuitgiftbagController.getInstance().InitUI();
            return;
        }
        GoShop();
    }

    /// <summary>
    /// num counts candidates for the slot: unplaced heroes, configured babies, or occs minus the
    /// current one for position 5. A hero count of 0 offers the shop through a message box, an occ
    /// count of 0 shows a hint, and only a positive count raises the list.
    /// </summary>
    private void CardChangeClickEvent(GameObject go)
    {
        int num = 0;
        if (CheckPosHero(position))
        {
            num = ServiceManager.ServiceScene.GetMainRole().GetUnFormationNpc().Count;
            if (num == 0)
            {
                string content = TextItemManager.getInstance().GetText("team_hint_lack_hero");
                MsgBoxController.getInstance().SetContent(content, GoHero, Cancel);
                MsgBoxController.getInstance().InitUI();
            }
        }
        else if (CheckPosBaby(position))
        {
            num = ConfigManager.Instance.HeroConfigClass.GetBabysData().Count;
        }
        else if (position == 5)
        {
            num = ServiceManager.ServiceScene.GetMainRole().GetOccs().Count - 1;
            Debug.LogError("occ length :" + num);
            if (num == 0)
            {
                string text = TextItemManager.getInstance().GetText("team_hint_lack_occ");
                MsgHintController.getInstance().Hint(text);
            }
        }
        if (num > 0)
        {
            ShowContent();
            return;
        }
        Debug.LogError(" 没有东西 提示要去购买");
    }

    private void Cancel()
    {
    }

    private void GoHero()
    {
        ShopController.getInstance().Setflay(2);
        ShopController.getInstance().InitUI();
    }

    /// <summary>
    /// Slot 1 can't be emptied; the hint is shown instead. After unloading a hero or baby the
    /// matching list is cleared through refresh 13 or 12, and selection jumps to the first occupied
    /// hero slot, so clearing the baby slot also moves the highlight to a hero.
    /// </summary>
    private void CardUnLoadClickEvent(GameObject go)
    {
        Debug.LogError("position:" + position);
        if (CheckPosHero(position))
        {
            if (position == 1)
            {
                string text = TextItemManager.getInstance().GetText("team_hint_hero_unload");
                MsgHintController.getInstance().Hint(text);
                return;
            }
            NpcObject npcObject = (NpcObject)preItem.data;
            ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOff(npcObject);
            preItem.SetData(null);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 13);
        }
        if (CheckPosBaby(position))
        {
            NpcObject npcObject2 = (NpcObject)preItem.data;
            ServiceManager.ServiceScene.GetMainRole().SetHeroFormationOff(npcObject2);
            preItem.SetData(null);
            IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", 12);
        }
        for (int i = 1; i < 4; i++)
        {
            if (mTeamPos[i].data != null)
            {
                ChangeSelcet(i);
                break;
            }
        }
    }

    /// <summary>
    /// Maps the target slot to a list: 1–3 heroes, 4 babies, 5 partners; other values just raise an
    /// empty bottom area.
    /// </summary>
    private void ShowContent()
    {
        ShowBtmContent();
        if (position >= 1 && position <= 3)
        {
            ContentPage(0);
            return;
        }
        if (position == 4)
        {
            ContentPage(1);
            return;
        }
        if (position == 5)
        {
            ContentPage(2);
        }
    }

    /// <summary>
    /// Sides leave in 0.5 seconds and the bottom list starts rising only after a 0.6-second delay,
    /// so it never overlaps them.
    /// </summary>
    private void ShowBtmContent()
    {
        isFormation = false;
        iTween.MoveTo(mLeftContent.gameObject, iTween.Hash(new object[]
        {
            "x", 
            mLeftPositionX1, 
            "time", 
            0.5f, 
            "islocal", 
            true
        }));
        iTween.MoveTo(mRightContent.gameObject, iTween.Hash(new object[]
        {
            "x", 
            mRightPositionX1, 
            "time", 
            0.5f, 
            "islocal", 
            true
        }));
        iTween.MoveTo(mBtmContent.gameObject, iTween.Hash(new object[]
        {
            "y", 
            0, 
            "time", 
            0.5f, 
            "delay", 
            0.6f, 
            "islocal", 
            true
        }));
    }

    /// <summary>
    /// Runs in reverse: the bottom drops in 0.3 seconds and the sides return after a 0.4-second
    /// delay. If the controller's chosen slot is empty, position falls back to lastPosition so
    /// later handlers act on a filled slot.
    /// </summary>
    private void HideBtmContent()
    {
        FormationItem preItem = TeamFormationController.getInstance().GetPreItem();
        if (preItem.data == null)
        {
            position = lastPosition;
        }
        isFormation = true;
        iTween.MoveTo(mLeftContent.gameObject, iTween.Hash(new object[]
        {
            "x", 
            0, 
            "time", 
            0.5f, 
            "delay", 
            0.4f, 
            "islocal", 
            true
        }));
        iTween.MoveTo(mRightContent.gameObject, iTween.Hash(new object[]
        {
            "x", 
            0, 
            "time", 
            0.5f, 
            "delay", 
            0.4f, 
            "islocal", 
            true
        }));
        iTween.MoveTo(mBtmContent.gameObject, iTween.Hash(new object[]
        {
            "y", 
            mBtmtPositionY1, 
            "time", 
            0.3f, 
            "islocal", 
            true
        }));
        // The title goes back to the formation sprite at width 90; ContentPage widens it to 184
        // for list titles.
        mTitleLabel.spriteName = "title04";
        mTitleLabel.width = 90;
        // The scroll bar is reset 0.8 seconds later, once the list has dropped out, so the next
        // list opens at its start.
        CSharpEnumerator.Instance.YieldReturn(0.8f, ResumScroll);
    }

    private void ResumScroll()
    {
        if (mScrollBar != null)
        {
            mScrollBar.value = 0f;
        }
    }

    /// <summary>
    /// Closing from the formation view leaves the screen, showing the main city model again for UI
    /// type 1; closing from a list only slides back and restores the controller's slot to the
    /// highlighted one, which SetSelect may have changed.
    /// </summary>
    protected override void OnClickClose(GameObject go)
    {
        if (isFormation)
        {
            if (mUiType == 1)
            {
                MainCityController.getInstance().ShowModel();
            }
            base.OnClickClose(go);
            return;
        }
        HideBtmContent();
        TeamFormationController.getInstance().SetPreItem(preItem);
    }

    /// <summary>
    /// Activates exactly one of the five list roots, sets its title and builds or refreshes its
    /// cards; an index outside 0–4 changes only the width and mContentPage. Storing the index lets
    /// FreshSetEquit rebuild the right equipment list.
    /// </summary>
    private void ContentPage(int index)
    {
        mTitleLabel.width = 184;
        if (index == 0)
        {
            if (!mHeroTran.gameObject.activeSelf)
            {
                mHeroTran.gameObject.SetActive(true);
            }
            if (mPartnerTrans.gameObject.activeSelf)
            {
                mPartnerTrans.gameObject.SetActive(false);
            }
            if (mBabyTrans.gameObject.activeSelf)
            {
                mBabyTrans.gameObject.SetActive(false);
            }
            if (mWeaponTrans.gameObject.activeSelf)
            {
                mWeaponTrans.gameObject.SetActive(false);
            }
            if (mEquitmentTrans.gameObject.activeSelf)
            {
                mEquitmentTrans.gameObject.SetActive(false);
            }
            // Slot 1 uses its own title sprite; slots 2 and 3 share another.
            if (position == 1)
            {
                mTitleLabel.spriteName = "title07";
            }
            else
            {
                mTitleLabel.spriteName = "title05";
            }
            InitHeroCardList();
        }
        else if (index == 1)
        {
            Debug.LogError("in baby");
            if (mHeroTran.gameObject.activeSelf)
            {
                mHeroTran.gameObject.SetActive(false);
            }
            if (mPartnerTrans.gameObject.activeSelf)
            {
                mPartnerTrans.gameObject.SetActive(false);
            }
            if (!mBabyTrans.gameObject.activeSelf)
            {
                mBabyTrans.gameObject.SetActive(true);
            }
            if (mWeaponTrans.gameObject.activeSelf)
            {
                mWeaponTrans.gameObject.SetActive(false);
            }
            if (mEquitmentTrans.gameObject.activeSelf)
            {
                mEquitmentTrans.gameObject.SetActive(false);
            }
            mTitleLabel.spriteName = "title06";
            InitFatherList();
        }
        else if (index == 2)
        {
            if (mHeroTran.gameObject.activeSelf)
            {
                mHeroTran.gameObject.SetActive(false);
            }
            if (!mPartnerTrans.gameObject.activeSelf)
            {
                mPartnerTrans.gameObject.SetActive(true);
            }
            if (mBabyTrans.gameObject.activeSelf)
            {
                mBabyTrans.gameObject.SetActive(false);
            }
            if (mWeaponTrans.gameObject.activeSelf)
            {
                mWeaponTrans.gameObject.SetActive(false);
            }
            if (mEquitmentTrans.gameObject.activeSelf)
            {
                mEquitmentTrans.gameObject.SetActive(false);
            }
            mTitleLabel.spriteName = "title06";
            InitPanterList();
        }
        else if (index == 3)
        {
            if (mHeroTran.gameObject.activeSelf)
            {
                mHeroTran.gameObject.SetActive(false);
            }
            if (mPartnerTrans.gameObject.activeSelf)
            {
                mPartnerTrans.gameObject.SetActive(false);
            }
            if (mBabyTrans.gameObject.activeSelf)
            {
                mBabyTrans.gameObject.SetActive(false);
            }
            if (!mWeaponTrans.gameObject.activeSelf)
            {
                mWeaponTrans.gameObject.SetActive(true);
            }
            if (mEquitmentTrans.gameObject.activeSelf)
            {
                mEquitmentTrans.gameObject.SetActive(false);
            }
            mTitleLabel.spriteName = "title14";
            InitWeaponList();
        }
        else if (index == 4)
        {
            if (mHeroTran.gameObject.activeSelf)
            {
                mHeroTran.gameObject.SetActive(false);
            }
            if (mPartnerTrans.gameObject.activeSelf)
            {
                mPartnerTrans.gameObject.SetActive(false);
            }
            if (mBabyTrans.gameObject.activeSelf)
            {
                mBabyTrans.gameObject.SetActive(false);
            }
            if (mWeaponTrans.gameObject.activeSelf)
            {
                mWeaponTrans.gameObject.SetActive(false);
            }
            if (!mEquitmentTrans.gameObject.activeSelf)
            {
                mEquitmentTrans.gameObject.SetActive(true);
            }
            mTitleLabel.spriteName = "title14";
            InitEquipmentList();
        }
        mContentPage = index;
    }

    /// <summary>
    /// A built list only refreshes each card through GetShowItem. The first build sorts unplaced
    /// heroes and lays cards 320 units apart, so card 2 sits at x 640; the "btm" marker goes on the
    /// last card, at 960 for four cards and 0 for none.
    /// </summary>
    private void InitHeroCardList()
    {
        if (mHeroInited)
        {
            for (int i = 0; i < mHeroCardList.Count; i++)
            {
                mHeroCardList[i].GetShowItem();
            }
            return;
        }
        mHeroInited = true;
        List<NpcObject> list = ServiceManager.ServiceScene.GetMainRole().GetUnFormationNpc();
        list = LHelp.mFastHeroCountSort(list);
        Debug.LogError(" itemlist" + list.Count);
        for (int j = 0; j < list.Count; j++)
        {
            float num = 320f;
            DragItemData dragItemData = new DragItemData();
            dragItemData.position = new Vector3(num * (float)j, 0f, 0f);
            dragItemData.scale = Vector3.one;
            dragItemData.parent = mHeroTran;
            dragItemData.root = mHeroItem;
            dragItemData.index = j;
            HeroCardItem item = HeroCardItem.CreatItem(list[j], dragItemData);
            mHeroCardList.Add(item);
        }
        int num2 = list.Count - 1;
        if (num2 < 0)
        {
            num2 = 0;
        }
        mHeroTran.FindChild("btm").localPosition = new Vector3((float)(num2 * 320), 0f, 0f);
    }

    /// <summary>
    /// The main role's own occ is skipped and the count advances only for the others, so occs {a,
    /// b, c} with occ b give cards at x 0 and 320.
    /// </summary>
    private void InitPanterList()
    {
        if (mPartnerInited)
        {
            for (int i = 0; i < mPartnerCardList.Count; i++)
            {
                mPartnerCardList[i].GetShowItem();
            }
            return;
        }
        mPartnerInited = true;
        int occ = ServiceManager.ServiceScene.GetMainRole().GetOcc();
        List<int> occs = ServiceManager.ServiceScene.GetMainRole().GetOccs();
        int num = 0;
        for (int j = 0; j < occs.Count; j++)
        {
            if (occ != occs[j])
            {
                float num2 = 320f;
                DragItemData dragItemData = new DragItemData();
                dragItemData.position = new Vector3(num2 * (float)num, 0f, 0f);
                dragItemData.scale = Vector3.one;
                dragItemData.parent = mPartnerTrans;
                dragItemData.root = mPartnerItem;
                dragItemData.index = num;
                PartnerCardItem item = PartnerCardItem.CreatItem(occs[j], dragItemData);
                mPartnerCardList.Add(item);
                num++;
            }
        }
        int num3 = num - 1;
        if (num3 < 0)
        {
            num3 = 0;
        }
        mPartnerTrans.FindChild("btm").localPosition = new Vector3((float)(num3 * 320), 0f, 0f);
    }

    /// <summary>
    /// Cards come from every baby in the shop config, not from what the role owns, laid out 320
    /// apart like the hero list.
    /// </summary>
    private void InitFatherList()
    {
        if (mBabyInited)
        {
            for (int i = 0; i < mBabyCardList.Count; i++)
            {
                mBabyCardList[i].GetShowItem();
            }
            return;
        }
        mBabyInited = true;
        List<BabyShopData> allBaby = ConfigManager.Instance.BabyShopConfigClass.GetAllBaby();
        for (int j = 0; j < allBaby.Count; j++)
        {
            float num = 320f;
            DragItemData dragItemData = new DragItemData();
            dragItemData.position = new Vector3(num * (float)j, 0f, 0f);
            dragItemData.scale = Vector3.one;
            dragItemData.parent = mBabyTrans;
            dragItemData.root = mBabyItem;
            dragItemData.index = j;
            BabyCardItem item = BabyCardItem.CreatItem(allBaby[j], dragItemData);
            mBabyCardList.Add(item);
        }
        int num2 = allBaby.Count - 1;
        if (num2 < 0)
        {
            num2 = 0;
        }
        mBabyTrans.FindChild("btm").localPosition = new Vector3((float)(num2 * 320), 0f, 0f);
    }

    /// <summary>
    /// Applies only to hero slots; the effect is shown and the card redrawn only when the card
    /// reports a successful level-up.
    /// </summary>
    private void HeroLevelUpEvent(GameObject go)
    {
        if (!CheckPosHero(position))
        {
            return;
        }
        if (mHeroCardUI.HeroLevelUpEvent())
        {
            mLevelUpEffect.gameObject.SetActive(true);
            FrushHeroCard();
        }
    }

    private void HeroSuperLevelUpMaxEvent(GameObject go)
    {
        if (CheckPosHero(position))
        {
            mHeroCardUI.SuperHeroLevelUpEventOne();
        }
    }

    private void HeroStarUpEvent(GameObject go)
    {
        if (CheckPosHero(position))
        {
            mHeroCardUI.HeroStarUpEventOne();
        }
    }

    private void SuperLevelUp()
    {
    }

    private void LevelUpCancel()
    {
    }

    /// <summary>
    /// Both slot kinds open the same detail view in type 3 with the slot's data.
    /// </summary>
    private void ClicCardItem(GameObject go)
    {
        if (CheckPosHero(position))
        {
            HeroDetailController.getInstance().SetType(3);
            HeroDetailController.getInstance().SetData(preItem.data);
            HeroDetailController.getInstance().InitUi();
            return;
        }
        if (CheckPosBaby(position))
        {
            HeroDetailController.getInstance().SetType(3);
            HeroDetailController.getInstance().SetData(preItem.data);
            HeroDetailController.getInstance().InitUi();
        }
    }

    /// <summary>
    /// Only weapons with equipheroid 0 or below get cards, and the layout index counts only those,
    /// so skipped items leave no gaps.
    /// </summary>
    private void InitWeaponList()
    {
        if (mWeaponInited)
        {
            for (int i = 0; i < mWeaponCardList.Count; i++)
            {
                mWeaponCardList[i].GetShowItem();
            }
            return;
        }
        mWeaponInited = true;
        List<ItemObject> list = new List<ItemObject>();
        list = GemInList(list, ServiceManager.ServiceScene.GetMainRole().GetWeapons());
        int num = 0;
        for (int j = 0; j < list.Count; j++)
        {
            if (list[j].equipheroid <= 0)
            {
                float num2 = 320f;
                DragItemData dragItemData = new DragItemData();
                dragItemData.position = new Vector3(num2 * (float)num, 0f, 0f);
                dragItemData.scale = Vector3.one;
                dragItemData.parent = mWeaponTrans;
                dragItemData.root = mWeaponItem;
                dragItemData.index = num;
                WeaponCardItem item = WeaponCardItem.CreatItem(list[j], dragItemData);
                mWeaponCardList.Add(item);
                num++;
            }
        }
        int num3 = num - 1;
        if (num3 < 0)
        {
            num3 = 0;
        }
        mPartnerTrans.FindChild("btm").localPosition = new Vector3((float)(num3 * 320), 0f, 0f);
    }

    private void InitEquipmentList()
    {
        if (mEquipmentInited)
        {
            for (int i = 0; i < mEquipCardList.Count; i++)
            {
                mEquipCardList[i].GetShowItem();
            }
            return;
        }
        mEquipmentInited = true;
        List<ItemObject> list = new List<ItemObject>();
        list = GemInList(list, ServiceManager.ServiceScene.GetMainRole().GetEquipment());
        int num = 0;
        for (int j = 0; j < list.Count; j++)
        {
            if (list[j].equipheroid <= 0)
            {
                float num2 = 320f;
                DragItemData dragItemData = new DragItemData();
                dragItemData.position = new Vector3(num2 * (float)num, 0f, 0f);
                dragItemData.scale = Vector3.one;
                dragItemData.parent = mEquitmentTrans;
                dragItemData.root = mEquitmentItem;
                dragItemData.index = num;
                EquipCardItem item = EquipCardItem.CreatItem(list[j], dragItemData);
                mEquipCardList.Add(item);
                num++;
            }
        }
        int num3 = num - 1;
        if (num3 < 0)
        {
            num3 = 0;
        }
        mPartnerTrans.FindChild("btm").localPosition = new Vector3((float)(num3 * 320), 0f, 0f);
    }

    /// <summary>
    /// The input is sorted, then appended to addlist from last to first, so the result runs in the
    /// reverse of the sort order; the same addlist object is returned.
    /// </summary>
    private List<ItemObject> GemInList(List<ItemObject> addlist, List<ItemObject> countlist)
    {
        List<ItemObject> list = LHelp.mFastEquipCountSort(countlist);
        int count = addlist.Count;
        for (int i = list.Count - 1; i >= 0; i--)
        {
            addlist.Add(list[i]);
        }
        return addlist;
    }

    /// <summary>
    /// Payload 1 marks a weapon change: the card redraws, the weapon list is dropped so it rebuilds
    /// with the new unworn set, and the view slides back.
    /// </summary>
    private void SetWeapon(object args)
    {
        if ((int)args != 1)
        {
            return;
        }
        FrushHeroCard();
        ClearWeaponList();
        HideBtmContent();
    }

    /// <summary>
    /// Payload 2 counterpart of SetWeapon, for equipment.
    /// </summary>
    private void SetEquipment(object args)
    {
        if ((int)args != 2)
        {
            return;
        }
        FrushHeroCard();
        ClearEquitList();
        HideBtmContent();
    }

    /// <summary>
    /// Plays the click particle before asking the mission controller to enter the carbon.
    /// </summary>
    private void StartFight(GameObject go)
    {
        mClickPs.Play();
        CarbonMissionController.getInstance().GetInCarbon("No");
    }

    private void OnClickSkillBtn(GameObject go)
    {
        GiftShoppingController.getInstance().SetGiftShopTab(1028);
        GiftShoppingController.getInstance().InitUI();
    }

    private void OnClickBaoshiBtn(GameObject go)
    {
        GiftShoppingController.getInstance().SetGiftShopTab(1010);
        GiftShoppingController.getInstance().InitUI();
    }

    private void OnClickSuitBtn(GameObject go)
    {
        GiftShoppingController.getInstance().SetGiftShopTab(1025);
        GiftShoppingController.getInstance().InitUI();
    }

    /// <summary>
    /// Event_SetHeroEquip, Event_SetHeroEquipUnLoad and Event_SetHeroEquipChange each get a weapon
    /// and an equipment handler, and each handler filters on its payload, so one dispatch runs only
    /// one of them.
    /// </summary>
    private void RisEventListener()
    {
        TeamFormationController.getInstance().AddEventListener("ChangeHeroData", ChangeSelcet);
        TeamFormationController.getInstance().AddEventListener("SetHeroPosition", SetPosHero);
        TeamFormationController.getInstance().AddEventListener("ShowCard", SetSelect);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquip", SetWeapon);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquip", SetEquipment);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquipUnLoad", SetWeapon);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquipUnLoad", SetEquipment);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquipChange", ShowWeaponCard);
        IClientEventManager.ClientDispatcher.AddEventListener("Event_SetHeroEquipChange", ShowEquipCard);
        UIEventListener.Get(mCardChangeBtn).onClick = CardChangeClickEvent;
        UIEventListener.Get(mCardChangeBtn2).onClick = CardChangeClickEvent;
        UIEventListener.Get(mCardUnLoadBtn).onClick = CardUnLoadClickEvent;
        UIEventListener.Get(mHeroLevelUpBtn).onClick = HeroLevelUpEvent;
        UIEventListener.Get(mHeroLevelUpSuperBtn).onClick = HeroSuperLevelUpMaxEvent;
        UIEventListener.Get(mHeroStarUpBtn).onClick = HeroStarUpEvent;
        UIEventListener.Get(mCardIconItem.gameObject).onClick = CardWeaponClickEvent;
        UIEventListener.Get(mCardIconItem2.gameObject).onClick = CardEquitmentClickEvent;
        UIEventListener.Get(mCardIconItem.FindChild("diamonds/bg").gameObject).onClick = CardWeaponSetInEvent;
        UIEventListener.Get(mCardIconItem2.FindChild("diamonds/bg").gameObject).onClick = CardEquitmentSetInEvent;
        UIEventListener.Get(mCardItem.gameObject).onClick = ClicCardItem;
        UIEventListener.Get(mCardItem2.gameObject).onClick = ClicCardItem;
        UIEventListener.Get(mFightBtn).onClick = StartFight;
        UIEventListener.Get(mSuit).onClick = OnClickSuitBtn;
        UIEventListener.Get(mSkill).onClick = OnClickSkillBtn;
        UIEventListener.Get(mBaoshi).onClick = OnClickBaoshiBtn;
    }

    /// <summary>
    /// Controller and dispatcher listeners are removed by the same name and delegate used in
    /// RisEventListener; click handlers are cleared by setting onClick to null.
    /// </summary>
    private void RemoveListener()
    {
        TeamFormationController.getInstance().RemoveEventListener("ChangeHeroData", ChangeSelcet);
        TeamFormationController.getInstance().RemoveEventListener("SetHeroPosition", SetPosHero);
        TeamFormationController.getInstance().RemoveEventListener("ShowCard", SetSelect);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquipUnLoad", SetWeapon);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquipUnLoad", SetEquipment);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquipChange", ShowWeaponCard);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquipChange", ShowEquipCard);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquip", SetWeapon);
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_SetHeroEquip", SetEquipment);
        UIEventListener.Get(mCardChangeBtn).onClick = null;
        UIEventListener.Get(mCardChangeBtn2).onClick = null;
        UIEventListener.Get(mCardUnLoadBtn).onClick = null;
        UIEventListener.Get(mHeroLevelUpBtn).onClick = null;
        UIEventListener.Get(mHeroLevelUpSuperBtn).onClick = null;
        UIEventListener.Get(mHeroStarUpBtn).onClick = null;
        UIEventListener.Get(mCardIconItem.gameObject).onClick = null;
        UIEventListener.Get(mCardIconItem2.gameObject).onClick = null;
        UIEventListener.Get(mCardItem.gameObject).onClick = null;
        UIEventListener.Get(mCardItem2.gameObject).onClick = null;
        UIEventListener.Get(mFightBtn).onClick = null;
        UIEventListener.Get(mSuit).onClick = null;
        UIEventListener.Get(mSkill).onClick = null;
        UIEventListener.Get(mBaoshi).onClick = null;
    }

    /// <summary>
    /// Listeners are removed first so no event reaches the card after it is released.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        mHeroCardUI.OnDestroy();
        mHeroCardUI = null;
        base.Destroy();
    }
}
