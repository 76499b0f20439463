/*
 * Drives a companion role each frame through its RoleController and NavMeshAgent. It moves toward
 * the enemy returned by RoleManager.GetNeastEnemy, stops within attack distance and attacks on a
 * timer. When there is no enemy, it follows the leader. Until SetAIData is called, the attack3 and
 * skill ranges are empty, so every roll gives a plain attack.
 */
using UnityEngine;

/// <summary>
/// 宝宝的AI: 有敌人时用寻路走向离主角最近的敌人并按攻击间隔出手
/// (AI数据的随机区间和冷却决定普攻, 三连击或技能), 没有敌人时跟着主角
/// </summary>
public class BabyAIAgent : MonoBehaviour
{
	private const int Command_Attack = 303;

	private const int State_None = -1;

	private const int State_Move = 100;

	//跟随时离主角的距离
	private const float FollowDistance = 2.5f;

	private RoleController mController;

	private NavMeshAgent mAgent;

	private RoleController mLeader;

	private float mAttackDistance = 3f;

	private float mTimeForAttack = 1f;

	//随机数(0-100)落在哪个区间就用哪种攻击, 不在任何区间时这次不出手
	private float mAttackMin = 0f;

	private float mAttackMax = 100f;

	private float mAttack3Min;

	private float mAttack3Max;

	private float mSkillMin;

	private float mSkillMax;

	private float mSkillCD;

	private float mAttack3CD;

	private float mAttackIndex;

	private float mSkillIndex;

	private float mAttack3Index;

	void Awake ()
	{
		mController = GetComponent<RoleController> ();
		mAgent = GetComponent<NavMeshAgent> ();
	}

	public void SetLeader (RoleController leader)
	{
		mLeader = leader;
	}

	public void SetAttackDistance (float distance)
	{
		mAttackDistance = distance;
	}

	public void SetTimeForAttack (float time)
	{
		mTimeForAttack = time;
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
		if (IHelp.GetGamePause () || IHelp.GetFightOver () || IHelp.GetPlayWinAction ()) {
			StopMove ();
			return;
		}
		int state = mController.GetState ();
		if (state == (int)ACTION_STATE.Die) {
			return;
		}
		float dt = Time.deltaTime;
		mAttackIndex += dt;
		mSkillIndex += dt;
		mAttack3Index += dt;
		// The timers advance before this check, so cooldowns keep running while the role is in any
		// other state. In those states the agent is stopped and the AI waits.
		if (state != State_None && state != State_Move) {
			StopMove ();
			return;
		}
		Transform enemy = RoleManager.Instance.GetNeastEnemy ();
		if (enemy != null) {
			Vector3 dir = enemy.position - transform.position;
			dir.y = 0;
			RoleController enemyCtr = enemy.GetComponent<RoleController> ();
			// Measured edge to edge on the ground plane. For example, centers 5 apart with radii
			// 0.5 and 0.5 give 4, which is above the default attack distance of 3, so the role
			// still moves closer.
			float dis = dir.magnitude - enemyCtr.GetRoleNavRadius () - mController.GetRoleNavRadius ();
			if (dis > mAttackDistance) {
				MoveTo (enemy.position, state);
				return;
			}
			Stand (state);
			if (dir != Vector3.zero) {
				transform.forward = dir.normalized;
			}
			if (mAttackIndex < mTimeForAttack) {
				return;
			}
			mAttackIndex = 0f;
			Attack ();
			return;
		}
		if (mLeader == null || !mLeader.gameObject.activeInHierarchy) {
			Stand (state);
			return;
		}
		Vector3 offset = mLeader.transform.position - transform.position;
		offset.y = 0;
		if (offset.magnitude > FollowDistance) {
			MoveTo (mLeader.transform.position, state);
		} else {
			Stand (state);
		}
	}

	private void Attack ()
	{
		// Example with attack [0,60), attack3 [60,80) and skill [80,100): a roll of 85 casts the
		// skill if its cooldown is over, and otherwise falls back to a plain attack.
		float r = Random.Range (0f, 100f);
		bool attack = r >= mAttackMin && r < mAttackMax;
		bool attack3 = r >= mAttack3Min && r < mAttack3Max;
		bool skill = r >= mSkillMin && r < mSkillMax;
		if (skill && mSkillIndex >= mSkillCD) {
			mSkillIndex = 0f;
			mController.ForcePlaySkill ();
		} else if (attack3 && mAttack3Index >= mAttack3CD) {
			//三连击
			mAttack3Index = 0f;
			for (int i = 0; i < 3; i++) {
				mController.SendCommand (Command_Attack);
			}
		} else if (attack || attack3 || skill) {
			// A roll outside every range sends nothing, and the attack timer is already reset, so
			// the next try waits a full interval.
			mController.SendCommand (Command_Attack);
		}
	}

	private void MoveTo (Vector3 pos, int state)
	{
		if (mAgent.enabled) {
			mAgent.SetDestination (pos);
		}
		// SetCommandMove is sent only when the role is not already moving; Stand likewise sends
		// SetCommandNone only when leaving the move state.
		if (state != State_Move) {
			mController.SetCommandMove ();
		}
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
