/*
 * Pause dialog. On init it binds the close and continue buttons. When GameConfig.GetShowAds()
 * returns 1, it also shows an interstitial ad. Continue sets the time scale back to 1, clears the
 * game pause flag and closes this UI. Close does all of that and then reports the fight as lost.
 * Destroy unbinds both buttons.
 */
using UnityEngine;

public class UIPause : UIBase {

    #region Gameobjects
    private GameObject mClose;
    private GameObject mContinue;
    #endregion

    #region Init
    public override void OnInit()
    {
        base.OnInit();

        InitUI();
    }

    private void InitUI()
    {
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mContinue = transform.FindChild("content/CC/btncontinue").gameObject;
        RigEventListener();

        if (GameConfig.GetShowAds() == 1)
        {
            DXIGame.ShowInterstitialAd();
        }
    }
    #endregion

    #region EventListener
    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mContinue).onClick = OnClickContinue;
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mContinue).onClick = null;
    }
    #endregion
    private void OnClickClose(GameObject go)
    {
        // Continue runs first, so time flows again and the pause flag is cleared before FightLose
        // is reported.
        OnClickContinue(null);
        FightManager.GetInstance().FightLose();
    }
    private void OnClickContinue(GameObject go)
    {
        Time.timeScale = 1f;
        IHelp.SetGamePause(false);
        UIManager.CloseUI("force/ui/fightherosui/pauseui");

    }
    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mContinue = null;
    }
}
