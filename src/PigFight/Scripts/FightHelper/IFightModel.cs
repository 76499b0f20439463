/*
 * Holds the shared state and combat logic for one fighter, tied to a scene model, an HP bar under
 * the UI camera and a hit effect. CreateModel builds the subclass for the type, fills in stats,
 * spawns the HP bar and hit effect, then calls SetModel and Init in that order. Each frame,
 * OnUpdate advances the immunity timer, moves the HP bar and ticks buffs. Damage starts in the
 * attacker's DamageCallBack, which scales attack and rolls variance and crits, then calls
 * SetDamageAction on the target. Death ends in Destroy, which releases objects by type and fight
 * mode and deregisters the model.
 */
using UnityEngine;
using System.Collections.Generic;
public class IFightModel
{
	public enum STATE { NORMAL, DEAD }
	public int id ;
	public int heroId;
	public int state;
	public string name;
	public int pos;
	/// <summary>
	/// Types 0 and 3 are built from hero config, types 1 and 2 from NPC config. Only type 0 gets
	/// show time, combo counting and immunity in controller state 400.
	/// </summary>
	public int type;
	public int camp;
	/// <summary>
	/// A value of 1 gives a higher HP bar that starts hidden, plus boss HP display updates and
	/// hiding on destroy.
	/// </summary>
	public int boss;


	public int maxHp;
	public int attack;
	public int def;
	public int crit;
	public int hurtmiss;
	public int currentHp;

	public GameObject mModel;
	public GameObject mBeAttackEffect;
	public GameObject mYan;
	public ActionDetailData mDetailData;
	public GameObject mHpBar;
	private NpcFightHp mNpcFightHp;
	/// <summary>
	/// Offset added to the model's projected screen position to place the HP bar.
	/// </summary>
	public Vector3 mHpPos;
	/// <summary>
	/// Last known model position; GetPosition returns it once mModel is gone.
	/// </summary>
	private Vector3 mLastPos;
	
	public RoleController mController;
	public DamageController mDamageController;

	/// <summary>
	/// While this flag is true, SetDamageAction ignores all hits. SetWDTime sets it, and OnUpdate
	/// clears it once mWDIndex reaches mWDTime.
	/// </summary>
	private bool mWD ;
	private float mWDTime = 1.5f;
	private float mWDIndex;

	/// <summary>
	/// Holds at most one buff per buff type, because AddBuff replaces an existing buff of the same
	/// type.
	/// </summary>
	private List<IBuffBase>mBuffList;

	/// <summary>
	/// Multipliers read from hero config for outgoing attack and incoming hp changes; they stay 1
	/// unless type is 0 or 3.
	/// </summary>
	private float mAttackPerf = 1f;
	private float mDefendPerf = 1f;
	
	public virtual void Init()
	{

		// Needs mModel and mHpBar already set (CreateModel sets both) and the model to carry a
		// DamageController and a RoleController.
		mDamageController = mModel.GetComponent<DamageController>();
		mController = mModel.GetComponent<RoleController>();
		mDamageController.SetDamageCallBack(DamageCallBack, DieCallBack);
		mNpcFightHp = mHpBar.GetComponent<NpcFightHp>();
		// The HP bar style is 0 for types 0 and 3 and equals the type for 1 and 2; other types
		// skip this step.
		if(type == 0 || type == 3)
		{
			mNpcFightHp.Init(0, maxHp, name);
		}
		else if(type == 1)
		{
			mNpcFightHp.Init(1, maxHp, name);
		}
		else if(type == 2)
		{
			mNpcFightHp.Init(2, maxHp, name);
		}

		mController.SetActionDetail(mDetailData);
		mController.SetRoleType(type);
		if(type == 0)
		{
			mController.ShowTime();
			FightSkillManager.GetInstance().PlayEffect(Vector3.zero, mModel.transform, "force/effect/fuhuo");
		}

		// The list is created here, so AddBuff and the buff getters need Init to have run;
		// OnUpdate and Destroy check for null.
		mBuffList = new List<IBuffBase>();

		if(type == 0 || type == 3)
		{
			HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
			mAttackPerf = heroData.attack_pef;
			mDefendPerf = heroData.defend_pef;
		}
	}

