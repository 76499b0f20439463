/// <summary>
/// Opens the drake help window through one controller created on the first getInstance call. InitUI
/// builds a UIDrakeHelp and hands it to the base only when GetUIInited is false.
/// </summary>
public class DrakeHelpController : IController
{
    private UIDrakeHelp mUIDrakeHelp;

    private DrakeHelpController()
    {
    }

    private static DrakeHelpController _self = null;

    public static DrakeHelpController getInstance()
    {
        if (_self == null)
        {
            _self = new DrakeHelpController();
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

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/msgboxui/drakeHelpui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIDrakeHelp = new UIDrakeHelp();
        // The view reference stays held after DestroyUI, which only calls the base.
        InitUI(mUIDrakeHelp); 
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
