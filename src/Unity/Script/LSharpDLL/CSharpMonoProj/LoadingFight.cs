/*
 * Fight-scene loading step. Init gets the registered LoadingWatch and starts FightManager's
 * preload. While Excute is true, each OnUpdate keeps calling Config on the AI and action-detail
 * configs until their LocalConfiged flags are true, and polls FightManager.ResLoaded, showing
 * progress as 0.2 plus 0.8 of IResManager's progress.
 */
using UnityEngine;


public class LoadingFight : ILoadingBase
{
    /// <summary>
    /// mPlayerReady and mSkillConfigReady start true and are not changed in this class. Only the
    /// AI, action and resource flags can hold back LoadComplete.
    /// </summary>
    private bool mPlayerReady = true;

    private bool mSkillConfigReady = true;

    private bool mAIConfigReady;

    private bool mActionConfigReady;

    private bool mResReady;

    private LoadingWatch lw;

    private float time;

    public override void Init()
    {
        base.Init();

        lw = SceneScriptManager.GetIMonoBase("LoadingWatch") as LoadingWatch;

        FightManager.GetInstance().PreLoadRes();

    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if (!Excute)
        {
            return;
        }
        time = time + Time.deltaTime;
        if (mPlayerReady && mResReady && mSkillConfigReady && mAIConfigReady && mActionConfigReady)
        {
            LoadComplete = true;
            lw.SetProgress(1.0f);
            return;
        }
        if (!mAIConfigReady)
        {
            ConfigManager.Instance.AIConfigClass.Config();
            mAIConfigReady = ConfigManager.Instance.AIConfigClass.LocalConfiged;
            time = 0;
        }
        if (!mActionConfigReady)
        {
            ConfigManager.Instance.ActionDetailConfigClass.Config();
            mActionConfigReady = ConfigManager.Instance.ActionDetailConfigClass.LocalConfiged;
            time = 0;
        }
        if (!mResReady)
        {
            mResReady = FightManager.GetInstance().ResLoaded();
             float progress=0.2f + 0.8f * IResManager.Instance.GetProgress();
             lw.SetProgress(progress);
        }
    }

    public override void Destroy()
    {
        base.Destroy();

        lw = null;
    }

}