	public void AddBuff(IBuffBase buff)
	{
		// A same-type buff is replaced through RemoveBuff, so the old one is destroyed and, for
		// type 1, speed resets to 1 before the new speed applies.
		int index = HasLikeBuff(buff.GetBuffType());
		if(index != -1)
		{
			IBuffBase lastbuff = mBuffList[index];
			RemoveBuff(lastbuff);
		}
		mBuffList.Add(buff);
		if(buff.GetBuffType() == 1)
		{
			mController.ChangeSpeed(buff.GetSpeed());
		}
		// Rechecked after every add, so a type 0 buff stops the controller at once.
		CheckActionState();
	}

	/// <summary>
	/// Returns the index of the first buff of the given type, or -1 if there is none.
	/// </summary>
	private int HasLikeBuff(int type)
	{
		int index = -1;
		for(int i=0;i<mBuffList.Count;i++)
		{
			if(mBuffList[i].GetBuffType() == type)
			{
				index = i;
				break;
			}
		}
		return index;
	}

	public void RemoveBuff(IBuffBase buff)
	{
		if(mBuffList.Contains(buff))
		{
			mBuffList.Remove(buff);
		}
		// The speed reset and OnDestroy run even when the buff was not in the list.
		if(buff.GetBuffType() == 1)
		{
			mController.ChangeSpeed(1);
		}
		buff.OnDestroy();
		buff = null;
		CheckActionState();
	}

	/// <summary>
	/// Any type 0 buff stops the controller and disables its navmesh. Once none remain, a
	/// controller still in Stop goes back to no command, and other states are left alone.
	/// </summary>
	private void CheckActionState()
	{
		bool isboruan = false;
		for(int i=0;i<mBuffList.Count;i++)
		{
			if(mBuffList[i].GetBuffType() == 0)
			{
				Debug.Log("set stop");
				isboruan = true;
			}
		}
		if(isboruan)
		{
			mController.SetCommandStop();
			mController.SetNaveMeshDisable();
		}
		else
		{
			if(mController.GetState() == (int)ACTION_STATE.Stop)
			{
				mController.SetCommandNone();
			}
		}
	}

	/// <summary>
	/// Adds flat attack plus attack times percentage over type 1 buffs only. For example, attack
	/// 100 with one buff of base 10 and 0.2 gives 10 + 20 = 30.
	/// </summary>
	public int GetBuffAttack()
	{
		int z = 0;
		for(int i=0;i<mBuffList.Count;i++)
		{
			if(mBuffList[i].GetBuffType() == 1)
			{
				z += mBuffList[i].GetBaseAtt();
				z += Mathf.FloorToInt(attack * mBuffList[i].GetAttPer());
			}
		}
		return z;
	}

	/// <summary>
	/// The crit and miss bonuses are likewise plain sums over type 1 buffs only.
	/// </summary>
	public int GetBuffCrit()
	{
		int z = 0;
		for(int i=0;i<mBuffList.Count;i++)
		{
			if(mBuffList[i].GetBuffType() == 1)
			{
				z += mBuffList[i].GetCrit();
			}
		}
		return z;
	}

	public int GetBuffMiss()
	{
		int z = 0;
		for(int i=0;i<mBuffList.Count;i++)
		{
			if(mBuffList[i].GetBuffType() == 1)
			{
				z += mBuffList[i].GetMiss();
			}
		}
		return z;
	}

	public Vector3 GetPosition()
	{
		if(mModel == null)
			return mLastPos;
		return mModel.transform.position;
	}

	public bool IsDie()
	{
		if(currentHp <= 0)
			return true;
		return false;
	}

	public void SetPosition(Vector3 vec)
	{
		if(mModel != null)
		{
			mModel.transform.position = vec;
		}
	}

	public void SetState(int state)
	{
		if(mController != null)
		{
			mController.SetState(state);
		}
	}

	/// <summary>
	/// Starts a damage immunity window of t seconds, restarting the counter even if a window is
	/// already running.
	/// </summary>
	public void SetWDTime(float t)
	{
		mWDTime = t;
		mWDIndex = 0f;
		mWD = true;
	}

