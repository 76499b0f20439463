/*
 * Runs the drake fight window: the player fills three formation slots from their unassigned
 * drakes, starts a matchmaking countdown, sees both sides' lineups, and gets a simulated result
 * that changes a rank string stored on the main role. OnInit builds the UI and subscribes to
 * clicks and to the "drakeFight_1" event. A match runs PiPeibtnClick or GnPipeiClick, then
 * StartPipeiTime, then the timer callback, then ShowVSpanl, then a 0.8 s delay to
 * ShowVSpanlcontinue, then a 4 s delay to SetJiesuanPanl. The result compares the summed power of
 * both sides, kept in allpowerWo and allpowerDi. The rank is a "level_level1_level2" string read
 * and rewritten by the grade methods; the player's cooldown and match timers are held by the
 * controller singleton.
 */
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System;
using UnityEngine;
using System.Security.Cryptography;
using System.Xml.Serialization;

/// <summary>
/// The window does all its state changes itself. For example, the formation, rank, lose count,
/// coins and hero levels are written straight to the main role, with no separate model in between.
/// </summary>
public class UIDrakesfight : UITop
{

    /// <summary>
    /// Root of the formation view: three slots, the timers, the match button, the rank display and
    /// the awards button. It is hidden while the VS panels or the settlement are shown.
    /// </summary>
    private GameObject mCCcontent;
    /// <summary>
    /// Root of the bottom drake picker list. ShowBtmContent and HideBtmContent slide it in and out
    /// along y.
    /// </summary>
    private GameObject mCBcontent;
    private UIScrollBar mScrollBar;

    /// <summary>
    /// Parent of the generated DrakesItem entries and of the "btm" marker. InitDrakeList positions
    /// the marker after the last item.
    /// </summary>
    private Transform mDrakeXZtransform;
    /// <summary>
    /// Empty-slot "add" buttons. Their parent object's name ("1", "2" or "3") is parsed as the slot
    /// position on click.
    /// </summary>
    private GameObject mAddDrake1;
    private GameObject mAddDrake2;
    private GameObject mAddDrake3;

    /// <summary>
    /// Replace buttons inside filled slots. The slot position comes from their grandparent's name,
    /// because they sit one level deeper than the add buttons.
    /// </summary>
    private GameObject mChargeDrakeBtn1;
    private GameObject mChargeDrakeBtn2;
    private GameObject mChargeDrakeBtn3;



    /// <summary>
    /// Shows the cooldown from DrakesfightController.GetTime. It is updated together with
    /// mShijianTime on every timer tick.
    /// </summary>
    private UILabel mTimeText;

    /// <summary>
    /// Start-match button on the formation view; GnPipeiClick handles the matching button on the
    /// settlement view.
    /// </summary>
    private GameObject mPiPeibtn;

    /// <summary>
    /// mPipeiLabel is the idle caption and mPipeiStart is the running countdown. Exactly one of the
    /// two is active; PiPeibtnClick toggles them, and so do init and closing the settlement.
    /// </summary>
    private GameObject mPipeiLabel;
    private GameObject mPipeiStart;

    /// <summary>
    /// Elapsed matchmaking seconds, read from the controller's TimeStart counter.
    /// </summary>
    private UILabel Starttime;

    /// <summary>
    /// Settlement root holding the win and lose panels and the "gn" bar. It is hidden at init and
    /// shown by SetJiesuanPanl.
    /// </summary>
    private GameObject mJiesuanGameobject;

    private GameObject winPanl;
    private GameObject losePanl;

    /// <summary>
    /// Bottom bar of the settlement with the play-again button and timers. Its label text and
    /// button sprite change with the result.
    /// </summary>
    private GameObject mGn;

    private GameObject mgnBtn;

    private UILabel mgnLabel;

    private GameObject mgnKaishipipei;

    private UILabel mgnKaishipipeiTime;

    private UILabel mShijianTime;

    /// <summary>
    /// Opens the fight award window through DrakefightAwardController.
    /// </summary>
    private GameObject mAwardBtn;

    /// <summary>
    /// Rank display on the formation view. SetFormationGrade fills it from the role's rank string.
    /// </summary>
    private GameObject mDuanwei;

    private UILabel mdengji;
    private UILabel mdengjiNum;

    /// <summary>
    /// Three star sprites for the formation view rank. SetGradeStarData colours them by the third
    /// rank field.
    /// </summary>
    private UISprite[] mStars;

    /// <summary>
    /// Template object passed to DrakesItem.CreatItem as the root for each picker entry.
    /// </summary>
    private GameObject mItemGameo;

    /// <summary>
    /// Picker entries built by InitDrakeList, one per unassigned drake. ClearBabyList destroys and
    /// empties it.
    /// </summary>
    private List<DrakesItem> mDrakesItemList;

    /// <summary>
    /// VS panel. mFightWO holds the player side and mFightDI the generated opponent; both are
    /// tweened in and out along x.
    /// </summary>
    private GameObject mFight;

    private GameObject mFightWO;

    private GameObject mFightDI;

    //lose界面属性

    private GameObject update1;

    /// <summary>
    /// Per-drake upgrade cards on the lose panel. Cards 1 to 3 match indices 0 to 2 of the
    /// formation list returned by GetDrakeFormationNpc.
    /// </summary>
    private GameObject update2;

    private GameObject update3;

    private UILabel update1goldNum;
    private UILabel update1levelNum1;
    private UILabel update1levelNum2;

    private AsynTexture update1pic;

    private UILabel update2goldNum;
    private UILabel update2levelNum1;
    private UILabel update2levelNum2;

    private AsynTexture update2pic;

    private UILabel update3goldNum;
    private UILabel update3levelNum1;
    private UILabel update3levelNum2;

    private AsynTexture update3pic;


    /// <summary>
    /// True once the picker list has been built. InitDrakeList then only refreshes entries, and
    /// ClearBabyList resets it so that the next call rebuilds the list.
    /// </summary>
    private bool mBabyInited;
    /// <summary>
    /// True while the formation view is in front. When false, the picker is open, so closing hides
    /// the picker instead of the window.
    /// </summary>
    private bool isFormation;

    /// <summary>
    /// Slot (1 to 3) chosen by the last add or replace click. SetpostionData places the returned
    /// drake here.
    /// </summary>
    private int position;

    /// <summary>
    /// These totals are only added to, in ShowAllPowerWO and ShowAllPowerDI. SetJiesuanPanl sets
    /// them back to zero after deciding a result, so that the next match does not add onto old
    /// sums.
    /// </summary>
    private int allpowerWo = 0;           //我方战力
    private int allpowerDi = 0;           //敌方战力
    /// <summary>
    /// Blocks repeated clicks on the settlement's match button. It is cleared when the countdown
    /// ends or when matching is refused.
    /// </summary>
    private bool isClickPiPeibtn;
    /// <summary>
    /// True while the settlement is shown. OnClickClose uses it to return to the formation view
    /// instead of closing the window.
    /// </summary>
    private bool isSettlement;


    /// <summary>
    /// Runs base init first so that the base class setup is in place before InitUI looks up the
    /// children and reads mTitleLabel.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();

