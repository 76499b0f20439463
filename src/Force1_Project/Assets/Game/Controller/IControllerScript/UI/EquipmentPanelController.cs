/// <summary>
/// Opens the equipment panel and carries the hero and type it shows. SetEquipmentData stores them,
/// and the panel reads them through GetEquipmentData. The public constructor allows instances apart
/// from the getInstance one.
/// </summary>
public class EquipmentPanelController : IController
{
    private EquipPanelData mData;

    public EquipmentPanelController()
    {
    }

    private static EquipmentPanelController _self = null;

    public static EquipmentPanelController getInstance()
    {
        if (_self == null)
        {
            _self = new EquipmentPanelController();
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
        return "force/ui/growupui/equipmentpanel";
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UIEquipmentPanel ui = new UIEquipmentPanel();
        InitUI(ui);
    }

    public void SetEquipmentData(int type,NpcObject data)
    {
        // Created on first use and then reused, so a record fetched earlier sees later updates.
        // GetEquipmentData returns null until this has run once.
        if ( mData == null)
        {
            mData = new EquipPanelData();
        }
        mData.mType = type;
        mData.mEquipHero = data; 
    }

    public EquipPanelData GetEquipmentData()
    {
        return mData;
    }

    
}

/// <summary>
/// A mutable record shared by reference between the controller and the panel.
/// </summary>
public class EquipPanelData
{
    public NpcObject mEquipHero;
    public int mType;
}
