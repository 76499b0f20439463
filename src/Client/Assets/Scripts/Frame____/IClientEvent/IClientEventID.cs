/// <summary>
/// 客户端事件名
/// </summary>
public static class IClientEventID
{
    /// <summary>
    /// Each constant's value is the same text as its own name, so a dispatcher and a listener that
    /// use the same constant agree on the event string.
    /// </summary>
    public const string Event_PayCallBack = "Event_PayCallBack";
    public const string Event_BecomeVIP = "Event_BecomeVIP";
    public const string Event_ShowGetHeroPanel = "Event_ShowGetHeroPanel";
    public const string Event_UIReFresh = "Event_UIReFresh";
    public const string Event_FreshBabyHangup = "Event_FreshBabyHangup";
}
