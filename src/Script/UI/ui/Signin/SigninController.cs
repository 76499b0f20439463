/*
 * Singleton controller for the sign-in screen. It builds a UISignin2 view once and forwards effect
 * requests to it while it exists. It also holds an isSignin flag that the view's open and close do
 * not change.
 */
using UnityEngine;

public class SigninController : IController
{
    /// <summary>
    /// Set and read only through isSignin; DestroyUI leaves it as is.
    /// </summary>
    private bool mIsSignin = false;
    private UISignin2 mUI;

    private SigninController() { }
    private static SigninController _self = null;
    public static SigninController getInstance()
    {
        if (_self == null)
        {
            _self = new SigninController();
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

        return "force/ui/signinui/signinui";
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }
        mUI = new UISignin2();
        base.InitUI(mUI);
    }

    public void ShowSignEffect( AsynTexture texture, string name)
    {
        // A no-op when the screen is closed, because DestroyUI nulls mUI.
        if (mUI != null)
        {
            mUI.ShowEffect(texture,name);
        }
    }

    public bool isSignin
    {
        get { return mIsSignin; }
        set { mIsSignin = value; }
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
        mUI = null;
    }
}
