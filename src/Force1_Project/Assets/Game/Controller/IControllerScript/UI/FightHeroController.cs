/*
 * Runs the in-fight HUD and the fight clock. InitUI builds the UIFightHero view and registers a
 * UIFightMono with SceneScriptManager. OnUpdate drives the skill controller, enemy waves, the view
 * and the boss view. It then counts mLeftTime down once per second and calls FightManager's
 * FightLose when it passes zero. SetFightTime starts the clock, and GetFightStar rates the time
 * used against the star thresholds. Most other methods forward straight to the view, which must
 * exist. DestroyUI unregisters the mono and resets the clock and wave.
 */
using System.Collections.Generic;

public class FightHeroController : IController
{

    private UIFightHero mUIFightHero;

    private UIFightMono mUIFightMono;

    private List<NpcObject> mHeroDataList;

    /// <summary>
    /// Total seconds for the fight. mLeftTime counts down from it, and their difference is the time
    /// used.
    /// </summary>
    private int mFightTime = 300;

    private int mLeftTime = 300;

    private int mCurrentWave = 1;

    private int mMaxWave = 3;

    private int mSkillId1 = 0;

    private float mShowKaishiTime = .7f;

    /// <summary>
    /// Fraction of a second accumulated since the last clock tick; it also times the delay before
    /// ShowKaishi.
    /// </summary>
    private float mFloatTime = 0;

    /// <summary>
    /// Thresholds for seconds used, keyed 1, 2 and 3. GetFightStar reads all three keys.
    /// </summary>
    private Dictionary<int, int> mStarTime;

    private bool mStartTimer;

    /// <summary>
    /// Running seconds since the clock started, not wrapped per second like mFloatTime.
    /// GetUseLabelTime truncates it.
    /// </summary>
    private float mLabTime = 0;

    private bool mShowKaishied;

    private bool mStartFirst = false;

    private bool mStartSecond = false;

    private FightHeroController() { }

    private static FightHeroController _self = null;

    /// <summary>
    /// Restarts the clock at _time seconds with star thresholds. It calls the view, so InitUI must
    /// have run.
    /// </summary>
    public void SetFightTime(int _time, Dictionary<int, int> _starTime)
    {
        mFightTime = _time;
        mLeftTime = _time;
        mStarTime = _starTime;
        mFloatTime = 0;
        mStartTimer = true;
        mUIFightHero.InitTimeStars();
    }
    public void SetFightTime(int _time)
    {
        mFightTime = _time;
        mLeftTime = _time;
        mFloatTime = 0;
        mStartTimer = true;
    }

    public Dictionary<int, int> GetStarTime()
    {
        return mStarTime;
    }

    public void SetTitleHide()
    {
        mUIFightHero.HideTitle();
    }

    public int GetFightTime()
    {
        return mLeftTime;
    }

    /// <summary>
    /// Example: with mFightTime at 300 and mLeftTime at 240, 60 seconds have been used.
    /// </summary>
    public int GetUseTime()
    {
        return (mFightTime - mLeftTime);
    }

    public int GetUseLabelTime()
    {
        return (int)mLabTime;
    }

    public void ResumeFightTime()
    {
        mStartTimer = true;
    }

    public void StopFightTime()
    {
        mStartTimer = false;        
    }

    public void SetWave(int wave, int maxWave)
    {
        mCurrentWave = wave;
        mMaxWave = maxWave;
    }

    public void ChangeWave()
    {
        mUIFightHero.ChangeWave();
    }

    public int GetCurrentWave()
    {
        return mCurrentWave;
    }

    public int GetMaxWave()
    {
        return mMaxWave;
    }

    public void ShowKO()
    {
        mUIFightHero.ShowKO();
    }

    public void ShowLabelWave()
    {
        mUIFightHero.ShowRound();
    }

    private void ShowKaishi()
    {
        mFloatTime = 0;
        mLabTime = 0;
        mShowKaishied = false;
        mUIFightHero.ShowKaishi();
    }

    public void SetChangeHeroCD(bool _bool)
    {
        if (mUIFightHero != null)
        {
            mUIFightHero.SetChangeHeroCD(_bool);
        }
    }

    public static FightHeroController getInstance()
    {
        if (_self == null)
        {
            _self = new FightHeroController();
        }
        return _self;
    }

    public void SetData(List<NpcObject> data)
    {
        mHeroDataList = data;
    }

    public List<NpcObject> GetData()
    {
        return mHeroDataList;
    }

    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {
        return false ;
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/fightui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIFightHero = new UIFightHero();
        // The mono is registered only when the view is first built, so the GetUIInited guard keeps
        // repeat calls from registering a second one.
        InitUI(mUIFightHero);

        mUIFightMono = new UIFightMono();
        mUIFightMono.ClassName = "UIFightMono";
        SceneScriptManager.Reg(mUIFightMono);
    }

    public void HidePauseBtn()
    {
        mUIFightHero.HidePause();
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        // Unregisters and disposes the mono, then resets the clock. mLeftTime, mMaxWave and
        // mStarTime keep their values until the next SetFightTime or SetWave.
        if (mUIFightMono != null)
        {
            SceneScriptManager.UnReg(mUIFightMono);
            mUIFightMono.OnDestroy();
            mUIFightMono = null;
        }

        mStartTimer = false;
        mShowKaishied = false;
        mFloatTime = 0;
        mLabTime = 0;
        mFightTime = 300;
        mCurrentWave = 1;
    }

