/*
 * Singleton controller for the novice package popup. It returns fixed layout values and a chargeui
 * prefab path, and builds its view once in InitUI. It also lets other code play the view's
 * purchase-success sound through PlayBuySuccessedSound.
 */
using UnityEngine;

public class NovicePackageController : IController
{
    private UINovicePackage mUi;

    private NovicePackageController() { }
    private static NovicePackageController _self = null;
    public static NovicePackageController getInstance()
    {
        if (_self == null)
        {
            _self = new NovicePackageController();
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

        return "force/ui/chargeui/novicepackage";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUi = new UINovicePackage();
        base.InitUI(mUi);
    }

    public void PlayBuySuccessedSound()
    {
        // Forwards the call once InitUI has created a view. mUi keeps that reference across
        // DestroyUI because nothing clears it.
        if (mUi != null)
        {
            mUi.PlayBuySuccessedSound();
        }
    }


    public override void DestroyUI()
    {
        base.DestroyUI();
    }
}