	/// <summary>
	/// Restores full HP with 1.5 seconds of immunity. Type 3 is shown again, type 0 gets show time,
	/// and every type plays the revive effect on mModel, so the model must still exist.
	/// </summary>
	public void ReLive()
	{
		SetWDTime(1.5f);
		if(mController != null)
		{
			mController.SetHp(maxHp);
			mController.SetState(-1);
			mController.SetCommandNone(); 
		}
		currentHp = maxHp;
		if(mNpcFightHp != null)
		{
			mNpcFightHp.Relive();
		}

		if(type == 3)
		{
			ShowModel();
		}
		if(type == 0)
		{
			mController.ShowTime();
		}
		FightSkillManager.GetInstance().PlayEffect(Vector3.zero, mModel.transform, "force/effect/fuhuo");
	}

	public virtual void SetModel(GameObject go)
	{
		mModel = go;
	}
	public virtual GameObject GetModel()
	{

		return mModel;
	}

	public virtual RoleController GetController()
	{
		return mController;
	}

	public virtual void HideModel()
	{
		this.mModel.SetActive(false);
		if(mHpBar != null)
		{
			mHpBar.SetActive(false);
		}
	}

	public virtual void HideHpBar()
	{
		if(mHpBar != null)
		{
			mHpBar.SetActive(false);
		}
	}
	public virtual void ShowModel()
	{
		this.mModel.SetActive(true);
		if(mHpBar != null)
		{
			mHpBar.SetActive(true);
		}
		Transform efTransfrom = mModel.transform.FindChild("bodyeffect");
		if(efTransfrom != null)
		{
			efTransfrom.gameObject.SetActive(true);
		}
		
		Transform arrowTransform = mModel.transform.FindChild("rolearrow");
		if(arrowTransform  != null)
		{
			arrowTransform.gameObject.SetActive(true);
		}

		// This child is shown only when hero config exists for heroId with quality 5 or more;
		// otherwise it is hidden.
		Transform heroEffTransfrom = mModel.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/normal");
		if(heroEffTransfrom != null)
		{
			HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
			if(data != null && data.quality >= 5)
			{
				heroEffTransfrom.gameObject.SetActive(true);
			}
			else
			{
				heroEffTransfrom.gameObject.SetActive(false);
			}
		}
		
		
	}

	public virtual void ShowLittleModel()
	{
		// Shrinks the model rather than deactivating it and turns off its BoxCollider;
		// ShowBigModel reverses each of these steps.
		mModel.transform.localScale = new Vector3(0.0001f, 0.0001f, 0.0001f);
		if(mHpBar != null)
		{
			mHpBar.SetActive(false);
		}
		
		mModel.GetComponent<BoxCollider>().enabled = false;
		Transform efTransfrom = mModel.transform.FindChild("bodyeffect");
		if(efTransfrom != null)
		{
			efTransfrom.gameObject.SetActive(false);
		}
		
		Transform arrowTransform = mModel.transform.FindChild("rolearrow");
		if(arrowTransform  != null)
		{
			arrowTransform.gameObject.SetActive(false);
		}
		Transform heroEffTransfrom = mModel.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/normal");
		if(heroEffTransfrom != null)
		{
			heroEffTransfrom.gameObject.SetActive(false);
		}

		Transform attackEffTransfrom = mModel.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Effect");
		if(attackEffTransfrom != null)
		{
			attackEffTransfrom.gameObject.SetActive(false);
		}

		
	}

