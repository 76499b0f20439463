/*
 * Singleton controller for the fight settlement screen. Callers store the result with SetFgihtData
 * and an NPC count with SetFightNpcNum, and the getters read them back. InitUI closes the fight
 * skill panel, restores normal time scale, then builds a UISettle view once.
 */
using UnityEngine;

public class SettleFightController : IController 
{
    /// <summary>
    /// Not reset on close; it keeps the last value set.
    /// </summary>
    private int mFightNpcNum = 0;
    private SettleFightData fightdata;
    private SettleFightController() { }
    private static SettleFightController _self = null;
    public static SettleFightController getInstance()
    {
        if (_self == null)
        {
            _self = new SettleFightController();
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
	
        return "force/ui/settlementui/settlementui";
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public  void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        // The skill panel is closed before the settlement view is created, so both are not open
        // together.
        UIManager.CloseUI("force/ui/fightherosui/fightskillui");

        // Resets Unity's time scale to normal speed in case the fight had changed it.
        Time.timeScale = 1.0f;
        UISettle ui = new UISettle();
        // NeedSortOrder is set on the view before base.InitUI receives it.
        ui.NeedSortOrder = false;
        base.InitUI(ui);
    }

    public void SetFgihtData( SettleFightData data)
    {
        fightdata = data;
    }
    public SettleFightData GetFightData()
    {
        return fightdata;
    }

    public void SetFightNpcNum(int _num)
    {
        mFightNpcNum = _num;
    }
    public int GetFightNpcNum()
    {
        return mFightNpcNum;
    }
}
