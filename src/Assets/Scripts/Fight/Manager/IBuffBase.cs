/*
 * Represents one timed buff on a fight model. CreateBuff builds it and attaches its effect object
 * under the owner's model. OnUpdate counts its lifetime until it asks the owner to remove it,
 * after which OnDestroy releases the effect. The stat getters return the fixed field initialiser
 * values, whatever the buff type.
 */
using UnityEngine;

public class IBuffBase
{

    private int mBuffType = -1;
    /// <summary>
    /// Elapsed lifetime in seconds; it does not advance while the game is paused or the fight is
    /// over.
    /// </summary>
    private float mTimeIndex = 0;
    private float mContinueTime = 0;

    private GameObject mBuffModel;
    private IFightModel mOwner;

    #region build

    private int attack = 300;
    private float attPer = 0.3f;
    private float speed = 1.5f;
    private int crit = 30;
    private int miss = 50;
    
    #endregion

    public IBuffBase()
    {


    }

    public  void Init(int type, float time ,GameObject model, IFightModel owner)
    {
        mBuffType = type;
        mContinueTime = time;
        mBuffModel = model;
        mOwner = owner;
    }

    #region 获取属性

    public int GetBaseAtt()
    {
        return attack;
    }

    public float GetAttPer()
    {
        return attPer;
    }

    public float GetSpeed()
    {
        return speed;
    }

    public int GetCrit()
    {
        return crit;
    }

    public int GetMiss()
    {
        return miss;
    }
    
    #endregion

    public int GetBuffType()
    {
        return mBuffType;
    }

    public void OnUpdate()
    {
        if (IHelp.GetGamePause() == true || IHelp.GetFightOver() == true)
            return;

        mTimeIndex += Time.deltaTime;
        if (mTimeIndex >= mContinueTime)
        {
            if (mOwner != null)
                mOwner.RemoveBuff(this);
        }
    }

    public void OnDestroy()
    {
        // Returns the type to the unset value -1 it starts with.
        mBuffType = -1;
        if (mBuffModel != null)
        {
            GameObjectTool.Destroy(mBuffModel);
            mBuffModel = null;
        }

        mOwner = null;
    }

    public static IBuffBase CreateBuff(int type, float time, GameObject model, IFightModel owner)
    {
        IBuffBase buff = new IBuffBase();
        buff.Init(type, time, model, owner);
        model.transform.parent = owner.GetModel().transform;

        // Negating the NavMeshAgent baseOffset moves the effect from the raised model origin down
        // to the agent's ground level. For example, a baseOffset of 0.5 gives a local y of -0.5.
        // The owner's model must carry a NavMeshAgent.
        float localOffset = 0f - owner.GetModel().GetComponent<NavMeshAgent>().baseOffset;
        model.transform.localPosition = new Vector3(0f,localOffset, 0);

        int modelId = owner.heroId;
        Vector3 defaultScale = Vector3.one;
        // Bosses whose NPC model name contains that id string get a 3x scale; everything else uses
        // scale 1.
        if (owner.type == FightModelType.TypeBoss)
        {
            NpcData npcData = ConfigManager.Instance.NpcConfigClass.GetNpcData(modelId);
            if (npcData.model.Contains("1000004"))
            {
                defaultScale = new Vector3(3,3,3);
            }
        }
        model.transform.localScale = defaultScale;
        model.transform.localRotation = Quaternion.identity;
        return buff;
    }

    
}