	public virtual void ShowBigModel()
	{
		// These three heroIds are restored at half scale and all others at scale 1.
		if(heroId == 3000007 || heroId == 3000013 || heroId == 3000019)
		{
			mModel.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		}
		else
		{
			mModel.transform.localScale = new Vector3(1f, 1f, 1f);
		}
		
		if(mHpBar != null)
		{
			mHpBar.SetActive(true);
		}
		
		mModel.GetComponent<BoxCollider>().enabled = true;
		Transform efTransfrom = mModel.transform.FindChild("bodyeffect");
		if(efTransfrom != null)
		{
			efTransfrom.gameObject.SetActive(true);
		}
		
		Transform arrowTransform = mModel.transform.FindChild("rolearrow");
		if(arrowTransform  != null)
		{
			arrowTransform.gameObject.SetActive(true);
		}
		
		Transform heroEffTransfrom = mModel.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/normal");
		if(heroEffTransfrom != null)
		{
			HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
			if(data != null && data.quality >= 5)
			{
				heroEffTransfrom.gameObject.SetActive(true);
			}
			else
			{
				heroEffTransfrom.gameObject.SetActive(false);
			}
		}
		
		Transform attackEffTransfrom = mModel.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Effect");
		if(attackEffTransfrom != null)
		{
			attackEffTransfrom.gameObject.SetActive(true);
		}
	}

	public virtual void PlaySkill()
	{
			mController.SendCommand((int)ACTION_STATE.Skill, 1);
	}

	public virtual void OnFixedUpdate()
	{


	}

	public virtual void OnUpdate()
	{
		if(mWD)
		{
			// For example, with mWDTime 1.5 at 60 frames per second, immunity clears after about
			// 90 frames.
			mWDIndex += Time.deltaTime;
			if(mWDIndex >= mWDTime)
			{
				mWDIndex = 0f;
				mWD = false;
			}
		}

		// Cached every frame so that GetPosition, the HP bar and Destroy still have a position
		// after the model is gone.
		if(mModel != null)
		{
			mLastPos = mModel.transform.position;
		}
		if(currentHp <= 0)
		{
			currentHp = 0;
		}
		if(mHpBar != null)
		{
			Vector3 pos = GetPosition();
			mHpBar.transform.position = mHpPos + IHelp.Pos3Dto2D(pos);
		}

		if(mBuffList != null)
		{
			for(int i=0;i<mBuffList.Count;i++)
			{
				mBuffList[i].OnUpdate();
			}
		}
	}

	void DamageCallBack(int beAttackId, int type)
	{
		IFightModel model = FightManager.GetInstance().GetModelById(beAttackId);
		if(model == null)
			return;
		// Types 1 to 4 multiply attack by mAttackPerf and then by 0.9, 1, 1.2 or 1.5; any other
		// type uses raw attack without mAttackPerf.
		int z = attack;
		if(type == 1)
		{
			z = Mathf.FloorToInt(mAttackPerf * attack * 0.9f);
		}
		else if(type == 2)
		{
			z = Mathf.FloorToInt(mAttackPerf * attack * 1);
		}
		else if(type == 3)
		{
			z = Mathf.FloorToInt(mAttackPerf * attack * 1.2f);
		}
		else if(type == 4)
		{
			z = Mathf.FloorToInt(mAttackPerf * attack * 1.5f);
		}
		float mValue = Random.Range(-0.05f, 0.05f);
		// For example, attack 100, perf 1 and type 3 give 120; a roll of +0.03 gives floor(123.6)
		// = 123 before the buff attack.
		int hurt = Mathf.FloorToInt(z * (1 + mValue));
		hurt += GetBuffAttack();
		// c runs from 0 to 99, so a crit happens when c is below crit plus buff crit; a total of
		// 100 or more always crits. A crit doubles the damage after the buff attack is added.
		int c = Random.Range(0, 100);
		bool b = false;
		//只有在暴击时提示暴击
		if(c < crit + GetBuffCrit())
		{
			hurt *= 2;
			b = true;
		}
		// Final damage comes from LTool.GetHurt, using the target's defence and its miss plus buff
		// miss.
		int realHurt = LTool.GetHurt(hurt, model.def, model.hurtmiss + model.GetBuffMiss());
		// Uses fly data index type - 1, so attack types 1 to 4 map to indices 0 to 3.
		AttackFlyData data = mController.GetCurrentAttackFlyData(type - 1);
		model.SetDamageAction(mModel.transform.position, realHurt, b, true, data);
		if(this.type == 0)
		{
			FightHeroController.getInstance().Combo();
		}
		// An enemy that is hit switches its AI target to this attacker.
		if(model.type == 1 || model.type == 2)
		{
			EnemyAIAgent enemyAIAgent = model.GetModel().GetComponent<EnemyAIAgent>();
			if(mController != null)
			{
				enemyAIAgent.SetTarget(mController);
			}
		}
	}

