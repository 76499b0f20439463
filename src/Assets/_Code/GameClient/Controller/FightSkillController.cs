/*
 * Drives the fight skill popup. SetIFightSkillData stores the model, skill id and display data,
 * InitUI opens the window and pauses the game, ReleaseSkill passes the stored id and model to
 * FightSkillManager, and DestroyUI restores the pause state. isPause records whether the game was
 * already paused when the window opened, so closing only unpauses a game this controller paused,
 * and SetPause can overwrite that record. SetIFightSkillData must run before InitUI, because
 * InitUI reads mIsOcc.
 */
using UnityEngine;


public class FightSkillController : IController
{
    private UIFightSkill mUIFightSkill;

    private string mSkillName;
    private string mModelPath;
    private IFightModel mModel;
	private int mSkillId;

    private bool mIsOcc;

    FightSkillController() : base() { }

    static FightSkillController _self = null;
    public static FightSkillController getInstance()
    {
        if (_self == null)
        {
            _self = new FightSkillController();
        }
        return _self;
    }

    public string GetSkillName()
    {
        return mSkillName;
    }

    public string GetModelPath()
    {
        return mModelPath;
    }

    public bool GetIsOcc()
    {
        return mIsOcc;
    }

	/// <summary>
	/// 设置技能信息,必须包含播放动作接口,用于播放技能动作
	/// </summary>
	/// <param name="model">播放动作的模型类</param>
	/// <param name="skillId">技能Id,用于添加技能到战斗模块进行播放</param>
	/// <param name="name">技能名</param>
	/// <param name="path">技能界面播放的模型</param>
	/// <param name="isOcc">主界面模型禁止播放待机动作</param>
	public void SetIFightSkillData(IFightModel model, int skillId, string name, string path, bool isOcc)
    {
        mModel = model;
		mSkillId = skillId;
        mSkillName = name;
        mModelPath = path;
        mIsOcc = isOcc;
    }

    public void ReleaseSkill()
    {
		// Uses whatever SetIFightSkillData last stored; before any call the id is 0 and the model
		// is null.
		FightSkillManager.GetInstance().PlayBehavior(mSkillId, mModel);
    }

    public override int GetAnchor()
    {
        return 4;
    }
    public override bool GetPop()
    {
        return true;
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/fightskillui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        // With no main role, the window stays closed and the pause state is left as it is.
        if (FightManager.GetInstance().GetMainRole() == null)
        {
            return;
        }

        if (!mIsOcc)
        {
            FightManager.GetInstance().GetMainRole().mController.SetState(FighterStatus.FIGHT_RUN);
        }

        mUIFightSkill = new UIFightSkill();
        base.InitUI(mUIFightSkill);

        // Read after the window opens and before pausing, so it holds the state the game had
        // beforehand.
        isPause = IHelp.GetGamePause();
        Debug.Log("step 1:" + isPause);
        if (!isPause)
        {
            Debug.Log("step 2:" + isPause);
            IHelp.SetGamePause(true);
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        Debug.Log("step 3 :" + IHelp.GetGamePause());
        // If the game was already paused on open, isPause is true and closing keeps it paused;
        // otherwise this lifts the pause that InitUI set.
        if (!isPause)
        {
            Debug.Log("step 4");
            IHelp.SetGamePause(false);
        }
    }

    public void OnUpdate()
    {
        if (mUIFightSkill != null)
        {
            mUIFightSkill.OnUpdate();
        }
    }

    private bool isPause;
    public void SetPause(bool ispause)
    {
        this.isPause = ispause;
    }
}
