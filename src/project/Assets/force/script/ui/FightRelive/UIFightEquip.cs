/*
 * Shows the main hero's card alongside an equipment item taken from first-fight config entry 2.
 * The hero card shows the quality background, power digits, name, portrait and stars. The
 * equipment panel shows name, quality frames, icon and description. The upgrade button closes the
 * panel, and ShowEquipInfo reveals the cardinfo section.
 */
using UnityEngine;

public class UIFightEquip : UIBase
{
    private GameObject mCardTran; // 英雄卡片

    private GameObject mInfoPanel; // 选择面板
    private Transform mEquipInfo;
    private ItemObject mData;
    private GameObject mIcon;
    private GameObject mBtn;

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {
        mCardTran = transform.FindChild("content/CC/content/herocard").gameObject;

        mInfoPanel = transform.FindChild("content/CC/content/panel").gameObject;
        mEquipInfo = mInfoPanel.transform.FindChild("cardinfo");

        mIcon = mInfoPanel.transform.FindChild("card").gameObject;
        mBtn = mInfoPanel.transform.FindChild("cardinfo/upgrade/btn").gameObject;

        mCardTran.gameObject.SetActive(true);
        SetHeroCard();

        SerEquipInfo();

        RigEventListener();
    }

    private void SetHeroCard()
    {
        int id = FightManager.GetInstance().GetMainHero().heroId;
        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(id);

        Transform bg = mCardTran.transform.FindChild("bg");
        Transform stars = mCardTran.transform.FindChild("stars");
        
        bg.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(data.quality);

        // 战力值
        Transform powerNum = mCardTran.transform.FindChild("power/num");
        // Five digit sprites, filled in reverse child order: power[0] is child "4" and power[4] is
        // child "0".
        UISprite[] power = new UISprite[5];
        power[0] = powerNum.FindChild("4").GetComponent<UISprite>();
        power[1] = powerNum.FindChild("3").GetComponent<UISprite>();
        power[2] = powerNum.FindChild("2").GetComponent<UISprite>();
        power[3] = powerNum.FindChild("1").GetComponent<UISprite>();
        power[4] = powerNum.FindChild("0").GetComponent<UISprite>();
        int heroPower = LHelp.GetHeroPower(data.attack, data.hp);
        // temp counts unused digit places. For example, power 830 has length 3, so temp is 2 and x
        // becomes -34. A six-digit power gives temp -1 and shifts the row 17 to the right.
        int temp = 5 - heroPower.ToString().Length;
        Vector3 v = powerNum.localPosition;
        // Resets x first, so the offset is absolute rather than added to the current position.
        v.x = 0f;
        v.x = v.x - temp * 17;
        powerNum.localPosition = v;
        LHelp.SetFightPowerNum("gj",LabelHelp.ParseNum(heroPower), power);

        mCardTran.transform.FindChild("name").GetComponent<UILabel>().text = data.name;
        mCardTran.transform.FindChild("pic").GetComponent<AsynTexture>().SetData(data.modelicon, Vector3.one);
        
        // 品质是几就显示几颗星星
        int quality = data.quality;
        // Shows stars 1 to quality and hides the rest. Quality 4 shows stars 1 to 4 and hides 5
        // and 6; any quality of 6 or more shows all six.
        for (int i = 1;i <= 6; ++i)
        {
            if (quality >= i)
            {
                stars.FindChild("" + i).gameObject.SetActive(true);
            }
            else
            {
                stars.FindChild("" + i).gameObject.SetActive(false);
            }
        }
    }

    private void SerEquipInfo()
    {
        Transform itemIcon = mEquipInfo.FindChild("upgrade/icon");
        // Entry 2's item field is parsed as an integer and used as the equipment id.
        FirstFightData firstFightData = ConfigManager.Instance.FirstFightConfigClass.GetData(2);
        int id = int.Parse(firstFightData.item);
        EquitmentData data = ConfigManager.Instance.ItemsConfigClass.GetEquitmentData(id);

        Transform star = itemIcon.FindChild("star");

        itemIcon.FindChild("name").GetComponent<UILabel>().text = data.name;
        itemIcon.FindChild("frame").GetComponent<UISprite>().spriteName = LHelp.GetFrameSpriteNameByQuality(data.quality);      
        itemIcon.FindChild("frameback").GetComponent<UISprite>().spriteName = LHelp.GetFrameBackSpriteNameByQuality(data.quality);
        itemIcon.FindChild("pic").GetComponent<AsynTexture>().SetData(data.icon, Vector3.one);
        mEquipInfo.FindChild("upgrade/info").GetComponent<UILabel>().text = data.desc;
    }

    #region 事件
    private void RigEventListener()
    {
        // Only the upgrade button gets a handler, and clicking it simply closes this panel.
        UIEventListener.Get(mBtn).onClick = SetHeroEquipment;
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mIcon).onClick = null;
    }

    private void SetHeroEquipment(GameObject go)
    {
        UIManager.CloseUI("force/ui/fightherosui/fightequipment");
    }

    public void ShowEquipInfo()
    {
        // Passes null because SetEquipShow ignores its argument; the parameter only fits the
        // click-handler signature.
        SetEquipShow(null);
    }

    private void SetEquipShow(GameObject go)
    {
        mInfoPanel.transform.FindChild("cardinfo").gameObject.SetActive(true);
    }
    #endregion

    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();

        mCardTran = null;
        mInfoPanel = null;
        mData = null;
        mBtn = null;
    }
}