	/// <summary>
	/// Restarts every particle system in the hierarchy, children before the parent, clearing old
	/// particles first.
	/// </summary>
	public virtual void PlayEffect(Transform t)
	{
		int childNum = t.childCount;
		if(childNum > 0)
		{
			for(int i=0;i<childNum;i++)
			{
				PlayEffect(t.GetChild(i));
			}
		}
		ParticleSystem ps = t.GetComponent<ParticleSystem>();
		if(ps != null)
		{
			ps.Clear();
			ps.Play();
		}
		
	}
	/// <summary>
	/// hp is a signed change added to currentHp, so damage arrives negative. Hits are dropped
	/// during immunity, at exactly zero HP, for type 0 in controller state 400, and while the game
	/// is paused.
	/// </summary>
	public virtual void SetDamageAction(Vector3 attackpos, int hp, bool _bloom, bool showBeAttack, AttackFlyData _data)
	{
		//闪避的时候不会受伤
		if(mWD || currentHp == 0)
			return;
		//闪避状态
		if(type == 0 && mController != null && mController.GetState() == 400)
			return;

		if(IHelp.GetGamePause())
			return;
		//转换系数
		hp = Mathf.FloorToInt(hp * mDefendPerf);
		// The defence multiplier applies before every display and HP update. For example, -101
		// with 0.5 becomes floor(-50.5) = -51.
		mNpcFightHp.ChangeHp(hp);
		if(mController != null)
		{
			if(hp < 0)
			{
				mController.ShowHightLight();
			}
		}
		if(type == 0)
		{
			FightHeroController.getInstance().ChangeHp(hp, false);
		}
		else if(type == 3)
		{
			FightHeroController.getInstance().ChangeHp(hp, true);
		}
		if(mModel != null)
		{
			
			// The hit effect plays only when the effect setting is 3 and the effect object exists.
			if(showBeAttack && IHelp.GetEffect() == 3 && mBeAttackEffect != null)
			{
				if(!mBeAttackEffect.activeSelf)
				{
					mBeAttackEffect.SetActive(true);
				}
				
				PlayEffect(mBeAttackEffect.transform);
			}

			// Label style is 3 for crits (the _bloom flag), 1 for types 0 and 3, and 6 for types 1
			// and 2.
			int n = 1;
			if(_bloom)
			{
				n = 3;
			}
			else if(type == 0 || type == 3)
			{
				n = 1;
			}
			else if(type == 2 || type == 1)
			{
				n = 6;
			}
			BattleLabelManager.Instance.GetNumLabel(n, hp, mModel.transform.position);

			currentHp += hp;
			// During the first-fight guide, a type 0 model is kept at 1 HP. In guide steps 0 and
			// 1, a first boss is also kept at 1 HP.
			if(UserGuideController.getInstance().StartCheckFirstFight())
			{
				//新手引导时, 不掉血
				if(this.type == 0 && currentHp <= 0)
					currentHp = 1;
				if(UserGuideController.getInstance().GetStep() == 0 || UserGuideController.getInstance().GetStep() == 1)
				{
					if(UserGuideController.getInstance().FirstBoss() && boss == 1 && currentHp <= 0)
						currentHp = 1;
				}
			}
			if(mController != null)
			{

				mController.SetHp(currentHp);
			}
			
			if(boss == 1)
			{
				FightHeroController.getInstance().ChangeBossHp(currentHp);
			}
			if(currentHp <= 0)
			{			
				// A type 2 death in a BOSS fight also points both cameras at it, shakes the camera
				// and calls DelaySlow after 0.7 seconds.
				if(type == 2 && FightManager.GetInstance().GetFightType() == (int)FIGHT_TYPE.BOSS)
				{
					CameraController.Instance.SetTarget(mModel.transform);
					ShadowCameraController.Instance.SetTarget(mModel.transform);
					FightManager.GetInstance().SetBossDie(true);
					
					CameraController.Instance.Shake("shake2", 0.5f, 3f, 0);
					CameraController.Instance.PreviewSkillCamera(4);
					CSharpEnumerator.Instance.YieldReturn(0.7f, DelaySlow);

					FightSoundManager.Instance.PlaySound("force/sound/bossdie");
				}
				currentHp = 0;
				if(mController != null)
				{
					mController.SetState(500);
					// Unless the hit is a hit-fly, death plays the sound, sends the die command
					// and returns before the damage controller; hit-fly deaths still reach it.
					if(_data.flymode != AttackFlyData.FlyMode_HitFly)
					{
						mController.PlayBeAttackSound();
						mController.SetCommandDie();
						return;
					}
				}
			}
			
			if(mDamageController != null)
			{
				mDamageController.SetDamageAction(attackpos, _data);
			}
		}
	}

