/*
 * Runs one role's command-driven state machine in a Unity scene, choosing animation clips, combo
 * attacks, hit reactions, death and movement. Callers push numeric commands through the
 * SendCommand overloads or the SetCommand methods. Each handler checks mState against its own list
 * of blocking states, then clears or appends to mCommands, switches the clip and sets mState and
 * mCommand. A combo advances through mPreAttackIndex, a one-based step into
 * mActionDetail.attackdatas, driven by callbacks such as the AttackNDamageCheck, AttackNToStand
 * and BeAttack*ToStand methods, which fall back to SetCommandNone or SetCommandDie.
 * SetActionDetail must run before any attack or speed-change call, and mWuqi must be filled before
 * SetRoleType for types 0, 2 and 3.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class RoleController : MonoBehaviour
{
    #region  角色命令
    /// <summary>
    /// Command codes serve both as entries in mCommands and as values of mState; the code also uses
    /// the unnamed state 300 for an attack step in progress.
    /// </summary>
    private const int Command_Move = 100;
    private const int Command_Stop = 102;
    private const int Command_Attack = 303;
    private const int Command_BeAttack = 304;
    private const int Command_BeAttackBack = 305;
    private const int Command_BeAttackFly = 306;
    private const int Command_StandUp=307;
    private const int Command_Skill = 400;
    private const int Command_Die = 500;

    //角色的状态
   /*
    * -1 default
    * command_move 100
    * command_stop 102
    * command_attack 303 分attack1,attack2,attack3
    * command_beattack 304
    * command_beattackback 305
    * command_beattackfly 306
    * skill 400
    */
    #endregion

    #region 角色信息    
    private int mState = -1;               //角色状态
    /// <summary>
    /// Set by SetRoleType. Types 0 and 3 aim at the nearest enemy, other types at the current main
    /// role, and types 0, 2 and 3 get weapon trails and the IAttackCommand loop.
    /// </summary>
    private int mRoleType = 1;             //角色类型
    /// <summary>
    /// Command being acted on, -1 for none; Update returns early while it is -1 or the queue is
    /// empty.
    /// </summary>
    private int mCommand = -1;        //当前的命令
    /// <summary>
    /// Queue of pending command codes. Attack entries in it are counted so buffered combo hits
    /// never exceed the configured number of attack steps.
    /// </summary>
    private List<int> mCommands;//命令集合
    /// <summary>
    /// Single buffered attack request from SetAttackCommand while the role is busy; AttackStand
    /// consumes it for type 0 and SetCommandNone resets it to -1.
    /// </summary>
    private int mRoleAttackCommand = -1;//角色攻击时的攻击动作状态
    private Animation mAnim;//动画组件
    private AnimationClip mClip;
    private float mSpeed = 0;
    /// <summary>
    /// Lerp factor for easing mSpeed; it is replaced only when negative, by the remaining gap to
    /// mSpeedMax.
    /// </summary>
    private float mSpeedDegree = 0.1F;//角色运动的速度
    /// <summary>
    /// Per-frame movement cap, set by SetSpeed as the configured speed divided by 100.
    /// </summary>
    private float mSpeedMax = 0.5F;
    private int mId;                       //ID
    private int mCurrentHp;            //当前HP
    /// <summary>
    /// Until SetHp is first called, GetState and Update ignore mCurrentHp, so the default 0 does
    /// not count as dead there.
    /// </summary>
    private bool mHpInited = false;      //外部是否给出角色的HP
    /// <summary>
    /// Defaults to 0.8 and is replaced in Awake by the NavMeshAgent radius when an agent exists;
    /// CalculateDistance subtracts two of these radii.
    /// </summary>
    private float mNavRodius = 0.8F;
    private ActionDetailData mActionDetail;
	
    /// <summary>
    /// Built only by SetRoleType for types 0, 2 and 3 and null otherwise, which StartTrail and
    /// StopTrail check.
    /// </summary>
    private List<GameObject> mTrail;//拖尾
   #endregion
    
     
     //角色动作的数据
    private string mAttackSound1=string.Empty; //攻击时的声音1
    /// <summary>
    /// The three attack sounds are picked by GetCurrentAttackSound from the one-based combo step;
    /// string.Empty means silence.
    /// </summary>
    private string mAttackSound2= string.Empty;
    private string mAttackSound3 = string.Empty;
    private string mBeAttackSound= string.Empty; //受击时的声音
    /// <summary>
    /// Each weapon needs a "tail" child when SetRoleType builds trails, and may have an "Effect"
    /// child for ShowWuqiEffect.
    /// </summary>
    public Transform[] mWuqi;//武器
	/// <summary>
	/// Pending attack presses; the IAttackCommand loop sends one attack command per press, spaced
	/// 0.25 seconds apart.
	/// </summary>
	private int mPressedIndex = 0;//下一次攻击是第几下
	/// <summary>
	/// Direction set by SetCommandMove; Update moves along it and turns the role to face it.
	/// </summary>
	private Vector3 mMoveVec =Vector3.zero; 
	private float mAttackDistance=3;
	/// <summary>
	/// Invoked by AttackDamageCheck for remote attacks. PlaySkillCallBack is invoked by
	/// ForcePlaySkill, and both are set by SetAttackCallBack and cleared in OnDestroy.
	/// </summary>
	private VoidDelegate FarAttackCallBack;
    private VoidDelegate PlaySkillCallBack;
    /// <summary>
    /// One-shot callback, cleared after DelayPlayWinCallBack fires it.
    /// </summary>
    private VoidDelegate PlayWinCallBack;
    
    private Transform mYan;

     /// <summary>
     /// Creates the command queue and adds the RoleAction component that SetHSV and ShowHightLight
     /// later fetch.
     /// </summary>
     void Awake()
     {
         mCommands = new List<int>();
         mAnim = GetComponent<Animation>();

         mDiePlayed = false;
         gameObject.AddComponent<RoleAction>();
       
        //攻击特效 
		InitAttackEffect();
        if (GetComponent<UnityEngine.NavMeshAgent>() != null) mNavRodius = GetComponent<UnityEngine.NavMeshAgent>().radius;
     }
     
     /// <summary>
     /// Stores the attack configuration and derives the movement cap from runspeed; for example,
     /// runspeed 50 gives mSpeedMax 0.5.
     /// </summary>
     public void SetActionDetail(ActionDetailData data)
     {
         
         mActionDetail = data;
         SetSpeed(data.runspeed);
     }
     public ActionDetailData GetActionDetail()
     {
         return mActionDetail;
     }
     public float GetRoleNavRadius()
     {
         return mNavRodius;
     }
     private GameObject mAttack12Effect;
	 private GameObject mAttack1Effect;
	 private GameObject mAttack2Effect;
	 private GameObject mAttack3Effect;
	 private GameObject mAttack4Effect;
     /// <summary>
     /// Caches children named attack_1 to attack_4 as effect templates. A missing child leaves its
     /// field null, and PlayAttackEffect then spawns nothing for that step.
     /// </summary>
     void InitAttackEffect()
     {
        if (transform.FindChild("attack_1") != null) mAttack1Effect = transform.FindChild("attack_1").gameObject;
        if (transform.FindChild("attack_2") != null) mAttack2Effect = transform.FindChild("attack_2").gameObject;

    
        if (transform.FindChild("attack_3") != null) mAttack3Effect = transform.FindChild("attack_3").gameObject;
        if (transform.FindChild("attack_4") != null) mAttack4Effect = transform.FindChild("attack_4").gameObject;
     }
	/// <summary>
	/// Picks the template for the one-based combo step in type; steps outside 1 to 4, or steps
	/// without a template, spawn nothing.
	/// </summary>
	private void PlayAttackEffect(int type)
	{
		GameObject pEffect = null;
        
        if (type == 1)
        {
            pEffect = mAttack1Effect;
        }
		if (type == 2)
		{
			pEffect = mAttack2Effect;
		}
		else if (type == 3)
		{
			pEffect = mAttack3Effect;
		}
		else if (type == 4)
		{
			pEffect = mAttack4Effect;
		}
		//实例化
		if(pEffect!=null)
		{
			GameObject go=GameObject.Instantiate(pEffect);
			// The clone is activated explicitly so it shows even when the template child is
			// inactive.
			go.SetActive(true);
			// Parenting to the role's parent and copying its local pose leaves the effect where
			// the attack started while the role moves on.
			go.transform.parent = transform.parent;
			go.transform.localPosition = transform.localPosition;
			go.transform.localRotation = transform.localRotation;
            RoleManager.Instance.DelayDestroy(go);
		}

	}
    /// <summary>
    /// Weapons without an "Effect" child are skipped, and a null array does nothing.
    /// </summary>
    public void ShowWuqiEffect(bool show)
    {
        if (mWuqi == null) return;
		for (int i = 0; i < mWuqi.Length; i++)
		{
            if (mWuqi[i].FindChild("Effect") != null)
            {
                mWuqi[i].FindChild("Effect").gameObject.SetActive(show);
            }
		}
    }
    /// <summary>
    /// If called again within three seconds, the stored callback is replaced. The first coroutine
    /// then fires the latest callback at its own deadline and the later one finds it null, so only
    /// one callback runs.
    /// </summary>
    public void PlayWinAction(VoidDelegate callback)
    {
        PlayWinCallBack = callback;
        mAnim.Play("win");
        StartCoroutine(DelayPlayWinCallBack());
    }

    IEnumerator DelayPlayWinCallBack()
    {
        yield return new WaitForSeconds(3);
        if (PlayWinCallBack != null)
        {
            PlayWinCallBack();
            PlayWinCallBack = null;
        }
    }

    public void SetHSV(float h,float s ,float v)
    {
        GetComponent<RoleAction>().SetHSV(h,s,v);
    }
    private bool mSuperSpeed = false;
    /// <summary>
    /// A repeated value returns at once. Only type 2 changes: its base rate becomes 1.2 or 1.0, and
    /// the default clip's speed is rewritten through PlayAnimClip with force false, which retimes
    /// without restarting.
    /// </summary>
    public void SetSuperSpeed(bool _bool)
    {
        if (mSuperSpeed == _bool) return;
        mSuperSpeed = _bool;
        if (mSuperSpeed)
        {
            if (mRoleType == 2)
            {
                mAnimBuffRate = 1.2f;
                PlayAnimClip(mAnim.clip.name, false, 1f);
            }
        }
        else
        {
            if (mRoleType == 2)
            {
                mAnimBuffRate = 1.0f;
                PlayAnimClip(mAnim.clip.name, false, 1f);
            }
        }
    }
    /// <summary>
    /// Per-type base animation rate. Every PlayAnimClip speed is clipspeed times this times
    /// mAnimBuffRate2.
    /// </summary>
    private float mAnimBuffRate = 1.0f;
    /// <summary>
    /// Extra rate from ChangeSpeed; for example, clipspeed 1, base 1.25 and ChangeSpeed(2) give a
    /// clip speed of 2.5.
    /// </summary>
    private float mAnimBuffRate2 = 1.0f;
    /// <summary>
    /// Scales the movement cap and the animation rate by one factor and reads runspeed, so
    /// SetActionDetail must come first; for example, runspeed 40 with speed 1.5 gives mSpeedMax
    /// 0.6.
    /// </summary>
    public void ChangeSpeed(float speed)
    {
        mAnimBuffRate2 = speed;
        SetSpeed(mActionDetail.runspeed * speed);
        PlayAnimClip("run", false, 1f);
    }
    /// <summary>
    /// Sets the speed of each listed clip that exists on the Animation, and only when roleType
    /// equals the current mRoleType.
    /// </summary>
    void SetClipSpeed(float speed,int roleType)
    {
        string[] animnames = new string[] { "stand", "run", "skill", "attack1", "attack2", "attack3", "standup", "die", "damage1", "damage2", "damage3" };
        for (int i = 0; i < animnames.Length; i++)
        {
            if (mAnim.GetClip(animnames[i]) != null)
            {
                if (mRoleType == roleType)
                {
                    mAnim[animnames[i]].speed = speed;
                }
            }
        }
    }
    public void ShowHightLight()
    {
        GetComponent<RoleAction>().ShowHightLight();
    }	
    public void SetAttackDistance(float _dis)
    {
        mAttackDistance = _dis;
    }
	/// <summary>
	/// Converts a configured speed into the per-frame factor that Update multiplies into the
	/// position step.
	/// </summary>
	public void SetSpeed(float speed)
	{
		mSpeedMax = speed/100;
		
	}
	public void SetAttackCallBack(VoidDelegate _callback,VoidDelegate _playSkillCallBack)
	{
		FarAttackCallBack = _callback;
        PlaySkillCallBack = _playSkillCallBack;
	}


    /// <summary>
    /// 获取当前角色的状态
    /// </summary>
    public int GetState()
    {
        // Reports 500 as soon as HP has been set and is 0 or less, even before SetCommandDie has
        // switched mState. Before SetHp, mState is returned unchanged.
        if (mHpInited)
        {
            if (mCurrentHp <= 0)
            {
                return 500;//死亡
            }
        }
        return mState;
    }

    /// <summary>
    /// 获取当前角色类型
    /// </summary>
    /// <returns></returns>
    public int GetRoleType()
    {
        return mRoleType;
    }



    public void SetSound(string s1, string s2, string s3, string bs)
    {
        mAttackSound1 = s1;
        mAttackSound2 = s2;
        mAttackSound3 = s3;
        mBeAttackSound = bs;
    }
    /// <summary>
    /// 当前角色的类型
    /// </summary>
    /// <param name="type">类型 2为哥斯拉 1为艾菲尔 3 战斗模式 0为巨兽玩家</param>
    public void SetRoleType(int type)
    {
		// The type is also forwarded to DamageController, which must be on the same object.
		mRoleType = type;
        GetComponent<DamageController>().SetRoleType(type);
        // Each call for these types builds a fresh trail list and starts its own IAttackCommand
        // coroutine.
        if (mRoleType == 0 ||mRoleType == 3||mRoleType == 2)
        {
            mTrail = new List<GameObject>();
            //拖尾
            for (int i = 0; i < mWuqi.Length; i++)
            {
                // FindChild gives null for a weapon without a "tail" child, so every weapon needs
                // one here.
                mTrail.Add(mWuqi[i].FindChild("tail").gameObject);
            }

            //发送攻击指令
            StartCoroutine(IAttackCommand());
        }
        // Base animation rates: 1.25 for types 0, 1 and 3, and 0.9 for type 2.
        if (mRoleType == 0||mRoleType==1||mRoleType==3)
        {
            mAnimBuffRate = 1.25f;
        }
        else if (mRoleType == 2)
        {
            mAnimBuffRate = 0.9f;
        }
    }
    /// <summary>
    /// One-based number of the combo step now playing, 0 when no combo runs. PlayAttackNext
    /// increments it before reading attackdatas[mPreAttackIndex - 1].
    /// </summary>
    private int mPreAttackIndex = 0;//当前攻击时第几下了

    /// <summary>
    /// Runs for the component's lifetime. While presses are pending it sends one attack command and
    /// waits 0.25 seconds plus a frame; otherwise it clears CommandManager's pressed flag every
    /// frame.
    /// </summary>
    private IEnumerator IAttackCommand()
    {
        while (true)
        {
            if (mPressedIndex > 0)
            {
                CommandManager.GetInstance().SendCommand(Command_Attack);
                mPressedIndex--;               
                yield return new WaitForSeconds(0.25f);
            }
            else
            {
                CommandManager.GetInstance().SetAttackPressed(false);
            }
            yield return null;
        }
        
    }
	/// <summary>
	/// 播放角色动画
	/// </summary>
	/// <param name="animName">动作的名字</param>
	/// <param name="force">强制播放</param>
	/// <returns>强制播放是否播放成功</returns>
	public bool PlayAnimClip(string animName, bool  force,float clipspeed=1)
	{
		// Only force starts playback: the default clip restarts through Play(), and any other clip
		// plays by name. Without force, only the clip's speed is rewritten, which lets the attack
		// segments retime a running clip. A missing clip is logged and returns false.
		AnimationClip clip=mAnim.GetClip(animName);
		if(clip!=null)
		{
			
			if (mAnim.clip == clip)
			{
				if (force)
				{
					mAnim.Play();
                    mAnim[animName].speed = clipspeed * mAnimBuffRate*mAnimBuffRate2;
					// mClip records the last clip started with force.
					mClip=mAnim.GetClip(animName);
				}
				else
				{
                    mAnim[animName].speed = clipspeed * mAnimBuffRate * mAnimBuffRate2;
				}
				
			}
			else
			{
				if(force)
				{
					mAnim.Play(animName);
                    mAnim[animName].speed = clipspeed * mAnimBuffRate * mAnimBuffRate2;
					mClip=mAnim.GetClip(animName);
				}
				else
				{
                    mAnim[animName].speed = clipspeed * mAnimBuffRate * mAnimBuffRate2;
				}
				
			}
			return true;

		}
		else
		{
			Debug.Log("This Action Have No AnimClip :"+animName);
		}
		return false;
		
	}
	
	/// <summary>
	/// 播放A1动作，并把动画合成3段
	/// </summary>
	public void SetAttackAnim(int attacktype, int attackindex = 0)
	{
		// An index of 0 means the current step, converted to zero-based, so an explicit 0 can
		// never address step 1 on its own.
		if (attackindex == 0) attackindex = mPreAttackIndex - 1;
		if (attackindex <= mActionDetail.attackdatas.Count)
		{

			AttackDetailData data = mActionDetail.attackdatas[attackindex];
			if (data != null)
			{
				string attackanimname = data.attackanim_name;
				AttackAnimData attackanimdata = GetCurrentAnimData(attackindex);
				AnimationClip animclip = mAnim.GetClip(attackanimname);

				if (animclip == null)
				{
					Debug.LogError("Attack Anim Clip Is None :" + attackanimname);
					return;
				}

				// Front mode fits the clip up to frame_damge into anim_front seconds. For example,
				// 30 fps and frame 15 give 0.5 s, and anim_front 0.25 gives speed 2; an anim_front
				// of 0 yields an infinite float speed.
				if (attacktype == AttackAnimData.AnimMode_Front)
				{
					float timeFront = (1.0f / animclip.frameRate) * attackanimdata.frame_damge;
					float speedTo = timeFront / attackanimdata.anim_front;
					PlayAnimClip(attackanimname, false, speedTo);
				}
				else if (attacktype == AttackAnimData.AnimMode_Behind)
				{
					// Behind mode covers frame_damge to frame_stand, and anim_behind 0 keeps the
					// natural length (speed 1). For example, frames 15 to 30 at 30 fps give 0.5 s,
					// and anim_behind 1 gives speed 0.5.
					float timeback = (1.0f / animclip.frameRate) * (attackanimdata.frame_stand - attackanimdata.frame_damge);
					float animtime = 0.0f;
					if (attackanimdata.anim_behind == 0)
					{
						animtime = timeback;
					}
					else
					{
						animtime = attackanimdata.anim_behind;
					}
					float speedTo = timeback / animtime;
					PlayAnimClip(attackanimname, false, speedTo);
				}
				else if (attacktype == AttackAnimData.AnimMode_Complete)
				{
					// Complete mode fits frame_stand to frame_complete into anim_long; for
					// example, frames 30 to 45 at 30 fps with anim_long 0.25 give speed 2.
					float timecom = (1.0f / animclip.frameRate) * (attackanimdata.frame_complete - attackanimdata.frame_stand);
					float speedTo = timecom / attackanimdata.anim_long;
					PlayAnimClip(attackanimname, false, speedTo);
				}

			}
		}
	}
	
	/// <summary>
	/// 获取当前角色ID
	/// </summary>
	/// <returns></returns>

	public int GetId()
	{
		return mId;
	}
	/// <summary>
	/// 设置当前角色的ID
	/// </summary>
	/// <param name="id"></param>
    public void SetId(int id)
    {
        mId = id;
    }
    /// <summary>
    /// The first call arms HP-based death checks in GetState and Update, so a value of 0 or less
    /// makes the next Update call SetCommandDie.
    /// </summary>
    public void SetHp(int hp)
    {
        mCurrentHp = hp;
        if (!mHpInited)
        {
            mHpInited = true;
        }

    }

	/// <summary>
	/// 角色发送命令
	/// </summary>
	/// <param name="cmd"></param>
	public void SendCommand(int cmd)
	{
		// -1 resets to idle with an empty queue, and 303, 101, 304, 305 and 306 reach their
		// handlers. 102 and any other code are ignored; 101 means stop moving and is distinct from
		// Command_Stop.
		switch (cmd)
		{
            case -1:
                mCommand = -1;
                mCommands.Clear();
                SetCommandNone();
                break;

            case 303://攻击
                {
                    SetCommandAttack();
                    break;
                }
            case 101://停止移动
                {
                    SetCommandStopMove();
                    break; 
                }
            case 304://被攻击
                {
                    SetCommandBeAttack();
                    break;
                }
            case 305://被攻击被击飞
                {
                    SetCommandBeAttackBack();
                    break;
                }
			case 306://被攻击在地面上滑行
				{
					SetCommandBeAttackFly();
                    break;
				}
            case 102://暂停
                {
						
                    break;
                }
		}
	}

    /// <summary>
    /// 发送攻击命令
    /// </summary>
	public void SetAttackCommand()
	{
        // Ignored during the win action. An idle role (mState -1) attacks at once; otherwise one
        // attack is buffered in mRoleAttackCommand, and further calls are dropped until
        // AttackStand uses it.
        if (IHelp.GetPlayWinAction()) return;
		if (mRoleAttackCommand == -1)
		{
			if (mState == -1)//只有在正常站立的情况下才可以连续点击
			{
				SetCommandAttack();
			}
			else
			{
				mRoleAttackCommand = Command_Attack;
			}
		}
	
	}

    /// <summary>
    /// 为角色发送技能的指令
    /// </summary>
    /// <param name="cmd"></param>
    /// <param name="param"></param>
    public void SendCommand(int cmd, int param)
    {
        // Only code 400 is handled; param is passed through as the skill index.
        switch (cmd)
        {

            case 400://使用技能
                {
                    SetCommandSkill(param);
                    break;
                }
        }
    }

	/// <summary>
	/// 为角色发送向量类型指令
	/// </summary>
	/// <param name="cmd">CMD.</param>
	/// <param name="vec">Vec.</param>
	public void SendCommand(int cmd,Vector3 vec)
	{
		// Only code 100 is handled, as a move along vec.
		switch(cmd)
		{
			case 100:
			{
                SetCommandMove(vec);
				break;
			}
		}
    }

    /// <summary>
    /// 设置状态为无
    /// </summary>
    public void SetCommandNone()
    {
        // Full reset to idle: re-arms the die clip, falls back to run when there is no stand clip,
        // and clears the buffered attack. mPreAttackIndex is left as is, which is why
        // AttackComplete zeroes it first.
        mCommands.Clear();
        mDiePlayed = false;
        mState = -1;
        mCommand = -1;
        if (!PlayAnimClip("stand", true))
        {
            PlayAnimClip("run", true);
        }
        StopTrail();
        mSpeed = 0;
		mRoleAttackCommand = -1;
        
    }
    public void SetCommandStop()
    {
        mCommands.Clear();
        // Enters state 102, which most handlers treat as blocking. Unlike SetCommandNone, it keeps
        // mDiePlayed and mRoleAttackCommand.
        mState = 102;
        mCommand = -1;
        PlayAnimClip("stand", true);
        StopTrail();
        mSpeed = 0;
    }
    /// <summary>
    /// Agent speed saved by SetCommandPause and restored by SetCommandResume; a second pause before
    /// a resume saves 0 over it.
    /// </summary>
    float mNavSpeed = 0;
    public void SetCommandPause()
    {
        mCommands.Clear();
        mDiePlayed = false;
        mState = -1;
        mCommand = -1;
        PlayAnimClip("stand", true);
        StopTrail();
        mSpeed = 0;
        if (this.transform.GetComponent<UnityEngine.NavMeshAgent>() != null)
        {
            mNavSpeed = this.transform.GetComponent<UnityEngine.NavMeshAgent>().speed;
            this.transform.GetComponent<UnityEngine.NavMeshAgent>().speed = 0;
            // With an agent present, a Rigidbody is also required here, and its velocity is zeroed
            // so the paused role does not drift.
            this.GetComponent<Rigidbody>().velocity = Vector3.zero;
        }
    }
    public void SetCommandResume()
    {
        mCommands.Clear();
        mDiePlayed = false;
        mState = -1;
        mCommand = -1;
        PlayAnimClip("stand", true);
        StopTrail();
        mSpeed = 0;
        if (this.transform.GetComponent<UnityEngine.NavMeshAgent>() != null)
        {
            this.transform.GetComponent<UnityEngine.NavMeshAgent>().speed = mNavSpeed;
        }
    }
    public void SetNaveMeshDisable()
    {
        // Only types 1 and 2 act; the agent is stopped, not disabled, and must exist for them.
        if (mRoleType == 1 || mRoleType == 2)
        {
            GetComponent<UnityEngine.NavMeshAgent>().Stop();
        }
    }
    /// <summary>
    /// 设置角色处于倒地状态
    /// </summary>
	private void SetCommandStandUp()
	{
        bool run = false;
        // Already standing up means nothing restarts, so a repeated fly-end callback does not
        // replay the clip.
        if (mCommand == Command_StandUp)
        {
            run = true;
        }
        if (run)
        {
            return;
        }
        mState = Command_StandUp;
        mCommand = Command_StandUp;
        mCommands.Clear();
        PlayAnimClip("standup", true);
        StopTrail();
        mSpeed = 0;
	}
    /// <summary>
    /// 设置角色处于死亡状态
    /// </summary>
    bool mDiePlayed = false;
	public void SetCommandDie()
	{
        // Once a type 2 role has finished dying, nothing more happens here.
        if (mBossDieComplete) return;

        bool run = false;
        // While the role is flying from a hit, death waits; BeAttackFlyToStandUp informs
        // DamageController itself.
        if (mState == Command_BeAttackFly) run = true;
        if (run)
        {
            return;
        }
        // The NavMeshAgent must exist; it is disabled so the dead role stops steering.
        GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
        StopTrail();
        mCommands.Clear();
		if (mAnim.GetClip("die") != null)
		{

            // Update calls this every frame while HP is 0 or less, so mDiePlayed keeps the die
            // clip from restarting.
            if (!mDiePlayed)
            {
                mDiePlayed = true;
                PlayAnimClip("die", true);
            }
		}
		else
		{
			// Without a die clip, death completes at once.
			DieComplete();
		}
        mState = 500;
        mCommand = 500;
        mSpeed = 0;
	}
	
    //BOSS死亡
    bool mBossDieComplete = false;




    /// <summary>
    /// Facing saved when a move arrives during an attack step; CheckFaceForward applies it at the
    /// next step.
    /// </summary>
    private Vector3 mForward;

	#region  角色跟踪最近的敌人
	/// <summary>
	/// 设置角色的攻击命令
	/// </summary>

	void SetCommandAttack()
	{

        bool run = false;

        // Attacks are refused during skill, stop, hit-fly, stand-up or death, but allowed while
        // moving or during another attack step.
        if (mState == Command_Skill || mState == Command_Stop || mState == Command_BeAttackFly || mState == Command_StandUp || mState == 500)
        {
            run = true;
        }
        if (run)
        {
            return;
        }
       
        // The request is accepted only if one more queued attack still fits the configured steps,
        // and accepting it cancels any queued move.
        int count = GetAttackCommondCount();

        if (CheckCommondAttack(count + 1))
        {
            if (mCommands.Contains(Command_Move))
            {
                mCommands.Remove(Command_Move);
            }

            // With no combo running, a new combo starts from step 1.
            if (mPreAttackIndex == 0)
            {
                mPreAttackIndex = 0;
                mCommands.Add(Command_Attack);
                PlayAttackNext();
            }
            else
            {
                // A combo whose queued attacks are all consumed also restarts from step 1, even
                // mid-combo.
                if (mPreAttackIndex != 0&&count==0)
                {
                    mPreAttackIndex = 0;
                    mCommands.Add(Command_Attack);
                    PlayAttackNext();
                }
                else
                {
                    // Otherwise one attack is queued if the current step plus queued attacks still
                    // fits. For example, with 3 steps, step 2 playing and one attack queued, 2 + 1
                    // = 3 fits; the next press gives 2 + 2 = 4 and is dropped.
                    if (CheckCommondAttack(mPreAttackIndex + count))
                    {
                        mCommands.Add(Command_Attack);
                    }
                }
            }
        }
	}

    /// <summary>
    /// 获取当前有效攻击命令集合有多少个？
    /// </summary>
    /// <returns>攻击命令的个数</returns>
	private int GetAttackCommondCount()
	{
		int count = 0;
		for (int i = 0; i < mCommands.Count; i++)
		{
			if (mCommands[i] == Command_Attack)
			{
				count++;
			}
		}
		return count;
	}
    /// <summary>
    /// 开启拖尾
    /// </summary>
    void StartTrail()
    {
		// Trails emit only at effect levels 2 and 3; StopTrail turns them off whatever the level.
		if (IHelp.GetEffect() == 2 || IHelp.GetEffect() == 3)//开启拖尾
		{
			if (mTrail != null)
			{
				for (int i = 0; i < mTrail.Count; i++)
				{
					mTrail[i].GetComponent<PigeonCoopToolkit.Effects.Trails.Trail>().Emit = true;
				} 
			}
		}
    }
    /// <summary>
    /// 设置拖尾关闭
    /// </summary>
    void StopTrail()
    {
        if (mTrail != null)
        {
            for (int i = 0; i < mTrail.Count; i++)
            {
                mTrail[i].GetComponent<PigeonCoopToolkit.Effects.Trails.Trail>().Emit = false;
            }
        }
    }
	/// <summary>
	/// 自动朝向敌人
	/// </summary>
	void AutoForward()
	{
		Transform target = null;
		// A target is chosen only while DamageController reports zero attacks; types 0 and 3 face
		// the nearest enemy, and other types the current main role.
		if (GetComponent<DamageController>().GetAttackNum() == 0)
		{
            if (mRoleType == 0 || mRoleType == 3)
            {
                target = RoleManager.Instance.GetNeastEnemy();
            }
            else
		    {
			    target = RoleManager.Instance.GetCurrentMainRole ().transform;
		    }
        }		
		
		if (target != null)
		{
            float distanceToCompletfeAttack = Vector3.Distance(transform.position, target.position);
            // Turns only when the target is inside the current step's attack range. This reads
            // mPreAttackIndex - 1, so it must run after PlayAttackNext has advanced the index.
            if (distanceToCompletfeAttack > mActionDetail.attackdatas[mPreAttackIndex - 1].attackrange_distance)
            {
                Debug.Log("enemy distance is over attack range, no face to enemey");
            }
            else
            {
                transform.LookAt(target);
            }

		}
      
	}
	#endregion
	#region 动作

	/// <summary>
	/// 攻击2的回调
	/// </summary>
	void PlayAttack2()
	{
		// The numbered PlayAttack callbacks all defer to PlayAttackNext, so the step played comes
		// from mPreAttackIndex, not from which callback fired.
		PlayAttackNext();
	}

	/// <summary>
	/// 攻击3的回调
	/// </summary>
	void PlayAttack3()
	{
		PlayAttackNext();
}
    /// <summary>
    /// 攻击4的回调
    /// </summary>
	void PlayAttack4()
	{
		PlayAttackNext();
    }
    /// <summary>
    /// 设置角色的移动命令
    /// </summary>
	public void SetCommandMove()
	{

        bool run = false;
        // Refused in any busy state, including attack step 300. Unlike the vector overload, this
        // sets mState too and restarts the run clip, but leaves mSpeed and mMoveVec unchanged.
        if (mState == Command_Die || mState == Command_Skill || mState == Command_Stop || mState == 300 || mState == Command_BeAttack || mState == Command_BeAttackBack || mState == Command_BeAttackFly || mState == Command_StandUp)
        {
            run = true;
        }
        if (run)
        {
            return;
        }
		StopTrail();
		if (!mCommands.Contains(Command_Move))
		{
			mCommands.Add(Command_Move);
		}
		mAnim.Play("run");
		mClip = mAnim.GetClip("run");
		mState = Command_Move;
		mCommand = Command_Move;
	}

	void SetCommandMove(Vector3 vec)
	{

		bool run = false;
        if (mState == Command_Die || mState == Command_Skill || mState == Command_Stop || mState == 300 || mState == Command_BeAttack || mState == Command_BeAttackBack || mState == Command_BeAttackFly || mState == Command_StandUp)
        {
			run = true;
		}
        if (run)
        {
            // During an attack step the direction is kept, so the next step faces where the player
            // steered.
            if (mState == 300) 
            {
                mNeedTranfotmate = true;
                mForward = vec;
            }
            return;
        }

		StopTrail();
		mMoveVec = vec;

		// Each call eases mSpeed toward mSpeedMax by the factor mSpeedDegree, so repeated calls
		// accelerate the role.
		if (mSpeed < mSpeedMax)
		{
			if (mSpeedDegree < 0)
			{
				mSpeedDegree = mSpeedMax - mSpeed;
			}
			mSpeed = LTool.Lerp(mSpeed, mSpeedMax, mSpeedDegree);
		}
		
        //角色处于原地才播放变化
		if (mCommand == -1)
		{
			mCommands.Add(Command_Move);
			PlayAnimClip("run", true);
			mCommand = Command_Move;
		}
   
	}
    /// <summary>
    /// 设置角色的停止命令
    /// </summary>
	void SetCommandStopMove()
	{
		bool run = false;
        // Refused in busy states including death. The reset leaves mRoleAttackCommand and
        // mDiePlayed unchanged.
        if (mState == Command_Skill || mState == Command_Stop || mState == 300 || mState == Command_BeAttack || mState == Command_BeAttackBack || mState == Command_BeAttackFly || mState == Command_Die||mState== Command_StandUp)
        {
			run = true;
		}
        if (run)
        {
            return;
        }

		StopTrail();
		mState = -1;//停止时不设置角色的战斗状态，待角色要使用技能或者普攻时才设置
		mCommands.Clear();
		mCommand = -1;
		PlayAnimClip("stand", true);
		mSpeed = 0;
	}

	#endregion
	#region  角色技能

	/// <summary>
	/// 设置当前角色使用某技能
	/// </summary>
	/// <param name="skillIndex"></param>
	void SetCommandSkill(int skillIndex)
	{
        
		bool run = false;
        // Skills may interrupt attacks and ordinary hits but not knock-back, fly, stop, stand-up
        // or death. The queue becomes a single skill entry until SkillComplete resets it.
        if (mState == Command_Stop ||  mState == Command_BeAttackBack || mState == Command_BeAttackFly || mState == Command_Die || mState == Command_StandUp)
        {
			run = true;
		}
        if (run)
        {
            return;
        }

		StopTrail();
		mCommands.Clear();
		mCommands.Add(Command_Skill);
		PlaySkill(skillIndex);

		mState = 400;
		mCommand = Command_Skill;
	}

    public void ForcePlaySkill()
    {
        // Enters the skill state with no state checks.
        mCommands.Clear();
        mCommands.Add(Command_Skill);
        PlaySkill(0);

        mState = 400;
        mCommand = Command_Skill;
        if (PlaySkillCallBack != null)
        {
            PlaySkillCallBack();
        }
        else
        {
            // With no callback, the skill comes from the main role's formation companion via its
            // hero and skill config. heroData must exist for that npcId.
            NpcObject npc = ServiceManager.ServiceScene.GetMainRole().GetFormationBabyNpc();
            if (npc != null)
            {
                HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(npc.npcId);
                SkillData data = ConfigManager.Instance.SkillConfigClass.GetSkillData(heroData.skillId);
                FightSkillManager.GetInstance().PlayBehavior(data.id, FightManager.GetInstance().GetBaby());
            }
        }
        
    }
	/// <summary>
	/// 播放技能动作
	/// </summary>
	void PlaySkill(int index)
	{
		// The same "skill" clip plays for every index.
		PlayAnimClip("skill", true);
	}
	#endregion
	#region 播放被攻击动作
	void SetCommandBeAttack()
	{
        
		bool run = false;
        // For types 0, 2 and 3 a hit is ignored in any busy state including death, while other
        // types always react.
        if (mRoleType == 0 || mRoleType == 2 || mRoleType == 3)
        {
            if (mState == Command_Skill || mState == Command_Stop || mState == 300 || mState == Command_BeAttack || mState == Command_BeAttackBack || mState == Command_BeAttackFly || mState == Command_Die||mState== Command_StandUp||mState==500)
            {
                run = true;
            }
        }
        else
		{
			run = false;
		}
		// The hit sound plays before the block check, so even ignored hits are heard.
		if (mBeAttackSound != string.Empty)
		{
			FightSoundManager.Instance.PlaySound(mBeAttackSound);
		}
		if (run)
		{
			return;
		}

		StopTrail();
		mCommands.Clear();
        mCommands.Add(Command_BeAttack);
		mCommand = Command_BeAttack;
		PlayAnimClip("damage1", true);
        mState = Command_BeAttack;
	}
	/// <summary>
	/// 切换到被击退的动作
	/// </summary>
	void SetCommandBeAttackBack()
	{
        bool run = false;
        if (mRoleType == 0 || mRoleType == 2 || mRoleType == 3)
        {
            // Same pattern as a plain hit, except an ordinary hit (304) is not blocking, so
            // knock-back can override it.
            if (mState == Command_Skill || mState == Command_Stop || mState == Command_BeAttackBack || mState == 300 || mState == Command_BeAttackFly||mState== Command_StandUp || mState == Command_Die)
            {
                run = true;
            }
        }
        else
        {
            run = false;
        }

		if (mBeAttackSound != string.Empty)
		{
			FightSoundManager.Instance.PlaySound(mBeAttackSound);
		}
		if (run)
		{
			return;
		}
		StopTrail();
		mCommands.Clear();
        mCommands.Add(Command_BeAttackBack);
		PlayAnimClip("damage2", true);

        mState = Command_BeAttackBack;
        mCommand = Command_BeAttackBack;
	}

	/// <summary>
	/// 切换到被击飞的动作
	/// </summary>
	void SetCommandBeAttackFly()
	{
        bool run = false;
        // Fly reactions interrupt anything but skill, stop and death for every role type,
        // including attack steps and another fly.
        if (mState == Command_Skill || mState == Command_Stop || mState == Command_Die)
        {
            run = true;
        }
        else
		{
			run = false;
		}
		if (mBeAttackSound != string.Empty)
		{
			FightSoundManager.Instance.PlaySound(mBeAttackSound);
		}
		if (run)
		{
			return;
		}
		StopTrail();
		mCommands.Clear();
		mCommands.Add(Command_BeAttackFly);
		PlayAnimClip("damage3", true);

		mState = Command_BeAttackFly;
		mCommand = Command_BeAttackFly;
	}
	#endregion
	#region Action的回调
	/// <summary>
	/// 播放攻击动画 第一个动作 回调
	/// </summary>
	public void Attack1DamageCheck()
	{
		AttackDamageCheck();
	}

    bool mNeedTranfotmate = false;
    void CheckFaceForward()
    {
        // A direction saved during the attack takes precedence for one step; otherwise AutoForward
        // picks a target.
        if (mNeedTranfotmate)
        {
            mNeedTranfotmate = false;
            transform.forward = mForward;
        }
        else
        {
            AutoForward();
        }
    }

    public void AttackStand()
    {
        // One queued attack is consumed before deciding what follows.
        RemoveCommond(Command_Attack);
        if (mRoleType == 0)
        {
            // Type 0 continues only on a buffered press from SetAttackCommand.
            if (mRoleAttackCommand == Command_Attack)
            {
                mRoleAttackCommand = -1;
                // After the last step the combo wraps; for example, with 3 steps and step 3 done,
                // the index becomes 0 and PlayAttackNext plays step 1.
                if (mPreAttackIndex >= mActionDetail.attackdatas.Count)
                {
                    mPreAttackIndex = 0;
                }
                PlayAttackNext();
            }
            else
            {
                // Index 0 makes SetAttackAnim read the step just finished, so it must run before
                // mPreAttackIndex is reset on the next line.
                SetAttackAnim(AttackAnimData.AnimMode_Complete, 0);
                mPreAttackIndex = 0;
                mState = -1;
                mCommand = -1;
                mCommands.Clear();
            }
        }
        else
        {
            if (mCommands.Count > 0)
            {
                // The queue head is the next pending command. A queued attack plays the next step
                // only if one is configured; otherwise the combo index drops to 0 while the queue
                // is kept.
                mCommand = mCommands[0];
                if (mCommand == Command_Attack)
                {
                    if (CheckCommondAttack(mPreAttackIndex + 1))
                    {
                        PlayAttackNext();
                    }
                    else
                    {
                        mPreAttackIndex = 0;
                    }

                }
                else
                {
                    mPreAttackIndex = 0;
                }
            }
            else
            {
                SetAttackAnim(AttackAnimData.AnimMode_Complete, 0);
                mPreAttackIndex = 0;
                mState = -1;
                mCommand = -1;
                mCommands.Clear();
            }
        }
    }
    bool CheckCommondAttack(int attackindex)
    {
        // True while the one-based step has configured data; for example, 3 with three steps is
        // true and 4 is false.
        if (attackindex <= mActionDetail.attackdatas.Count)
        {
            return true;
        }
        return false;
    }
    string GetCurrentAttackSound(int attackindex)
    {
        // Maps a one-based step to a sound field; any other step gives string.Empty, which
        // AttackDamageCheck treats as no sound.
        if (attackindex == 1)
        {
            return mAttackSound1;
        }
        else if (attackindex == 2)
        {
            return mAttackSound2;
        }
        else if (attackindex == 3)
        {
            return mAttackSound2;
        }
        else if (attackindex == 4)
        {
            return mAttackSound3;
        }
        return string.Empty;
    }
    /// <summary>
    /// Overwrites mState only; mCommand and the queue are untouched.
    /// </summary>
    public void SetState(int state)
    {
        mState = state;
    }
	/// <summary>
	/// 移除命令
	/// </summary>
	/// <param name="Commond">移除当前攻击的命令</param>
	bool RemoveCommond(int Commond)
	{
		// List.Remove drops only the first match, so each call consumes one queued attack.
		if (mCommands.Contains(Commond))
		{
			mCommands.Remove(Commond);
			return true;
		}
		return false;
	}
    public AttackFlyData GetCurrentAttackFlyData(int type = 0)
    {
        // 0 means the current step. Unlike the other getters, out-of-range indices are clamped to
        // the last step; with no combo running, -1 becomes Count - 1.
        if (type == 0)
        {
            type = mPreAttackIndex - 1;
        }
        if (type >= mActionDetail.attackdatas.Count || type < 0)
        {
            type = mActionDetail.attackdatas.Count - 1;
        }
        AttackFlyData data = new AttackFlyData();
        AttackDetailData d2 = mActionDetail.attackdatas[type];
        data.flymode = d2.hitfly_anim;
        data.movetype = d2.hitfly_type;
        data.time = d2.hitfly_time;
        data.distance = d2.hitfly_distance;
        return data;
    }

	/// <summary>
	/// 获取当前攻击数据
    /// type值对应关系 1.A1 2.A2 3.A3 
	/// </summary>
	/// <returns></returns>
	public AttackDamgeData GetCurrentAttackDamgeData(int type=0)
	{
		// 0 means the current step, other values are zero-based, and the sound lookup uses the
		// one-based type + 1.
		if (type== 0)
		{
			type = mPreAttackIndex - 1;
		}
		AttackDamgeData data = new AttackDamgeData();
		AttackDetailData actiondata = mActionDetail.attackdatas[type];
		data.sound = GetCurrentAttackSound(type + 1);
		data.shakeanim = actiondata.attackshake_anim;
		data.shakesize = actiondata.attackshake_size;
		data.shaketime = actiondata.attackshake_time;
		data.damgetype = actiondata.attack_mode;

		return data;

	}

	/// <summary>
	/// 获取当前攻击动画数据
	/// </summary>
	/// <returns></returns>
	public AttackAnimData GetCurrentAnimData(int type = 0)
	{
		// Copies the three segment durations and three key frames of the step for SetAttackAnim.
		if (type == 0)
		{
			type = mPreAttackIndex - 1;
		}
		AttackAnimData data = new AttackAnimData();
		AttackDetailData actiondata = mActionDetail.attackdatas[type];
		data.anim_front = actiondata.attackanim_front;
		data.anim_behind = actiondata.attackanim_behind;
		data.anim_long = actiondata.attackanim_long;

		data.frame_damge = actiondata.attackframe_damge;
		data.frame_stand = actiondata.attackframe_stand;
		data.frame_complete = actiondata.attackframe_complete;
		return data;
	}

	/// <summary>
	/// 播放下一个攻击动作
	/// </summary>
	public void PlayAttackNext()
	{
        // The index advances first because facing, clip name, effect and lunge all read the new
        // step; on entry it must be below the number of configured steps.
        mPreAttackIndex++;//换状态
		CheckFaceForward();
        string attackanimname = mActionDetail.attackdatas[mPreAttackIndex-1].attackanim_name;
        PlayAnimClip(attackanimname, true);               
        // Forced playback starts the clip, then the front segment retimes it to reach the hit
        // frame on schedule.
        SetAttackAnim(AttackAnimData.AnimMode_Front);
		PlayAttackEffect(mPreAttackIndex);
        GetComponent<DamageController>().Clear();
        StartTrail();
        mCommand = Command_Attack;
		// State 300 marks an attack step and blocks moves, stops and most hit reactions until
		// AttackStand or a reset.
		mState = 300;
		PlayAttackMove();
	}

	/// <summary>
	/// 播放攻击移动
	/// </summary>
	void PlayAttackMove()
	{
        Transform target=null;
        if (mRoleType == 0 || mRoleType == 3)
        {
            target = RoleManager.Instance.GetNeastEnemy();
        }
        else
        {
            target = RoleManager.Instance.GetCurrentMainRole().transform;
        }
        // The lunge is the step's attackmove_distance, shortened to the gap to the target; for
        // example, a move of 3 with a gap of 1.2 moves 1.2.
        float moveDistance = mActionDetail.attackdatas[mPreAttackIndex - 1].attackmove_distance;
        if (target != null)
        {
            float distanceToAttackTarget = CalculateDistance(target, transform);

            if (distanceToAttackTarget < moveDistance)
            {
                moveDistance = distanceToAttackTarget;
            }
            
        }
		
		// The move is along the current facing, set just before by CheckFaceForward, and iTween
		// eases it using the step's type and time.
		Vector3 posTarget = transform.position + moveDistance * transform.forward;
		iTween.EaseType type = ActionHelp.GetCommonTween(mActionDetail.attackdatas[mPreAttackIndex - 1].attackmove_type);
		float time = mActionDetail.attackdatas[mPreAttackIndex - 1].attackmove_time;
		iTween.MoveTo(gameObject, iTween.Hash("time", time, "position", posTarget, "easeType", type));
	}

    float CalculateDistance(Transform role,Transform target)
    {
        // Gap between the two nav-radius circles; for example, centres 3.0 apart with radii 0.8
        // and 0.5 give 1.7. The role passed must carry a RoleController.
        float distanceToCompleteTarget = mNavRodius + role.GetComponent<RoleController>().GetRoleNavRadius();
        
        return Vector3.Distance(role.position, target.position)-distanceToCompleteTarget;
    }
	/// <summary>
	/// 攻击动画结束
	/// </summary>
	public void AttackComplete()
	{
		// The combo index must be zeroed here because SetCommandNone leaves it alone.
		mPreAttackIndex = 0;
		SetCommandNone();
	}
	#endregion

	public void AttackDamageCheck()
	{
		AttackDamgeData data = GetCurrentAttackDamgeData(0);
		// At the hit frame, the rest of the clip is retimed to the behind segment before damage is
		// dealt.
		SetAttackAnim(AttackAnimData.AnimMode_Behind);
		if (data.damgetype == AttackDamgeData.AttackMode_Melee)
		{
            // Melee steps pass the one-based step, range and angle to DamageController; remote
            // steps rely on FarAttackCallBack.
            GetComponent<DamageController>().ReleaseDamageList(mPreAttackIndex, mActionDetail.attackdatas[mPreAttackIndex - 1].attackrange_distance, mActionDetail.attackdatas[mPreAttackIndex - 1].attackrange_anger);
           
		}
		else if (data.damgetype == AttackDamgeData.AttackMode_Remote)
		{
			if (FarAttackCallBack != null)
			{
				FarAttackCallBack();
			}
		}
		if (data.sound != string.Empty)
		{
			FightSoundManager.Instance.PlaySound(data.sound);
		}

        // A shake animation named "idle" means no camera shake.
        if (data.shakeanim != "idle")
        {

            CameraController.Instance.Shake(data.shakeanim, data.shaketime, data.shakesize, data.shakedelay);
        }
	}
    
	//攻击1回到站立
	public void Attack1ToStand()
	{
		// The numbered ToStand, DamageCheck and Complete callbacks share the same handlers, so the
		// step that acts is always mPreAttackIndex.
		AttackStand();
	}
	public void Attack1Complete()
	{
		// Unlike AttackComplete, this leaves mPreAttackIndex unchanged.
		SetCommandNone();
	}

	public void Attack2DamageCheck()
	{
		AttackDamageCheck();
	}
	//攻击2回到站立
	public void Attack2ToStand()
	{
		AttackStand();
	}

	public void Attack2Complete()
	{
		SetCommandNone();
	}

	public void Attack3DamageCheck()
	{
		AttackDamageCheck();
	}
	//攻击3回到站立
	public void Attack3ToStand()
	{
		AttackStand();
	}
	public void Attack3Complete()
	{
		SetCommandNone();
	}

	public void Attack4DamageCheck()
	{
		AttackDamageCheck();
	}
    //攻击4回到站立
    public void Attack4ToStand()
	{
        AttackStand();
	}
	public void Attack4Complete()
	{
		SetCommandNone();
    }

    public void DieComplete()
    {
        if (mRoleType == 2)
        {
            // Latches for type 2, after which SetCommandDie does nothing.
            mBossDieComplete = true;    //BOSS死亡完成
        }
        GetComponent<DamageController>().SetDamageDie();

    }
	/// <summary>
	/// 被击动作播放完毕
	/// </summary>
	public void BeAttackToStand()
	{
        // Without a SetHp call mCurrentHp is 0, so this path leads to death.
        if (mCurrentHp > 0)
        {
            SetCommandNone();
        }
        else
        {
            SetCommandDie();
        }
	}

	public void BeAttackBackToStand()
	{
        if (mCurrentHp > 0)
        {
            SetCommandNone();
        }
        else
        {
            SetCommandDie();
        }
	}

	public void BeAttackFlyToStandUp()
	{
        if (mCurrentHp > 0)
        {
            SetCommandStandUp();
        }
        else
        {
            // SetCommandDie returns early while mState is still the fly state, so DamageController
            // is told of the death directly.
            SetCommandDie();
            GetComponent<DamageController>().SetDamageDie();
        }
		
	}
    public void StandUpComplete()
    {
        SetCommandNone();
    }
    public void SkillComplete()
    {
        SetCommandNone();
    }

    public void WalkSound()
    {
        // Footstep sound and dust play only for type 0.
        if (mRoleType == 0)
        {
            FightSoundManager.Instance.PlayStaticSound();
            WalkEffect();
        }
    }

    public void PlayBeAttackSound()
    {
        if (mBeAttackSound != string.Empty)
        {
            FightSoundManager.Instance.PlaySound(mBeAttackSound);
        }
    }
    void WalkEffect()
    {
        string path = "force/effect/yan";
        // A pooled dust effect is reused and its particles restarted; otherwise the prefab is
        // loaded from its asset bundle and the clone named with the path.
        if (ObjectPool.Instance.InPool(path))
        {
            GameObject go = ObjectPool.Instance.GetPool(path);
            if (go == null) return;
            go.transform.parent = transform.parent;
            go.transform.localPosition = transform.localPosition;
			go.transform.forward = transform.forward;
			ParticleSystem p = go.GetComponent<ParticleSystem>();
			if (p != null)
			{
				p.Clear();
                p.Play();
			}
            // Both branches hand the object back to the pool after 5 seconds.
            StartCoroutine(DelayDestroy(go));
        }
        else
        {
            string abName = ComTool.GetABNameByPath(path);
            UnityEngine.Object prefab = IResManager.Instance.GetRes(path, abName);
            if (prefab == null) return;
            GameObject go = GameObjectTool.Instantiate(prefab);
            if (go == null) return;
            go.transform.parent = transform.parent;
            go.transform.localPosition = transform.localPosition;
            go.transform.forward = transform.forward;
            go.name = path;
            StartCoroutine(DelayDestroy(go));
        }
    }
    IEnumerator DelayDestroy(GameObject go)
    {
        // Returns the object to ObjectPool rather than destroying it.
        yield return new WaitForSeconds(5);
        ObjectPool.Instance.AddPool(go);
    }

    void FixedUpdate()
    {
    }

    public void ShowTime()
    {
        // Entrance drop: the agent is disabled while the role is lifted 2 units and eased back to
        // its old local position in 0.2 s; OnShowTimeComplete shakes the camera and re-enables the
        // agent.
        GetComponent<UnityEngine.NavMeshAgent>().enabled = false;
        mOldPos = transform.localPosition;
        transform.localPosition += new Vector3(0, 2, 0);
        iTween.MoveTo(gameObject, iTween.Hash("time", 0.2F, "islocal", true, "position", mOldPos, "oncompletetarget", gameObject, "oncomplete", "OnShowTimeComplete", "easeType", iTween.EaseType.easeOutExpo));
    }
    Vector3 mOldPos;
    void OnShowTimeComplete()
    {
        CameraController.Instance.Shake("shake1",2,0.3F,0);
        GetComponent<UnityEngine.NavMeshAgent>().enabled = true;
       
    }
     /// <summary>
     /// //点运动
     /// </summary>
     void Update()
     {
         // Nothing runs while paused, after the fight or during the win action.
         if (IHelp.GetGamePause() || IHelp.GetFightOver() || IHelp.GetPlayWinAction()) return;
        if (mHpInited==true)
        {
            if (mCurrentHp <= 0)
            {
                SetCommandDie();
            }
        }
        if (mCommand == -1 || mCommands.Count == 0)
        {
            return;
        }
		if (mCommand == Command_Move)//处在非攻击状态
		{
		    if (mSpeed > 0)
		    {
                // The step is scaled to a 60 fps baseline, so at targetFrameRate 30 each frame
                // moves twice as far and the speed per second stays the same.
                transform.position += mMoveVec * mSpeed * (60f / Application.targetFrameRate);
		        transform.forward = mMoveVec;
		    }
		}
     }

    void OnDestroy()
    {
        FarAttackCallBack = null;
        PlaySkillCallBack = null;
    }
}
