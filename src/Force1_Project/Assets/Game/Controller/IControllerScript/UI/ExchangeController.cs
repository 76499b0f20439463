/// <summary>
/// Opens the exchange window through one controller created on the first getInstance call. InitUI
/// builds a UIExchange only when GetUIInited is false and hands it to the base, and DestroyUI
/// leaves teardown entirely to the base.
/// </summary>
public class ExchangeController : IController {

    private ExchangeController() {}

    private static ExchangeController _self = null;

    public static ExchangeController getInstance()
    {
        if (_self == null)
        {
            _self = new ExchangeController();
        }
        return _self;
    }

    private UIExchange mUIExchange;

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
        return "force/ui/exchangeui/exchangeui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUIExchange = new UIExchange();
        InitUI(mUIExchange); 
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