	private void DelaySlow()
	{
		SceneScriptManager.TimeSlow(1f, 0.2f);
	}

	/// <summary>
	/// Does nothing in the Die state. HP is capped at maxHp, but the bars and label receive the
	/// full hp; for example, 90/100 healed by 30 ends at 100 while +30 is shown.
	/// </summary>
	public void AddHp(int hp)
	{
		if(mController.GetState() == (int)ACTION_STATE.Die)
			return;
		currentHp += hp;
		if(currentHp > maxHp)
		{
			currentHp = maxHp;
		}

		mController.SetHp(currentHp);
		FightHeroController.getInstance().ChangeHp(hp, false);

		mNpcFightHp.ChangeHp(hp);
		BattleLabelManager.Instance.GetNumLabel(2, hp, mModel.transform.position);
		FightSkillManager.GetInstance().PlayEffect(Vector3.zero, mModel.transform, "force/effect/red");

	}
	
	/// <summary>
	/// Same as AddHp, except the label and red effect play only when flag is true.
	/// </summary>
	public void AddHp(int hp, bool flag)
	{
		if(mController.GetState() == (int)ACTION_STATE.Die)
			return;
		currentHp += hp;
		if(currentHp > maxHp)
		{
			currentHp = maxHp;
		}
		mController.SetHp(currentHp);
		FightHeroController.getInstance().ChangeHp(hp, false);
		
		mNpcFightHp.ChangeHp(hp);
		if(flag)
		{
			BattleLabelManager.Instance.GetNumLabel(2, hp, mModel.transform.position);
			FightSkillManager.GetInstance().PlayEffect(Vector3.zero, mModel.transform, "force/effect/red");
		}
	}

	public void AddMp()
	{
		FightSkillManager.GetInstance().PlayEffect(Vector3.zero, mModel.transform, "force/effect/blue");
	}

	/// <summary>
	/// Registered with the DamageController in Init, so a finished death runs Destroy.
	/// </summary>
	private void DieCallBack()
	{
		Destroy();
	}

	public virtual void Destroy()
	{
		if(mModel != null)
		{
			mLastPos = mModel.transform.position;
		}
		// For types 1 and 2 in BOSS fights, a type 1 model is destroyed while a type 2 model stays
		// for the money effect. GermFight destroys the model, and other modes keep it. The HP bar
		// and enemy registration are removed in every mode.
		if(type == 2 || type == 1)
		{

			if(FightManager.GetInstance().GetFightType() == (int)FIGHT_TYPE.BOSS)
			{
				if(mModel != null)
				{
					if(type != 2)
					{
						GameObjectTool.Destroy(mModel);
						mModel = null;
					}
					else
					{
						FightManager.GetInstance().PlayWinMoneyEffect(mModel.transform);
					}
				}
				
			}
			else if(FightManager.GetInstance().GetFightType() == (int)FIGHT_TYPE.GermFight)
			{
				GameObjectTool.Destroy(mModel);
				mModel = null;
			}
			
			
			if(mHpBar != null)
			{
				GameObjectTool.Destroy(mHpBar);
				mHpBar = null;
			}
			
			RoleManager.Instance.DeleteEnemyRole(mController);
			if(mController != null)
			{
				mController = null;
			}
		}

		// Buffs are torn down for every type, and the model then removes itself from FightManager.
		if(mBuffList != null)
		{
			for(int i=0;i<mBuffList.Count;i++)
			{
				mBuffList[i].OnDestroy();
			}
			mBuffList.Clear();
		}

		if(boss == 1)
		{
			FightHeroController.getInstance().HideBossHp();
		}

		FightManager.GetInstance().RemoveFightModel(this);
	}

