/// <summary>
/// Singleton controller for the phone-binding popup. It sets the layout values (anchor 4, shown as
/// a popup with pop effect 0, no offset) and the bindphoneui prefab path. InitUi creates a
/// UIBindPhone view only when no UI is already initialised.
/// </summary>
public class BindPhoneController : IController
{
    private BindPhoneController()
    {
    }

    private static BindPhoneController _self = null;

    public static BindPhoneController getInstance()
    {
        if (_self == null)
        {
            _self = new BindPhoneController();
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
        return "force/ui/bindphone/bindphoneui";
    }

    public void InitUi()
    {
        if (GetUIInited)
            return;
        UIBindPhone ssbi = new UIBindPhone();
        InitUI(ssbi);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
