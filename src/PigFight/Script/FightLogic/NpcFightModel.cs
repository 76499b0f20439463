/*
 * Fight model for NPC enemies. Init reads the NPC's config row by heroId and wires it into the
 * controller, the optional BoomAI, the EnemyAIAgent and RoleAction as settings and callbacks.
 * Those components later call back to play warning effects and skill behaviours. For a bomb, the
 * callback damages the main role and baby within range and then destroys the model. Being hit
 * notifies the BoomAI before the shared damage logic runs.
 */
using UnityEngine;

public class NpcFightModel : IFightModel
{
	private BoomAI mBoomAi;
	private GameObject mEffect;

	private NpcData mData;
	public override void Init()
	{
		base.Init();

		// base.Init must run first, because it fetches mController from the model and every call
		// below uses it.
		mData = ConfigManager.Instance.NpcConfigClass.GetNpcData(heroId);
		mController.SetSound(mData.attacksound1, mData.attacksound2, mData.attacksound3, mData.beattacksound);
		mController.SetHSV(mData.h, mData.s, mData.v);
		mController.SetAttackDistance(mData.attackDistance);
		mController.SetAttackCallBack(FarAttackCallBack, PlaySkillCallBack);
		// BoomAI and the "effect" child are optional, so the bomb callback and attack effects are
		// only set up when they are present.
		mBoomAi = mModel.GetComponent<BoomAI>();
		Transform effectTransform = mModel.transform.FindChild("effect");
		if(effectTransform != null)
		{
			mEffect = effectTransform.gameObject;
		}
		if(mBoomAi != null)
		{
			mBoomAi.SetCallBack(BoomCallBack, mData.boomtime);
		}
		
		
		// Unlike BoomAI, EnemyAIAgent and RoleAction are used without a null check, so the model
		// must carry both.
		EnemyAIAgent aiAgent = mModel.GetComponent<EnemyAIAgent>();
		aiAgent.SetTimeForWarning(mData.warning_time);
		aiAgent.SetTimeForAttack(mData.attackcd);
		aiAgent.SetAttackDistance(mData.attackDistance);
		

		AIData aiData = ConfigManager.Instance.AIConfigClass.GetAIData(mData.ai);
		aiAgent.SetSpeed(mData.speed);
		// AttackRange, Attack3Range and SkillRange are each read as a pair, index 0 then index 1.
		aiAgent.SetAIData(aiData.AttackRange[0], aiData.AttackRange[1], aiData.Attack3Range[0], aiData.Attack3Range[1],
		                  aiData.SkillRange[0], aiData.SkillRange[1], aiData.SkillCD, aiData.Attack3CD);
		RoleAction roleAction = mModel.GetComponent<RoleAction>();
		roleAction.SetWarningCallBack(PlayWarningCallBack);
	}

	private void PlayWarningCallBack()
	{
		// With skillId 0 nothing plays; otherwise the skill's warning effect lasts warning_time.
		if(mData.skillId != 0)
		{
			SkillData skillData = ConfigManager.Instance.SkillConfigClass.GetSkillData(mData.skillId);
			FightSkillManager.GetInstance().PlayEffect(mModel.transform.position, mModel.transform.parent, skillData.warning, mData.warning_time);
		}
	}

	private void PlaySkillCallBack()
	{
		if(mData.skillId != 0)
		{
			FightSkillManager.GetInstance().PlayBehavior(mData.skillId, this);
		}
	}

	private void FarAttackCallBack()
	{
		// Rereads the config row by heroId instead of using mData. The attack effect plays only if
		// the "effect" child was found.
		NpcData data = ConfigManager.Instance.NpcConfigClass.GetNpcData(heroId);
		if(data.skillId != 0)
		{
			if(mEffect != null)
			{
				FightSkillManager.GetInstance().PlayAttackEffect(mEffect, mModel.transform);
			}
			FightSkillManager.GetInstance().PlayBehavior(data.skillId, this);
		}
	}

	private void BoomCallBack()
	{
		if(mModel == null)
			return;
		IFightModel role = FightManager.GetInstance().GetMainRole();
		IFightModel baby = FightManager.GetInstance().GetBaby();
		if(role == null || role.GetModel() == null)
			return;
		// Damage is negative because hp changes are added to current HP. For example, attack 7
		// gives 0 - floor(140) = -140.
		int hurt = 0 - Mathf.FloorToInt(20 * attack);
		if(role != null)
		{
			float dis = Vector3.Distance(role.GetModel().transform.position, mModel.transform.position);
			// Only targets strictly closer than 4 units are hit, each with the controller's attack
			// fly data at index 1.
			if(dis < 4)
			{
				AttackFlyData data = mController.GetCurrentAttackFlyData(1);
				role.SetDamageAction(mModel.transform.position, hurt, false, false, data);
			}
		}
		if(baby != null && baby.GetModel() != null)
		{
			float dis = Vector3.Distance(baby.GetModel().transform.position, mModel.transform.position);
			if(dis < 4)
			{
				AttackFlyData data = mController.GetCurrentAttackFlyData(1);
				baby.SetDamageAction(mModel.transform.position, hurt, false, false, data);
			}
		}
		if(mEffect != null)
		{
			FightSkillManager.GetInstance().PlayBoomEffect(mEffect, mModel.transform.position);
			FightSoundManager.Instance.PlaySound("force/sound/boom");
		}
		
		// Reached only when the main role and its model exist. The bomb then removes itself
		// whether or not anyone was in range.
		Destroy();
	}
	
	public override void SetDamageAction(Vector3 f, int hp, bool _bloom, bool beattackeffect, AttackFlyData _flydata)
	{
		if(mBoomAi != null)
		{
			// Lets the BoomAI react to the hit before the shared damage handling runs.
			mBoomAi.SetDamage();
		}
		base.SetDamageAction(f, hp, _bloom, beattackeffect, _flydata);
	}

	public override void Destroy ()
	{
		mBoomAi = null;
		mEffect = null;
		base.Destroy ();
	}
	
}
