/*
 * Keeps one lazily created instance that holds the main-side roles, the enemies and the current
 * main role for a fight. Both lists drop destroyed controllers, which Unity's == reports as null,
 * whenever roles are added or listed, and a role is never added twice. GetNeastEnemy scans the
 * enemies for the closest living one. SetEnemeyStop and ResumeEnemy pause and restart enemies
 * through their state commands and NavMeshAgents.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 战斗中的角色: 主角一方(英雄, 宝宝)和敌人
/// </summary>
public class RoleManager
{
	//攻击特效等临时物体的存在时间
	private const float DelayDestroyTime = 2f;

	private List<RoleController> mMainRoles = new List<RoleController> ();

	private List<RoleController> mEnemyRoles = new List<RoleController> ();

	private RoleController mMainRole;

	private static RoleManager _self;

	public static RoleManager Instance {
		get {
			if (_self == null) {
				_self = new RoleManager ();
			}
			return _self;
		}
	}

	public void AddMainRole (RoleController ctr)
	{
		mMainRoles.RemoveAll (IsGone);
		if (ctr != null && !mMainRoles.Contains (ctr)) {
			mMainRoles.Add (ctr);
		}
	}

	public void SetMainRole (RoleController ctr)
	{
		mMainRole = ctr;
		AddMainRole (ctr);
	}

	public RoleController GetCurrentMainRole ()
	{
		// Unity's == treats a destroyed role as null, so a destroyed main role gives a true null
		// here rather than the dead object.
		if (mMainRole == null) {
			return null;
		}
		return mMainRole;
	}

	public Vector3 GetMainRolePos ()
	{
		// With no main role, or a destroyed one, the result is the origin, which callers cannot
		// tell apart from a role standing at (0,0,0).
		if (mMainRole == null) {
			return Vector3.zero;
		}
		return mMainRole.transform.position;
	}

	/// <summary>
	/// 主角一方的角色(英雄, 宝宝)
	/// </summary>
	public List<RoleController> GetMainRoles ()
	{
		mMainRoles.RemoveAll (IsGone);
		// The manager's own list is returned, not a copy, so a caller that changes it changes the
		// manager.
		return mMainRoles;
	}

	public List<RoleController> GetEnemyRoles ()
	{
		mEnemyRoles.RemoveAll (IsGone);
		return mEnemyRoles;
	}

	public void AddEnemyRole (RoleController ctr)
	{
		mEnemyRoles.RemoveAll (IsGone);
		if (ctr != null && !mEnemyRoles.Contains (ctr)) {
			mEnemyRoles.Add (ctr);
		}
	}

	public void DeleteEnemyRole (RoleController ctr)
	{
		// Removing a role that is not in the list does nothing; the pruning that follows still
		// drops destroyed enemies.
		mEnemyRoles.Remove (ctr);
		mEnemyRoles.RemoveAll (IsGone);
	}

	/// <summary>
	/// 离主角最近的活着的敌人
	/// </summary>
	public Transform GetNeastEnemy ()
	{
		if (mMainRole == null) {
			return null;
		}
		Vector3 pos = mMainRole.transform.position;
		Transform neast = null;
		float min = float.MaxValue;
		// The list is not pruned here, so IsGone inside the loop skips destroyed entries. Distance
		// is measured in full 3D, height included.
		for (int i = 0; i < mEnemyRoles.Count; i++) {
			RoleController ctr = mEnemyRoles [i];
			if (IsGone (ctr) || !ctr.gameObject.activeInHierarchy || ctr.GetState () == (int)ACTION_STATE.Die) {
				continue;
			}
			float dis = Vector3.Distance (pos, ctr.transform.position);
			if (dis < min) {
				min = dis;
				neast = ctr.transform;
			}
		}
		return neast;
	}

	/// <summary>
	/// 所有敌人停止行动 (新手引导, 战斗失败)
	/// </summary>
	public void SetEnemeyStop ()
	{
		mEnemyRoles.RemoveAll (IsGone);
		for (int i = 0; i < mEnemyRoles.Count; i++) {
			RoleController ctr = mEnemyRoles [i];
			if (ctr.GetState () == (int)ACTION_STATE.Die) {
				continue;
			}
			ctr.SetCommandStop ();
			NavMeshAgent agent = ctr.GetComponent<NavMeshAgent> ();
			if (agent != null && agent.enabled) {
				agent.Stop ();
			}
		}
	}

	/// <summary>
	/// 敌人恢复行动
	/// </summary>
	public void ResumeEnemy ()
	{
		mEnemyRoles.RemoveAll (IsGone);
		for (int i = 0; i < mEnemyRoles.Count; i++) {
			RoleController ctr = mEnemyRoles [i];
			// Only enemies in state Stop are resumed, so those that were already dead when stopped
			// stay as they are.
			if (ctr.GetState () != (int)ACTION_STATE.Stop) {
				continue;
			}
			ctr.SetCommandNone ();
			NavMeshAgent agent = ctr.GetComponent<NavMeshAgent> ();
			if (agent != null && agent.enabled) {
				agent.Resume ();
			}
		}
	}

	public void DelayDestroy (GameObject go)
	{
		// Any object can be passed; it is destroyed 2 seconds later.
		Object.Destroy (go, DelayDestroyTime);
	}

	private static bool IsGone (RoleController ctr)
	{
		return ctr == null;
	}
}
