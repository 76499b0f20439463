/*
 * Singleton that holds a 300-tick countdown for the online award popup and owns the timer object
 * that drives it. The first getInstance creates the controller and registers an OnlineTimerMono,
 * which calls Timer about once a second. Timer lowers mTime and notifies the callback set through
 * SetTimerCallBack. The popup itself is built and torn down like the other controllers.
 */
using UnityEngine;

public class OnlineAwardController : IController
{
    private UIOnlineAward mUIOnlineAward;
    private OnlineTimerMono mOnlineTimerMono;
    /// <summary>
    /// Remaining ticks, starting at 300. ResetTime restores this value.
    /// </summary>
    private int mTime = 300;
    private VoidDelegate mTimerCallBack;

    /// <summary>
    /// The constructor is public, but only getInstance calls InitMono. An instance made with new
    /// has no timer registered.
    /// </summary>
    public OnlineAwardController() { }
    private static OnlineAwardController _self = null;
    public static OnlineAwardController getInstance()
    {
        if (_self == null)
        {
            _self = new OnlineAwardController();
            // Runs only when the singleton is first created, so one timer object is registered.
            _self.InitMono();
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

        return "force/ui/chargeui/onlineawardui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIOnlineAward = new UIOnlineAward();
        base.InitUI(mUIOnlineAward);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetTimerCallBack(VoidDelegate callback)
    {
        mTimerCallBack = callback;
    }
    public int GetTime()
    {
        return mTime;
    }
    public void ResetTime()
    {
        mTime = 300;
    }
    public void Timer()
    {
        // At 1, this tick reaches 0 and still fires the callback. The next tick gives -1, which is
        // clamped back to 0 without a callback, so no callback fires after reaching zero until
        // ResetTime.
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
    public void InitMono()
    {
        mOnlineTimerMono = new OnlineTimerMono();
        mOnlineTimerMono.ClassName = "OnlineTimerMono";
        mOnlineTimerMono.DontDestroyOnLoad = true; //跨场景不销毁
        SceneScriptManager.Reg(mOnlineTimerMono);
    }
}
