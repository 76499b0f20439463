/*
 * Singleton controller for the backpack popup, with its prefab path and layout values. It also
 * composes pieces. A piece's recipe is looked up, the required pieces are removed from the main
 * role, and listeners are told to refresh. The composed hero or item is then added and shown in
 * the matching detail popup.
 */
using UnityEngine;

public class BackpackController : IController
{
    private BackpackController()
    {
    }

    private static BackpackController _self = null;
    public const string EventPieceCompose = "EventPieceCompose";

    public static BackpackController getInstance()
    {
        if (_self == null)
        {
            _self = new BackpackController();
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

    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/backpackui/backpackui";
    }

    public void InitUi()
    {
        if (GetUIInited)
            return;
        UIBackpack ssbi = new UIBackpack();
        InitUI(ssbi);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
    /// <summary>
    /// The recipe is looked up by the piece's itemid, and piecenum pieces of pieceid are removed
    /// before anything is added. The backpack refresh events go out before the detail popup opens.
    /// Recipe type 1 adds an NPC through ServiceManager.AddNPC and opens HeroDetail. Any other type
    /// adds one item and opens EquitmentDetail. Both popups receive type 3, and SetType and SetData
    /// come before InitUi.
    /// </summary>
    public void SetPicecCompose(ItemObject piece)
    {
        PieceData data = ConfigManager.Instance.RecipeidConfigClass.GetData(piece.itemid);
        ServiceManager.ServiceScene.GetMainRole().DelItem(data.pieceid, data.piecenum);
        getInstance().DispatchEvent(EventPieceCompose, null);
        IClientEventManager.ClientDispatcher.DispatchEvent("Event_UIReFresh", UI_WHERE.BACKPACK_UI);
        if (data.type == 1)
        {
            NpcObject itemObj = ServiceManager.AddNPC(data.composeid);
            HeroDetailController.getInstance().SetType(3);
            HeroDetailController.getInstance().SetData(itemObj);
            HeroDetailController.getInstance().InitUi();
        }
        else
        {
            ItemObject itemObj = ServiceManager.AddItem(data.composeid, 1);
            EquitmentDetailController.getInstance().SetType(3);
            EquitmentDetailController.getInstance().SetData(itemObj);
            EquitmentDetailController.getInstance().InitUi();
        }
    }
}
