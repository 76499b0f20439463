using UnityEngine;

/// <summary>
/// Refresh type codes are plain ints, so each value must stay distinct.
/// </summary>
public class UIFrushType
{
    public const int Type_All = 100;
    public const int Type_GetItem = 11;
    public const int Type_GetHero = 12;

    public const int Type_GetVip = 101;

    public const int Type_Gift1052 = 102;
    public const int Type_Gift1053 = 103;
}

public class UIBackdetailinfo : UIBase
{
    GameObject mBgClose;
    GameObject mClose;

    UILabel mName;

    AsynTexture mIcon;

    UILabel mInfo;

    UILabel mHp;
    UILabel mAttack;

    UISprite mHpPic;
    UISprite mAttackPic;
}
