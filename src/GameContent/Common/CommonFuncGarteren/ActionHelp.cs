/*
 * Maps integer easing codes from configuration to iTween ease types; codes 1 to 6 each pick a
 * curve, and every other value, including 0, falls back to linear, which is also code 2.
 */
using UnityEngine;

public class ActionHelp
{
    //配置里面用的
    public static iTween.EaseType GetCommonTween(int type)
    {
        switch (type)
        {
            case 1:
                return iTween.EaseType.easeInSine;
            case 2:
                return iTween.EaseType.linear;
            case 3:
                return iTween.EaseType.easeInOutSine;
            case 4:
                return iTween.EaseType.easeOutExpo;
            case 5:
                return iTween.EaseType.easeOutQuart;
            case 6:
                return iTween.EaseType.easeOutQuint;
            default:
                return iTween.EaseType.linear;
        }

    }
}
