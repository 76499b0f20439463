/*
 * Keeps one lazily created instance that holds the current role and its RoleController, and passes
 * attack and numbered commands on to that controller. Until SetRole is called, or after UnLoad,
 * every command is dropped. mAttackPressed lets one attack command through; after that, attacks
 * are ignored until SetAttackPressed(false) or ResetCommand clears it.
 */
using UnityEngine;

/// <summary>
/// 玩家的操作命令, 转给当前主角的 RoleController
/// </summary>
public class CommandManager
{
	private GameObject mRole;

	private RoleController mRoleController;

	//本帧已经发过攻击命令, 由角色的攻击协程每帧放开
	private bool mAttackPressed;

	private static CommandManager _self;

	public static CommandManager GetInstance ()
	{
		if (_self != null) {
			return _self;
		}
		_self = new CommandManager ();
		return _self;
	}

	public void SetRole (GameObject role)
	{
		mRole = role;
		// If the role has no RoleController, this stays null and every command is dropped.
		mRoleController = role.GetComponent<RoleController> ();
	}

	public RoleController GetMainRoleController ()
	{
		if (mRole == null) {
			return null;
		}
		return mRoleController;
	}

	public void SetAttackCommand ()
	{
		RoleController ctr = GetMainRoleController ();
		if (ctr == null || mAttackPressed || ctr.GetState () == (int)ACTION_STATE.Die) {
			return;
		}
		mAttackPressed = true;
		ctr.SetAttackCommand ();
	}

	public void SetAttackPressed (bool pressed)
	{
		mAttackPressed = pressed;
	}

	public void SendCommand (int cmd)
	{
		RoleController ctr = GetMainRoleController ();
		if (ctr != null) {
			ctr.SendCommand (cmd);
		}
	}

	public void ResetCommand ()
	{
		mAttackPressed = false;
		SendCommand (-1);
	}

	public void UnLoad ()
	{
		mAttackPressed = false;
		mRole = null;
		mRoleController = null;
	}
}
