/*
 * Drives the loading steps that must finish before the main scene can open, one step per frame.
 * Init looks up the LoadingWatch, resets the role flag and starts preloading the main scene's
 * resources. Each OnUpdate polls the main role, runs each config table's Config() until its
 * LocalConfiged flag turns true, and polls resource loading. Every step sends a progress value to
 * the watch. Once the role, the resources and eight of the config tables report ready, it sets
 * LoadComplete, which LoadingWatch polls before it switches scenes.
 */
using UnityEngine;

public class LoadingMain : ILoadingBase
{
    private float mDelayTime = 2.0f;
    private bool mItemConfigReady = false;
    private bool mOccConfigReady = false;
    private bool mHeroConfigReady = false;
    private bool mNpcConfigReady = false;
    private bool mMissionConfigReady = false;
    private bool mSMissionConfigReady = false;
    private bool mSkillConfigReady = false;

    /// <summary>
    /// The role and resource flags change only by polling, in OnUpdate, what the main role and
    /// MainSceneManager report.
    /// </summary>
    private bool mRoleReady = false;
    private bool mResReady = false;

    private bool mSigninConfigReady = false;
    private bool mShopsConfigReady = false;
    private bool mTaskConfigReady = false;
    private bool mMoneyConfigReady = false;
    private bool mVipConfigReady = false;
    private bool mChargeShopConfigReady = false;
    private bool mIntegralShopingConfigReady = false;
    private bool mDrakefightConfigReady = false;
    private bool mDrakePoolConfigReady = false;
    private LoadingWatch lw = null;
    private float mDelayIndex = 0.0f;
    private bool mPreloaded = false;

    public LoadingMain() { }

    /// <summary>
    /// Must run before the first OnUpdate, because it fills lw, which every later progress call
    /// uses.
    /// </summary>
    public override void Init()
    {
        base.Init();
        mPreloaded = false;
        // The loader goes through this reference to the scene's LoadingWatch for every SetProgress
        // call.
        lw = SceneScriptManager.GetIMonoBase("LoadingWatch") as LoadingWatch;
        mRoleReady = false;

        // Resource preloading starts here so that the ResLoaded poll at the end of OnUpdate has
        // work in progress to report on.
        MainSceneManager.GetInstance().PreLoadRes();
        
    }


    public override void OnUpdate()
    {
        base.OnUpdate();

        // Excute comes from the base class, and while it is false the frame does no loading work.
        if (!Excute)
            return;

        // Only these ten flags decide completion. The signin, shop, money, VIP, charge shop,
        // integral shop and drake flags are loaded below but do not hold back LoadComplete.
        if (mRoleReady && mResReady && mOccConfigReady && mHeroConfigReady 
            && mNpcConfigReady && mMissionConfigReady && mSkillConfigReady
            && mSMissionConfigReady && mItemConfigReady && mTaskConfigReady)
        {
            lw.SetProgress(1.0f);
            // LoadingWatch.Update reads this flag to stop calling OnUpdate and to start the scene
            // switch.
            LoadComplete = true;
            return;
        }




        // Polls the main role once per frame until it reports ready, after which only the progress
        // branch runs.
        if (!mRoleReady)
        {
            mRoleReady = ServiceManager.ServiceScene.GetMainRole().GetReady();
        }
        else
        {
            lw.SetProgress(0.2f);
            YieldReturn(0.1f);
        }

        // Each block below follows the same pattern: while its flag is false it calls Config()
        // again and copies LocalConfiged, and once the flag is true it reports a fixed progress
        // value. The blocks do not return early, so several tables can advance in the same frame,
        // and the last SetProgress call of a frame is the one made latest in this method.
        if (!mDrakePoolConfigReady)
        {
            ConfigManager.Instance.DrakePoolConfigConfigClass.Config();
            mDrakePoolConfigReady = ConfigManager.Instance.DrakePoolConfigConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.25f);
            YieldReturn(0.1f);
        }

