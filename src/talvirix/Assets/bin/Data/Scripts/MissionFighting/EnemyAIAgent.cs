/*
 * Each frame, Update advances three timers and then does one of four things: it waits out a skill
 * warning, keeps the enemy standing while its role is busy, chases the target through the
 * NavMeshAgent, or, within attack distance, faces the target and calls Attack every mTimeForAttack
 * seconds. Attack draws one number in [0,100) and checks it against the three ranges set by
 * SetAIData, and then picks a ready skill, a ready triple attack or a plain attack, in that order.
 * The target falls back to CommandManager's main role when it is unset, inactive or dead. Without
 * a RoleController and a NavMeshAgent on the same object, Update does nothing.
 */
using UnityEngine;

/// <summary>
/// 怪物的AI: 用寻路走向目标(主角或打它的角色), 进入攻击距离后按攻击间隔出手,
/// 由AI数据的随机区间和冷却决定普攻, 三连击或技能(技能先预警)
/// </summary>
public class EnemyAIAgent : MonoBehaviour
{
	private const int Command_Attack = 303;

	private const int State_None = -1;

	private const int State_Move = 100;

	private RoleController mController;

	private NavMeshAgent mAgent;

	private RoleAction mRoleAction;

	private RoleController mTarget;

	private float mAttackDistance = 3f;

	private float mTimeForAttack = 1f;

	private float mTimeForWarning;

	//随机数(0-100)落在哪个区间就用哪种攻击, 不在任何区间时这次不出手
	private float mAttackMin = 0f;

	private float mAttackMax = 100f;

	private float mAttack3Min;

	private float mAttack3Max;

	private float mSkillMin;

	private float mSkillMax;

	private float mSkillCD;

	private float mAttack3CD;

	/// <summary>
	/// Seconds since the last attack, skill and triple attack. They start at 0, so a skill with a
	/// cooldown waits that long after the agent begins updating.
	/// </summary>
	private float mAttackIndex;

	private float mSkillIndex;

	private float mAttack3Index;

	private bool mWarning;

	private float mWarningIndex;

	void Awake ()
	{
		mController = GetComponent<RoleController> ();
		mAgent = GetComponent<NavMeshAgent> ();
		mRoleAction = GetComponent<RoleAction> ();
	}

	public void SetTarget (RoleController target)
	{
		mTarget = target;
	}

	public void SetAttackDistance (float distance)
	{
		mAttackDistance = distance;
	}

	public void SetSpeed (float speed)
	{
		if (mAgent != null) {
			mAgent.speed = speed;
		}
	}

	public void SetTimeForAttack (float time)
	{
		mTimeForAttack = time;
	}

	public void SetTimeForWarning (float time)
	{
		mTimeForWarning = time;
	}

	public void SetAIData (float attackMin, float attackMax, float attack3Min, float attack3Max, float skillMin, float skillMax, float skillCD, float attack3CD)
	{
		mAttackMin = attackMin;
		mAttackMax = attackMax;
		mAttack3Min = attack3Min;
		mAttack3Max = attack3Max;
		mSkillMin = skillMin;
		mSkillMax = skillMax;
		mSkillCD = skillCD;
		mAttack3CD = attack3CD;
	}