        InitUI();
    }

    /// <summary>
    /// Caches every widget by hierarchy path, sets the idle state, fills the formation slots, total
    /// power and rank, starts the cooldown display, and hooks up the clicks. A renamed child in the
    /// prefab makes the matching lookup fail here.
    /// </summary>
    private void InitUI()
    {
        mCCcontent = transform.FindChild("content/CC/content").gameObject;
        mCBcontent = transform.FindChild("content/CB/content").gameObject;
        mScrollBar = mCBcontent.transform.FindChild("scroll/scrollbar").GetComponent<UIScrollBar>();
        mDrakeXZtransform = mCBcontent.transform.FindChild("scroll/scrollview/drakelist").transform;



        // Sorting order is set on the scroll view's panel so that the picker list draws in the
        // window's order.
        SetSortOrder(mCBcontent.transform.FindChild("scroll/scrollview").GetComponent<UIScrollView>().panel);

        mItemGameo = mCBcontent.transform.FindChild("scroll/scrollview/drakelist/item").gameObject;

        mAddDrake1 = mCCcontent.transform.FindChild("heihei/drakes/1/tianjia").gameObject;
        mAddDrake2 = mCCcontent.transform.FindChild("heihei/drakes/2/tianjia").gameObject;
        mAddDrake3 = mCCcontent.transform.FindChild("heihei/drakes/3/tianjia").gameObject;
        mChargeDrakeBtn1 = mCCcontent.transform.FindChild("heihei/drakes/1/content/btn").gameObject;
        mChargeDrakeBtn2 = mCCcontent.transform.FindChild("heihei/drakes/2/content/btn").gameObject;
        mChargeDrakeBtn3 = mCCcontent.transform.FindChild("heihei/drakes/3/content/btn").gameObject;

        mTimeText = mCCcontent.transform.FindChild("heihei/shijian/time").GetComponent<UILabel>();

        mPiPeibtn = mCCcontent.transform.FindChild("heihei/pipei/bg").gameObject;

        mPipeiLabel = mCCcontent.transform.FindChild("heihei/pipei/Label").gameObject;
        mPipeiStart = mCCcontent.transform.FindChild("heihei/pipei/kaishipipei").gameObject;



        Starttime = mPipeiStart.transform.FindChild("time").GetComponent<UILabel>();

        mAwardBtn = mCCcontent.transform.FindChild("heihei/awards/bg").gameObject;

        mDuanwei = mCCcontent.transform.FindChild("heihei/duanwei").gameObject;

        mdengji = mDuanwei.transform.FindChild("dengji").GetComponent<UILabel>();
        mdengjiNum = mDuanwei.transform.FindChild("dengji/Label").GetComponent<UILabel>();

        mStars = new UISprite[3];

        mStars[0] = mDuanwei.transform.FindChild("stars/1").GetComponent<UISprite>();
        mStars[1] = mDuanwei.transform.FindChild("stars/2").GetComponent<UISprite>();
        mStars[2] = mDuanwei.transform.FindChild("stars/3").GetComponent<UISprite>();

        mFight = transform.FindChild("content/CC/fight").gameObject;
        mFightWO = mFight.transform.FindChild("wo").gameObject;
        mFightDI = mFight.transform.FindChild("di").gameObject;

        //结算界面控件查找

        mJiesuanGameobject = transform.FindChild("content/CC/settlement").gameObject;
        winPanl = mJiesuanGameobject.transform.FindChild("win").gameObject;
        losePanl = mJiesuanGameobject.transform.FindChild("lose").gameObject;


        mGn = mJiesuanGameobject.transform.FindChild("gn").gameObject;

        mgnBtn = mGn.transform.FindChild("zaici/bg").gameObject;

        mgnLabel = mGn.transform.FindChild("zaici/Label").GetComponent<UILabel>();

        mgnKaishipipei = mGn.transform.FindChild("zaici/kaishipipei").gameObject;

        mgnKaishipipeiTime = mGn.transform.FindChild("zaici/kaishipipei/time").GetComponent<UILabel>();

        mShijianTime = mGn.transform.FindChild("shijian/time").GetComponent<UILabel>();


        //lose界面控件初始化

        update1 = losePanl.transform.FindChild("content/update1").gameObject;

        update2 = losePanl.transform.FindChild("content/update2").gameObject;

        update3 = losePanl.transform.FindChild("content/update3").gameObject;

        update1goldNum = update1.transform.FindChild("content/gold/labelcoin").GetComponent<UILabel>();

        update1levelNum1 = update1.transform.FindChild("content/shenji/level1").GetComponent<UILabel>();
        update1levelNum2 = update1.transform.FindChild("content/shenji/level2").GetComponent<UILabel>();

        update1pic = update1.transform.FindChild("rolepic").GetComponent<AsynTexture>();


        update2goldNum = update2.transform.FindChild("content/gold/labelcoin").GetComponent<UILabel>();

        update2levelNum1 = update2.transform.FindChild("content/shenji/level1").GetComponent<UILabel>();
        update2levelNum2 = update2.transform.FindChild("content/shenji/level2").GetComponent<UILabel>();

        update2pic = update2.transform.FindChild("rolepic").GetComponent<AsynTexture>();


        update3goldNum = update3.transform.FindChild("content/gold/labelcoin").GetComponent<UILabel>();

        update3levelNum1 = update3.transform.FindChild("content/shenji/level1").GetComponent<UILabel>();
        update3levelNum2 = update3.transform.FindChild("content/shenji/level2").GetComponent<UILabel>();

        update3pic = update3.transform.FindChild("rolepic").GetComponent<AsynTexture>();



        // The settlement starts hidden; SetJiesuanPanl is the only place that shows it.
        mJiesuanGameobject.SetActive(false);

        mDrakesItemList = new List<DrakesItem>();

        mPipeiLabel.SetActive(true);
        mPipeiStart.SetActive(false);

        // The window opens on the formation view, not in settlement and not with the picker open.
        isFormation = true;

        isSettlement = false;

        InitDrakeFormation();
        
        SetAllPowerNum();

        ShowPipeiTime();

        SetFormationGrade();

        RisEvenListener();
    }

    /// <summary>
    /// Writes the current cooldown to both time labels, then registers ShowPipeiTimeCallBack with
    /// the controller. The callback keeps both labels updated while the timer runs.
    /// </summary>
    private void ShowPipeiTime()
    {
        int time = DrakesfightController.getInstance().GetTime();

        string tiemstr = IHelp.GetTimeFormal(time);

        mTimeText.text = tiemstr;

        mShijianTime.text = tiemstr;

        DrakesfightController.getInstance().SetTimerCallBack(ShowPipeiTimeCallBack);

    }

    /// <summary>
    /// The controller holds this callback and may call it after the widgets are destroyed; Unity's
    /// null check on a destroyed component skips the write in that case.
    /// </summary>
    private void ShowPipeiTimeCallBack()
    {
        int timenow = DrakesfightController.getInstance().GetTime();

        string FormalTime = IHelp.GetTimeFormal(timenow);

        if (mTimeText != null)
        {
            mTimeText.text = FormalTime;
        }

        if (mShijianTime != null)
        {
            mShijianTime.text = FormalTime;
        }
    }

    /// <summary>
    /// Shows the elapsed matchmaking time and registers StartPipeiTimeCallBack. That callback
    /// decides when a match is found.
    /// </summary>
    private void StartPipeiTime()
    {
        int time = DrakesfightController.getInstance().TimeStart;

        string tiemstr = IHelp.GetTimeFormal(time);

        Starttime.text = tiemstr;

        mgnKaishipipeiTime.text = tiemstr;

        DrakesfightController.getInstance().SetTimerCallBackStart(StartPipeiTimeCallBack);

    }

    /// <summary>
    /// Called on each match-timer tick. It refreshes both elapsed-time labels and compares the
    /// elapsed time with a new random threshold.
    /// </summary>
    private void StartPipeiTimeCallBack()
    {
        int timenow = DrakesfightController.getInstance().TimeStart;

        string FormalTime = IHelp.GetTimeFormal(timenow);

        if (Starttime != null)
        {
            Starttime.text = FormalTime;
        }

        if (mgnKaishipipeiTime != null)
        {
            mgnKaishipipeiTime.text = FormalTime;
        }

        // Unity's integer Range excludes the maximum, so the threshold is 4, 5, 6 or 7. Because it
        // is redrawn every tick, a match is always found by tick 7 and can be found as early as
        // tick 4.
        int randnum = UnityEngine.Random.Range(4, 8);

        if (timenow >= randnum)
        {
            // Resetting the counter and dropping the callback stops further ticks before the VS
            // sequence starts. This keeps ShowVSpanl from running twice.
            DrakesfightController.getInstance().TimeStart = 0;

            DrakesfightController.getInstance().TimerCallBackStart = null;

            ShowVSpanl();
            // Unlocks GnPipeiClick for the next match.
            isClickPiPeibtn = false;

        }
    }

    /// <summary>
    /// Builds both lineups, which also sums both power totals, and then waits 0.8 s before sliding
    /// the VS panels in.
    /// </summary>
    private void ShowVSpanl()
    {
        MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("pipeiCZ"));

        // The player side is filled first. Both totals must be set before SetJiesuanPanl compares
        // them.
        SetWOdata();

        SetDIdata();

        CSharpEnumerator.Instance.YieldReturn(0.8f, ShowVSpanlcontinue);



    }


    /// <summary>
    /// Adds each opponent drake's power to allpowerDi and draws the total with the digit sprites.
    /// Attack is Attack plus currentLevel times AttackInc, and HP is worked out the same way,
    /// before LHelp.GetHeroPower combines them.
    /// </summary>
    private void ShowAllPowerDI(List<string> mDInpcList)
    {
        var dis = mDInpcList;

        for (int i = 0; i < dis.Count; i++)
        {
            int id = int.Parse(dis[i]);

            DrakeBabyData data = ConfigManager.Instance.DrakePoolConfigConfigClass.GetDrakeBabyData(id);

            int actk = data.Attack + data.currentLevel * data.AttackInc;

            int hp = data.MaxHp + data.currentLevel * data.MaxHpInc;

            int power = LHelp.GetHeroPower(actk, hp);

            allpowerDi += power;
        }
        // The five digit sprites are stored highest place first, so mNum[0] is child "4".
        Transform powernum = transform.FindChild("content/CC/fight/di/allPower/power/num").transform;

        UISprite[] mNum = new UISprite[5];
        mNum[0] = powernum.FindChild("4").GetComponent<UISprite>();
        mNum[1] = powernum.FindChild("3").GetComponent<UISprite>();
        mNum[2] = powernum.FindChild("2").GetComponent<UISprite>();
        mNum[3] = powernum.FindChild("1").GetComponent<UISprite>();
        mNum[4] = powernum.FindChild("0").GetComponent<UISprite>();

        // Shifts the digit row left by 17 units for each unused digit place. For a total of 1234
        // (4 digits) the offset is one place, so x becomes -17; for 5 digits x stays 0.
        int poweroo = 5 - allpowerDi.ToString().Length;

        Vector3 powerVec = powernum.localPosition;

        // X is reset to 0 before the shift, so repeated calls do not add offsets onto each other.
        powerVec.x = 0;

        powerVec.x = powerVec.x - poweroo * 17;

        powernum.localPosition = powerVec;

        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(allpowerDi), mNum);
    }

    /// <summary>
    /// Player-side version of ShowAllPowerDI. Power comes from the main role's attack and HP for
    /// each formation NPC, and the sum goes into allpowerWo.
    /// </summary>
    private void ShowAllPowerWO()
    {
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        for (int i = 0; i < wonpc.Count; i++)
        {
            int mHeroAttack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(wonpc[i]);

            int mHeroHp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(wonpc[i]);

            int power = LHelp.GetHeroPower(mHeroAttack, mHeroHp);

            allpowerWo += power;
        }

        Transform powernum = transform.FindChild("content/CC/fight/wo/allPower/power/num").transform;

        UISprite[] mNum = new UISprite[5];
        mNum[0] = powernum.FindChild("4").GetComponent<UISprite>();
        mNum[1] = powernum.FindChild("3").GetComponent<UISprite>();
        mNum[2] = powernum.FindChild("2").GetComponent<UISprite>();
        mNum[3] = powernum.FindChild("1").GetComponent<UISprite>();
        mNum[4] = powernum.FindChild("0").GetComponent<UISprite>();

        int poweroo = 5 - allpowerWo.ToString().Length;

        Vector3 powerVec = powernum.localPosition;

        powerVec.x = 0;

        powerVec.x = powerVec.x - poweroo * 17;

        powernum.localPosition = powerVec;

        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(allpowerWo), mNum);
    }

    /// <summary>
    /// Builds the opponent from config instead of from a real player. The lineup list is chosen by
    /// the player's formation size and rank level, and one entry is picked at random.
    /// </summary>
    private void SetDIdata()
    {

        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        int num = wonpc.Count;

        // Uses the first field of the rank string "level_level1_level2" as the rank level; for
        // example "3_2_1" gives level 3.
        string dengjiData = ServiceManager.ServiceScene.GetMainRole().GetDengjiData();

        string[] dengji = dengjiData.Split('_');

        int level = int.Parse(dengji[0]);

        DrakeListData mDrakeListData = ConfigManager.Instance.DrakePoolConfigConfigClass.GetDrakeListData(num, level);

        List<DrakeItemData> itemlist = mDrakeListData.itemlist;

        // Uniform choice among all configured lineups; the maximum is excluded, so every index is
        // valid.
        int randnum = UnityEngine.Random.Range(0, itemlist.Count);

        DrakeItemData newItemData = itemlist[randnum];

        string shop = newItemData.stuff;

        // The entry's stuff string holds drake ids joined by '_'. Each id is later parsed with
        // int.Parse, so a non-numeric part throws.
        string[] shoplist = shop.Split('_');

        List<string> mnpclist = new List<string>();

        for (int i = 0; i < shoplist.Length; i++)
        {
            mnpclist.Add(shoplist[i]);
        }

        ShowAllPowerDI(mnpclist);

        SetCarDataDI(mnpclist);

    }

    /// <summary>
    /// Fills one opponent card from the drake pool config: icon, quality frame and background,
    /// level label, and quality stars from child "0" to child "4".
    /// </summary>
    private void SetDataDI(Transform item, string data)
    {
        DrakeBabyData newdata = ConfigManager.Instance.DrakePoolConfigConfigClass.GetDrakeBabyData(int.Parse(data));

        AsynTexture icon = item.FindChild("icon").GetComponent<AsynTexture>();

        UISprite kuang = item.FindChild("kuang").GetComponent<UISprite>();
        UISprite kuangbg = item.FindChild("kuangbg").GetComponent<UISprite>();

        UILabel Label = item.FindChild("Label").GetComponent<UILabel>();
        Transform dragonstar = item.FindChild("star");


        icon.ClearData();
        icon.SetData(newdata.Icon, Vector3.one);

        kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(newdata.QuityLevel);

        kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(newdata.QuityLevel);


        Label.text = string.Format(newdata.currentLevel.ToString(), TextItemManager.getInstance().GetText("lv"));

        int quality = newdata.QuityLevel;

        // Shows one star per quality point. Quality 3 turns on stars 0, 1 and 2 and hides 3 and 4;
        // quality above 5 shows all five.
        for (int i = 0; i < 5; i++)
        {
            if (quality > i)
            {
                dragonstar.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                dragonstar.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        dragonstar.gameObject.SetActive(true);

    }

    /// <summary>
    /// Shows one opponent slot per listed drake and fills the slots in list order. The first id
    /// goes to slot "1", the second to slot "2", and so on.
    /// </summary>
    private void SetCarDataDI(List<string> mDInpcList)
    {
        int num = mDInpcList.Count;

        if (num == 0)
        {
            mFightDI.transform.FindChild("drakes/1").gameObject.SetActive(false);
            mFightDI.transform.FindChild("drakes/2").gameObject.SetActive(false);
            mFightDI.transform.FindChild("drakes/3").gameObject.SetActive(false);
        }
        else if (num == 1)
        {
            mFightDI.transform.FindChild("drakes/1").gameObject.SetActive(true);
            mFightDI.transform.FindChild("drakes/2").gameObject.SetActive(false);
            mFightDI.transform.FindChild("drakes/3").gameObject.SetActive(false);
        }
        else if (num == 2)
        {
            mFightDI.transform.FindChild("drakes/1").gameObject.SetActive(true);
            mFightDI.transform.FindChild("drakes/2").gameObject.SetActive(true);
            mFightDI.transform.FindChild("drakes/3").gameObject.SetActive(false);

        }
        else if (num == 3)
        {
            mFightDI.transform.FindChild("drakes/1").gameObject.SetActive(true);
            mFightDI.transform.FindChild("drakes/2").gameObject.SetActive(true);
            mFightDI.transform.FindChild("drakes/3").gameObject.SetActive(true);
        }
        else
        {
            // With more than three ids the slot visibility is left unchanged. The loop below still
            // fills only slots 1 to 3.
            Debug.Log("目前只有3个");
        }
        // Matches slot i to list index i-1. Ids beyond the third never match a slot.
        for (int i = 1; i < 4; i++)
        {
            for (int j = 0; j < mDInpcList.Count; j++)
            {
                if (i == (j + 1))
                {
                    Transform item = mFightDI.transform.FindChild("drakes/" + i).transform;

                    SetDataDI(item, mDInpcList[j]);
                }
            }
        }
    }


    /// <summary>
    /// Sums the player's power first and then fills the player's cards, mirroring SetDIdata.
    /// </summary>
    private void SetWOdata()
    {
        ShowAllPowerWO();

        SetCarDataWo();

    }


    /// <summary>
    /// Shows player slots by formation count, but places each NPC by its isDrakeFormation value (1
    /// to 3) and not by its list order.
    /// </summary>
    private void SetCarDataWo()
    {
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        int num = wonpc.Count;

        if (num == 0)
        {
            mFightWO.transform.FindChild("drakes/1").gameObject.SetActive(false);
            mFightWO.transform.FindChild("drakes/2").gameObject.SetActive(false);
            mFightWO.transform.FindChild("drakes/3").gameObject.SetActive(false);
        }
        else if (num == 1)
        {
            mFightWO.transform.FindChild("drakes/1").gameObject.SetActive(true);
            mFightWO.transform.FindChild("drakes/2").gameObject.SetActive(false);
            mFightWO.transform.FindChild("drakes/3").gameObject.SetActive(false);
        }
        else if (num == 2)
        {
            mFightWO.transform.FindChild("drakes/1").gameObject.SetActive(true);
            mFightWO.transform.FindChild("drakes/2").gameObject.SetActive(true);
            mFightWO.transform.FindChild("drakes/3").gameObject.SetActive(false);

        }
        else if (num == 3)
        {
            mFightWO.transform.FindChild("drakes/1").gameObject.SetActive(true);
            mFightWO.transform.FindChild("drakes/2").gameObject.SetActive(true);
            mFightWO.transform.FindChild("drakes/3").gameObject.SetActive(true);
        }
        else
        {
            Debug.Log("目前只有3个");
        }
        for (int i = 1; i < 4; i++)
        {
            foreach (NpcObject npc in wonpc)
            {
                if (npc.isDrakeFormation == i)
                {
                    Transform item = mFightWO.transform.FindChild("drakes/" + i).transform;
                    SetCarData(item, npc);
                }
            }
        }
    }


    /// <summary>
    /// Fills one player card from the hero config for the NPC's npcId. The level comes from the NPC
    /// and the stars from the hero's quality.
    /// </summary>
    private void SetCarData(Transform item, NpcObject data)
    {
        AsynTexture pic = item.FindChild("icon").GetComponent<AsynTexture>();
        UISprite kuang = item.FindChild("kuang").GetComponent<UISprite>();
        UISprite kuangbg = item.FindChild("kuangbg").GetComponent<UISprite>();

        UILabel Label = item.FindChild("Label").GetComponent<UILabel>();

        Transform dragonstar = item.FindChild("star");

        HeroData newdata = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);

        pic.ClearData();
        pic.SetData(newdata.icon, Vector3.one);

        kuang.spriteName = LHelp.GetFrameSpriteNameByQuality(newdata.quality);

        kuangbg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(newdata.quality);


        Label.text = string.Format(data.level.ToString(), TextItemManager.getInstance().GetText("lv"));


        int quality = newdata.quality;

        for (int i = 0; i < 5; i++)
        {

            if (quality > i)
            {
                dragonstar.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                dragonstar.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        dragonstar.gameObject.SetActive(true);
    }


    /// <summary>
    /// Slides the VS panels in, then waits 4 s before showing the settlement.
    /// </summary>
    private void ShowVSpanlcontinue()
    {
        ShowLRcontent();

        CSharpEnumerator.Instance.YieldReturn(4f, PlayAnimation);

    }

    private void PlayAnimation()
    {


        SetJiesuanPanl();
    }

    /// <summary>
    /// Hides the formation view and tweens both sides to ±92 in local x over half a second.
    /// HideLRcontent moves them back out to ±500.
    /// </summary>
    private void ShowLRcontent()
    {
        mCCcontent.SetActive(false);
        mFight.SetActive(true);
        iTween.MoveTo(mFightWO.gameObject, iTween.Hash("x", 92f, "time", 0.5f, "islocal", true));
        iTween.MoveTo(mFightDI.gameObject, iTween.Hash("x", -92f, "time", 0.5f, "islocal", true));

    }
    private void HideLRcontent()
    {
        iTween.MoveTo(mFightWO.gameObject, iTween.Hash("x", 500f, "time", 0.5f, "islocal", true));
        iTween.MoveTo(mFightDI.gameObject, iTween.Hash("x", -500f, "time", 0.5f, "islocal", true));
        mCCcontent.SetActive(true);
        mFight.SetActive(false);

    }

    /// <summary>
    /// Switches to the settlement view, resets and shows the cooldown, decides win or loss from the
    /// two power totals, updates the rank, and clears the totals.
    /// </summary>
    private void SetJiesuanPanl()
    {
        mCCcontent.SetActive(false);

        mFight.SetActive(false);

        mJiesuanGameobject.SetActive(true);

        isSettlement = true;


        // The controller's cooldown is restarted here, so both time labels show a fresh cooldown
        // until the next match is allowed.
        DrakesfightController.getInstance().ResetTime();

        ShowPipeiTime();

        mgnLabel.gameObject.SetActive(true);

        mgnKaishipipei.SetActive(false);


        // A clear advantage always wins and a clear deficit always loses. Wo 160 against Di 100
        // wins; Wo 60 against Di 100 loses.
        if (allpowerWo > 1.5f * allpowerDi)  //可以打赢
        {
            SetWinDengji();
            ShowWinPanl();
        }
        else if (allpowerWo < allpowerDi * 0.7f) //肯定打输
        {
            SetLoseDengji();
            ShowLosePanl();
        }
        else//随机打赢随机打输
        {
            // In the middle band the chance to win is (2·Wo − Di)/(Wo + Di). Equal power gives
            // 100/200 = 0.5. At the edges, Wo = 0.7·Di gives 0.4/1.7 ≈ 0.24 and Wo = 1.5·Di gives
            // 2/2.5 = 0.8.
            float up = allpowerWo + allpowerWo - allpowerDi;

            float down = allpowerWo + allpowerDi;

            float Percentage = up / down;

            // The chance is scaled to 0–10000 and compared with a uniform integer from 0 to 9999,
            // so 0.5 wins when the roll is below 5000.
            int randnum = UnityEngine.Random.Range(0, 10000);


            if ((Percentage * 10000) > randnum)   //赢的概率大于随机数
            {
                //赢的界面
                SetWinDengji();
                // The rank is updated before the panel is shown, so the panel's rank display
                // already shows the new rank.
                ShowWinPanl();

            }
            else  //赢的概率小于随机数
            {
                //输的界面
                SetLoseDengji();
                ShowLosePanl();
            }
        }
        // Both totals go back to zero because ShowAllPowerWO and ShowAllPowerDI only add to them.
        allpowerWo = 0;
        allpowerDi = 0;

    }

    /// <summary>
    /// Applies a loss to the rank string. Only levels 3 and 4 are affected; lower levels keep their
    /// rank on a loss.
    /// </summary>
    private void SetLoseDengji()
    {
        string dengjiData = ServiceManager.ServiceScene.GetMainRole().GetDengjiData();

        string[] dengji = dengjiData.Split('_');

        int level = int.Parse(dengji[0]);

        int level1 = int.Parse(dengji[1]);

        int level2 = int.Parse(dengji[2]);

        // At level 3 or 4 the lose count is raised and level2 drops. When level2 reaches 1 or
        // below, or on the third loss, level1 rises by one and level2 becomes 1. For example
        // "3_2_2" with a lose count of 0 becomes "3_3_1". A level1 above 5 drops one level, to
        // level1 1 and level2 1.
        if (level == 3 || level == 4)
        {
            int num = ServiceManager.ServiceScene.GetMainRole().GetLoseNum();

            num++;

            ServiceManager.ServiceScene.GetMainRole().SetLoseNum(num);

            level2--;

            if (level2 <= 1 || num == 3)
            {
                level1++;

                level2 = 1;
            }
            if (level1 > 5)
            {
                level--;

                level1 = 1;

                level2 = 1;
            }

        }

        // The rank is written back even when nothing changed, which happens at levels below 3.
        string dengjistr = (level + "_" + level1 + "_" + level2);

        ServiceManager.ServiceScene.GetMainRole().SetDengjiData(dengjistr);
    }

    /// <summary>
    /// Applies a win to the rank string. level2 goes up, and when it passes the cap for the level,
    /// level1 goes down by one; when level1 drops below 1, the level goes up. After a win the lose
    /// count is reset.
    /// </summary>
    private void SetWinDengji()
    {
        string dengjiDatanow = ServiceManager.ServiceScene.GetMainRole().GetDengjiData();

        string[] dengjinow = dengjiDatanow.Split('_');

        int levelnow = int.Parse(dengjinow[0]);

        int level1now = int.Parse(dengjinow[1]);

        int level2now = int.Parse(dengjinow[2]);

        // "4_1_3" is the top rank. A win there leaves the rank and the lose count unchanged.
        if (levelnow == 4 && level1now == 1 && level2now == 3)
        {
            return;
        }

        level2now++;

        // At level 1 the level2 cap is 1. "1_1_1" becomes level2 2, which is reset to 1, and
        // level1 becomes 0, so the player moves to level 2 with level1 4.
        if (levelnow == 1)
        {
            if (level2now > 1)
            {
                level2now = 1;

                level1now--;
            }

            if (level1now < 1)
            {
                levelnow++;

                level1now = 4;
            }
        }

        // This block runs after a promotion from level 1 in the same call. The level2 cap is 2
        // here, so "2_3_2" becomes "2_2_1", and a level1 below 1 promotes to level 3 with level1
        // 5.
        if (levelnow == 2)
        {
            if (level2now > 2)
            {
                level2now = 1;

                level1now--;
            }

            if (level1now < 1)
            {
                levelnow++;

                level1now = 5;
            }
        }
        // Levels 3 and 4 share a level2 cap of 3. "3_1_3" becomes level2 4, which is reset to 1,
        // and level1 becomes 0, so the player moves to "4_5_1".
        if (levelnow == 3 || levelnow == 4)
        {
            if (levelnow > 4)
            {
                return;
            }

            if (level2now > 3)
            {
                level2now = 1;

                level1now--;
            }

            if (level1now < 1)
            {
                levelnow++;

                level1now = 5;
            }
        }


        string dengjinow1 = (levelnow + "_" + level1now + "_" + level2now);

        ServiceManager.ServiceScene.GetMainRole().SetDengjiData(dengjinow1);

        ServiceManager.ServiceScene.GetMainRole().SetLoseNum(0);
    }

    /// <summary>
    /// Shows the win panel, restyles the bottom button, parses the first win-award entry, shows and
    /// grants its first two amounts, and queues a hint after 0.5 s.
    /// </summary>
    private void ShowWinPanl()
    {
        winPanl.SetActive(true);
        losePanl.SetActive(false);

        mgnLabel.text = TextItemManager.getInstance().GetText("jxtz");

        mgnBtn.transform.GetComponent<UISprite>().spriteName = "orangebtn";

        UILabel jinbiLabel = winPanl.transform.FindChild("content/jinbi/num").GetComponent<UILabel>();

        UILabel babyLabel = winPanl.transform.FindChild("content/babyJY/num").GetComponent<UILabel>();

        UILabel grafeLabel = winPanl.transform.FindChild("content/grade/dengji").GetComponent<UILabel>();

        UILabel gradeLabelnum = winPanl.transform.FindChild("content/grade/dengji/num").GetComponent<UILabel>();

        UISprite[] mStars = new UISprite[3];

        mStars[0] = winPanl.transform.FindChild("content/grade/stars/1").GetComponent<UISprite>();
        mStars[1] = winPanl.transform.FindChild("content/grade/stars/2").GetComponent<UISprite>();
        mStars[2] = winPanl.transform.FindChild("content/grade/stars/3").GetComponent<UISprite>();

        List<WinAward> mWinAwardlist = ConfigManager.Instance.DrakefightAwardConfigClass.getWinAwardlist();

        WinAward newWinAwardData = mWinAwardlist[0];

        string itemstr = newWinAwardData.item;

        // The award string is a list of "type,id,num" triples separated by ';'. Each part must
        // hold three integers, and at least two triples are needed for the indexing below.
        string[] itemlist = itemstr.Split(';');

        List<CarbonReward> winReward = new List<CarbonReward>();

        foreach (string item in itemlist)
        {
            string[] mArray = item.Split(',');
            CarbonReward CarbonReward1 = new CarbonReward();

            CarbonReward1.type = int.Parse(mArray[0]);

            CarbonReward1.id = int.Parse(mArray[1]);

            CarbonReward1.num = int.Parse(mArray[2]);

            winReward.Add(CarbonReward1);
        }



        // The first triple's amount is shown as coins and given with AddCoin. The second triple's
        // amount is shown on the baby label and given with AddGold.
        jinbiLabel.text = winReward[0].num.ToString();
        babyLabel.text = winReward[1].num.ToString();

        SetGradeStarData(grafeLabel, gradeLabelnum, mStars);

        ServiceManager.ServiceScene.GetMainRole().AddCoin(winReward[0].num);
        ServiceManager.ServiceScene.GetMainRole().AddGold(winReward[1].num);

        string mText = TextItemManager.getInstance().GetText("addcoin");

        MsgHintController.getInstance().DelayHint(string.Format(mText, winReward[0].num, winReward[1].num), 0.5f);
    }


    /// <summary>
    /// Shows a rank from the role's rank string. Field 0 sets the tier text and how many star slots
    /// are visible (1, 2, or 3 for tiers 3 and 4). Field 1 sets the sub-rank text from 1 to 5.
    /// Field 2 sets how many stars are coloured.
    /// </summary>
    private void SetGradeStarData(UILabel grade, UILabel gradenum, UISprite[] mStartNum)
    {
        // All stars start black; only the first dengji[2] stars are recoloured below. A value of
        // "0" or any other unmatched value leaves them all black.
        mStartNum[0].color = new Color(0, 0, 0);
        mStartNum[1].color = new Color(0, 0, 0);
        mStartNum[2].color = new Color(0, 0, 0);

        string dengjiData = ServiceManager.ServiceScene.GetMainRole().GetDengjiData();

        string[] dengji = dengjiData.Split('_');

        // Unmatched tier or sub-rank values leave the labels and visibility as they were.
        if (dengji[0] == "1")
        {
            grade.text = TextItemManager.getInstance().GetText("baiyin");
            mStartNum[0].gameObject.SetActive(true);
            mStartNum[1].gameObject.SetActive(false);
            mStartNum[2].gameObject.SetActive(false);

        }
        else if (dengji[0] == "2")
        {
            grade.text = TextItemManager.getInstance().GetText("huangjin");
            mStartNum[0].gameObject.SetActive(true);
            mStartNum[1].gameObject.SetActive(true);
            mStartNum[2].gameObject.SetActive(false);
        }
        else if (dengji[0] == "3")
        {
            grade.text = TextItemManager.getInstance().GetText("baijin");
            mStartNum[0].gameObject.SetActive(true);
            mStartNum[1].gameObject.SetActive(true);
            mStartNum[2].gameObject.SetActive(true);
        }
        else if (dengji[0] == "4")
        {
            grade.text = TextItemManager.getInstance().GetText("zuanshi");
            mStartNum[0].gameObject.SetActive(true);
            mStartNum[1].gameObject.SetActive(true);
            mStartNum[2].gameObject.SetActive(true);
        }
        else
        {


        }

        if (dengji[1] == "1")
        {
            gradenum.text = TextItemManager.getInstance().GetText("yi");
        }
        else if (dengji[1] == "2")
        {
            gradenum.text = TextItemManager.getInstance().GetText("er");
        }
        else if (dengji[1] == "3")
        {
            gradenum.text = TextItemManager.getInstance().GetText("san");
        }
        else if (dengji[1] == "4")
        {
            gradenum.text = TextItemManager.getInstance().GetText("si");
        }
        else if (dengji[1] == "5")
        {
            gradenum.text = TextItemManager.getInstance().GetText("wu");
        }
        else
        {
        }

        switch (dengji[2])
        {
            case "0":
                break;
            case "1":
                mStartNum[0].color = new Color(255, 255, 255);
                break;
            case "2":
                mStartNum[0].color = new Color(255, 255, 255);
                mStartNum[1].color = new Color(255, 255, 255);
                break;
            case "3":
                mStartNum[0].color = new Color(255, 255, 255);
                mStartNum[1].color = new Color(255, 255, 255);
                mStartNum[2].color = new Color(255, 255, 255);
                break;


        }
    }

    /// <summary>
    /// Shows the lose panel with the updated rank and upgrade cards for the current formation.
    /// </summary>
    private void ShowLosePanl()
    {
        winPanl.SetActive(false);
        losePanl.SetActive(true);

        mgnLabel.text = TextItemManager.getInstance().GetText("zlyb");

        mgnBtn.transform.GetComponent<UISprite>().spriteName = "greenbtn";

        UILabel grafeLabel = losePanl.transform.FindChild("content/topContent/dengji").GetComponent<UILabel>();

        UILabel gradeLabelnum = losePanl.transform.FindChild("content/topContent/dengji/num").GetComponent<UILabel>();

        UISprite[] mStars = new UISprite[3];

        mStars[0] = losePanl.transform.FindChild("content/topContent/stars/1").GetComponent<UISprite>();
        mStars[1] = losePanl.transform.FindChild("content/topContent/stars/2").GetComponent<UISprite>();
        mStars[2] = losePanl.transform.FindChild("content/topContent/stars/3").GetComponent<UISprite>();

        SetGradeStarData(grafeLabel, gradeLabelnum, mStars);

        ShowLoseData();
    }


    /// <summary>
    /// Fills one upgrade card for each of the first three formation NPCs. Each card shows the icon,
    /// plus either the "max" marker or the cost to level up and the levels before and after.
    /// </summary>
    private void ShowLoseData()
    {
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        int num = wonpc.Count;

        // The checks build on each other: two drakes run the first two blocks, and the second
        // block turns card 2 on after the first turned it off.
        if (num >= 1)
        {
            update1.SetActive(true);
            update2.SetActive(false);
            update3.SetActive(false);

            //icon

            update1pic.ClearData();
            HeroData heroinfo1 = ConfigManager.Instance.HeroConfigClass.GetHeroData(wonpc[0].npcId);
            update1pic.SetData(heroinfo1.icon, Vector3.one);

            if (wonpc[0].isLevelMax())
            {
                update1.transform.FindChild("content").gameObject.SetActive(false);


                update1.transform.FindChild("max").gameObject.SetActive(true);
            }
            else
            {
                int curLevel = wonpc[0].level;

                // The upgrade cost comes from GetUpdateCost with type 1 at the current level, and
                // its coin field is shown. The next level is shown as the current level plus one.
                int goldNum = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, curLevel).coin;
                update1goldNum.text = goldNum.ToString();

                update1levelNum1.text = curLevel.ToString();

                update1levelNum2.text = (curLevel + 1).ToString();
            }


           

        }
        if (num >= 2)
        {
            update1.SetActive(true);
            update2.SetActive(true);
            update3.SetActive(false);

            //icon

            update2pic.ClearData();
            HeroData heroinfo = ConfigManager.Instance.HeroConfigClass.GetHeroData(wonpc[1].npcId);
            update2pic.SetData(heroinfo.icon, Vector3.one);

            if (wonpc[1].isLevelMax())
            {
                update2.transform.FindChild("content").gameObject.SetActive(false);


                update2.transform.FindChild("max").gameObject.SetActive(true);
            } else {
                int curLevel1 = wonpc[1].level;

                int goldNum1 = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, curLevel1).coin;
            
                update2goldNum.text = goldNum1.ToString();

                update2levelNum1.text = curLevel1.ToString();

                update2levelNum2.text = (curLevel1 + 1).ToString();
            }
        }
        if (num >= 3)
        {
            update1.SetActive(true);
            update2.SetActive(true);
            update3.SetActive(true);

            update3pic.ClearData();
            HeroData heroinfo = ConfigManager.Instance.HeroConfigClass.GetHeroData(wonpc[2].npcId);
            update3pic.SetData(heroinfo.icon, Vector3.one);

            if (wonpc[2].isLevelMax())
            {
                update3.transform.FindChild("content").gameObject.SetActive(false);


                update3.transform.FindChild("max").gameObject.SetActive(true);
            } else {
                int curLevel2 = wonpc[2].level;
            
                int goldNum2 = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, curLevel2).coin;
            
                update3goldNum.text = goldNum2.ToString();

                update3levelNum1.text = curLevel2.ToString();

                update3levelNum2.text = (curLevel2 + 1).ToString();
            }
        }

    }

    /// <summary>
    /// Levels up formation drake 0 through the main role and then redraws card 1. If the drake is
    /// at max, the card's content is swapped for the max marker.
    /// </summary>
    private void Updata1BtnOnClick(GameObject go)
    {
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        ServiceManager.ServiceScene.GetMainRole().SetHeroLevelUp(wonpc[0]);

        if (wonpc[0].isLevelMax())
        {
            update1.transform.FindChild("content").gameObject.SetActive(false);

            update1.transform.FindChild("max").gameObject.SetActive(true);
        }
        else
        {
            int curLevel = wonpc[0].level;

            int goldNum = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, curLevel).coin;
            update1goldNum.text = goldNum.ToString();

            update1levelNum1.text = curLevel.ToString();

            update1levelNum2.text = (curLevel + 1).ToString();
        }
    }


    /// <summary>
    /// Same as Updata1BtnOnClick for formation index 1 and card 2.
    /// </summary>
    private void Updata2BtnOnClick(GameObject go)
    {
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        ServiceManager.ServiceScene.GetMainRole().SetHeroLevelUp(wonpc[1]);

        if (wonpc[1].isLevelMax())
        {
            update2.transform.FindChild("content").gameObject.SetActive(false);

            update2.transform.FindChild("max").gameObject.SetActive(true);
        }
        else
        {
            int curLevel2 = wonpc[1].level;

            int goldNum = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, curLevel2).coin;
            update2goldNum.text = goldNum.ToString();

            update2levelNum1.text = curLevel2.ToString();

            update2levelNum2.text = (curLevel2 + 1).ToString();
        }

    }


    /// <summary>
    /// Same as Updata1BtnOnClick for formation index 2 and card 3.
    /// </summary>
    private void Updata3BtnOnClick(GameObject go)
    {

        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        ServiceManager.ServiceScene.GetMainRole().SetHeroLevelUp(wonpc[2]);

        if (wonpc[2].isLevelMax())
        {
            update3.transform.FindChild("content").gameObject.SetActive(false);

            update3.transform.FindChild("max").gameObject.SetActive(true);
        }
        else
        {
            int curLevel3 = wonpc[2].level;

            int goldNum = ConfigManager.Instance.GameConfigClass.GetUpdateCost(1, curLevel3).coin;
            update3goldNum.text = goldNum.ToString();

            update3levelNum1.text = curLevel3.ToString();

            update3levelNum2.text = (curLevel3 + 1).ToString();
        }

    }

    /// <summary>
    /// Fills each formation slot from the NPC whose isDrakeFormation equals the slot number. Slots
    /// with no matching NPC keep their prefab state.
    /// </summary>
    private void InitDrakeFormation()
    {

        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        //1,2,3号位置上阵的宝宝
        for (int i = 1; i < 4; i++)
        {
            foreach (NpcObject npc in wonpc)
            {
                if (npc.isDrakeFormation == i)
                {
                    SetData(i, npc);
                }
            }
        }
    }

    /// <summary>
    /// Shows the current rank on the formation view. OnClickClose calls it again after a
    /// settlement, so that a rank change becomes visible there.
    /// </summary>
    private void SetFormationGrade()
    {

        SetGradeStarData(mdengji, mdengjiNum, mStars);



    }

    /// <summary>
    /// Sums the formation's power and draws it on the formation view, with the same digit shift as
    /// the VS totals. The whole power block is hidden when no drakes are placed.
    /// </summary>
    private void SetAllPowerNum()
    {
        int allpower = 0;
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        if (wonpc.Count == 0)
        {
            transform.FindChild("content/CC/content/heihei/allPower").gameObject.SetActive(false);
        }
        else
        {
            transform.FindChild("content/CC/content/heihei/allPower").gameObject.SetActive(true);
        }

        for (int i = 0; i < wonpc.Count; i++)
        {
            int mHeroAttack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(wonpc[i]);

            int mHeroHp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(wonpc[i]);

            int power = LHelp.GetHeroPower(mHeroAttack, mHeroHp);
            allpower += power;
        }

        Transform powernum = transform.FindChild("content/CC/content/heihei/allPower/power/num").transform;

        UISprite[] mNum = new UISprite[5];
        mNum[0] = powernum.FindChild("4").GetComponent<UISprite>();
        mNum[1] = powernum.FindChild("3").GetComponent<UISprite>();
        mNum[2] = powernum.FindChild("2").GetComponent<UISprite>();
        mNum[3] = powernum.FindChild("1").GetComponent<UISprite>();
        mNum[4] = powernum.FindChild("0").GetComponent<UISprite>();

        int poweroo = 5 - allpower.ToString().Length;

        Vector3 powerVec = powernum.localPosition;

        powerVec.x = 0;

        powerVec.x = powerVec.x - poweroo * 17;

        powernum.localPosition = powerVec;

        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(allpower), mNum);
    }

    /// <summary>
    /// Opens the picker. The formation view slides off to x 1350, and after 0.5 s the list rises to
    /// y 340. isFormation is cleared so that close hides the picker.
    /// </summary>
    private void ShowBtmContent()
    {
        isFormation = false;

        mTitleLabel.spriteName = "Title16";

        iTween.MoveTo(mCCcontent.gameObject, iTween.Hash("x", 1350f, "time", 0.4f, "islocal", true));
        iTween.MoveTo(mCBcontent.gameObject, iTween.Hash("y", 340f, "time", 0.5f, "delay", 0.5f, "islocal", true));
    }

    /// <summary>
    /// Reverses ShowBtmContent: the list drops first and the formation view returns after 0.4 s.
    /// The scrollbar is reset 0.8 s later, after both tweens end.
    /// </summary>
    private void HideBtmContent()
    {
        isFormation = true;

        iTween.MoveTo(mCCcontent.gameObject, iTween.Hash("x", 0, "time", 0.5f, "delay", 0.4f, "islocal", true));
        iTween.MoveTo(mCBcontent.gameObject, iTween.Hash("y", -340f, "time", 0.3f, "islocal", true));

        mTitleLabel.spriteName = "Title16";

        CSharpEnumerator.Instance.YieldReturn(0.8f, ResumScroll);
    }

    private void ResumScroll()
    {
        if (mScrollBar != null)
        {
            mScrollBar.value = 0;
        }
    }

    /// <summary>
    /// Builds a picker entry for each unassigned drake on the first call. Later calls only refresh
    /// the existing entries, so a changed roster needs ClearBabyList first.
    /// </summary>
    private void InitDrakeList()
    {
        if (mBabyInited)
        {
            for (int i = 0; i < mDrakesItemList.Count; i++)
            {
                mDrakesItemList[i].GetShowItem();
            }
            return;
        }
        mBabyInited = true;

        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetUnAlldrakeformaion();


        for (int i = 0; i < wonpc.Count; i++)
        {
            float width = 320;
            DrakesItem mItem = null;
            DragItemData mItemData = new DragItemData();
            // Entries are laid out 320 units apart along x in the order of the list returned by
            // GetUnAlldrakeformaion.
            mItemData.position = new Vector3(width * i, 0, 0);
            mItemData.scale = Vector3.one;
            mItemData.parent = mDrakeXZtransform;
            mItemData.root = mItemGameo;
            mItemData.index = i;

            mItem = DrakesItem.CreatItem(wonpc[i], mItemData);

            mDrakesItemList.Add(mItem);
        }

        // The "btm" marker goes at the last entry's x. With three entries that is 2 × 320 = 640;
        // with none it stays at 0.
        int mBtm = wonpc.Count - 1;

        if (mBtm < 0) mBtm = 0;

        mDrakeXZtransform.FindChild("btm").localPosition = new Vector3(mBtm * 320, 0, 0);


    }

    /// <summary>
    /// Finds the formation slot named by the position number (1 to 3) and fills it.
    /// </summary>
    private void SetData(int _position, NpcObject data)
    {
        Transform item = mCCcontent.transform.FindChild("heihei/drakes/" + _position).transform;
        SetData2(item, data);
    }

    /// <summary>
    /// Switches the slot from its "add" look to its filled content, then sets the quality
    /// background, the drake's power digits, the name, the quality stars and the model portrait.
    /// </summary>
    private void SetData2(Transform item_, NpcObject data)
    {
        item_.transform.FindChild("content").gameObject.SetActive(true);
        item_.transform.FindChild("tianjia").gameObject.SetActive(false);

        Transform star = item_.FindChild("content/stars");
        UILabel name = item_.FindChild("content/name").GetComponent<UILabel>();

        HeroData baby = ConfigManager.Instance.HeroConfigClass.GetHeroData(data.npcId);

        Transform bg = item_.FindChild("bg");

        bg.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(baby.quality);

        int mHeroAttack = ServiceManager.ServiceScene.GetMainRole().GetHeroAttack(data);
        int mHeroHp = ServiceManager.ServiceScene.GetMainRole().GetHeroHp(data);

        int power = LHelp.GetHeroPower(mHeroAttack, mHeroHp);

        Transform powernum = item_.FindChild("content/power/num").transform;

        UISprite[] mNum = new UISprite[5];
        mNum[0] = powernum.FindChild("4").GetComponent<UISprite>();
        mNum[1] = powernum.FindChild("3").GetComponent<UISprite>();
        mNum[2] = powernum.FindChild("2").GetComponent<UISprite>();
        mNum[3] = powernum.FindChild("1").GetComponent<UISprite>();
        mNum[4] = powernum.FindChild("0").GetComponent<UISprite>();

        // Uses the same left shift as the other power rows: 17 units for each of the five digit
        // places the power does not fill.
        int poweroo = 5 - power.ToString().Length;

        Vector3 powerVec = powernum.localPosition;

        powerVec.x = 0;

        powerVec.x = powerVec.x - poweroo * 17;

        powernum.localPosition = powerVec;

        LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(power), mNum);



        name.text = baby.name;

        int quality = baby.quality;
        // Slot stars are numbered 1 to 6, unlike the 0 to 4 stars on the VS cards. Quality 4 turns
        // on stars 1 to 4 and hides 5 and 6.
        for (int i = 1; i <= 6; i++)
        {
            if (quality >= i)
            {
                star.FindChild(i.ToString()).gameObject.SetActive(true);
            }
            else
            {
                star.FindChild(i.ToString()).gameObject.SetActive(false);
            }
        }
        item_.FindChild("content/pic").GetComponent<AsynTexture>().ClearData();
        item_.FindChild("content/pic").GetComponent<AsynTexture>().SetData(baby.modelicon, Vector3.one);
    }

    /// <summary>
    /// Wires every click handler and the "drakeFight_1" event. RemoveEvenListenre clears them on
    /// Destroy; the event listener must be removed there, or the dispatcher keeps calling into the
    /// destroyed window.
    /// </summary>
    private void RisEvenListener()
    {

        UIEventListener.Get(mAddDrake1.gameObject).onClick = AddDrakeClick;
        UIEventListener.Get(mAddDrake2.gameObject).onClick = AddDrakeClick;
        UIEventListener.Get(mAddDrake3.gameObject).onClick = AddDrakeClick;

        UIEventListener.Get(mChargeDrakeBtn1.gameObject).onClick = ChargeDrakeBtnClick;
        UIEventListener.Get(mChargeDrakeBtn2.gameObject).onClick = ChargeDrakeBtnClick;
        UIEventListener.Get(mChargeDrakeBtn3.gameObject).onClick = ChargeDrakeBtnClick;

        UIEventListener.Get(mPiPeibtn.gameObject).onClick = PiPeibtnClick;
        UIEventListener.Get(mAwardBtn.gameObject).onClick = AwardBtnClick;

        UIEventListener.Get(mgnBtn.gameObject).onClick = GnPipeiClick;

        UIEventListener.Get(losePanl.transform.FindChild("content/update1/content/btnupdate").gameObject).onClick = Updata1BtnOnClick;
        UIEventListener.Get(losePanl.transform.FindChild("content/update2/content/btnupdate").gameObject).onClick = Updata2BtnOnClick;
        UIEventListener.Get(losePanl.transform.FindChild("content/update3/content/btnupdate").gameObject).onClick = Updata3BtnOnClick;

        UIEventListener.Get(transform.FindChild("content/CC/content/help/Button").gameObject).onClick = HelpOnClick;

        // The picker list raises "drakeFight_1" with the chosen NpcObject once the player selects
        // a drake.
        IClientEventManager.ClientDispatcher.AddEventListener("drakeFight_1", SetpostionData);

    }

    private void HelpOnClick(GameObject go)
    {
        DrakeHelpController.getInstance().InitUI();
    }

    /// <summary>
    /// Play-again button on the settlement. It starts the match countdown only when the cooldown
    /// has run out; otherwise it unlocks the button and shows a hint.
    /// </summary>
    private void GnPipeiClick(GameObject go)
    {
        if (isClickPiPeibtn)
        {
            return;
        }

        // Set before the timer check, so a second click during the countdown returns at once.
        // StartPipeiTimeCallBack clears the flag when a match is found.
        isClickPiPeibtn = true;


        int time = DrakesfightController.getInstance().GetTime();

        if (time <= 0)
        {
            mgnLabel.gameObject.SetActive(false);

            mgnKaishipipei.SetActive(true);

            StartPipeiTime();
        }
        else
        {
            isClickPiPeibtn = false;
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("wufapipei"));
        }


    }

    private void AwardBtnClick(GameObject go)
    {
        DrakefightAwardController.getInstance().InitUi();
    }

    /// <summary>
    /// Start-match button on the formation view. It checks the "IsLW" preference and the
    /// controller's IsXXQ flag, needs at least one placed drake, and needs the cooldown to have run
    /// out.
    /// </summary>
    private void PiPeibtnClick(GameObject go)
    {
        //请求匹配
        if (PlayerPrefs.GetInt("IsLW", 0) != 1)
        {
            // IsXXQ blocks matching unless the "IsLW" preference is 1. After a pass both flags are
            // cleared, so the bypass works for one match only.
            if (DrakesfightController.getInstance().IsXXQ)
            {
                MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("reward_nt"));

                return;
            }
        }

        PlayerPrefs.SetInt("IsLW", 0);
        DrakesfightController.getInstance().IsXXQ = false;

        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetDrakeFormationNpc();

        if (wonpc.Count == 0)
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("muyou"));

            return;
        }

        int time = DrakesfightController.getInstance().GetTime();

        // At user guide step 10 the cooldown is ignored, so matching can start at once.
        if (ServiceManager.ServiceScene.GetMainRole().GetUserGuideStep() == 10)
        {
            time = 0;
        }

        if (time <= 0)
        {
            mPipeiLabel.SetActive(false);
            mPipeiStart.SetActive(true);

            StartPipeiTime();
        }
        else
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("wufapipei"));
        }
    }


    /// <summary>
    /// Empty-slot click. With no unassigned drakes it shows a hint and opens either the gift window
    /// or the shop, depending on the gift-shop count check. Otherwise it builds the picker, records
    /// the slot and tells the picker which slot it serves.
    /// </summary>
    private void AddDrakeClick(GameObject go)
    {
        List<NpcObject> wonpc = ServiceManager.ServiceScene.GetMainRole().GetUnAlldrakeformaion();

        if (wonpc.Count == 0)
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("muyou"));

            if (ServiceManager.ServiceScene.GetMainRole().CheckGiftShopOverCount("1031", 1))
            {
                BabyGiftController.getInstance().InitUI();
            }
            else
            {
                ShopController.getInstance().Setflay(6);
                ShopController.getInstance().InitUI();
            }
        }
        else
        {

            InitDrakeList();

            // The slot number is the name of the button's parent ("1" to "3"); int.Parse throws if
            // the prefab names change.
            position = int.Parse(go.transform.parent.name);

            Debug.Log("position" + position);

            IClientEventManager.ClientDispatcher.DispatchEvent("drakeFight_position", position);

            ShowBtmContent();
        }
    }

    /// <summary>
    /// Filled-slot click. It works like AddDrakeClick, but the slot number is two levels up, and it
    /// shows no shop fallback when the roster is empty.
    /// </summary>
    private void ChargeDrakeBtnClick(GameObject go)
    {
        if (ServiceManager.ServiceScene.GetMainRole().GetUnAlldrakeformaion().Count == 0)
        {
            MsgHintController.getInstance().Hint(TextItemManager.getInstance().GetText("muyou"));
        }
        else
        {

            InitDrakeList();

            position = int.Parse(go.transform.parent.parent.name);

            Debug.Log("position" + position);

            ShowBtmContent();

            IClientEventManager.ClientDispatcher.DispatchEvent("drakeFight_position", position);
        }
    }

    /// <summary>
    /// Runs when the picker reports a chosen drake. It places the drake in the recorded slot,
    /// rebuilds the picker because the unassigned set has changed, and redraws the total power.
    /// </summary>
    private void SetpostionData(object obj)
    {
        NpcObject data = (NpcObject)obj;
        HideBtmContent();

        SetData(position, data);

        // The clear has to come before InitDrakeList, which otherwise only refreshes the cached
        // entries.
        ClearBabyList();

        InitDrakeList();

        SetAllPowerNum();
    }

    /// <summary>
    /// Destroys every picker entry and empties the list. The inited flag is reset so that
    /// InitDrakeList builds the list again; nothing happens if the list was never built.
    /// </summary>
    private void ClearBabyList()
    {
        if (mBabyInited)
        {
            mBabyInited = false;

            for (int i = 0; i < mDrakesItemList.Count; i++)
            {
                mDrakesItemList[i].OnDestroy();
                mDrakesItemList[i] = null;
            }

            mDrakesItemList.Clear();
        }



    }

    private void RemoveEvenListenre()
    {
        UIEventListener.Get(mAddDrake1.gameObject).onClick = null;
        UIEventListener.Get(mAddDrake2.gameObject).onClick = null;
        UIEventListener.Get(mAddDrake3.gameObject).onClick = null;

        UIEventListener.Get(mChargeDrakeBtn1.gameObject).onClick = null;
        UIEventListener.Get(mChargeDrakeBtn2.gameObject).onClick = null;
        UIEventListener.Get(mChargeDrakeBtn3.gameObject).onClick = null;

        UIEventListener.Get(mPiPeibtn.gameObject).onClick = null;

        UIEventListener.Get(mAwardBtn.gameObject).onClick = null;

        UIEventListener.Get(losePanl.transform.FindChild("content/update1/content/btnupdate").gameObject).onClick = null;
        UIEventListener.Get(losePanl.transform.FindChild("content/update2/content/btnupdate").gameObject).onClick = null;
        UIEventListener.Get(losePanl.transform.FindChild("content/update3/content/btnupdate").gameObject).onClick = null;

        UIEventListener.Get(transform.FindChild("content/CC/content/help/Button").gameObject).onClick = null;

        IClientEventManager.ClientDispatcher.RemoveEventListener("drakeFight_1", SetpostionData);
    }
    /// <summary>
    /// Closing works in layers. An open settlement returns to the formation view with the idle
    /// match caption and a refreshed rank; an open picker is hidden; only the bare formation view
    /// closes the window.
    /// </summary>
    protected override void OnClickClose(GameObject go)
    {
        if (isSettlement)
        {

            mJiesuanGameobject.SetActive(false);
            mCCcontent.SetActive(true);
            SetFormationGrade();
            isSettlement = false;
            mPipeiLabel.SetActive(true);
            mPipeiStart.SetActive(false);
        }
        else
        {
            if (isFormation)

            {
                base.OnClickClose(go);
            }
            else
            {
                HideBtmContent();
            }
        }

    }

    /// <summary>
    /// Listeners are removed before the base teardown, while the cached widgets are still
    /// reachable.
    /// </summary>
    public override void Destroy()
    {
        RemoveEvenListenre();

        base.Destroy();
    }

    static Dictionary<string, int> eg;

}
