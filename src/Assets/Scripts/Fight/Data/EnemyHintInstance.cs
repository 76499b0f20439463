/*
 * Holds fight constants and two per-frame drivers. EffectDelayInstance ticks a list of
 * DelayEffectMono timers, and each timer asks FightSkillManager to remove it once its time runs
 * out. EnemyHintInstance ticks a list of EnemyHint arrows. CreatHint builds an EnemyHint that
 * shows its root object only while its target is off screen, placing and turning the arrow along
 * the owner-target direction. When the owner or target reaches state 500 or the target's model is
 * gone, the hint marks itself dead, and EnemyHintInstance destroys it and drops it on its next
 * Update.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class FightModelType
{
    /// <summary>
    /// Values compared against IFightModel.type; TypeBoss selects the boss scale check in
    /// IBuffBase.CreateBuff.
    /// </summary>
    public const int TypeRole = 0;
    public const int TypeNpc = 1;
    public const int TypeBoss = 2;
	public const int TypeBaby = 3;

}

public class FightSpeed
{
    public const float SpeedWalk = 12;
    public const float SpeedAttack = 12f;

    public const float SpeedDan = 13f;


}

public class EnemyHintRange
{
    /// <summary>
    /// Multipliers for EnemyHint: the unit owner-target direction is scaled by these to give the
    /// hint's local position.
    /// </summary>
    public const float RangX = 300f;
    public const float RangY = 300f;
}

public class FightSceneDefine
{
    public const float YOffset = 6.75f;
}

public class FightAttackDefine
{
    public const float Attack1 = 0.9f;
    public const float Attack2 = 1.0f;
    public const float Attack3 = 1.2f;
	public const float Attack4 = 1.5f;
    public const float AttackPerMin = -0.05f;
    public const float AttackPerMax = 0.05f;
    public const float BoomPer = 20f;
}
public class EaseiTween
{
    public const string easeInQuad = "easeInQuad";
    public const string easeOutQuad = "easeOutQuad";
    public const string easeInOutQuad = "easeInOutQuad";
    public const string easeInCubic = "easeInCubic";
    public const string easeOutCubic = "easeOutCubic";
    public const string easeInOutCubic = "easeInOutCubic";
    public const string easeInQuart = "easeInQuart";
    public const string easeOutQuart = "easeOutQuart";
    public const string easeInOutQuart = "easeInOutQuart";
    public const string easeInQuint = "easeInQuint";
    public const string easeOutQuint = "easeOutQuint";
    public const string easeInOutQuint = "easeInOutQuint";
    public const string easeInSine = "easeInSine";
    public const string easeOutSine = "easeOutSine";
    public const string easeInOutSine = "easeInOutSine"; 
    public const string easeInExpo = "easeInExpo";
    public const string easeOutExpo = "easeOutExpo";
    public const string easeInCirc = "easeInCirc";
    public const string easeOutCirc = "easeOutCirc";
    public const string easeInOutCirc = "easeInOutCirc";
    public const string easeInOutExpo = "easeInOutExpo";
    public const string linear = "linear";
    public const string spring = "spring";
    public const string bounce = "bounce";
    public const string easeInBack = "easeInBack";
    public const string easeOutBack = "easeOutBack";
    public const string easeInOutBack = "easeInOutBack";
    public const string elastic = "elastic"; 
    public const string punch = "punch";
}
public class DelayEffectMono
{
    /// <summary>
    /// Seconds accumulated from Time.deltaTime and compared against mMaxTime, so the value passed
    /// to Init is measured in seconds.
    /// </summary>
    private float mTime;
    private float mMaxTime;
    private GameObject mEffect;
    public DelayEffectMono()
    {
        
    }
    public void Init(float _maxFrame,GameObject effect)
    {
        mMaxTime = _maxFrame;
        mEffect = effect;

    }

    /// <summary>
    /// Counting stops while no effect is attached. Once the elapsed time reaches the limit, removal
    /// goes through FightSkillManager rather than through the owning list directly.
    /// </summary>
    public void OnUpdate()
    {
        if(mEffect == null)
            return;
        mTime += Time.deltaTime;
        if(mTime >= mMaxTime)
            FightSkillManager.GetInstance().RemoveDelayEffect(this);
    }

    public void Destroy()
    {
        if (mEffect != null)
        {
            GameObjectTool.Destroy(mEffect);
            mEffect = null;
        }
    }
}
public class EffectDelayInstance : IMonoBase
{
    private List<DelayEffectMono> mList;

    public EffectDelayInstance()
    {
        
    }
    public void Init()
    {
        mList = new List<DelayEffectMono>();
    }

    public override void Start()
    {
        base.Start();
    }

    public void Add(DelayEffectMono delayEffect)
    {
        mList.Add(delayEffect);
    }

    /// <summary>
    /// Destroys the effect's object even when it was not in the list.
    /// </summary>
    public void Remove(DelayEffectMono delayEffect)
    {
        if (mList.Contains(delayEffect))
        {
            mList.Remove(delayEffect);
        }
        delayEffect.Destroy();
        delayEffect = null;
    }


    public override void Update()
    {
        
        base.Update();
        if(mList == null)
            return;
        for (int i =0; i < mList.Count ; ++i)
        {
            mList[i].OnUpdate();
        }
    }

    /// <summary>
    /// Destroys every pending effect's object before dropping the list, so effects still waiting
    /// are not left in the scene.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        if (mList == null)
            return;
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].Destroy();
            mList[i] = null;
        }
        mList.Clear();
        mList = null;
    }
}
public class EnemyHintInstance : IMonoBase
{


    private List<EnemyHint> mHintList;

    private Vector3 _offect;
    public void SetOffect(Vector3 offect)
    {
        _offect = offect;
    }

	public void Init()
	{
        mHintList = new List<EnemyHint>();
	}

	public void Add( EnemyHint model )
	{
		mHintList.Add( model );
	}
	public void Remove( EnemyHint hint )
	{
		if( mHintList == null )
			return;
		if( mHintList.Contains( hint ))
		{
			mHintList.Remove( hint );
		}
		else
		{
			Debug.LogError("Cant Find Hint");
		}
	}

    /// <summary>
    /// Walks backwards so that RemoveAt on a dead hint does not shift the next unvisited entry. A
    /// dead hint first gets OnDestory, which destroys its root object, and is then removed.
    /// </summary>
    public override void Update()
    {
        if (mHintList != null)
        {
            for (int i = mHintList.Count - 1; i >= 0; i--)
            {
                if (mHintList[i].isAlive)
                {
                    mHintList[i].OnUpdate();
                }
                else
                {
                    mHintList[i].OnDestory();
					mHintList.RemoveAt(i);
                }
            }
        }

        base.Update();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
		if( mHintList != null )
		{
			for (int i = mHintList.Count - 1; i >= 0; i--)
			{
				mHintList[i].OnDestory();
			}
			mHintList.Clear();
			mHintList = null;
		}
    }
}

public class EnemyHint
{
    public GameObject root;
    public Transform transform;

    public IFightModel target;
    private RoleController _owner;
	public bool isAlive;

    private Camera mMainCamera;
    private GameObject hint;
    private float mRangX;
    private float mRangY;

	private Vector3 offect;

	private int isboss = 0;
	private Transform bossTag = null;
	/// <summary>
	/// An isboss of 1 makes Init look up a "tag" child, and OnUpdate resets its rotation each time
	/// the hint reappears. The model must have a "pic" child, which is used as the turning arrow.
	/// </summary>
	public static EnemyHint CreatHint(int isboss,IFightModel target,GameObject model,Vector3 offect)
	{
	    EnemyHint enemyHint = new EnemyHint();
	    enemyHint.target = target;
		enemyHint.root = model;
		enemyHint.offect =offect;
		enemyHint.transform = model.transform;
		enemyHint.isboss = isboss;

	    enemyHint.Init();
	    return enemyHint;
	}



    public void Init()
    {
        // The owner is the main role controller at creation time; its position is one end of the
        // hint direction.
        _owner = CommandManager.GetInstance().GetMainRoleController();
        hint = root.transform.Find("pic").gameObject;

		if (isboss == 1) {
			bossTag = root.transform.Find("tag");
		}


        mMainCamera = IHelp.GetMainCamera();

        mRangX = EnemyHintRange.RangX;
        mRangY = EnemyHintRange.RangY;

		isAlive = true;
    }

    public void OnUpdate()
    {
        if (this.CanSeekEnemy())
        {
            this.SignHint();
            // SetActive is called only when the visibility changes, not every frame.
            if (!root.gameObject.activeSelf)
            {
                root.SetActive(true);
                if (isboss == 1)
                {
                    bossTag.rotation = Quaternion.identity;
                }
            }
        }
        else
        {
            if (root.gameObject.activeSelf)
                root.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true when the hint should show: the target is alive but off screen. State 500 on the
    /// owner or target, or a missing target model, also sets isAlive false so that
    /// EnemyHintInstance removes the hint. With no target controller, the sight test is skipped and
    /// the hint shows.
    /// </summary>
    private bool CanSeekEnemy()
    {
      
        if (_owner.GetState() == 500 || target.GetModel() == null)
        {
			isAlive = false;
            return false;
        }
			
        if (target != null && target.GetController() != null)
        {
            if (target.GetController().GetState() == 500)
            {
                target = null;
				isAlive = false;
                return false;
            }

            if (this.CanInSight())
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Projects the target into screen pixels; any coordinate outside 0..Screen.width or
    /// 0..Screen.height counts as out of sight. Without a camera it reports in sight, which keeps
    /// the hint hidden.
    /// </summary>
    public bool CanInSight()
    {
        bool isInSight = true;
        if (mMainCamera != null)
        {
            Vector3 vec3
                = mMainCamera.WorldToScreenPoint(target.GetModel().transform.position);
            if (vec3.x < 0 || vec3.x > Screen.width || vec3.y > Screen.height || vec3.y < 0)
                return false;
        }

        return isInSight;
    }

    private void SignHint()
    {
        if (target == null || target.GetModel() == null)
            return;

        // The direction runs from the target to the owner, flattened to the ground plane and
        // normalised. For example, a difference of (3, y, 4) becomes (0.6, 0, 0.8), which puts
        // root at (180, 240, 0) with range 300 and maps world z onto local y.
        Vector3 dis = _owner.transform.localPosition - target.GetModel().transform.localPosition;
        dis.y = 0;

        dis.Normalize();

        root.transform.localPosition =
            new Vector3(dis.x * mRangX,
                        dis.z * mRangY);

        #region rote

        Vector3 v = hint.transform.rotation.eulerAngles;
        bool isLeft = false;
        if (dis.x < 0)
        {
            isLeft = true;
        }

        v.y = 0;
        // Atan only covers -90..90 degrees, so 180 is added when dis.x is negative to reach the
        // left half. For (0.6, 0, 0.8) the angle is about 53.13 plus offect.z. When dis.x is 0 the
        // division is infinite and Atan gives ±90. An all-zero dis is skipped below, which keeps
        // the previous rotation.
        v.z = Mathf.Atan(dis.z / dis.x) * 180f / Mathf.PI;
        v.z += offect.z;
        if (isLeft)
            v.z += 180f;

        if (dis != Vector3.zero)
            hint.transform.rotation = Quaternion.Euler(v);
        #endregion
    }

    /// <summary>
    /// Destroys the root object and clears references; EnemyHintInstance calls this when the hint
    /// is dead or the container is destroyed.
    /// </summary>
    public void OnDestory()
    {
        GameObjectTool.Destroy(root);
        root = null;
        transform = null;
        target = null;
        _owner = null;
        mMainCamera = null;
        hint = null;
    }

}
