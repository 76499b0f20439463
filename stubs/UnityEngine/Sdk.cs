// Stand-ins for the phone SDKs (DXIGame: pay, ads, user centre; PelriNix: pay; RENBENEXGame:
// CD-key, BBS, customer service, role data; FA: analytics and the exchange code) and the native
// network module CSharpInterface. No billing, ad, account or game server can be had here:
// a payment answers unpaid (PlayCallBack is never sent), the exchange-code and CD-key servers answer
// that the code is not valid, no server is reachable; everything else is logged and does nothing.
using UnityEngine;

/// <summary>How an SDK answers the game: a message to the object "CSharpRoot", as UnitySendMessage does.</summary>
public static class SdkMessage
{
    public static void Send(string method, string arg)
    {
        GameObject root = GameObject.Find("CSharpRoot");
        if (root != null) root.SendMessage(method, arg, SendMessageOptions.DontRequireReceiver);
    }
}

public static class DXIGame
{
    /// <summary>Billing: unpaid. Nothing is charged and the game is never told of a payment.</summary>
    public static void Pay(string payCode) { Debug.Log("DXIGame.Pay " + payCode + ": unpaid (billing stand-in)"); }
    public static void ShowInterstitialAd() { Debug.Log("DXIGame.ShowInterstitialAd (ad stand-in)"); }
    public static void ComeInUserCenter() { Debug.Log("DXIGame.ComeInUserCenter (user centre stand-in)"); }
    public static void SendRoleData(string kind) { Debug.Log("DXIGame.SendRoleData " + kind); }
    /// <summary>The channel's pay switches come from its server, which can't be had: the game keeps its own.</summary>
    public static void GetPaySwitch() { Debug.Log("DXIGame.GetPaySwitch: no server (SDK stand-in)"); }
    /// <summary>The SDK's exit dialog, answered yes: the application quits.</summary>
    public static void Exit() { Debug.Log("DXIGame.Exit"); Application.Quit(); }
}

public static class PelriNix
{
    /// <summary>Billing: unpaid, as DXIGame.Pay.</summary>
    public static void Pay(string payCode) { Debug.Log("PelriNix.Pay " + payCode + ": unpaid (billing stand-in)"); }
}

public static class RENBENEXGame
{
    public static void SendRoleData(string kind) { Debug.Log("RENBENEXGame.SendRoleData " + kind); }
    /// <summary>The CD-key server can't be had: answered as FA.Exchange is, the code is not valid ("-1").</summary>
    public static void ExchangeCDKEY()
    {
        Debug.Log("RENBENEXGame.ExchangeCDKEY: not valid (CD-key stand-in)");
        SdkMessage.Send("ExchangeCallBack", "-1");
    }
    public static void StartBBSActivity() { Debug.Log("RENBENEXGame.StartBBSActivity (BBS stand-in)"); }
    public static void GetCustomerService() { Debug.Log("RENBENEXGame.GetCustomerService (customer-service stand-in)"); }
}

public class FA
{
    static readonly FA sInstance = new FA();
    public static FA Instance { get { return sInstance; } }
    public void Login() { Debug.Log("FA.Login (analytics stand-in)"); }
    /// <summary>Analytics: logged, nothing else.</summary>
    public void Track(string kind, string detail) { Debug.Log("FA.Track " + kind + " " + detail + " (analytics stand-in)"); }
    /// <summary>The exchange-code server can't be had: every code is answered as not valid ("-1").</summary>
    public void Exchange(string code)
    {
        Debug.Log("FA.Exchange " + code + ": not valid (exchange stand-in)");
        SdkMessage.Send("ExchangeCallBack", "-1");
    }
}

/// <summary>The native network module: no game server can be reached.</summary>
public static class CSharpInterface
{
    public static bool IsValid() { return false; }
    public static void InitNet(string ip, int port) { Debug.Log("CSharpInterface.InitNet " + ip + ":" + port + ": no server (network stand-in)"); }
    public static void CloseNet() { }
    public static void SendC2S(BetterList<byte> buffer, int start, int len) { Debug.Log("CSharpInterface.SendC2S " + len + " bytes: no server"); }
}

namespace PigeonCoopToolkit.Effects.Trails
{
    /// <summary>Stand-in for the Trails asset's trail: keeps whether it emits; nothing is drawn.</summary>
    public class Trail : MonoBehaviour
    {
        public bool Emit;
    }
}