	/// <summary>
	/// _type 0 and 3 build a RoleFightModel from hero config. Types 1 and 2 build an NpcFightModel
	/// with camp 1 and apply the config scale to the model.
	/// </summary>
	public static IFightModel CreateModel(int _type, int _boss, int _id, int heroId, int _hp, 
		int _attack, int _def, int _crit, int hurtmiss, GameObject _model)
	{
		IFightModel model = null;
		int _camp = 0;
		float scale = 1;
		int detailId = 0;
		if(_type == 0)
		{
			model = new RoleFightModel();
			HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
			model.name = data.name;
			detailId = data.detail_id;
		}
		else if(_type == 1 || _type == 2)
		{
			
			model = new NpcFightModel();
			_camp = 1;
			NpcData data2 = ConfigManager.Instance.NpcConfigClass.GetNpcData(heroId);
			model.name = data2.name;
			_model.transform.localScale = new Vector3(data2.scale, data2.scale, data2.scale);
			scale = data2.scale;
			detailId = data2.detail_id;
		}
		else if(_type == 3)
		{
			model = new RoleFightModel();
			HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(heroId);
			model.name = data.name;
			detailId = data.detail_id;
		}
		model.camp = _camp;
		model.type = _type;
		model.boss = _boss;
		model.id = _id;
		model.heroId = heroId;
		model.maxHp = _hp;
		model.currentHp = _hp;
		model.attack = _attack;
		model.def = _def;
		model.crit = _crit;
		model.hurtmiss = hurtmiss;
		model.mDetailData = ConfigManager.Instance.ActionDetailConfigClass.GetData(detailId);
		
		//hp
		string resPath1 = "force/model/hp";
		string abPath1 = ComTool.GetABNameByPath(resPath1);
		Object u = IResManager.Instance.GetRes(resPath1, abPath1);
		
		GameObject hpObj = GameObjectTool.Instantiate(u);
		
		Transform canvasTransform = IHelp.GetUICamera().transform;
		
		hpObj.transform.parent = canvasTransform;
		
		// HP bar height grows with NPC scale. For example, scale 2 gives 1.1, or 2.0 for a boss,
		// whose bar starts hidden.
		Vector3 hpPos = new Vector3(0f, 0.55f * scale, 0);
		if(_boss == 1)
		{
			hpPos = new Vector3(0f, 1.0f * scale, 0);
			hpObj.SetActive(false);
		}
		model.mHpPos = hpPos;
		hpObj.transform.localScale = Vector3.one;
		model.mHpBar = hpObj;
		
		Vector3 vPos2 = _model.transform.position;
		hpObj.transform.position = hpPos + IHelp.Pos3Dto2D(vPos2);
		
		//beattackeffect
		string resPath3 = "force/effect/beattack";
		string abPath3 = ComTool.GetABNameByPath(resPath3);
		u = IResManager.Instance.GetRes(resPath3, abPath3);
		GameObject beAttackObj = GameObjectTool.Instantiate(u);
		beAttackObj.transform.parent = _model.transform;
		NavMeshAgent agent = _model.GetComponent<NavMeshAgent>();
		// Places the hit effect at minus the NavMeshAgent's baseOffset, so the model must have a
		// NavMeshAgent.
		float height = -agent.baseOffset;
		beAttackObj.transform.localPosition = new Vector3(0, height, 0);
		beAttackObj.SetActive(false);
		model.mBeAttackEffect = beAttackObj;
		
		
		// SetModel must precede Init, which reads mModel together with the mHpBar and
		// mBeAttackEffect already set above.
		model.SetModel(_model);
		
		
		
		model.Init();
		
		return model;
	}
}
