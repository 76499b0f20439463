/// <summary>
/// Opens the fight award window through one shared controller and carries an integer id for it, set
/// with SetId and read with GetId.
/// </summary>
public class FightAwardController : IController {
	
    private FightAwardController() { }

    private static FightAwardController _self = null;

    public static FightAwardController getInstance()
    {
        if (_self == null)
        {
            _self = new FightAwardController();
        }
        return _self;
    }

    private UIFightAward mUIFightAward;
    /// <summary>
    /// Holds 1007 until SetId replaces it. The value is stored as given and survives DestroyUI, so
    /// it carries over to the next opening.
    /// </summary>
    private int mId = 1007;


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
        return "force/ui/fightherosui/fightawardui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIFightAward = new UIFightAward();
        InitUI(mUIFightAward); 
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetId(int id)
    {
        mId = id;
    }

    public int GetId()
    {
        return mId;
    }
}
