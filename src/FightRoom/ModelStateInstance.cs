/*
 * Keeps a list of fight models and forwards Unity's Update and FixedUpdate from this single
 * IMonoBase to each model's OnUpdate and OnFixedUpdate. Other code adds and removes the models;
 * OnDestroy only drops the list, not the models.
 */
using UnityEngine; 
using System.Collections.Generic; 

public class ModelStateInstance : IMonoBase
{
    private List<IFightModel> mList;

    public void Init()
    {
        mList = new List<IFightModel>();
    }

    public void Add(IFightModel model)
    {
        mList.Add(model);
    }

    public void Remove(IFightModel model)
    {
        // Returns quietly after OnDestroy has cleared the list.
        if(mList == null)
            return;

        if (mList.Contains(model))
        {
            mList.Remove(model);
        }
    }

    public  override void Update()
    {
        if (mList != null)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                mList[i].OnUpdate();
            }
        }
        base.Update();
    }

    public override void FixedUpdate()
    {
        if (mList != null)
        {
            for (int i = 0; i < mList.Count; i++)
            {
                mList[i].OnFixedUpdate();
            }
        }
        base.FixedUpdate();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        if (mList != null)
        {
            mList.Clear();
            mList = null;
        }
    }
}