	void Update ()
	{
		if (mController == null || mAgent == null) {
			return;
		}
		// This returns before the timers advance, so no cooldown runs down while the game is
		// paused, the fight is over or the win animation plays.
		if (IHelp.GetGamePause () || IHelp.GetFightOver () || IHelp.GetPlayWinAction ()) {
			StopMove ();
			return;
		}
		int state = mController.GetState ();
		// A dead enemy drops any pending warned skill.
		if (state == (int)ACTION_STATE.Die) {
			mWarning = false;
			return;
		}
		float dt = Time.deltaTime;
		mAttackIndex += dt;
		mSkillIndex += dt;
		mAttack3Index += dt;
		if (mWarning) {
			//预警中, 站着不动, 时间到了放技能
			StopMove ();
			mWarningIndex += dt;
			if (mWarningIndex >= mTimeForWarning) {
				mWarning = false;
				// If the enemies were stopped during the warning, the skill is not cast, but its
				// cooldown was already reset when the warning began.
				if (state != (int)ACTION_STATE.Stop) {
					mController.ForcePlaySkill ();
				}
			}
			return;
		}
		// Only idle (-1) or moving (100) lets the AI act. Any other state keeps it standing in
		// place.
		if (state != State_None && state != State_Move) {
			StopMove ();
			return;
		}
		RoleController target = GetTarget ();
		if (target == null) {
			Stand (state);
			return;
		}
		Vector3 dir = target.transform.position - transform.position;
		dir.y = 0;
		// This is the gap between the edges of the two nav radii. For example, centres 5 apart
		// with radii 0.5 and 1 give 3.5, which with the default attack distance of 3 still chases.
		float dis = dir.magnitude - target.GetRoleNavRadius () - mController.GetRoleNavRadius ();
		if (dis > mAttackDistance) {
			if (mAgent.enabled) {
				mAgent.SetDestination (target.transform.position);
			}
			if (state != State_Move) {
				mController.SetCommandMove ();
			}
			return;
		}
		Stand (state);
		// Since dir.y is 0, the enemy only turns about the vertical axis. The check avoids
		// normalizing a zero vector when both stand on the same spot.
		if (dir != Vector3.zero) {
			transform.forward = dir.normalized;
		}
		// mAttackIndex keeps counting while the enemy chases, so an enemy that arrives after a
		// long chase attacks at once.
		if (mAttackIndex < mTimeForAttack) {
			return;
		}
		mAttackIndex = 0f;
		Attack ();
	}

	private void Attack ()
	{
		float r = Random.Range (0f, 100f);
		bool attack = r >= mAttackMin && r < mAttackMax;
		bool attack3 = r >= mAttack3Min && r < mAttack3Max;
		bool skill = r >= mSkillMin && r < mSkillMax;
		// The ranges may overlap. With skill 0–20, attack3 20–50 and attack 0–100, r = 10 casts
		// the skill if its cooldown is over and otherwise gives a plain attack. An r outside all
		// three ranges means no attack this time, but mAttackIndex has already been reset.
		if (skill && mSkillIndex >= mSkillCD) {
			mSkillIndex = 0f;
			// With a warning time and a RoleAction, the skill is delayed: mWarning makes Update
			// hold the enemy still for mTimeForWarning seconds before calling ForcePlaySkill.
			if (mTimeForWarning > 0f && mRoleAction != null) {
				mWarning = true;
				mWarningIndex = 0f;
				mRoleAction.Warning ();
			} else {
				mController.ForcePlaySkill ();
			}
		} else if (attack3 && mAttack3Index >= mAttack3CD) {
			//三连击
			mAttack3Index = 0f;
			for (int i = 0; i < 3; i++) {
				mController.SendCommand (Command_Attack);
			}
		} else if (attack || attack3 || skill) {
			//技能, 三连击冷却中时用普攻
			mController.SendCommand (Command_Attack);
		}
	}

	private RoleController GetTarget ()
	{
		// This also replaces a target given by SetTarget once that target dies or is deactivated.
		if (!CanTarget (mTarget)) {
			mTarget = CommandManager.GetInstance ().GetMainRoleController ();
		}
		if (!CanTarget (mTarget)) {
			return null;
		}
		return mTarget;
	}

	private bool CanTarget (RoleController ctr)
	{
		return ctr != null && ctr.gameObject.activeInHierarchy && ctr.GetState () != (int)ACTION_STATE.Die;
	}

	private void Stand (int state)
	{
		StopMove ();
		if (state == State_Move) {
			mController.SetCommandNone ();
		}
	}

	private void StopMove ()
	{
		if (mAgent != null && mAgent.enabled) {
			mAgent.Stop ();
		}
	}
}
