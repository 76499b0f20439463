/*
 * Runs one cast of a skill as a frame-driven state machine. Init captures the caster's camp,
 * attack and an effect start point, and reads a dash time and distance from the skill parameter.
 * In Update, state 0 plays the wind-up. State 1 spawns the hit effect, dashes the caster forward
 * and applies timed damage ticks to the enemies the effect's trigger reports. State 2 asks
 * FightSkillManager to destroy the behaviour. The trigger callbacks keep mBeAttackList matched to
 * what is inside the effect's collider.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
public class SkillMonoType5 : ISkillMono
{
    private bool mAttackPlayed;
    private GameObject mEffect0;
    private GameObject mEffect;
    private GameObject mSkillModel;
    private bool mAttackEffectPlayed;
    private bool mShakePlayed;
    private bool mHurtPlayed;
    private bool mState1Played;
    private Vector3 mStartPos;
    /// <summary>
    /// -1 means idle or finished; Update returns at once in that state.
    /// </summary>
    int state = -1;
    int mCamp;
    Vector3 mStartForward;
    int mAttack;
    List<IFightModel> mBeAttackList;
    float mShakeTime = 0;
    float mHurtTime = 0;
    AttackFlyData flydata;
    /// <summary>
    /// Damage ticks still to apply; the last one sets mHurtPlayed.
    /// </summary>
    int mHurtNum = 1;
    float mForwardTime = 0.1f;
    float mForwardDistance = 0;
    public override void Init(SkillData data, IFightModel model)
    {
        base.Init(data, model);
        // Effect start point: hurtdistance units in front of the caster at cast time.
        mStartPos = mAttackModel.GetPosition() + mAttackModel.GetModel().transform.forward * data.hurtdistance;
        mHurtNum = mSkillData.hurtnum;
        mBeAttackList = new List<IFightModel>();
        mCamp = mAttackModel.camp;
        // Attack is read once here, so later changes to the caster's attack do not alter this
        // cast's damage.
        mAttack = model.attack;
        mStartForward = model.GetModel().transform.forward;
        state = 0;
        time = 0;
        mShakeTime = 0;
        flydata = mAttackModel.GetController().GetCurrentAttackFlyData(mSkillData.hitType);
        // param holds two numbers joined by '_'. For "0.2_1.5" the caster dashes 1.5 units over
        // 0.2 s. Parsing with the invariant culture keeps the decimal point the same on every
        // locale.
        mForwardTime = float.Parse(data.param.Split('_')[0], CultureInfo.InvariantCulture);
        mForwardDistance = float.Parse(data.param.Split('_')[1], CultureInfo.InvariantCulture);
    }

    void TriggerEnterCallBack(int id)
    {

        // Only models of another camp join the list, and each joins at most once; ids that
        // FightManager cannot resolve are ignored.
        IFightModel temp = FightManager.GetInstance().GetModelById(id);
        if (temp != null)
        {
            if (temp.camp != mCamp)
            {
                if (!mBeAttackList.Contains(temp))
                {
                    mBeAttackList.Add(temp);
                }
            }
        }
    }
    void TriggerExitCallBack(int id)
    {

        // Mirrors the enter callback, so a target that leaves the collider stops taking ticks.
        IFightModel temp = FightManager.GetInstance().GetModelById(id);
        if (temp != null)
        {
            if (temp.camp != mCamp)
            {

                if (mBeAttackList.Contains(temp))
                {

                    mBeAttackList.Remove(temp);
                }
            }
        }
    }
    public override void Update()
    {
        base.Update();
        if (state == -1 || IHelp.GetGamePause())
        {
            return;
        }
        // The shake timer runs in every active state, so the shake fires once after shakedelay
        // whatever stage the cast has reached.
        mShakeTime += Time.deltaTime;
        if (mShakeTime > mSkillData.shakedelay && !mShakePlayed)
        {
            mShakePlayed = true;
            if (mSkillData.shaketype != string.Empty)
            {
                CameraController.Instance.Shake(mSkillData.shaketype, mSkillData.shaketime, mSkillData.shakesize, 0f);
            }
        }
        if (state == 0)
        {
            //攻击前
            if (!mAttackPlayed)
            {
                // Wind-up setup runs on the first frame only; later frames just wait for the
                // mFrameDic[0] threshold.
                mAttackPlayed = true;
                if (mSkillData.effect0 != string.Empty)
                {
                    string effect0Path = mSkillData.effect0;
                    string effect0AB = ComTool.GetABNameByPath(effect0Path);
                    UnityEngine.Object effect0Prefab = IResManager.Instance.GetRes(effect0Path, effect0AB);
                    mEffect0 = GameObjectTool.Instantiate(effect0Prefab) as GameObject;
                    mEffect0.transform.parent = mAttackModel.mModel.transform;
                    mEffect0.transform.localPosition = Vector3.zero;
                    mEffect0.transform.localRotation = Quaternion.identity;
                    DelayEffectMono dem0 = new DelayEffectMono();
                    dem0.Init(5, mEffect0);
                    FightSkillManager.GetInstance().AddDelayEffect(dem0);

                }
                if (mSkillData.sound != string.Empty)
                {
                    FightSoundManager.Instance.PlaySound(mSkillData.sound);
                }
                if (mSkillData.playanim == 1)
                {
                    mAttackModel.PlaySkill();
                    // The extra skill sound plays only for caster types 1 and 2, and only when the
                    // skill animation plays.
                    if (mAttackModel.type == 2 || mAttackModel.type == 1)
                    {

                        if (mSkillData.skillsound != string.Empty)
                        {
                            FightSoundManager.Instance.PlaySound(mSkillData.skillsound);
                        }
                    }
                }
            }
            else
            {
                if (time >= mFrameDic[0])
                {
                    state = 1;
                    time = 0;
                }
            }
        }
        else if (state == 1)
        {
            //攻击过程 
            if (!mAttackEffectPlayed)
            {
                //攻击特效
                mAttackEffectPlayed = true;
                if (mSkillData.effect != string.Empty)
                {
                    string mEffectPath = mSkillData.effect;
                    string mEffectAB = ComTool.GetABNameByPath(mEffectPath);
                    UnityEngine.Object mEffectPrefab = IResManager.Instance.GetRes(mEffectPath, mEffectAB);
                    mEffect = GameObjectTool.Instantiate(mEffectPrefab) as GameObject;
                    mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                    mEffect.transform.position = mStartPos;
                    if (mSkillData.effectparent == string.Empty)
                    {
                        mEffect.transform.parent = FightManager.GetInstance().GetContainer();
                        mEffect.transform.position = mStartPos;
                        if (mAttackModel != null)
                        {
                            mEffect.transform.localRotation = mAttackModel.GetModel().transform.localRotation;
                        }
                    }
                    else
                    {
                        if (mAttackModel != null)
                        {
                            // With effectparent set, the effect attaches to that named child of
                            // the caster instead of sitting at mStartPos in the fight container.
                            mEffect.transform.parent = mAttackModel.mModel.transform.FindChild(mSkillData.effectparent);
                            mEffect.transform.localPosition = Vector3.zero;
                            mEffect.transform.localRotation = Quaternion.identity;
                        }

                    }
                    // The hit effect is the only source of targets. Its receiver reports collider
                    // enters and exits, so with no effect configured the target list stays empty
                    // and ticks hit nothing.
                    mEffect.GetComponent<SkillMessageReceiver>().SetCallBack(TriggerEnterCallBack, TriggerExitCallBack);
                    DelayEffectMono dem = new DelayEffectMono();
                    dem.Init(8, mEffect);
                    FightSkillManager.GetInstance().AddDelayEffect(dem);
                }
                if (!mState1Played)
                {
                    mState1Played = true;
                    if (mAttackModel != null)
                    {
                        // The dash target lies mForwardDistance along the caster's current forward
                        // from its current position; iTween moves the caster there over
                        // mForwardTime.
                        Vector3 tempposition = mAttackModel.mModel.transform.forward * mForwardDistance + mAttackModel.mModel.transform.position;
                        iTween.MoveTo(mAttackModel.mModel, iTween.Hash("time", mForwardTime, "position", tempposition, "easeType", "easeInOutCirc"));
                    }
                }
            }
            else
            {
                //被攻击特效 刚体内Collider进入
                mHurtTime += Time.deltaTime;
                // Ticks begin the frame after the effect spawns, and each waits hurtframe seconds.
                // With hurtnum 3, the first two ticks count down and reset the timer, and the
                // third marks the hurt as done.
                if (!mHurtPlayed && mHurtTime >= mSkillData.hurtframe && mHurtTime >= mSkillData.hurtframe)
                {
                    //伤害,一般吸血 冰冻等都在这里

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

                            // SetDamageAction receives damage as a negative number: skill hurt
                            // plus flat hp, cut by the target's hurtmiss percent and floored. For
                            // example, skill hurt 200, hp 50 and hurtmiss 20 give 250 * 80 / 100 =
                            // 200, so hurt is -200.
                            int hurt = 0 - Mathf.FloorToInt((LTool.GetSkillHurt(mAttack, mSkillData.per) + mSkillData.hp) * (100 - mBeAttackList[i].hurtmiss) / 100);
                            // A buff is added only when the target survives this tick and the
                            // skill's bufftype is not -1; hurtparam is parsed as the buff's float
                            // value.
                            if (mBeAttackList[i].currentHp + hurt > 0 && mSkillData.bufftype != -1)
                            {
                                string buffPath = mSkillData.buffmodel;
                                string buffAB = ComTool.GetABNameByPath(buffPath);
                                UnityEngine.Object buffPrefab = IResManager.Instance.GetRes(buffPath, buffAB);
                                GameObject buffModel = GameObjectTool.Instantiate(buffPrefab) as GameObject;
                                IBuffBase buff = IBuffBase.CreateBuff(mSkillData.bufftype, float.Parse(mSkillData.hurtparam, CultureInfo.InvariantCulture), buffModel, mBeAttackList[i]);
                                mBeAttackList[i].AddBuff(buff);
                            }
                            mBeAttackList[i].SetDamageAction(mAttackModelPosion, hurt, false, false, flydata);
                        }
                    }
                }
            }
            // The stage ends at mFrameDic[1] whether or not every tick has landed, so any ticks
            // left over are not applied.
            if (time >= mFrameDic[1])
            {
                state = 2;
                time = 0;
            }
        }
        else if (state == 2)
        {
            // Setting -1 makes any further Update return early until FightSkillManager removes the
            // behaviour.
            state = -1;
            time = 0;
            FightSkillManager.GetInstance().DestroyBehavior(this);
        }
    }
    public override void OnDestroy()
    {
        base.OnDestroy();
        // Clears references and the target list, and destroys the hit effect if one was spawned;
        // mEffect0 is not destroyed here.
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
