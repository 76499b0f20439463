/*
 * Drives fight skills: a UI skill button with radial cooldown fills, and five per-cast behaviours
 * that each run one skill from SkillData until they remove themselves. Each behaviour is set up by
 * Init with the skill data and the casting model, then advanced by Update every frame, and ends by
 * calling FightSkillManager.DestroyBehavior, whose OnDestroy drops references and destroys any
 * spawned effect. The two projectile types (0 and 1) fly an effect object and deal damage from a
 * trigger callback. Types 2, 3 and 4 step through states 0, 1 and 2 timed against mFrameDic,
 * applying damage or healing on a hurt timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using System;

/// <summary>
/// UI skill button wrapper; Init binds child widgets under transform, which must be set before Init
/// runs.
/// </summary>
public class SkillItem : UIBase
{
    int mNpcId;
    int mpos;
    int mSkillid;
    string mSkillPath;
    bool mSkillLock;
    GameObject mSkill;
    string mIcon;
    AsynTexture mSkillIcon;
    UISprite mSkillCold;
    UISprite mSkillBg;
    UISprite mLockIcon;

    /// <summary>
    /// Cooldown durations in seconds for the four Cd methods; each one drains mSkillCold at 1/mCd
    /// per second.
    /// </summary>
    int mCd1 = 1;
    int mCd2 = 3;
    int mCd3 = 5;
    int mCd4 = 5;

    /// <summary>
    /// Each flag gates its matching Cd method; a cooldown advances only while its flag is true.
    /// </summary>
    bool mIsCd1 = false;
    bool mIsCd2 = false;
    bool mIsCd3 = false;
    bool mIsCd4 = false;

    public SkillItem() { }

    /// <summary>
    /// Builds an item from data only; transform stays unset, so Init's FindChild calls would fail
    /// until a transform is assigned.
    /// </summary>
    public static SkillItem CreateSkill(int _Npcid, int _pos, string _icon)
    {
        SkillItem skill = new SkillItem()
        {
            mNpcId = _Npcid,
            mpos = _pos,
            mIcon = _icon,
        };
        return skill;
    }

    /// <summary>
    /// Wraps an existing button object by adopting its transform; no NPC id, position or icon is
    /// set.
    /// </summary>
    public static SkillItem CreateSkill(GameObject _model)
    {
        SkillItem skill = new SkillItem()
        {
            transform = _model.transform,
        };
        return skill;
    }

    /// <summary>
    /// The child paths must exist under transform, otherwise FindChild returns null and the
    /// GetComponent calls throw; the icon is loaded only when mIcon is non-null.
    /// </summary>
    void Init()
    {
        mSkill = transform.FindChild("Skill").gameObject;
        mSkillIcon = transform.FindChild("Btn/Btn").GetComponent<AsynTexture>();
        mSkillCold = transform.FindChild("Btn/BtnBg").GetComponent<UISprite>();
        mSkillBg = transform.FindChild("Btn/BtnKuang").GetComponent<UISprite>();
        mLockIcon = transform.FindChild("Lock/Lock").GetComponent<UISprite>();
        if (mIcon != null)
        {
            mSkillIcon.SetData(mIcon, Vector3.one);
        }
        mSkill.SetActive(true);
    }

    public void OnUpdate()
    {

    }
    /// <summary>
    /// Drains the fill each frame and snaps it back to full once it drops to 0.05 or below; with
    /// mCd1 = 1 that takes about 0.95 seconds.
    /// </summary>
    void Cd1()
    {
        if (mIsCd1)
        {
            mSkillCold.fillAmount -= (1f / mCd1) * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd1 = false;
            }
        }
    }

    /// <summary>
    /// Same drain as Cd1 over mCd2 seconds; with 3 seconds the fill reaches 0.05 after about 2.85
    /// seconds.
    /// </summary>
    void Cd2()
    {
        if (mIsCd2)
        {
            mSkillCold.fillAmount -= (1f / mCd2) * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd2 = false;
            }
        }
    }

    /// <summary>
    /// Same drain as Cd1 over mCd3 seconds.
    /// </summary>
    void Cd3()
    {
        if (mIsCd3)
        {
            mSkillCold.fillAmount -= (1f / mCd3) * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd3 = false;
            }
        }
    }

    /// <summary>
    /// Same drain as Cd1 over mCd4 seconds.
    /// </summary>
    void Cd4()
    {
        if (mIsCd4)
        {
            mSkillCold.fillAmount -= (1f / mCd4) * Time.deltaTime;
            if (mSkillCold.fillAmount <= 0.05)
            {
                mSkillCold.fillAmount = 1;
                mIsCd4 = false;
            }
        }
    }

    /// <summary>
    /// Records the pressed slot position in mpos before any cooldown flag is checked.
    /// </summary>
    void mAttack(int _pos)
    {
        mpos = _pos;
        if (_pos == 1)
        {

        }

        #region 技能冷却
        // Starts the first cooldown when slot 2 is pressed or when that cooldown is not already
        // running.
        if (_pos == 2 || !mIsCd1)
        {
            mIsCd1 = true;
        }else if(_pos != 2)
        {
            if (mIsCd1)
            {
            }
        }
        #endregion

        #region 技能冷却
        if (_pos == 3)
        {

        }
        else if (_pos != 3)
        {
            if (mIsCd2)
            {
            }
        }
        #endregion

        #region 技能冷却
        if (_pos == 4)
        {

        }
        else if (_pos != 4)
        {
            if (mIsCd3)
            {
            }
        }
        #endregion

        #region 技能冷却
        if (_pos == 5)
        {

        }
        else if (_pos != 5)
        {
            if (mIsCd4)
            {
            }
        }
        #endregion

    }

}

/// <summary>
/// 1：远程分支
/// </summary>
public class SkillMonoType0 : ISkillMono
{
    /// <summary>
    /// -1 means inactive: Update returns at once. Init sets 0, the single flying state.
    /// </summary>
    int state = -1;
    /// <summary>
    /// Lifetime in seconds; once the inherited time reaches it, the behaviour removes itself.
    /// </summary>
    float mContinueTime = 4f;

    GameObject mEffect;
    bool mAttackEffectPlayed = false;
    int mCamp;
    float mSpeed;
    Vector3 mStartPos;
    Vector3 mStartForward;
    int mAttack;
    AttackFlyData flydata;

    /// <summary>
    /// Captures the caster's position, facing and attack at cast time, so later movement of the
    /// caster does not change the projectile's start.
    /// </summary>
    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        mCamp = mAttackModel.camp;
        // hurtparam is read as the projectile's per-Update step length; invariant culture keeps a
        // value such as "0.2" parsing the same in every locale.
        mSpeed = float.Parse(data.hurtparam, CultureInfo.InvariantCulture);
        mStartPos = model.GetPosition();
        mStartForward = model.GetModel().transform.forward;
        mAttack = model.attack;
        // Hit reaction data for this skill's hitType, passed unchanged to SetDamageAction on
        // impact.
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(mSkillData.hitType);
        state = 0;
        time = 0;
    }

    /// <summary>
    /// Called by the effect's BalliMessageReceiver; only models of type HERO are hit, whatever
    /// their camp.
    /// </summary>
    void TriggerEnterCallBack(int id)
    {
        IFightModel model = FightManager.GetInstance().GetModelById(id);
        if (model != null && model.type == MONSTER_TYPE.HERO)
        {
            if (mSkillData != null)
            {
                // Damage is passed as a negative amount: an attack of 120 becomes -120.
                int currentAttack = 0 - mAttack;
                model.SetDamageAction(mAttackModelPosion, currentAttack, false, false, flydata);
            }
            // Setting state to -1 before DestroyBehavior makes any later Update return early.
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    /// <summary>
    /// base.Update runs before the pause check, so whatever it does still happens while paused.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
        {
            return;
        }
        // After the timeout, state is -1, so the state 0 block below is skipped in the same call.
        if (time >= mContinueTime)
        {
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
        if (state == 0)
        {
            #region 普通攻击
            // The first active Update only spawns the effect; movement starts on the next Update.
            if (!mAttackEffectPlayed)
            {
                mAttackEffectPlayed = true;
                if (mSkillData.effect != string.Empty)
                {
                    string path = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(path);
                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                    mEffect = GameObjectTool.Instantiate(o);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    mEffect.transform.position = mStartPos;
                    mEffect.transform.forward = mStartForward;
                    // The collision callback is wired here, so hits can only arrive after the
                    // effect exists.
                    mEffect.GetComponent<BalliMessageReceiver>().SetCallBack(TriggerEnterCallBack, null);
                }
            }
            else
            {
                // With no main role there is nothing to chase, so the projectile ends.
                IFightModel hero = FightManager.GetInstance().GetMainRole();
                if (hero == null)
                {
                    state = -1;
                    time = 0;
                    FightSkillManager.GetInstance().DestroyBehavior(this);
                }
                else if (mEffect != null)
                {
                    // Aims at the main role on the ground plane; zeroing y before Normalize keeps
                    // the projectile level.
                    Vector3 offset = (hero.GetModel().transform.localPosition - mEffect.transform.localPosition);
                    offset.y = 0;
                    offset.Normalize();
                    // When the projectile sits right above or on the target, the offset normalizes
                    // to zero and the previous facing is kept.
                    if (offset != Vector3.zero)
                    {
                        mEffect.transform.forward = offset;
                    }
                    // Advances mSpeed units along the new facing on each Update call, not scaled
                    // by Time.deltaTime.
                    mEffect.transform.position += mEffect.transform.forward * mSpeed;
                }
            }
            #endregion

        }
    }

    /// <summary>
    /// Destroys the projectile effect as well, so a timeout or a hit both remove the visual.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }
}

/// <summary>
/// 2：单发远程
/// </summary>
public class SkillMonoType1 : ISkillMono
{
    /// <summary>
    /// -1 means inactive; Init sets 0, the flying state.
    /// </summary>
    int state = -1;
    float mContinueTime = 4f;

    GameObject mEffect;
    bool mAttackEffectPlayed = false;
    int mCamp;
    float mSpeed;
    Vector3 mStartPos;
    Vector3 mStartForward;
    int mAttack;
    AttackFlyData flydata;

    /// <summary>
    /// Same set-up as the homing projectile: start point, facing and attack are fixed at cast time
    /// and hurtparam gives the step length.
    /// </summary>
    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        mCamp = mAttackModel.camp;
        mSpeed = float.Parse(data.hurtparam, CultureInfo.InvariantCulture);
        mStartPos = model.GetPosition();
        mStartForward = model.GetModel().transform.forward;
        mAttack = model.attack;
        state = 0;
        time = 0;
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(mSkillData.hitType);
    }

    /// <summary>
    /// Hits the first model of any other camp that the effect touches, then ends the behaviour.
    /// </summary>
    void TriggerEnterCallBack(int id)
    {
        IFightModel model = FightManager.GetInstance().GetModelById(id);
        if (model != null && model.camp != mCamp)
        {
            if (mSkillData != null)
            {
                int currentAttack = 0 - mAttack;
                model.SetDamageAction(mAttackModelPosion, currentAttack, false, false, flydata);
            }
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
        {
            return;
        }
        if (time >= mContinueTime)
        {
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
        if (state == 0)
        {
            #region 普通攻击
            if (!mAttackEffectPlayed)
            {
                mAttackEffectPlayed = true;
                if (mSkillData.effect != string.Empty)
                {
                    string path = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(path);
                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                    mEffect = GameObjectTool.Instantiate(o);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    mEffect.transform.position = mStartPos;
                    mEffect.transform.forward = mStartForward;
                    mEffect.GetComponent<BalliMessageReceiver>().SetCallBack(TriggerEnterCallBack, null);
                }
            }
            else
            {
                // Flies straight along the cast facing; unlike the homing type it never re-aims.
                if (mEffect != null)
                {
                    mEffect.transform.position += mEffect.transform.forward * mSpeed;
                }
            }
            #endregion

        }
    }

    /// <summary>
    /// Releases references and destroys the projectile effect.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }

}

/// <summary>
/// 3：单体近战
/// </summary>
public class SkillMonoType2 : ISkillMono
{
    /// <summary>
    /// Stages: 0 cast and wind-up, 1 effect and hits, 2 finish, -1 inactive.
    /// </summary>
    int state = -1;
    /// <summary>
    /// Remaining hit count, loaded from hurtnum in Init.
    /// </summary>
    int mHurtNum = 1;

    bool mAttackPlayed = false;
    GameObject mEffect;
    bool mAttackEffectPlayed = false;
    bool mShakePlayed = false;
    bool mHurtPlayed = false;

    Vector3 mStartPos;
    int mCamp;
    float mHurtTime;
    Vector3 mStartForward;
    int mAttack;
    /// <summary>
    /// Enemies currently inside the effect's trigger, kept up to date by the enter and exit
    /// callbacks.
    /// </summary>
    List<IFightModel> mBeAttackList;
    float mShakeTime;
    AttackFlyData flydata;

    /// <summary>
    /// The strike point is hurtdistance units in front of the caster, e.g. a caster at (0,0,0)
    /// facing +z with hurtdistance 2 strikes at (0,0,2).
    /// </summary>
    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;
        mHurtNum = mSkillData.hurtnum;
        mBeAttackList = new List<IFightModel>();
        mCamp = mAttackModel.camp;
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0;
        mShakeTime = 0f;
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(mSkillData.hitType);
    }

    /// <summary>
    /// Adds an enemy-camp model once, even when the trigger reports it again.
    /// </summary>
    void TriggerEnterCallBack(int id)
    {
        IFightModel model = FightManager.GetInstance().GetModelById(id);
        if (model != null && model.camp != mCamp && !mBeAttackList.Contains(model))
        {
            mBeAttackList.Add(model);
        }
    }

    /// <summary>
    /// Removes a model that leaves the area, so later hits skip it.
    /// </summary>
    void TriggerExitCallBack(int id)
    {
        IFightModel model = FightManager.GetInstance().GetModelById(id);
        if (model != null && model.camp != mCamp && mBeAttackList.Contains(model))
        {
            mBeAttackList.Remove(model);
        }
    }

    /// <summary>
    /// Runs the melee sequence; each stage resets the inherited time so every mFrameDic entry is
    /// measured from the start of its stage.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
        {
            return;
        }
        // The shake timer runs in every active state and fires the shake once after shakedelay
        // seconds.
        mShakeTime += Time.deltaTime;
        if (mShakeTime > mSkillData.shakedelay && mShakePlayed == false)
        {
            mShakePlayed = true;
            if (mSkillData.shaketype != string.Empty)
            {
                CameraController.Instance.Shake(mSkillData.shaketype, mSkillData.shaketime, mSkillData.shakesize, 0);
            }
        }
        if (state == 0)
        {
            #region 普通攻击
            // The first Update plays the sounds and, when playanim is 1, the caster's skill
            // animation; later Updates wait out mFrameDic[0].
            if (!mAttackPlayed)
            {
                mAttackPlayed = true;
                if (mSkillData.sound != string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }
                if (mSkillData.playanim == 1)
                {
                    mAttackModel.PlaySkill();
                    if ((mAttackModel.type == MONSTER_TYPE.HERO || mAttackModel.type == MONSTER_TYPE.BABY) && mSkillData.skillsound != string.Empty)
                    {
                        FightSoundManager.Instance.PlaySound(mSkillData.skillsound);
                    }
                }
            }
            else if (time >= mFrameDic[0])
            {
                // Entering the attack stage; time is reset so mFrameDic[1] is measured from here.
                state = 1;
                time = 0;
            }
            #endregion
        }
        else if (state == 1)
        {
            #region 攻击
            // The effect is spawned at the strike point with the caster's rotation, and its
            // trigger fills mBeAttackList.
            if (!mAttackEffectPlayed)
            {
                mAttackEffectPlayed = true;
                if (mSkillData.effect != string.Empty)
                {
                    string path = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(path);
                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                    mEffect = GameObjectTool.Instantiate(o);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    mEffect.transform.position = mStartPos;
                    if (mAttackModel != null)
                    {
                        mEffect.transform.localRotation = mAttackModel.GetModel().transform.localRotation;
                    }
                    mEffect.GetComponent<SkillMessageReceiver>().SetCallBack(TriggerEnterCallBack, TriggerExitCallBack);

                    // The effect is also handed to a delay effect registered with
                    // FightSkillManager, while mEffect keeps its own reference for OnDestroy.
                    DelayEffectMono mDelayMono = new DelayEffectMono();
                    mDelayMono.Init(8, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(mDelayMono);
                }
            }
            else
            {
                // Hurt timer for repeated hits; it starts counting on the Update after the effect
                // spawns.
                mHurtTime += Time.deltaTime;
                if (mHurtPlayed == false && mHurtTime >= mSkillData.hurtframe)
                {
                    // With hurtnum 3 and hurtframe 0.5, hits land at 0.5, 1.0 and 1.5 seconds into
                    // the hurt timer, unless mFrameDic[1] ends the stage sooner.
                    if (mHurtNum > 1)
                    {
                        mHurtNum--;
                        mHurtTime = 0;
                    }
                    else
                    {
                        mHurtPlayed = true;
                        mHurtTime = 0;
                    }
                    if (mSkillData != null)
                    {
                        for (int i = 0; i < mBeAttackList.Count; i++)
                        {
                            // Damage is the skill hurt plus flat hp, reduced by the target's
                            // hurtmiss percent and negated; a sum of 170 with hurtmiss 10 gives
                            // 170*90/100 = 153, passed as -153.
                            int currentAttack = 0 - Mathf.FloorToInt((LTool.GetSkillHurt(mAttack, mSkillData.per) + mSkillData.hp) * (100 - mBeAttackList[i].hurtmiss) / 100);
                            // The buff is added only when the target will survive this hit, before
                            // the damage is applied.
                            if (mBeAttackList[i].currentHp + currentAttack > 0)
                            {
                                #region 添加 debuff
                                // A bufftype of -1 means the skill carries no buff.
                                if (mSkillData.bufftype != -1)
                                {
                                    string path = mSkillData.buffmodel;
                                    string abName = ComTool.GetABNameByPath(path);
                                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                                    GameObject o1 = GameObjectTool.Instantiate(o);
                                    IBuffBase mBuff = IBuffBase.CreateBuff(mSkillData.bufftype, float.Parse(mSkillData.hurtparam, CultureInfo.InvariantCulture), o1, mBeAttackList[i]);
                                    mBeAttackList[i].AddBuff(mBuff);
                                }
                                #endregion
                            }
                            // Every model in the area takes the hit, whether or not a buff was
                            // added.
                            mBeAttackList[i].SetDamageAction(mAttackModelPosion, currentAttack, false, false, flydata);
                        }
                    }
                }
                // The stage ends on mFrameDic[1] even when hits remain.
                if (time >= mFrameDic[1])
                {
                    state = 2;
                    time = 0;
                }
            }
            #endregion
        }
        else if (state == 2)
        {
            // Final stage: one Update that only removes the behaviour.
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    /// <summary>
    /// Clears the tracked targets and destroys the strike effect.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;
        mBeAttackList.Clear();
        mBeAttackList = null;
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }

}

/// <summary>
/// 4：英雄群攻
/// </summary>
public class SkillMonoType3 : ISkillMono
{
    /// <summary>
    /// Stages: 0 wind-up, 1 effect and two-phase damage, 2 camera reset and finish, -1 inactive.
    /// </summary>
    int state = -1;
    int mHurtNum = 1;

    bool mAttackPlayed = false;
    GameObject mEffect;
    GameObject mSkillModel;
    bool mAttackEffectPlayed = false;
    bool mShakePlayed = false;
    bool mHurtPlayed = false;

    Vector3 mStartPos;
    int mCamp;
    float mHurtTime;
    Vector3 mStartForward;
    int mAttack;
    List<IFightModel> mBeAttackList;
    float mShakeTime;
    /// <summary>
    /// The skill's per value split 30/70 across two hits; per 2.0 gives 0.6 for the first hit and
    /// 1.4 for the second.
    /// </summary>
    float mPer1;
    float mPer2;
    /// <summary>
    /// Delay before the first hit, then the delay between the first and second hit, in seconds of
    /// hurt timer.
    /// </summary>
    float mHurtFrame1 = 0.1f;
    float mHurtFrame2 = 1.6f;
    float mHurtFrame;
    AttackFlyData flydata;

    /// <summary>
    /// Targets are the enemy list from FightManager rather than a trigger area.
    /// </summary>
    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;
        mHurtNum = mSkillData.hurtnum;
        mBeAttackList = FightManager.GetInstance().GetEnemyModels();
        mCamp = mAttackModel.camp;
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0;
        mShakeTime = 0f;
        // The split is computed once here; Update picks which part to use from mHurtNum.
        mPer1 = mSkillData.per * 0.3f;
        mPer2 = mSkillData.per * 0.7f;
        mHurtFrame = mHurtFrame1;
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(mSkillData.hitType);
    }

    /// <summary>
    /// Unlike the other types, base.Update runs after the pause and inactive checks, so it does not
    /// run while paused or after the skill has ended.
    /// </summary>
    public override void Update()
    {

        if (state == -1 || IHelp.GetGamePause())
        {
            return;
        }
        base.Update();
        mShakeTime += Time.deltaTime;
        if (mShakeTime > mSkillData.shakedelay && mShakePlayed == false)
        {
            mShakePlayed = true;
            if (mSkillData.shaketype != string.Empty)
            {
                CameraController.Instance.Shake(mSkillData.shaketype, mSkillData.shaketime, mSkillData.shakesize, 0);
            }
        }
        if (state == 0)
        {
            #region 普通攻击
            // No sound or animation here; the first Update only marks the wind-up as started.
            if (!mAttackPlayed)
            {
                mAttackPlayed = true;
            }
            else if (time >= mFrameDic[0])
            {
                state = 1;
                time = 0;
            }
            #endregion
        }
        else if (state == 1)
        {
            #region 攻击
            // The cast sound plays when the effect appears, at the start of stage 1.
            if (!mAttackEffectPlayed)
            {
                if (mSkillData.sound != string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }
                mAttackEffectPlayed = true;
                if (mSkillData.effect != string.Empty)
                {
                    string path = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(path);
                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                    mEffect = GameObjectTool.Instantiate(o);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    // The effect sits half a unit above the strike point with no rotation, unlike
                    // the single-target type, which copies the caster's rotation.
                    mEffect.transform.position = mStartPos + new Vector3(0, 0.5f, 0f);
                    mEffect.transform.localRotation = Quaternion.identity;

                    DelayEffectMono mDelayMono = new DelayEffectMono();
                    mDelayMono.Init(8, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(mDelayMono);
                }
            }
            else
            {
                mHurtTime += Time.deltaTime;
                // A hurtnum of 2 gives the 0.3 hit at 0.1 s, then the 0.7 hit 1.6 s later; any
                // other hurtnum gives a single 0.7 hit at 0.1 s.
                if (mHurtPlayed == false && mHurtTime >= mHurtFrame)
                {
                    float hpper;
                    // After the first hit, mHurtNum becomes 1 and the timer switches to the longer
                    // second delay, so the next pass takes the final branch.
                    if (mHurtNum == 2)
                    {
                        hpper = mPer1;
                        mHurtNum = 1;
                        mHurtFrame = mHurtFrame2;
                    }
                    else
                    {
                        mHurtNum = 0;
                        hpper = mPer2;
                        mHurtPlayed = true;
                    }
                    mHurtTime = 0;
                    if (mSkillData != null)
                    {
                        for (int i = 0; i < mBeAttackList.Count; i++)
                        {
                            // Skips destroyed, model-less or hidden enemies in the shared list.
                            if (mBeAttackList[i] != null && mBeAttackList[i].GetModel() != null && mBeAttackList[i].GetModel().activeSelf == true)
                            {
                                // Same reduction as the single-target strike, using the 30 or 70
                                // percent share instead of the full per.
                                int currentAttack = 0 - Mathf.FloorToInt((LTool.GetSkillHurt(mAttack, hpper) + mSkillData.hp) * (100 - mBeAttackList[i].hurtmiss) / 100);
                                mBeAttackList[i].SetDamageAction(mAttackModelPosion, currentAttack, false, false, flydata);
                            }
                        }
                    }
                }
                if (time >= mFrameDic[1])
                {
                    state = 2;
                    time = 0;
                }
            }
            #endregion
        }
        else if (state == 2)
        {
            // At the end the camera follows the main role again when one exists.
            Debug.Log("get state over ");
            if (FightManager.GetInstance().GetMainRole() != null)
            {
                CameraController.Instance.SetTarget(FightManager.GetInstance().GetMainRole().mModel.transform);
            }
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    /// <summary>
    /// Releases references and destroys the spawned objects.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;
        // Only the reference is dropped; the list obtained from GetEnemyModels is not cleared
        // here.
        mBeAttackList = null;
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
        if (mSkillModel != null)
        {
            GameObjectTool.Destroy(mSkillModel);
            mSkillModel = null;
        }
    }

}

/// <summary>
/// 5：治疗技能
/// </summary>
public class SkillMonoType4 : ISkillMono
{
    /// <summary>
    /// Stages: 0 cast, 1 effect and healing ticks, 2 finish, -1 inactive.
    /// </summary>
    int state = -1;
    int mHurtNum = 1;

    bool mAttackPlayed = false;
    GameObject mEffect;
    GameObject mSkillModel;
    bool mAttackEffectPlayed = false;
    bool mShakePlayed = false;
    bool mHurtPlayed = false;

    Vector3 mStartPos;
    int mCamp;
    Vector3 mStartForward;
    int mAttack;
    /// <summary>
    /// Heal targets, fixed at Init: the main hero, plus the baby when one exists.
    /// </summary>
    List<IFightModel> mBeAttackList;
    float mShakeTime;
    float mHurtTime;

    /// <summary>
    /// Targets are chosen at cast time, so a baby that appears later is not healed.
    /// </summary>
    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;
        mHurtNum = mSkillData.hurtnum;
        mBeAttackList = new List<IFightModel>();
        mCamp = mAttackModel.camp;
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0;
        mShakeTime = 0f;

        mBeAttackList.Add(FightManager.GetInstance().GetMainHero());
        if (FightManager.GetInstance().GetBaby() != null)
        {
            mBeAttackList.Add(FightManager.GetInstance().GetBaby());
        }
    }

    /// <summary>
    /// Same stage flow as the single-target strike, but the ticks restore hp instead of dealing
    /// damage.
    /// </summary>
    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
        {
            return;
        }
        mShakeTime += Time.deltaTime;
        if (mShakeTime > mSkillData.shakedelay && mShakePlayed == false)
        {
            mShakePlayed = true;
            if (mSkillData.shaketype != string.Empty)
            {
                CameraController.Instance.Shake(mSkillData.shaketype, mSkillData.shaketime, mSkillData.shakesize, 0);
            }
        }
        if (state == 0)
        {
            #region 普通攻击
            if (!mAttackPlayed)
            {
                mAttackPlayed = true;
                if (mSkillData.sound != string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }
                if (mSkillData.playanim == 1)
                {
                    mAttackModel.PlaySkill();
                    if ((mAttackModel.type == MONSTER_TYPE.HERO || mAttackModel.type == MONSTER_TYPE.BABY) && mSkillData.skillsound != string.Empty)
                    {
                        FightSoundManager.Instance.PlaySound(mSkillData.skillsound);
                    }
                }
            }
            else if (time >= mFrameDic[0])
            {
                state = 1;
                time = 0;
            }
            #endregion
        }
        else if (state == 1)
        {
            #region 攻击
            if (!mAttackEffectPlayed)
            {
                mAttackEffectPlayed = true;
                if (mSkillData.effect != string.Empty)
                {
                    string path = mSkillData.effect;
                    string abName = ComTool.GetABNameByPath(path);
                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                    mEffect = GameObjectTool.Instantiate(o);
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    mEffect.transform.position = mStartPos;
                    if (mAttackModel != null)
                    {
                        mEffect.transform.localRotation = mAttackModel.GetModel().transform.localRotation;
                    }
                    DelayEffectMono mDelayMono = new DelayEffectMono();
                    mDelayMono.Init(8, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(mDelayMono);
                }
            }
            else
            {
                mHurtTime += Time.deltaTime;
                // The hurt timer is reset only in the final-tick branch.
                if (mHurtPlayed == false && mHurtTime >= mSkillData.hurtframe)
                {
                    // While more than one tick remains, each qualifying Update decrements the
                    // counter and heals.
                    if (mHurtNum > 1)
                    {
                        mHurtNum--;
                    }
                    else
                    {
                        mHurtPlayed = true;
                        mHurtTime = 0;
                    }
                    if (mSkillData != null)
                    {
                        for (int i = 0; i < mBeAttackList.Count; i++)
                        {
                            // Heal amount is a share of the target's max hp plus a flat hp, e.g.
                            // maxHp 1000, per 0.1 and hp 50 heal floor(150) = 150.
                            int currentAttack = Mathf.FloorToInt(mBeAttackList[i].maxHp * mSkillData.per + mSkillData.hp);
                            // The buff goes on when currentHp plus the heal is positive, before
                            // the hp is added.
                            if (mBeAttackList[i].currentHp + currentAttack > 0)
                            {
                                #region 添加 debuff
                                if (mSkillData.bufftype != -1)
                                {
                                    string path = mSkillData.buffmodel;
                                    string abName = ComTool.GetABNameByPath(path);
                                    UnityEngine.Object o = IResManager.Instance.GetRes(path, abName);
                                    GameObject o1 = GameObjectTool.Instantiate(o);
                                    IBuffBase mBuff = IBuffBase.CreateBuff(mSkillData.bufftype, float.Parse(mSkillData.hurtparam, CultureInfo.InvariantCulture), o1, mBeAttackList[i]);
                                    mBeAttackList[i].AddBuff(mBuff);
                                }
                                #endregion
                            }
                            // The heal is passed as a positive amount to AddHp.
                            mBeAttackList[i].AddHp(currentAttack);
                        }
                    }
                }
                if (time >= mFrameDic[1])
                {
                    state = 2;
                    time = 0;
                }
            }
            #endregion
        }
        else if (state == 2)
        {
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }

    /// <summary>
    /// Clears the heal target list and destroys the effect.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        mAttackModel = null;
        mSkillData = null;
        mBeAttackList.Clear();
        mBeAttackList = null;
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }

}
