/*
 * Pools and drives the floating number labels shown in battle. GetNumLabel takes a pooled or new
 * NumLabel, sets it up and adds it to the show list. Update then ticks every live label each
 * frame. A label that finishes its animation hands itself back through RecycleLabel, which returns
 * it to the pool or destroys it. Init must run before any other call, because it is the only place
 * the two lists are created.
 */
using UnityEngine;
using System.Collections.Generic;
public class BattleLabelManager : IMonoBase
{
    private Transform _container;
    public const int LabelNum = 20;
    List<NumLabel> mNumList;
    List<EffectLabel> mShowList;
    private static BattleLabelManager _self;
    /// <summary>
    /// Created lazily on first access; the getter does not call Init.
    /// </summary>
    public static BattleLabelManager Instance
    {
        get
        {
            if (_self == null)
            {
                _self = new BattleLabelManager();
            }
            return _self;
        }
    }
    public void Init()
    {
        ClassName = "BattleLabelManager";
        SceneScriptManager.Reg(this);
        _container = IHelp.GetUICamera().transform;
        mShowList = new List<EffectLabel>();
        mNumList = new List<NumLabel>();
    }
    public override void Update()
    {
        if (mShowList.Count == 0)
        {
            return;
        }
        // Walks backward because OnUpdate can end in RecycleLabel, which removes the current entry
        // from mShowList; a forward walk would skip the label after it.
        for (int i = mShowList.Count - 1; i >= 0; i--)
        {
            if (mShowList[i].Alive)
            {
                mShowList[i].OnUpdate();
            }
        }
        base.Update();
    }
    public void GetNumLabel(int type,int num, Vector3 position)
    {
        // A zero value shows no label at all.
        if (num == 0)
        {
            return;
        }
        NumLabel info = GetNumLabelList() ;
        info.SetState(type,num, position);
        info.Alive = true;
        mShowList.Add(info as EffectLabel);
    }
    public void  RecycleLabel(EffectLabel label)
    {
        // Every NumLabel gets this base type in its constructor, whatever display type SetState
        // later gives it, so all number labels reach the pool path.
        if(label.baseType == LabelType.RoleDamge)
        {
            RecycleNum(label as NumLabel);
        }
        mShowList.Remove(label);
    }
    
    void RecycleNum(NumLabel label)
    {
        // Caps the pool: with LabelNum 20 a label is still pooled while 20 are held, so the pool
        // tops out at 21 and later labels are destroyed.
        if (mNumList.Count > LabelNum)
        {
            label.Destroy();
            label = null;
            return;
        }
        label.LabelModel.transform.parent = _container;
        label.LabelModel.transform.localPosition = Vector3.zero;
        label.LabelModel.SetActive(false);
        
        mNumList.Add(label);
    }
    public NumLabel GetNumLabelList()
    {
        NumLabel nlabel;
        // Reuses the oldest pooled label first; otherwise it builds a new one, parents it to the
        // UI camera and keeps it hidden until its effect shows it.
        if (mNumList.Count != 0)
        {
            nlabel = mNumList[0];
            mNumList.RemoveAt(0);
            return nlabel;
        }
        UnityEngine.Object prefab = IResManager.Instance.GetRes("force/ui/battlelabel/numlabel", "numlabel");
        GameObject lobject = GameObjectTool.Instantiate(prefab) as GameObject;
        nlabel = new NumLabel(lobject);
        nlabel.LabelModel.transform.parent = _container;
        nlabel.LabelModel.transform.localScale = Vector3.one;
        nlabel.LabelModel.transform.localPosition = Vector3.one;
        nlabel.LabelModel.gameObject.SetActive(false);

        return nlabel;
    }
}