    public void OnUpdate()
    {
        if (IHelp.GetFightOver())
        {
            return;
        }
        // Skills and enemy waves keep updating while paused; only the view, the boss view and the
        // clock stop.
        FightSkillController.getInstance().OnUpdate();
        EnemyWaveManager.GetInstance().OnUpdate();
        if (IHelp.GetGamePause())
        {
            return;
        }

        mUIFightHero.OnUpdate();
        FightBossController.getInstance().OnUpdate();
        if (!mStartTimer)
        {
            return;
        }

        mFloatTime += UnityEngine.Time.deltaTime;
        mLabTime += UnityEngine.Time.deltaTime;
        // Fires once per clock run, on the first frame that mFloatTime passes 0.7 seconds.
        if (!mShowKaishied && (mFloatTime > mShowKaishiTime))
        {
            mShowKaishied = true;          
            mUIFightHero.ShowKaishi();
        }
        // Example: frames of 0.4 s give 0.4, 0.8, then 1.2. At 1.2 one second is taken off,
        // leaving 0.2, and mLeftTime drops by one, so the remainder carries into the next second.
        if (mFloatTime > 1)
        {
            mFloatTime--;
            mLeftTime--;
            // From 300, ticks 1 to 300 update the label down to 0. The 301st tick makes mLeftTime
            // -1 and calls FightLose.
            if (mLeftTime < 0)
            {
                FightManager.GetInstance().FightLose();
            }
            else
            {
                mUIFightHero.SetTimeLabel(mLeftTime);
            }
        }

        

    }

    public void SetClickPress(bool b)
    {
        if (mUIFightHero != null)
        {
            mUIFightHero.SetClickPress(b);
        }
    }


   
    public void CheckUserGuideUi()
    {
        // Each flag triggers its guide setup once and is then cleared, so later calls do nothing
        // until InitFirstUI or InitSecondUI sets it again.
        if (mStartFirst)
        {
            mStartFirst = false;
            mUIFightHero.InitFirstFightUi();
        }
        if (mStartSecond)
        {
            mStartSecond = false;
            mUIFightHero.InitSecondFightUi();
        }
    }

    public void Combo()
    {
        mUIFightHero.Combo();
    }

    public void SelectHeroDie(int id)
    {
        mUIFightHero.SelectHeroDie(id);
    }

    public void ShowDanger(bool show)
    {
        mUIFightHero.ShowDanger(show);
    }

    public void SetHeroData()
    {
        mUIFightHero.SetHeroData();
    }

    public int GetFightStar()
    {
        // Example with thresholds {1: 120, 2: 90, 3: 60} seconds: 50 used gives 3 stars, 75 gives
        // 2, 100 gives 1 and 150 gives 0. mStarTime must be set and hold keys 1 to 3, or the
        // lookup throws.
        int tt = mFightTime - mLeftTime;
        if(tt > mStarTime[2] && tt <= mStarTime[1])
        {
            return 1;
        }
        if (tt > mStarTime[3] && tt <= mStarTime[2])
        {
            return 2;
        }
        if ( tt <= mStarTime[3])
        {
            return 3;
        }
        return 0;
    }

    public void ChangeHero(int id)
    {
        mUIFightHero.ChangeHero(id);
    }


    public void ShowBossHp(int id ,int maxHp)
    {
        mUIFightHero.ShowBoss(id, maxHp);
    }

    public void HideBossHp()
    {
        mUIFightHero.HideBossHp();
    }

    public void ChangeBossHp(int currentHp)
    {
        mUIFightHero.ChangeBossHp(currentHp);
    }

    public void SetSkillId1(int skillId)
    {
        mSkillId1 = skillId;
    }
    
    public int GetSkillId1()
    {
        return mSkillId1;
    }

    public void ChangeHp(int hp,bool isbaby)
    {
        mUIFightHero.ChangeHp(hp,isbaby);
    }

    public void Relive()
    {
        mUIFightHero.Relive();
    }

    public void InitFirstUI()
    {
        // The flag is set before InitUI, so CheckUserGuideUi finds it even if the view already
        // existed.
        mStartFirst = true;
        InitUI();
    }

    public void InitSecondUI()
    {
        mStartSecond = true;
        InitUI();
    }

    public void ShowFirstAttack()
    {
        mUIFightHero.FirstAttackShow();
    }

    public void ShowFirstSkill()
    {
        mUIFightHero.ShowFirstSkill();
    }

    public void ShowFirstMagic()
    {
        mUIFightHero.ShowFirstMagic();
    }
    public void ShowFirstHp()
    {
        mUIFightHero.ShowFirstHp();
    }

    public void ShowFirstChange()
    {
        mUIFightHero.ShowFirstChange();
    }
    
    public void ShowFirstChangeHide()
    {
        mUIFightHero.ShowFirstChangeHide();
    }

    public void ShowFirstKill()
    {
        mUIFightHero.ShowFirstKill();
    }

    public void ShowFirstBaby()
    {
        mUIFightHero.ShowBaby();
    }
}


public class FightHeroData
{
    public int id;

    public int pos;

    public int hp;

    public int sp;

    public List<int> skid;
}
