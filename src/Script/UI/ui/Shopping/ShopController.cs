/*
 * Singleton controller for the shopping screen. It builds a UIShopping view once and forwards
 * purchase-sound requests to it while it is open. It also holds a public int flay and a try-use
 * flag, which DestroyUI clears together with the view reference.
 */
using UnityEngine;

public class ShopController : IController 
{

    private bool mTryUse;
    private UIShopping mUI;
    /// <summary>
    /// Public, defaults to 1, and is not reset on close. Setflay and Getflay simply wrap it.
    /// </summary>
    public int flay = 1;
    private ShopController() { }
    private static ShopController _self = null;
    public static ShopController getInstance()
    {
        if (_self == null)
        {
            _self = new ShopController();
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

        return "force/ui/shopping/shopping";
    }

    public  void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUI = new UIShopping();
        base.InitUI(mUI);
    }

    public void SetTryUse(bool b)
    {
        mTryUse = b;
    }
    public void Setflay(int _flay)
    {
        flay = _flay;
    }
    public int Getflay()
    {
        return flay;
    }


    public void PlayBuySuccessedSound()
    {
        if (mUI != null)
        {
            // Reaches the view only between InitUI and DestroyUI, because DestroyUI nulls mUI.
            mUI.PlayBuySuccessedSound();
        }
    }
    
    public override void DestroyUI()
    {
        base.DestroyUI();
        mUI = null;
        // The try-use flag is cleared on each close, so SetTryUse(true) lasts for one opening.
        if(mTryUse)
        {
            mTryUse = false;
        }
    }
}
