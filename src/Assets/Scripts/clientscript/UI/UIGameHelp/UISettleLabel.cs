/*
 * Runs the end-of-fight settlement panel: it reads the fight result from SettleLabelController,
 * fills the time, round, remaining-count and old-point labels, then reveals the results in four
 * timed steps. A SettleLabelMono registered with SceneScriptManager calls OnUpdate from its
 * Update, and OnUpdate advances the step machine using the shared step and time fields and the
 * per-step durations in mFrame. The three upgrade panels spend coin and gold to raise one
 * formation hero's level. A "Hero_Max" purchase reported through "Event_PayCallBack" sets that
 * hero to level 60. Destroy removes the listeners and unregisters the updater.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UISettleLabel : UITop
{
    private SettleLabelData data;
    private GameObject mPanel;
    private UILabel mTimeLabel;
    private UILabel mRoundLabel;
    private UILabel mCoinLabel;
    private GameObject mWinEffect;
    private GameObject mLostEffect;

    /// <summary>
    /// Filled in order update1 to update3; a clicked panel's first child name gives the formation
    /// index of the hero to upgrade.
    /// </summary>
    public List<Transform> mUpGradePanel;
    private Transform mGetPoint;
    private Transform mGetCoins;
    private Transform mCount;
    private Transform mPoints;
    private GameObject mBtnAgain;
    private GameObject mBtnShop;
    private GameObject mBtnRank;

    private List<NpcObject> mFormationNpcs;
    private SettleLabelMono mLabMono;
    /// <summary>
    /// Set when a click hits a hero already at its level cap.
    /// </summary>
    private bool mIsMaxUpGradeShow;

    /// <summary>
    /// Current reveal step, 1 to 4; -1 means no step runs, both before ShowData arms it and after
    /// step 4 ends.
    /// </summary>
    private int step = -1;
    /// <summary>
    /// Seconds since the current step began; it is reset on each step change and advanced at the
    /// end of every SetDisPlayStep call.
    /// </summary>
    private float time = 0;
    /// <summary>
    /// Hold time in seconds for each step, keyed by step number.
    /// </summary>
    private Dictionary<int, float> mFrame;
    private bool mShowLabel = false;
    private bool mShowUpgrad = false;
    private bool mShowCoin = false;
    private float mCoin = 0;
    /// <summary>
    /// Running point total shown in step 4; it starts at OldPoint.
    /// </summary>
    private float mPoint = 0;
    private bool mShowPoint = false;
    private bool mShowBtn = false;

    public override void OnInit()
    {
        base.OnInit();
        InitUi();
    }

    private void InitUi()
    {
        // Each lookup below expects these child paths to exist in the prefab; Transform.FindChild
        // returns null for a missing path, so .gameObject or GetComponent would then throw.
        mPanel = transform.FindChild("content/CC/panel").gameObject;
        mWinEffect = mPanel.transform.FindChild("effect1").gameObject;
        mLostEffect = mPanel.transform.FindChild("effect2").gameObject;

        mTimeLabel = mPanel.transform.FindChild("LabelTime").GetComponent<UILabel>();
        mRoundLabel = mPanel.transform.FindChild("LabelRound").GetComponent<UILabel>();
        mGetPoint = mPanel.transform.FindChild("points");
        mGetCoins = mPanel.transform.FindChild("coins");
        mCoinLabel = mGetCoins.transform.FindChild("LabelCoin").GetComponent<UILabel>();

        mUpGradePanel = new List<Transform>();
        mUpGradePanel.Add(transform.FindChild("content/CC/update1"));
        mUpGradePanel.Add(transform.FindChild("content/CC/update2"));
        mUpGradePanel.Add(transform.FindChild("content/CC/update3"));
        mBtnAgain = transform.FindChild("content/CC/btnagain").gameObject;
        mBtnShop = transform.FindChild("content/CC/btnshop").gameObject;
        mBtnRank = transform.FindChild("content/CC/btnrank").gameObject;
        mCount = transform.FindChild("content/CC/counts");
        mPoints = transform.FindChild("content/CC/mypoints");

        // Registered with SceneScriptManager; its Update is what calls OnUpdate once
        // RisEventListener hands it the delegate.
        mLabMono = new SettleLabelMono();
        mLabMono.ClassName = "mLabMono";
        SceneScriptManager.Reg(mLabMono);

        // Effects, reward rows and buttons start hidden so the step machine can reveal them in
        // order.
        mWinEffect.SetActive(false);
        mLostEffect.SetActive(false);
        mGetPoint.gameObject.SetActive(false);
        mGetCoins.gameObject.SetActive(false);
        mBtnAgain.SetActive(false);
        mBtnShop.SetActive(false);
        mBtnRank.SetActive(false);

        // data must be loaded before ShowData reads it, and listeners are attached last so
        // OnUpdate never runs before step and mFrame are set.
        data = SettleLabelController.getInstance().GetFightData();
        mFormationNpcs = ServiceManager.ServiceScene.GetMainRole().GetFormationNpc();
        ShowData();
        RisEventListener();
    }

    private void ShowData()
    {
        string text;
        string s = TextItemManager.getInstance().GetText("complete_time");
        string sTime = IHelp.GetTimeFormal(data.UserTime);
        string text1 = string.Format(s, sTime);
        mTimeLabel.text = text1;
        text = TextItemManager.getInstance().GetText("complete_round");
        mRoundLabel.text = string.Format(text, data.Round);

        int count = ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount();
        UILabel labCount = mCount.FindChild("num").GetComponent<UILabel>();
        labCount.color = Color.white;
        labCount.text = count.ToString();
        mPoints.FindChild("num").GetComponent<UILabel>().text = data.OldPoint.ToString();
        // Starting from OldPoint lets step 4 count up from the old total to OldPoint + Point.
        mPoint = data.OldPoint;
        mFrame = new Dictionary<int, float>();
        step = 1;
        // For example, step 1 holds 0.8 s after the win or lose effect appears before step 2
        // begins.
        mFrame.Add(1, 0.8f);
        mFrame.Add(2, 0.7f);
        mFrame.Add(3, 1.0f);
        mFrame.Add(4, 0.5f);
    }
    private void UpdateHeroBtn(GameObject go)
    {
        // The first child's name must parse as an integer or int.Parse throws. The index is stored
        // before the range check, so a later Hero_Max purchase targets this hero.
        int n = int.Parse(go.transform.GetChild(0).name);
        SettleLabelController.getInstance().SetFightNpcNum(n);

        if (mFormationNpcs.Count <= n) { return; }
        NpcObject mSelectedNpc = mFormationNpcs[n];
        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mSelectedNpc.npcId);

        // A hero at or above levelmax only gets a hint; nothing is spent.
        if (mSelectedNpc.level >= data.levelmax)
        {
            string s = TextItemManager.getInstance().GetText("level_hint");
            MsgHintController.getInstance().Hint(s);
            mIsMaxUpGradeShow = true;
            return;
        }

        // Cost is read for the current level before the increment, so a level 5 hero pays the
        // level 5 row.
        UpGradeData mData = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, mSelectedNpc.level);
        int cost_coin = mData.coin;
        int cost_gold = mData.gold;
        int playcoin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
        int playergem = ServiceManager.ServiceScene.GetMainRole().GetGold();
        // If either currency is short, the method returns with no change and no message.
        if (playcoin < cost_coin)
        {
            return;
        }
        if (playergem < cost_gold)
        {
            return;
        }

        // The old level is kept so CheckLevelGift covers exactly the levels gained.
        int oldlevel = mSelectedNpc.level;
        mSelectedNpc.level++;
        // Costs are negated because AddCoin and AddGold apply a signed change.
        int coin = 0 - cost_coin;
        int gold = 0 - cost_gold;
        ServiceManager.ServiceScene.GetMainRole().AddCoin(coin);
        ServiceManager.ServiceScene.GetMainRole().AddGold(gold);
        ServiceManager.UpdateNpcInfo(mSelectedNpc);
        CheckLevelGift(oldlevel, mSelectedNpc.level);
        ServiceManager.CheckUserTask(GameTask_Id.LevelUp);
        ServiceManager.CheckUserTask(GameTask_Id.AllLevelMax);
    }

    public void OnUpdate()
    {
        SetDisPlayStep();
    }

    /// <summary>
    /// Each step runs a first-entry action guarded by its bool, then waits until time exceeds
    /// mFrame[step] before moving on and resetting time. Because time counts from the step's start,
    /// step 3 ends about 1.0 s after it begins, or later if its coin count runs longer.
    /// </summary>
    public void SetDisPlayStep()
    {
        if (step == 1)
        {
            if (!mShowLabel)
            {
                mShowLabel = true;

                // isWin 1 plays the win effect; any other value plays the loss effect.
                if (data.isWin == 1)
                {
                    mWinEffect.SetActive(true);
                }
                else
                {
                    mLostEffect.SetActive(true);
                }
            }
            else if (time > mFrame[step])
            {
                step++;
                time = 0;
                mShowLabel = true;
            }

        }
        else if (step == 2)
        {
            // Step 2 shows nothing here; it acts as a 0.7 s pause.
            if (!mShowUpgrad)
            {
                mShowUpgrad = true;
            }
            else if (time > mFrame[step])
            {
                step++;
                time = 0;
                mShowUpgrad = false;
            }
        }
        else if (step == 3)
        {
            if (!mShowCoin || !mShowPoint)
            {
                if (!mShowCoin)
                {
                    if (!mGetCoins.gameObject.activeSelf)
                    {
                        mGetCoins.gameObject.SetActive(true);
                    }
                    // Adds Gold per second of frame time, so the count reaches data.Gold in about
                    // one second whatever its size; for example, Gold 300 at 60 fps adds 5 per
                    // frame. With Gold 0 the count finishes on the first frame.
                    mCoin += (float)data.Gold * Time.deltaTime;
                    if (mCoin < (float)data.Gold)
                    {
                        mCoinLabel.text = "" + (int)mCoin;

                    }
                    else
                    {
                        mShowCoin = true;
                        // Clamped to the exact total so the last frame's overshoot never shows.
                        mCoin = (float)data.Gold;
                        mCoinLabel.text = "" + (int)mCoin;
                    }
                }

                if (!mShowPoint)
                {
                    // The earned points appear all at once on the first frame of step 3.
                    mShowPoint = true;
                    if (!mGetPoint.gameObject.activeSelf)
                    {
                        mGetPoint.gameObject.SetActive(true);
                    }
                    mGetPoint.FindChild("num").GetComponent<UILabel>().text = data.Point.ToString();
                    mGetPoint.FindChild("num").gameObject.SetActive(true);
                }

            }
            else if (time > mFrame[step])
            {
                step++;
                time = 0;
                // Cleared so step 4 can reuse mShowPoint as its own done flag and the coin count
                // starts from zero if step 3 runs again.
                mCoin = 0;
                mShowCoin = false;
                mShowPoint = false;
            }
        }
        else if (step == 4)
        {
            if (!mShowPoint)
            {
                // Counts at twice the per-second rate, reaching OldPoint + Point in about half a
                // second; for example, OldPoint 100 and Point 40 add 80 per second until 140 is
                // shown.
                mPoint += (float)data.Point * Time.deltaTime * 2;
                if (mPoint < (float)(data.OldPoint + data.Point))
                {
                    mPoints.transform.FindChild("num").GetComponent<UILabel>().text = "" + (int)mPoint;

                }
                else
                {
                    mShowPoint = true;
                    mPoints.transform.FindChild("num").GetComponent<UILabel>().text = data.OldPoint + data.Point + "";
                }
            }

            // The buttons appear on the first frame of step 4, while the points are still
            // counting.
            if (!mShowBtn)
            {
                mShowBtn = true;
                mBtnAgain.SetActive(true);
                mBtnShop.SetActive(true);
                mBtnRank.SetActive(true);
            }
            else if (time > mFrame[step])
            {
                // Setting step to -1 ends the reveal; later calls only advance time.
                step = -1;
                time = 0;
                mPoint = 0f;
                mShowBtn = false;
            }
        }

        time += Time.deltaTime;
    }
private void RisEventListener()
    {
        // OnUpdate starts running only from here.
        mLabMono.SetDelegate(OnUpdate);
        UIEventListener.Get(mBtnAgain).onClick = AgainBtn;
        UIEventListener.Get(mBtnShop).onClick = GoShopBtn;
        UIEventListener.Get(mBtnRank).onClick = GoRankBtn;
        // All upgrade panels share UpdateHeroBtn, which tells them apart by the clicked object.
        for (int i = 0; i < mUpGradePanel.Count; i++)
            UIEventListener.Get(mUpGradePanel[i].gameObject).onClick = UpdateHeroBtn;
        // Purchase results come back through this global event, so it must be removed when the
        // panel is destroyed.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", SuperLevelUpSuccess);
    }

    private void RomveListener()
    {
        mLabMono.DelDelegate(OnUpdate);
        UIEventListener.Get(mBtnAgain).onClick = null;
        UIEventListener.Get(mBtnShop).onClick = null;
        UIEventListener.Get(mBtnRank).onClick = null;
        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", SuperLevelUpSuccess);
    }

    protected override void OnClickClose(GameObject go)
    {
        // Closing turns off PvE mode and loads the Main scene.
        FightManager.GetInstance().SetPve(false);
        SwitchLevel.LoadLevel("Main");
    }

    /// <summary>
    /// Runs the gift check for each level passed; for example, 5 to 60 checks levels 6 through 60.
    /// A level with no cost row is logged and skipped.
    /// </summary>
    private void CheckLevelGift(int oldlevel, int newlevel)
    {
        for (int i = oldlevel + 1; i <= newlevel; i++)
        {
            UpGradeData cost = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, i);
            if (cost == null)
            {
                Debug.LogError("Error! UpGrade Cost is Null , Level :" + i);
                continue;
            }
            cost.upgradeEvent.CheckLevelGift(3);
        }
    }

    public void PlayerUpgradeSuccessedSound()
    {
        // Plays after a 0.3 s delay, and only when the AudioSource exists and the sound setting is
        // 1.
        AudioSource upGrade = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (upGrade != null)
        {
            if (IHelp.GetSound() == 1)
            {
                upGrade.PlayDelayed(0.3f);
            }
        }
    }
    private void ShowDiamondHint()
    {
        if (transform == null) { return; }
        // Type 1 opens the not-enough-diamond view, type 2 the diamond shop, and any other value
        // does nothing.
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

    private void SuperLevelUpSuccess(object obj)
    {
        // The event payload is cast to string, so a non-string payload throws
        // InvalidCastException.
        string typeName = (string)obj;
        if (IAPPropID.IDContrains("Hero_Max", typeName))
        {
            PlayerUpgradeSuccessedSound();
            int npcnum = SettleLabelController.getInstance().GetFightNpcNum();
            // Uses the index saved by UpdateHeroBtn; indexing throws if it is outside the
            // formation list.
            NpcObject heroNpc = mFormationNpcs[npcnum];
            int level = heroNpc.level;
            // The old level is kept so CheckLevelGift covers each level up to 60.
            heroNpc.level = 60;
            ServiceManager.UpdateNpcInfo(heroNpc);
            ServiceManager.CheckUserTask(GameTask_Id.LevelUp);
            ServiceManager.CheckUserTask(GameTask_Id.AllLevelMax);
            CheckLevelGift(level, heroNpc.level);
        }
    }

    private void SuperUpGrade()
    {
        int npcnum = SettleLabelController.getInstance().GetFightNpcNum();
        NpcObject heroNpc = mFormationNpcs[npcnum];
        // Payment is requested only below level 60; the level change happens later in
        // SuperLevelUpSuccess.
        if (heroNpc.level < 60)
        {
            DXIGame.Pay("Hero_Max");
            CSharpRoot.Instance.SendEvent("event_006");
        }
        else
        {
            Debug.LogError("have enough level");
        }
    }

    private void Cancel()
    {

    }
    private void AgainBtn(GameObject go)
    {
        int count = ServiceManager.ServiceScene.GetMainRole().GetLabLeftCount();
        // A replay is blocked when no attempts remain, and a shop hint is shown instead.
        if (count <= 0)
        {
            string str = TextItemManager.getInstance().GetText("guidelab_counthavenone");
            MsgHintController.getInstance().ShopHint(str);

            return;
        }
        CarbonLabelController.getInstance().GetFightStart();
    }

    private void GoShopBtn(GameObject go)
    {
        IntegralShopController.getInstance().InitUI();     
    }
    private void GoRankBtn(GameObject go)
    {
        // The rank view is given the player's pass count and pass time before it opens.
        int leftNum = ServiceManager.ServiceScene.GetMainRole().GetPassNum();
        int time = ServiceManager.ServiceScene.GetMainRole().GetPassTime();
        IntegralRankController.getInstance().SetRank(leftNum, time);
        IntegralRankController.getInstance().InitUI();
    }

    public override void Destroy()
    {
        // Listeners are removed while mLabMono is still set, because RomveListener calls into it.
        RomveListener();
        SceneScriptManager.UnReg(mLabMono);
        mLabMono = null;
        data = null;
        mPanel = null;
        mTimeLabel = null;
        mRoundLabel = null;
        mCoinLabel = null;
        mWinEffect = null;
        mLostEffect = null;
        mFormationNpcs = null;
        base.Destroy();
    }
}

/// <summary>
/// Holds one update delegate: SetDelegate replaces any previous one, and DelDelegate clears the
/// slot.
/// </summary>
public class SettleLabelMono : IMonoBase
{
    public VoidDelegate mUpdateDelegate;

    public override void Start()
    {
        base.Start();
    }

    public void SetDelegate(VoidDelegate callback)
    {
        mUpdateDelegate = callback;
    }

    public void DelDelegate(VoidDelegate callback)
    {
        mUpdateDelegate = null;
    }

    public override void Update()
    {
        base.Update();
        // Frames before SetDelegate or after DelDelegate do nothing.
        if (mUpdateDelegate != null)
        {
            mUpdateDelegate();
        }
    }
}
/// <summary>
/// Calls mCallBack on every Update, so Init must run before the first Update.
/// </summary>
public class UISettleMono : IMonoBase
{
    public VoidDelegate mCallBack;
    public void Init(VoidDelegate callBack)
    {
        mCallBack = callBack;
    }
    public override void Update()
    {
        mCallBack();
    }
    public override void OnDestroy()
    {
        // Cleared on destroy so the object no longer holds the callback's target.
        mCallBack = null;
    }
}
