using UnityEngine;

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

    public override void OnInit()
    {
        base.OnInit();
        mBgClose = transform.FindChild("content/CC/bg").gameObject;
        mClose = transform.FindChild("content/CC/content/close").gameObject;
        mName = transform.FindChild("content/CC/content/name").GetComponent<UILabel>();
        mIcon = transform.FindChild("content/CC/content/icon").GetComponent<AsynTexture>();
        mInfo = transform.FindChild("content/CC/content/info").GetComponent<UILabel>();
        mHp = transform.FindChild("content/CC/content/hp/num").GetComponent<UILabel>();
        mAttack = transform.FindChild("content/CC/content/attack/num").GetComponent<UILabel>();
        mHpPic = transform.FindChild("content/CC/content/hp").GetComponent<UISprite>();
        mAttackPic = transform.FindChild("content/CC/content/attack").GetComponent<UISprite>();

        //物品配置id
        ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(BackdetailinfouiController.getInstance().GetId());
        mName.text = data.name;
        mIcon.SetData(data.icon, Vector3.one);
        mInfo.text = data.desc;

        int hp = 0;
        int attack = 0;
        if (data is EquitmentData)
        {
            int value = ((EquitmentData)data).baseprops[0].PropValue;
            if (data.subtype == 1)
                attack = value;
            else
                hp = value;
        }
        else if (data.type == 5)
        {
            int value = ((PropData)data).value;
            if (data.subtype <= 3)
                hp = value;
            else
                attack = value;
        }
        mHp.text = "" + hp;
        mAttack.text = "" + attack;
        mHpPic.gameObject.SetActive(hp > 0);
        mAttackPic.gameObject.SetActive(attack > 0);

        UIEventListener.Get(mBgClose).onClick = OnClickClose;
        UIEventListener.Get(mClose).onClick = OnClickClose;
    }

    void OnClickClose(GameObject go)
    {
        UIManager.CloseUI(UIPath);
    }

    public override void Destroy()
    {
        UIEventListener.Get(mBgClose).onClick = null;
        UIEventListener.Get(mClose).onClick = null;
        base.Destroy();
    }
}
