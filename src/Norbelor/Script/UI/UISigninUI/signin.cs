/*
 * Renders one day card in the sign-in window and opens the detail panel for its rewards.
 * CreateSign stores the day number in data before CreatDragItem. OnInit then reads the day-0 and
 * day-1 sign configs to fill in icons, frames and counts, greys claimed tiers and places the
 * next-day tag. UISignin2 later calls SetSignin to grey tiers after a claim, and GetSigninIcon to
 * get the icon shown by the reward effect. Clicking a reward base opens the item, equipment or
 * hero detail view for that config entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class signin : UIDragItem
{
    /// <summary>
    /// Day number, 1 to 7 as created by UISignin2; joined with a tier to build config keys such as
    /// 3-1.
    /// </summary>
    private int data;
    private AsynTexture mIcon;
    private UISprite mFrame;
    private UISprite mFramebg;
    private UILabel mNum;
    private Transform mVip;
    private UILabel mDay;
    private List<string> mSignList;
    private SignData signdata;
    private ItemsData itemdata;
    private GameObject mTag;
    private int vip;
    private string sign;
    private int mTemp;
    private string mFirstWeek;
    private int mfirstweek;
    private string mCurrWeek;
    private int mcurrweek;
    private string mTitle;
    private int mSignCount;


    public static signin CreateSign(int _data, DragItemData _Parameter)
    {
        signin newItem = new signin();
        newItem.data = _data;
        newItem.CreatDragItem(_Parameter);
        return newItem; 
    }

    public override void Init()
    {
        base.Init();
        OnInit();
    }

    private void OnInit()
    {
        mVip = ef.FindChild("content");
        mDay = ef.FindChild("content/day").GetComponent<UILabel>();
        mTag = ef.FindChild("content/tag").gameObject;
        mTemp = 1;
        mSignList = new List<string>();
     
 
        mDay.text = string.Empty + data;

        // Only tiers 0 and 1 get icons; mIcon, mFrame and mFramebg are reassigned on each pass, so
        // after the loop they point at tier 1.
        for (int i = 0; i < 2; i++)
        {
            sign = data + "-" + i;
            signdata = ConfigManager.Instance.SignConfigClass.GetSignData(sign);
            mIcon = ef.FindChild("content/" + i + "/on/icon").GetComponent<AsynTexture>();
            mFrame = ef.FindChild("content/" + i + "/on/kuang").GetComponent<UISprite>();
            mFramebg = ef.FindChild("content/" + i + "/on/kuangbg").GetComponent<UISprite>();
            // Codes 1 and 2 use fixed icon paths with quality 3 frames, and 4000007 is looked up
            // as an occ. Any other id is tried as an item first and as a hero when the item config
            // has no entry.
            if (signdata.item == 1)
            {
                string goldurl = "force/icons/item/gold";
                mIcon.SetData(goldurl, Vector3.one);
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
            }
            else if (signdata.item == 2)
            {
                string coinurl = "force/icons/item/coin";
                mIcon.SetData(coinurl, Vector3.one);
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
            }
            else if (signdata.item == 4000007)
            {
                OccData occdata = ConfigManager.Instance.OccConfigClass.GetOccData(signdata.item);
                mIcon.SetData(occdata.icon, Vector3.one);
                int quality = occdata.quality;
                mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
                mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
            }
            else
            {
                itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(signdata.item);
                if (itemdata != null)
                {
                    mIcon.SetData(itemdata.icon, Vector3.one);
                    int quality = itemdata.quality;
                    mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
                    mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
                }
                else
                {
                    HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(signdata.item);
                    mIcon.SetData(herodata.icon, Vector3.one);
                    int quality = herodata.quality;
                    mFrame.spriteName = LHelp.GetFrameSpriteNameByQuality(quality);
                    mFramebg.spriteName = LHelp.GetFrameBackSpriteNameByQuality(quality);
                }
            }
            mNum = ef.FindChild("content/" + i + "/on/num").GetComponent<UILabel>();
            mNum.text = signdata.num + "";
        }
        mSignList = ServiceManager.ServiceScene.GetMainRole().GetSign();
        // Checks tiers 0 to 4 against the claimed list; each claimed tier shows its off overlay
        // and a half-transparent on widget.
        for (int i = 0; i < 5; i++)
        {
            if (mSignList.Contains(data + "-" + i))
            {
                mVip.FindChild(i + "/off").gameObject.SetActive(true);
                mVip.FindChild(i + "/on").GetComponent<UIWidget>().alpha = 0.5f;
            }
        }
        // The tag marks the day to sign next: if today is not signed yet, the stored count is
        // advanced by one. Example: count 2 and not signed today tags day 3; count 2 after signing
        // today tags day 2. At 7 or more no tag is shown.
        mSignCount = ServiceManager.ServiceScene.GetMainRole().GetContinueSign();

        if (mSignCount < 7)
        {
            if (!SigninController.getInstance().isSignin)
            {
                mSignCount++;
                SetTag(mSignCount);
            }
            else
            {
                SetTag(mSignCount);
            }
        }
        else
        {
            mTag.SetActive(false);
        }

        // Days 3 and 7, matched by object name, get a yellow day label.
        if (ef.name == "3" || ef.name == "7")
        {
            mDay.color = new Color(1.0f, 227.0f / 255.0f, 0);
            mDay.transform.FindChild("day").GetComponent<UILabel>().color = new Color(1.0f, 227.0f / 255.0f, 0);
        }

        vip = ServiceManager.ServiceScene.GetMainRole().GetVip();
        RisEvemtListener();
    }

    /// <summary>
    /// Greys tiers 0 to v on this card and sets each off overlay to scale one. Returns early when
    /// ef is null, so a call before the card object exists does nothing.
    /// </summary>
    public void SetSignin(int v)
    {
        if (ef == null)
        {
            return;
        }
       for (int i = 0; i <= v; i++)
            {
                mVip.FindChild(i + "/off").gameObject.transform.localScale = Vector3.one;
                mVip.FindChild(i + "/off").gameObject.SetActive(true);
                mVip.FindChild(i + "/on").GetComponent<UIWidget>().alpha = 0.5f;
            }   
    }

    /// <summary>
    /// Returns the icon widget of the given tier; callers pass the tier number as vip.
    /// </summary>
    public AsynTexture GetSigninIcon(int vip)
    {
        AsynTexture icon = ef.FindChild("content/" + vip + "/on/icon").GetComponent<AsynTexture>();
        return icon;
    }

    /// <summary>
    /// Relies on the card's object name being its day number, since index is compared as a string.
    /// </summary>
    private void SetTag(int index)
    {
        if (index.ToString() == ef.name)
        {
            mTag.SetActive(true);
          
        }
        else
        {
            mTag.SetActive(false);
        }
    }


    /// <summary>
    /// Click handlers go only on the two tier bases that have rewards.
    /// </summary>
    private void RisEvemtListener()
    {
        UIEventListener.Get(ef.FindChild("content/0/on/diceng").gameObject).onClick = OpenTitle0;
        UIEventListener.Get(ef.FindChild("content/1/on/diceng").gameObject).onClick = OpenTitle1;
    }

    private void RemoveListener()
    {
        UIEventListener.Get(ef.FindChild("0/deceng").gameObject).onClick = null;
        UIEventListener.Get(ef.FindChild("1/deceng").gameObject).onClick = null;
    }
    private void OpenTitle0(GameObject go)
    {
        mTitle = data + "-" + 0;
        Title();
    }

    private void OpenTitle1(GameObject go)
    {
        mTitle = data + "-"+1;
        Title();
    }

    /// <summary>
    /// mTitle must already be set by OpenTitle0 or OpenTitle1. Codes 1 and 2 open the prop panel
    /// with the amount as data, and 4000007 passes the code itself. Items of type 2 open the
    /// equipment panel and other items the prop panel. Ids missing from the item config are looked
    /// up as heroes.
    /// </summary>
    private void Title()
    {
        SignData sign = ConfigManager.Instance.SignConfigClass.GetSignData(mTitle);
        if (sign.item == 1)
        {
            PropDetailController.getInstance().SetType(3);
            PropDetailController.getInstance().SetData(sign.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (sign.item == 2)
        {
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(sign.num);
            PropDetailController.getInstance().InitUi();
        }
        else if (sign.item == 4000007)
        {
            PropDetailController.getInstance().SetType(4);
            PropDetailController.getInstance().SetData(sign.item);
            PropDetailController.getInstance().InitUi();
        }
        else
        {
            ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(sign.item);
            if (item != null)
            {
                if (item.type == 2)
                {
                    EquitmentDetailController.getInstance().SetType(4);
                    EquitmentDetailController.getInstance().SetData(item.id);
                    EquitmentDetailController.getInstance().InitUi();
                }
                else
                {
                    PropDetailController.getInstance().SetType(1);
                    PropDetailController.getInstance().SetData(item.id);
                    PropDetailController.getInstance().InitUi();
                }
            }
            else
            {
                NpcObject hero = ConfigManager.Instance.HeroConfigClass.GetHeroById(sign.item);
                HeroDetailController.getInstance().SetType(3);
                HeroDetailController.getInstance().SetData(hero);
                HeroDetailController.getInstance().InitUi();
            }
        }
        
    }
}
