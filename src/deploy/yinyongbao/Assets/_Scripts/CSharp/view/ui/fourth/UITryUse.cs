/*
 * Popup that offers a trial of one item or hero. On init it finds its widgets, hooks the close and
 * OK buttons, then reads a type and id from TryUseController and fills either the item panel or
 * the hero panel from config data. Both buttons close the popup and set the fight as started. OK
 * also passes the type and id to FightManager, while close instead unpauses the game.
 */
using UnityEngine;

public class UITryUse : UIBase
{

    private GameObject mClose;
    private GameObject mOk;
    private GameObject mItem;
    private GameObject mHero;
    private AsynTexture mItemIcon;
    private AsynTexture mHeroIcon;
    private UILabel mText;
    private UILabel mHeroName;
    private Transform mStars;

    /// <summary>
    /// mType picks the panel: 0 for an item and 1 for a hero. mId is the config id looked up for
    /// that kind.
    /// </summary>
    private int mType;
    private int mId;


    public UITryUse()
    {

    }

    public override void OnInit()
    {
        base.OnInit();
        InitUI();
    }

    private void InitUI()
    {
        mClose = transform.FindChild("content/CC/btnclose").gameObject;
        mOk = transform.FindChild("content/CC/btnok").gameObject;
        mItem = transform.FindChild("content/CC/item").gameObject;
        mHero = transform.FindChild("content/CC/hero").gameObject;
        mStars = transform.FindChild("content/CC/hero/content/stars");
        mItemIcon = transform.FindChild("content/CC/item/Texture 1").GetComponent<AsynTexture>();
        mHeroIcon = transform.FindChild("content/CC/hero/content/head/icon").GetComponent<AsynTexture>();
        mText = transform.FindChild("content/CC/Label").GetComponent<UILabel>();
        mHeroName = transform.FindChild("content/CC/hero/content/Label").GetComponent<UILabel>();
        // Listeners are wired before InitData, which reads the controller's current type and id.
        RigEventListener();
        InitData();
    }

    private void InitData()
    {
        mType = TryUseController.getInstance().GetType();
        mId = TryUseController.getInstance().GetId();
        // A type other than 0 or 1 leaves both panels and the text as they are in the prefab.
        if (mType == 0)
        {
            mItem.SetActive(true);
            mHero.SetActive(false);
            ItemsData itemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mId);
            string name = itemData.name;
            string itemsContent = TextItemManager.getInstance().GetText("try_use1");
            // The localized template receives the item name as format argument 0.
            mText.text = string.Format(itemsContent, name);
            mItemIcon.SetData(itemData.cardmode, Vector3.one);
        }
        else if (mType == 1)
        {
            mItem.SetActive(false);
            mHero.SetActive(true);
            HeroData heroData = ConfigManager.Instance.HeroConfigClass.GetHeroData(mId);
            string name = heroData.name;
            string heroContent = TextItemManager.getInstance().GetText("try_use2");
            mText.text = string.Format(heroContent, name);
            mHeroIcon.SetData(heroData.shopicon, Vector3.one);
            mHeroName.text = name;
            // Quality sets how many stars are switched on, counting up from star1. Quality 3
            // activates star1, star2 and star3; quality 0 activates none.
            for (int i = heroData.quality, j = 1; j <= i; j++)
            {
                mStars.FindChild("star" + j).gameObject.SetActive(true);
            }
        }
    }

    private void RigEventListener()
    {
        UIEventListener.Get(mClose).onClick = OnClickClose;
        UIEventListener.Get(mOk).onClick = OnClickOk;
    }

    private void OnClickOk(GameObject go)
    {
        UIManager.CloseUI("force/ui/tryuse/tryuseui");
        FightManager.GetInstance().SetFightStart(true);
        // FightManager receives the trial's type and id after the fight-start flag is set.
        FightManager.GetInstance().SetTryUse(mType, mId);
    }

    private void RemoveEventListener()
    {
        UIEventListener.Get(mClose).onClick = null;
        UIEventListener.Get(mOk).onClick = null;
    }

    private void OnClickClose(GameObject go)
    {
        UIManager.CloseUI("force/ui/tryuse/tryuseui");
        FightManager.GetInstance().SetFightStart(true);
        // Only the close path clears the game pause; OK does not call SetGamePause.
        IHelp.SetGamePause(false);
    }

    public override void Destroy()
    {
        base.Destroy();
        RemoveEventListener();
        mClose = null;
        mOk = null;
    }
}
