/*
 * Opens the integral rank popup and holds the pass count and time it shows. SetRank fills a
 * rankpassnumtime created on first use, and the window reads it through GetRamkData.
 */
using UnityEngine;

public class IntegralRankController : IController {
    private UIIntegralRank mUI;
    private rankpassnumtime mRankData;

    IntegralRankController() :base(){

    }

    static IntegralRankController _self = null;
    public static IntegralRankController getInstance()
    {
        if (_self == null)
        {
            _self = new IntegralRankController();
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
    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }
    public override int GetPopEffect()
    {
        return 0;
    }
    public override string GetUIPath()
    {
        return "force/ui/integralrank/integralrank";
    }
    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        mUI = new UIIntegralRank();
        base.InitUI(mUI);
    }
    public void SetRank(int _passnum, int _time) {
        // Created once and then reused, so a reference from GetRamkData sees later SetRank values;
        // it is null until the first SetRank.
        if (mRankData == null)
        {
            mRankData = new rankpassnumtime();
        }

        mRankData.passnum = _passnum;
        mRankData.time = _time;
    }
    public rankpassnumtime GetRamkData() {
        return mRankData;
    }
    public override void DestroyUI()
    {
        base.DestroyUI();
        // Only the UI is dropped; the rank data survives closing.
        mUI = null;
    }
    
}

public class rankpassnumtime { 
 public int passnum;
 public int time;
}
