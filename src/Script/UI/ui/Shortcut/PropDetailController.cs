/*
 * Singleton controller for the item detail popup. It keeps an int type set through SetType for the
 * view to read through GetType. It builds a UIPropDetail view once through InitUi and defers
 * teardown to the base.
 */
using UnityEngine;

public class PropDetailController : IController 
{
    /// <summary>
    /// Kept across DestroyUI, so a stale value remains until SetType runs again.
    /// </summary>
    private int type;
    private PropDetailController() { }
    private static PropDetailController _self = null;
    public static PropDetailController getInstance()
    {
        if (_self == null)
        {
            _self = new PropDetailController();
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
	
        return "force/ui/detailui/itemdetailui";
    }

    /// <summary>
    /// Spelled InitUi; it creates the view only while GetUIInited is false.
    /// </summary>
    public  void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        UIPropDetail ui = new UIPropDetail();
        base.InitUI(ui);
    }

    public void SetType(int _type)
    {
        type = _type;
    }

    public int GetType()
    {
        return type;
    }


    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
