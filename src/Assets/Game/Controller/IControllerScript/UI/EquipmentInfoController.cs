/// <summary>
/// Carries the equipment being inspected into the equipment growth window. Callers store an item
/// and a tab with SetEquipment, and the window reads them back through getEquipmentdata. A separate
/// object slot passes through SetData and GetData.
/// </summary>
public class EquipmentInfoController : IController
{

    private EquipmentbackData mEquipmentdata;
    private EquipmentInfoController()
    {

        // Seeded with an empty record, so getEquipmentdata never returns null, even before
        // SetEquipment.
        mEquipmentdata = new EquipmentbackData();
    }

    private static EquipmentInfoController _self = null;

    public static EquipmentInfoController getInstance()
    {
        if (_self == null)
        {
            _self = new EquipmentInfoController();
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
        return "force/ui/growupui/equipgrowupui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UIEquipmentinfo ui = new UIEquipmentinfo();
        InitUI(ui);
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetEquipment(ItemObject itemdata,int tab)
    {
        // A fresh record is made on each call, so a reference obtained earlier from
        // getEquipmentdata keeps the old item and tab.
        EquipmentbackData data = new EquipmentbackData();
        data.tab = tab;
        data.itemdata = itemdata;

        mEquipmentdata = data;
    }

    public EquipmentbackData getEquipmentdata()
    {
        return mEquipmentdata;
    }


    private object mData;

    public void SetData(object data)
    {
        mData = data;
    }

    public object GetData()
    {
        return mData;
    }
}

public class EquipmentbackData
{
    public int tab;
    public ItemObject itemdata;
}
