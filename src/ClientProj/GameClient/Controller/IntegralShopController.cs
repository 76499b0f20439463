/*
 * Opens the integral shop popup, keeps the flay value set for it, and forwards purchase sounds to
 * the open window.
 */
using UnityEngine;


public class IntegralShopController : IController
{
    private UIIntegralShopping mUI;
    /// <summary>
    /// Starts at 1 and keeps the last Setflay value across openings, because DestroyUI does not
    /// reset it.
    /// </summary>
    public int flay = 1;
    IntegralShopController()
        : base()
    {

    }

    static IntegralShopController _self = null;
    public static IntegralShopController getInstance()
    {
        if (_self == null)
        {
            _self = new IntegralShopController();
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
        return "force/ui/integralshopping/integralshopping";
    }
    

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        mUI = new UIIntegralShopping();
        base.InitUI(mUI);
    }

    public void Setflay(int _flay)
    {
        this.flay = _flay;
    }

    public int Getflay()
    {
        return this.flay;
    }

    public void PlayBuySuccessedSound()
    {
        // Does nothing while the shop is closed, because DestroyUI clears mUI.
        if (mUI != null)
        {
            mUI.PlayBuySuccessedSound();
        }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        this.mUI = null;
    }
}
