/*
 * Singleton controller for the partner detail popup. It returns fixed layout values and a detailui
 * prefab path. It builds a UIPartnerDetail view once through InitUi and defers teardown to the
 * base.
 */
using UnityEngine;

public class PartnerDetailController : IController 
{

    private PartnerDetailController() { }
    private static PartnerDetailController _self = null;
    public static PartnerDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new PartnerDetailController();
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
	
        return "force/ui/detailui/parnterdetailui";
    }

    /// <summary>
    /// The entry point is spelled InitUi, not InitUI, so callers must use this name.
    /// </summary>
    public  void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        UIPartnerDetail ui = new UIPartnerDetail();
        base.InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
