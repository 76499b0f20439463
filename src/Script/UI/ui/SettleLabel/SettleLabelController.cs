/*
 * Singleton controller for the settlement label screen. It stores a SettleLabelData and an NPC
 * count for later reads. InitUI closes the fight skill panel, resets Time.timeScale to 1 and
 * builds a UISettleLabel view once.
 */
using UnityEngine;

public class SettleLabelController : IController
{
    /// <summary>
    /// Like fightdata, this value survives DestroyUI and keeps the last value set.
    /// </summary>
    private int mFightNpcNum = 0;
    private SettleLabelData fightdata;
    private SettleLabelController() { }
    private static SettleLabelController _self = null;
    public static SettleLabelController getInstance()
    {
        if (_self == null)
        {
            _self = new SettleLabelController();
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

        return "force/ui/settlementui/settlementlabelui";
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

        // This runs before the view is created and is skipped entirely when the UI is already
        // built.
        UIManager.CloseUI("force/ui/fightherosui/fightskillui");

        Time.timeScale = 1.0f;
        UISettleLabel ui = new UISettleLabel();
        // Unlike SettleFightController, NeedSortOrder is left at the view's default.
        base.InitUI(ui);
    }

    public void SetFgihtData(SettleLabelData data)
    {
        fightdata = data;
    }
    public SettleLabelData GetFightData()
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
