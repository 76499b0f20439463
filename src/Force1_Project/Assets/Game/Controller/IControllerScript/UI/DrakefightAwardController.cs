/// <summary>
/// Opens the drake fight award window through one shared controller, building the
/// UIDrakesfightAward view once. It also holds an IsLW flag that callers set and read; the flag
/// survives DestroyUI, which clears only the view reference.
/// </summary>
public class DrakefightAwardController:IController
{

    private UIDrakesfightAward mDrakesfightAward;

    /// <summary>
    /// Defaults to false and changes only through IsLW.
    /// </summary>
    private bool mIsLW;
    
    private DrakefightAwardController()
    {
    }
    
    private static DrakefightAwardController _self = null;
    
    public static DrakefightAwardController getInstance()
    {
        if (_self == null)
        {
            _self = new DrakefightAwardController();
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
        return 0;
    }

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/drakesfight/uiDrakesFightAward";
    }
    
    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        // Kept so that DestroyUI can drop the reference once the base has torn the window down.
        mDrakesfightAward = new UIDrakesfightAward();
        InitUI(mDrakesfightAward); 
    }

    public bool IsLW
    {
        get
        {
            return mIsLW;
        }
        set
        {
            mIsLW = value;
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        mDrakesfightAward = null;
    }


}
