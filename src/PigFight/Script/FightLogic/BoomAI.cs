/*
 * Runs the fuse of a self-destructing enemy and invokes the explosion callback once, when the fuse
 * time has elapsed. SetCallBack arms the component and resets the fuse, and Update does nothing
 * until it is called. The fuse lights through SetDamage or when the current main role comes within
 * BoomDistance. It does not advance while the game is paused, the fight is over or the role is
 * dead.
 */
using UnityEngine;

/// <summary>
/// 自爆怪: 被打到或者走到主角身边(爆炸范围内)后点燃引信, 引信烧完时爆炸(回调一次)
/// 引信中被打死就不再爆炸
/// </summary>
public class BoomAI : MonoBehaviour
{
	//爆炸范围, 与 NpcFightModel 的爆炸伤害范围一致
	private const float BoomDistance = 4f;

	private VoidDelegate mCallBack;
	private float mBoomTime;
	private float mBoomIndex;
	private bool mFired = false;
	private bool mBoomed = false;
	private RoleController mController;

	void Awake()
	{
		mController = GetComponent<RoleController>();
	}

	/// <summary>
	/// 爆炸的回调和引信时间(秒)
	/// </summary>
	public void SetCallBack(VoidDelegate callback, float boomtime)
	{
		mCallBack = callback;
		mBoomTime = boomtime;
		mBoomIndex = 0f;
		mFired = false;
		mBoomed = false;
	}

	/// <summary>
	/// 被攻击时点燃引信
	/// </summary>
	public void SetDamage()
	{
		mFired = true;
	}

	void Update()
	{
		if(mBoomed || mCallBack == null)
			return;
		if(IHelp.GetGamePause() || IHelp.GetFightOver())
			return;
		if(mController != null && mController.GetState() == (int)ACTION_STATE.Die)
			return;
		if(!mFired)
		{
			RoleController role = RoleManager.Instance.GetCurrentMainRole();
			if(role != null && Vector3.Distance(role.transform.position, transform.position) < BoomDistance)
			{
				mFired = true;
			}
			return;
		}
		mBoomIndex += Time.deltaTime;
		if(mBoomIndex >= mBoomTime)
		{
			// mBoomed is set before the call, so later frames return at the top.
			mBoomed = true;
			VoidDelegate callback = mCallBack;
			mCallBack = null;
			callback();
		}
	}
}
