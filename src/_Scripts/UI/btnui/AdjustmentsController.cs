/// <summary>
/// Singleton controller for the adjustments popup. It sets the layout values (anchor 4, shown as a
/// popup with pop effect 0, no offset) and the adjustmentsui prefab path. InitUi creates an
/// Adjustments view only when no UI is already initialised.
/// </summary>
public class AdjustmentsController : IController 
{
	private AdjustmentsController()
    {
    }
    private static AdjustmentsController _self = null;    
    public static AdjustmentsController getInstance()
    {
        if (_self == null)
        {
            _self = new AdjustmentsController();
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
        return "force/ui/adjustmentsui/adjustmentsui";
    }
    public void InitUi()
    {
        if (GetUIInited)
            return;
        Adjustments ui = new Adjustments();
        InitUI(ui);
 
    }
	public override void DestroyUI ()
	{
		base.DestroyUI ();
	}
}