        if (!mDrakefightConfigReady)
        {
            ConfigManager.Instance.DrakefightAwardConfigClass.Config();
            mDrakefightConfigReady = ConfigManager.Instance.DrakefightAwardConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.3f);
            YieldReturn(0.1f);
        }

        if (!mHeroConfigReady)
        {
            ConfigManager.Instance.HeroConfigClass.Config();
            mHeroConfigReady = ConfigManager.Instance.HeroConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.35f);
            YieldReturn(0.1f);
        }

        if (!mNpcConfigReady)
        {
            ConfigManager.Instance.NpcConfigClass.Config();
            mNpcConfigReady = ConfigManager.Instance.NpcConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.45f);
            YieldReturn(0.1f);
        }

        if (!mMissionConfigReady)
        {
            ConfigManager.Instance.MissionConfigClass.Config();
            mMissionConfigReady = ConfigManager.Instance.MissionConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.45f);
            YieldReturn(0.1f);
        }

        if (!mSMissionConfigReady)
        {
            ConfigManager.Instance.SMissionConfigClass.Config();
            mSMissionConfigReady = ConfigManager.Instance.SMissionConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.50f);
            YieldReturn(0.1f);
        }

        if (!mSkillConfigReady)
        {
            ConfigManager.Instance.SkillConfigClass.Config();
            mSkillConfigReady = ConfigManager.Instance.SkillConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.55f);
            YieldReturn(0.1f);
        }

        if (!mOccConfigReady)
        {
            ConfigManager.Instance.OccConfigClass.Config();
            mOccConfigReady = ConfigManager.Instance.OccConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.65f);
            YieldReturn(0.1f);
        }

        if (!mItemConfigReady)
        {
            ConfigManager.Instance.ItemsConfigClass.Config();
            mItemConfigReady = ConfigManager.Instance.ItemsConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.70f);
            YieldReturn(0.1f);
        }

        if (!mSigninConfigReady)
        {
            ConfigManager.Instance.SignConfigClass.Config();
            mSigninConfigReady = ConfigManager.Instance.SignConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.72f);
            YieldReturn(0.1f);
        }

        if (!mShopsConfigReady)
        {
            ConfigManager.Instance.ShopConfigClass.Config();
            mShopsConfigReady = ConfigManager.Instance.ShopConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.75f);
            YieldReturn(0.1f);
        }

        if (!mMoneyConfigReady)
        {
            ConfigManager.Instance.MoneyConfigClass.Config();
            mMoneyConfigReady = ConfigManager.Instance.MoneyConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.75f);
            YieldReturn(0.1f);
        }

        if (!mTaskConfigReady)
        {
            ConfigManager.Instance.TaskConfigClass.Config();
            mTaskConfigReady = ConfigManager.Instance.TaskConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.75f);
            YieldReturn(0.1f);
        }

        if (!mVipConfigReady)
        {
            ConfigManager.Instance.VipConfigClass.Config();
            mVipConfigReady = ConfigManager.Instance.VipConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.75f);
            YieldReturn(0.1f);
        }



        if (!mChargeShopConfigReady)
        {
            ConfigManager.Instance.ChargeShopConfigClass.Config();
            mChargeShopConfigReady = ConfigManager.Instance.ChargeShopConfigClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.75f);
            YieldReturn(0.1f);
        }

        if (!mIntegralShopingConfigReady)
        {
            ConfigManager.Instance.IntegralShopClass.Config();
            mIntegralShopingConfigReady = ConfigManager.Instance.IntegralShopClass.LocalConfiged;
        }
        else
        {
            lw.SetProgress(0.75f);
            YieldReturn(0.1f);
        }

  



        // Resource loading fills the last quarter of the bar. When IResManager reports 0.4, the
        // value sent is 0.75 + 0.25 × 0.4 = 0.85.
        if (!mResReady)
        {
            mResReady = MainSceneManager.GetInstance().ResLoaded();
            float progress = 0.75f + 0.25f * IResManager.Instance.GetProgress();
            lw.SetProgress(progress);
        }

    }

    public override void Destroy()
    {
        base.Destroy();
        // Drops the watch reference so that the loader holds nothing from the scene after
        // LoadingWatch destroys it.
        lw = null;
    }
}
