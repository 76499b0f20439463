/*
 * Base component for a skill. Init must run first: it stores the skill data, its per-frame table,
 * and the attacker's type and position as they are at that moment. OnDestroy drops the data and
 * attacker references.
 */
using System.Collections.Generic;

public class ISkillMono : IMonoBase
{
	protected SkillData mSkillData;

	protected IFightModel mAttackModel;
	
	protected UnityEngine.Vector3 mAttackModelPosion;

	protected Dictionary<int, float> mFrameDic;

	protected int mRoleType = 1;

	protected int mSkillId = -1;
		
	public override void Start()
	{
		base.Start();
	}
	
	public virtual void Init(SkillData skillData, IFightModel model)
	{
		mSkillData = skillData;
		mAttackModel = model;
		
        mFrameDic = skillData.frame;
		
		mRoleType = mAttackModel.type;
		
		mAttackModelPosion = mAttackModel.GetPosition();
	}
	
	public override void Update()
	{
		base.Update();
	}
	
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		mSkillData = null;
		
		mAttackModel = null;
	}
}
