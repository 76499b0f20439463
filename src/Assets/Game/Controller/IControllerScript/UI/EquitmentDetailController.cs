/// <summary>
/// Shows the equipment detail window through one shared controller and stores an integer detail
/// type for it, set through SetType and read through GetType.
/// </summary>
public class EquitmentDetailController : IController
{
    private int type;

    private EquitmentDetailController()
    {
    }

    private static EquitmentDetailController _self = null;

    public static EquitmentDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new EquitmentDetailController();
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
        // Uses pop effect 0 while UserGuideController reports the guide unfinished, and 1 once
        // CheckOver is true.
        if (!UserGuideController.getInstance().CheckOver())
        {
            return 0;
        }
        return 1;
    }

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/detailui/equipmentdetailui";
    }

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        UIEquitmentDetail ui = new UIEquitmentDetail();
        InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetType(int _type)
    {
        type = _type;
    }

    /// <summary>
    /// Returns int and hides object.GetType for calls made through this class type. Through an
    /// object reference, callers still get System.Type.
    /// </summary>
    public int GetType()
    {
        return type;
    }
}
