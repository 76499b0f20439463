/*
 * Plays a showcase pose on a lineup hero. PlayPose starts the "skill" clip and the skill sound and
 * resets the timer. Update then counts up to the effect delay and calls PlayEffect, which plays
 * the effect sound and spawns the effect at the hero. After that, Update waits for "skill" to stop
 * and switches to "stand". Init supplies the effect data, and GetPlayPosing reports whether this
 * cycle is still running.
 */
using UnityEngine;

/// <summary>
/// 主城阵容英雄的展示: 播放技能动作和技能音效, 延时后在身上放出技能特效和音效, 动作播完回到站立
/// </summary>
public class TeamRolePose : MonoBehaviour
{
	//特效存在的时间
	private const float EffectLifeTime = 3f;

	private string mEffect;
	private string mSound;
	private string mSkillSound;
	private float mEffectDelay;
	private Animation mAnim;
	private bool mPosing = false;
	private bool mEffectPlayed = false;
	private float mPoseTime;

	/// <summary>
	/// 技能的特效, 特效音效, 技能音效, 特效的延时(秒)
	/// </summary>
	public void Init(string effect, string sound, string skillsound, float effectDelay)
	{
		mEffect = effect;
		mSound = sound;
		mSkillSound = skillsound;
		mEffectDelay = effectDelay;
		mAnim = GetComponent<Animation>();
	}

	/// <summary>
	/// 是否正在播放展示动作
	/// </summary>
	public bool GetPlayPosing()
	{
		return mPosing;
	}

	public void PlayPose()
	{
		// PlayPose can run before Init, which is where mAnim is otherwise set, so the component is
		// fetched here too.
		if(mAnim == null)
		{
			mAnim = GetComponent<Animation>();
		}
		mPosing = true;
		mEffectPlayed = false;
		mPoseTime = 0f;
		if(mAnim != null)
		{
			mAnim.Play("skill");
		}
		if(!string.IsNullOrEmpty(mSkillSound))
		{
			FightSoundManager.Instance.PlaySound(mSkillSound);
		}
	}

	void Update()
	{
		if(!mPosing)
			return;
		mPoseTime += Time.deltaTime;
		if(!mEffectPlayed)
		{
			if(mPoseTime >= mEffectDelay)
			{
				mEffectPlayed = true;
				PlayEffect();
			}
			// Returning here means the end of the clip is checked only from the frame after the
			// effect fires. A delay longer than the clip therefore still plays the effect before
			// the hero returns to stand.
			return;
		}
		if(mAnim == null || !mAnim.IsPlaying("skill"))
		{
			mPosing = false;
			if(mAnim != null)
			{
				mAnim.Play("stand");
			}
		}
	}

	private void PlayEffect()
	{
		if(!string.IsNullOrEmpty(mSound))
		{
			FightSoundManager.Instance.PlaySound(mSound);
		}
		if(string.IsNullOrEmpty(mEffect))
			return;
		Object res = IResManager.Instance.GetRes(mEffect, ComTool.GetABNameByPath(mEffect));
		if(res == null)
			return;
		GameObject go = GameObjectTool.Instantiate(res);
		// The effect is parented to the hero's parent, not the hero, so it takes the hero's
		// position and rotation at spawn time but does not follow the hero afterwards.
		go.transform.parent = transform.parent;
		go.transform.position = transform.position;
		go.transform.rotation = transform.rotation;
		Destroy(go, EffectLifeTime);
	}
}
