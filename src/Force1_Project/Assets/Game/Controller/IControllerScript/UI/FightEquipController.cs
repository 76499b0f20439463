/// <summary>
/// Opens the in-fight equipment window through one shared controller, though the public constructor
/// allows others. ShowNextEquipMent asks the view to show equipment info again.
/// </summary>
public class FightEquipController : IController
{
    private UIFightEquip ui;

    public FightEquipController()
    {
    }

    private static FightEquipController _self = null;

    public static FightEquipController getInstance()
    {
        if (_self == null)
        {
            _self = new FightEquipController();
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

    public override UnityEngine.Vector3 GetOffset()
    {
        return UnityEngine.Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/fightherosui/fightequipment";
    }

    public override void DestroyUI()
    {
        ui = null;
        base.DestroyUI();
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        ui = new UIFightEquip();
        InitUI(ui);
    }

    public void ShowNextEquipMent()
    {
        // Needs InitUI first, because DestroyUI sets ui to null and this call uses it directly.
        ui.ShowEquipInfo();
    }

}
