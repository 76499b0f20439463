/*
 * Singleton controller for the upgrade popup. A caller passes either an NpcObject through
 * SetNpcdata or an ItemObject through SetItemdata, along with a type and a click callback. The
 * view reads them back through the getters, and ClickOK runs the callback if one is set.
 */
using UnityEngine;

public class MaxUpgradeController : IController 
{
    public int type;
    public NpcObject npcdata;
    public ItemObject itemdata;
    /// <summary>
    /// Shared by both setters; the most recent setter's callback wins.
    /// </summary>
    public VoidDelegate mOnClick;

    private MaxUpgradeController() { }
    private static MaxUpgradeController _self = null;
    public static MaxUpgradeController getInstance()
    {
        if (_self == null)
        {
            _self = new MaxUpgradeController();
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
	
        return "force/ui/growupui/upgrade";
    }

    public  void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        UIMaxUpgrade ui = new UIMaxUpgrade();
        base.InitUI(ui);
    }

    public void ClickOK() {
        if (mOnClick != null) {
            mOnClick();
        }
    }

    public void SetNpcdata(int _type,NpcObject _data,VoidDelegate _onClick) {
        // Setting NPC data leaves itemdata untouched, so the previous item stays stored. The type
        // is shared with SetItemdata.
        type = _type;
        npcdata = _data;
        mOnClick = _onClick;
    }

    public NpcObject GetNpcdata() {
        // This line dereferences npcdata for the log, so call it only after SetNpcdata has stored
        // a non-null object.
        Debug.Log("get :"+npcdata.id);
        
        return npcdata;
    }

    public ItemObject GetItemObject() {

        // Needs non-null itemdata for the same reason.
        Debug.Log("get :" + itemdata.itemid);
        return itemdata;
    }

    public int GetType() {
        return type;
    }

    public void SetItemdata(int _type, ItemObject _data, VoidDelegate _onClick)
    {
        Debug.Log("set :" + _type);
        // Replaces type and callback but not npcdata, so the last NPC stays stored.
        type = _type;
        itemdata = _data;
        mOnClick = _onClick;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }



}
