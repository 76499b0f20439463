/// <summary>
/// Runs the drake fight window and a one-second countdown driven by DrakeTimerMono, which InitMono
/// registers with SceneScriptManager. Each tick calls Timer, which counts mTime down and fires the
/// SetTimerCallBack callback. It then calls TimerJia, which bumps TimeStart and fires the start
/// callback. ResetTime loads the countdown and GetTime reads it. DestroyMono unregisters the mono,
/// and DestroyUI clears the view, callbacks and start count.
/// </summary>
public class DrakesfightController : IController
{
    
    public const string drakeFight_1 = "drakeFight_1";
    
    public const string drakeFight_2 = "drakeFight_2";
    
    public const string drakeFight_3 = "drakeFight_3";

    public const string drakeFight_position = "drakeFight_position";

    public const string drakeFight_Chargeposition = "drakeFight_Chargeposition";

    public const string drakeFight_ClickFormation = "drakeFight_ClickFormation";

    private UIDrakesfight mUIDrakesfight;

    private bool mIsXXQ;

    private DrakeTimerMono mDrakeTimerMono;

    /// <summary>
    /// Counted down in ticks of about one second. It stays at 0 until ResetTime sets it.
    /// </summary>
    private int mTime;

    private VoidDelegate mTimerCallBack;

    private VoidDelegate mTimerCallBackStart;

    private int mTimeStart;


    private DrakesfightController()
    {
    }

    private static DrakesfightController _self = null;

    public static DrakesfightController getInstance()
    {
        if (_self == null)
        {
            _self = new DrakesfightController();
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
        return "force/ui/drakesfight/uiDrakesfight";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIDrakesfight = new UIDrakesfight();
        InitUI(mUIDrakesfight);
    }


    public bool IsXXQ
    {
        get
        {
            return mIsXXQ;
        }
        set
        {
            mIsXXQ = value;
        }
    }


    public override void DestroyUI()
    {
        base.DestroyUI();
        mUIDrakesfight = null;
        mTimeStart = 0;
        mDrakeTimerMono = null;
        mTimerCallBackStart = null;
        mTimerCallBack = null;
    }

    public VoidDelegate TimerCallBackStart
    {
        get
        {
            return mTimerCallBackStart;
        }
        set
        {
            mTimerCallBackStart = value;
        }
    }

    public void SetTimerCallBack(VoidDelegate callback)
    {
        mTimerCallBack = callback;
    }

    public void SetTimerCallBackStart(VoidDelegate callback)
    {
        mTimerCallBackStart = callback;
    }


    public int GetTime()
    {
        // A main role with VIP above 0 always reads 0 here, and the stored count is zeroed too.
        if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
        {
            mTime = 0;
        }
        return mTime;
    }

    public void ResetTime()
    {
        if (ServiceManager.ServiceScene.GetMainRole().GetVip() > 0)
        {
            mTime = 0;
        }
        // Loads 180 ticks, about three minutes at DrakeTimerMono's rate of one tick per second.
        mTime = 180;
     
    }

    public void Timer()
    {
        // Example: from 180, the callback fires on each of the next 180 calls as mTime goes from
        // 179 down to 0. The 181st call drops it to -1, clamps it to 0 and fires nothing, as does
        // every call after that.
        mTime--;
        if (mTime >= 0)
        {
            if (mTimerCallBack != null)
            {
                mTimerCallBack();
            }
        }
        else
        {
            mTime = 0;
        }
    }

    public int TimeStart
    {
        get
        {
            return mTimeStart;
        }
        set
        {
            mTimeStart = value;
        }
    }

    public void TimerJia()
    {
        // TimeStart only advances while a start callback is set, so it counts callback ticks, not
        // elapsed time.
        if (mTimerCallBackStart != null)
        {
            TimeStart++;
            mTimerCallBackStart();
        }
    }

    public void InitMono()
    {
        mDrakeTimerMono = new DrakeTimerMono();
        // The mono is registered under the name OnlineTimerMono and flagged DontDestroyOnLoad;
        // DestroyMono is the call that unregisters it.
        mDrakeTimerMono.ClassName = "OnlineTimerMono";
        mDrakeTimerMono.DontDestroyOnLoad = true;
        SceneScriptManager.Reg(mDrakeTimerMono);
    }
    public void DestroyMono()
    {
        // Does nothing once the reference is gone, so repeat calls have no effect.
        if (mDrakeTimerMono != null)
        {
            SceneScriptManager.UnReg(mDrakeTimerMono);
            mDrakeTimerMono = null;
        }
    }
}
