/*
 * Forwards Unity lifecycle events to LSharpInterface: Init, per-frame updates, the scene-load
 * notice and quit. It also relays SDK callbacks to the same place. It keeps a static Instance and
 * survives scene loads, so only one copy should exist. A second copy would overwrite Instance and
 * drive LSharpInterface twice. The public methods turn analytics and account calls into
 * FA.Instance.Track events or DXIGame calls.
 */
using UnityEngine;
using LSharpDLL;

/// <summary>
/// Unity端的入口：第一场景唯一的物体，驱动热更工程LSharpInterface，
/// 接收SDK的回调，统计和账号调用转给SDK
/// </summary>
public class CSharpRoot : MonoBehaviour
{
    public static CSharpRoot Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
        // Caps rendering at 30 frames per second for every scene, because this object is never
        // destroyed on load.
        Application.targetFrameRate = 30;
    }

    void Start()
    {
        // Init runs in Start, so it runs before the first Update is forwarded.
        LSharpInterface.Init();
    }

    void Update()
    {
        LSharpInterface.Update();
    }

    void FixedUpdate()
    {
        LSharpInterface.FixedUpdate();
    }

    void LateUpdate()
    {
        LSharpInterface.LateUpdate();
    }

    void OnLevelWasLoaded(int level)
    {
        LSharpInterface.FunctionType(0, Application.loadedLevelName);
    }

    void OnApplicationQuit()
    {
        LSharpInterface.Quit();
    }

    #region SDK回调
    /// <summary>
    /// 兑换码SDK的回调：-1无效，否则为兑换的计费点
    /// </summary>
    void ExchangeCallBack(string id)
    {
        LSharpInterface.ExchangeCallBack(id);
    }

    /// <summary>
    /// 支付SDK的回调：支付成功，id为计费点
    /// </summary>
    void PlayCallBack(string id)
    {
        LSharpInterface.PlayCallBack(id);
    }

    /// <summary>
    /// 兑换码SDK连接不上服务器
    /// </summary>
    void NetErrorCallBack()
    {
        LSharpInterface.NetErrorCallBack();
    }
    #endregion

    #region 统计与账号
    public void ProfileSignIn(string userid)
    {
        FA.Instance.Track("signin", userid);
    }

    public void ProfileSignOff()
    {
        // Sign-off has no payload, so an empty string is tracked.
        FA.Instance.Track("signoff", string.Empty);
    }

    public void SendEvent(string eventId)
    {
        FA.Instance.Track("event", eventId);
    }

    public void SetUserLevel(int level)
    {
        FA.Instance.Track("level", level.ToString());
    }

    public void StartLevel(string level)
    {
        FA.Instance.Track("startlevel", level);
    }

    public void FinishLevel(string level)
    {
        FA.Instance.Track("finishlevel", level);
    }

    public void FailLevel(string level)
    {
        FA.Instance.Track("faillevel", level);
    }

    public void BuyItem(string item, int num, double price)
    {
        // Item events are sent as a single string; for example, item "potion", num 3 and price 1.5
        // give "potion*3 1.5".
        FA.Instance.Track("buy", item + "*" + num + " " + price);
    }

    public void UseItem(string item, int num, double price)
    {
        FA.Instance.Track("use", item + "*" + num + " " + price);
    }

    public void BonusCoin(int num)
    {
        FA.Instance.Track("bonuscoin", num.ToString());
    }

    public void BonusDiamond(int num)
    {
        FA.Instance.Track("bonusdiamond", num.ToString());
    }

    /// <summary>
    /// 从网上取计费开关
    /// </summary>
    public void PayWebGet()
    {
        DXIGame.GetPaySwitch();
    }

    /// <summary>
    /// SDK的退出确认，确认后退出游戏
    /// </summary>
    public void SdkExit()
    {
        DXIGame.Exit();
    }
    #endregion
}
