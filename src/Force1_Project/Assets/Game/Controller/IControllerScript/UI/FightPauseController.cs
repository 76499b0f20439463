/// <summary>
/// Opens the pause window during a fight through one controller created on the first getInstance
/// call. InitUI builds a UIPause only when GetUIInited is false, and DestroyUI leaves teardown to
/// the base.
/// </summary>
public class FightPauseController : IController
{

    private FightPauseController() { }

    private static FightPauseController _self = null;

    public static FightPauseController getInstance()
    {
        if (_self == null)
        {
            _self = new FightPauseController();
        }
        return _self;
    }

    /// <summary>
    /// Holds the view built by InitUI; DestroyUI does not clear it.
    /// </summary>
    private UIPause mUIPause;

    public override int GetAnchor()
    {
        return 4;
    }

    public override bool GetPop()
    {
        return true ;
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
        return "force/ui/fightherosui/pauseui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIPause = new UIPause();
        InitUI(mUIPause);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
