/*
 * Shows the coin amount from charge record 1014, read from the third comma-separated field of its
 * items string. On OK it closes the window, resets the online timer through OnlineAwardController
 * and credits that amount to the main role.
 */
using UnityEngine;

public class UIOnlineAward : UIBase
{
    private GameObject mOk;
    private int mCoin;
    private UILabel mLabelCoin;
    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {
        mOk = transform.FindChild("content/CC/btnok").gameObject;
        mLabelCoin = transform.FindChild("content/CC/Label 1").GetComponent<UILabel>();

        RigEventListener();

        ChargeData mChargeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1014);
        // For items "2,0,300", mCoin is 300.
        mCoin = int.Parse(mChargeData.items.Split(',')[2]);
        mLabelCoin.text = mCoin.ToString();
        
    }

    private void RigEventListener()
    {
        UIEventListener.Get(mOk).onClick = OnClickOk;

    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mOk).onClick = null;
    }

    private void OnClickOk(GameObject go)
    {
        UIManager.CloseUI("force/ui/chargeui/onlineawardui");
        OnlineAwardController.getInstance().ResetTime();

        ServiceManager.ServiceScene.GetMainRole().AddCoin(mCoin);


    }

    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mOk = null;
    }

}
