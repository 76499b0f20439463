/// <summary>
/// Controls the diamond shop window through one shared instance from getInstance, building its
/// UIDiamondshop view once and passing a purchase sound on to it.
/// </summary>
public class DiamondShopController : IController
{

    private DiamondShopController()
    {
    }

    private static DiamondShopController _self = null;

    public static DiamondShopController getInstance()
    {
        if (_self == null)
        {
            _self = new DiamondShopController();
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
        return "force/ui/diamondshopui/diamondshopui";
    }

    /// <summary>
    /// Set by InitUi and cleared by DestroyUI after the base tears down the view, so
    /// PlayBuySuccessedSound does nothing whenever no view exists.
    /// </summary>
    private UIDiamondshop mUI;

    public void InitUi()
    {
        if (GetUIInited)
        {
            return;
        }
        mUI = new UIDiamondshop();
        InitUI(mUI); 
    }

    public void PlayBuySuccessedSound()
    {
        if (mUI != null)
        {
            mUI.PlayBuySuccessedSound();
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        mUI = null;
    }


}
