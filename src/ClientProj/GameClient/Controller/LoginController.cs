/*
 * Opens the login screen as a non-popup window and holds a login success flag that other code sets
 * through SetLogin and reads through GetLogin.
 */
using UnityEngine;

public class LoginController : IController
{
    /// <summary>
    /// False until SetLogin runs; DestroyUI does not reset it, so it outlives the screen.
    /// </summary>
    private bool isLoginSuccess = false;
    /// <summary>
    /// Public, so instances can also be made without getInstance, each with its own flag.
    /// </summary>
    public LoginController() : base() { }

    static LoginController _self = null;
    public static LoginController getInstance()
    {
        if (_self == null)
        {
            _self = new LoginController();
        }
        return _self;
    }

    public override int GetAnchor()
    {
        return 4;
    }
    public override bool GetPop()
    {
        return false;
    }
    public override Vector3 GetOffset()
    {
        return Vector3.zero;
    }

    public override string GetUIPath()
    {
        return "force/ui/loginui/loginui";
    }

    public override int GetPopEffect()
    {
        return 0;
    }

    public override void DestroyUI()
    {
        base.DestroyUI();
    }

    public void SetLogin(bool bo) {
        isLoginSuccess = bo;
    }

    public bool GetLogin() { 
        return isLoginSuccess;
    }

    public void InitUI()
    {
        if (GetUIInited)
        {
            return;
        }

        UILogin ui = new UILogin();
        base.InitUI(ui);
        
    }
}
