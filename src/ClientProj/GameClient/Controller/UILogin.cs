/*
 * A login screen that, when start is pressed, initializes services and sends the player on
 * according to the saved guide step. A login flag on LoginController ignores repeated presses.
 * Steps 0 and 1 set up the first or second guide fight and load the map of mission 0's sub-mission
 * 1 or 2. Any other step loads the "Main" scene.
 */
using UnityEngine;

/// <summary>
/// 登录界面：点击开始游戏，读取（或新建）本地玩家数据后进入新手战斗或主城
/// </summary>
public class UILogin : UIBase
{
    private GameObject mStartBtn;

    public UILogin()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    private void Init()
    {
        mStartBtn = transform.FindChild("content/CC/startbtn").gameObject;
        RisEventListener();
    }

    private void RisEventListener()
    {
        UIEventListener.Get(mStartBtn).onClick = StartBtn;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(mStartBtn).onClick = null;
    }

    private void StartBtn(GameObject go)
    {
        //防止重复点击
        if (LoginController.getInstance().GetLogin())
        {
            return;
        }
        // The flag is set before any loading, so a second click during the level switch returns
        // early.
        LoginController.getInstance().SetLogin(true);

        ServiceManager.InitService();
        //本次登录第一次进主城（显示公告、新手礼包）
        MainCityController.isfirstToMain = true;
        //新手先打两场引导战斗，中途退出的从保存的步骤继续
        int step = UserGuideController.getInstance().GetStep();
        if (step == 0)
        {
            UserGuideController.getInstance().InitFirstFightData();
            SwitchLevel.LoadLevel(ConfigManager.Instance.MissionConfigClass.GetSubMissionData(0, 1).map);
        }
        else if (step == 1)
        {
            UserGuideController.getInstance().InitSecondFightData();
            SwitchLevel.LoadLevel(ConfigManager.Instance.MissionConfigClass.GetSubMissionData(0, 2).map);
        }
        else
        {
            SwitchLevel.LoadLevel("Main");
        }
    }

    public override void Destroy()
    {
        RemoveListener();
        mStartBtn = null;
        base.Destroy();
    }
}
