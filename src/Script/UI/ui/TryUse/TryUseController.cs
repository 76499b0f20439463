/*
 * Singleton controller for the try-use popup. SetType and SetId store an int type and id for the
 * view to read. InitUI builds a UITryUse view once and keeps it in mUITryUse, and DestroyUI defers
 * to the base.
 */
using UnityEngine;

/// <summary>
/// 试用界面控制器
/// </summary>
public class TryUseController : IController 
{
    private UITryUse mUITryUse;
    /// <summary>
    /// Both values start at -1 until their setters run.
    /// </summary>
    private int mType = -1;
    private int mId = -1;

    private TryUseController() { }
    private static TryUseController _self = null;
    public static TryUseController getInstance()
    {
        if (_self == null)
        {
            _self = new TryUseController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {
	
        return true;
    }
    public override int GetPopEffect()
    {
        return 1;
    }

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
	
        return "force/ui/tryuse/tryuseui";
    }

    public  void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUITryUse = new UITryUse();
        base.InitUI(mUITryUse);
    }

    public override void DestroyUI()
    {
        // mType and mId are not reset here, so they carry over to the next opening unless set
        // again.
        base.DestroyUI();
    }

    public void SetType(int type)
    {
        mType = type;
    }
    public int GetType()
    {
        return mType;
    }
    public void SetId(int id)
    {
        mId = id;
    }
    public int GetId()
    {
        return mId;
    }
}
