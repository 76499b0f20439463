/*
 * Runs a compose screen with two pages: page 0 lists hero targets and page 1 lists equipment
 * targets, both built from config. Each page has a detail card for the selected entry and three
 * material slots. Selecting an entry, either from a ComposeController event or from a page switch,
 * goes through ChangeSelcet: it marks the ComposeItem as mPreItem, and SetCardItemData copies that
 * item's data to the card and caches isContent and isContentState. The compose buttons read those
 * cached values. A successful compose consumes the materials, grants the result, sets isGeting,
 * and starts a timed reveal chain. Tapping the final hint clears isGeting. Listeners are
 * registered at the end of Init and removed in Destroy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Derives from UITop, so OnInit and Destroy are the lifecycle entry points used here.
/// </summary>
public class UICompose : UITop
{

    /// <summary>
    /// Keyed by ComposeData.index from config, not by list position. The rebuild loops and
    /// ChangeSelcet look entries up by keys 1..Count, so any gap in those keys throws
    /// KeyNotFoundException.
    /// </summary>
    public Dictionary<int, ComposeItem> mHeroItems;
    public Dictionary<int, ComposeItem> mEquitItems;

    /// <summary>
    /// Material slot controllers keyed 0, 1 and 2. They are built once in InitStuffItems and
    /// refilled by SetCardItemData.
    /// </summary>
    private Dictionary<int, ComposeStuffCard> mHeroStuffs;
    private Dictionary<int, ComposeStuffCard> mEquitStuffs;

    /// <summary>
    /// Starts at -1 so that the first ShowContent(0) is not rejected by its same-page guard. After
    /// that it holds 0 or 1.
    /// </summary>
    private int mCurretnPage = -1;

    /// <summary>
    /// Reset to 0 on every page change, so a newly shown list starts scrolled to the top.
    /// </summary>
    private UIScrollBar mBar;

    public GameObject mHeroItem;
    public GameObject mEquitment;

    public Transform mHeroParent;
    public Transform mEquitParent;

    public GameObject mHeroComposeBtn;
    public GameObject mEquitComposeBtn;

    public GameObject mHeroBtnTab;
    public GameObject mEquitBtnTab;

    public Transform mHeroInfoParent;
    public Transform mEquitInfoParent;

    private GameObject mComposeEffect;

    /// <summary>
    /// Runs the base setup before Init, which finds children and builds lists under this transform.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    /// <summary>
    /// The order matters here. The lists and material slots must exist before ShowContent, because
    /// ShowContent calls ChangeSelcet and SetCardItemData, which index mHeroItems and mHeroStuffs.
    /// Listeners are registered last, once every referenced object has been found.
    /// </summary>
    private void Init()
    {
        mHeroItems = new Dictionary<int, ComposeItem>();
        mEquitItems = new Dictionary<int, ComposeItem>();

        mHeroStuffs = new Dictionary<int, ComposeStuffCard>();
        mEquitStuffs = new Dictionary<int, ComposeStuffCard>();
        
        mHeroParent = transform.FindChild("content/CT/compose/scrollview/heroparent");
        mEquitParent = transform.FindChild("content/CT/compose/scrollview/equitparent");

        mHeroItem = mHeroParent.Find("item").gameObject;
        mEquitment = mEquitParent.Find("item").gameObject;
        // Applies SetSortOrder to the UIPanel on the scrollview that holds both lists.
        SetSortOrder(mHeroParent.parent.GetComponent<UIPanel>());

        mBar = transform.FindChild("content/CT/compose/bar").GetComponent<UIScrollBar>();

        mHeroInfoParent = transform.FindChild("content/CC/heropanel");
        mEquitInfoParent = transform.FindChild("content/CC/equitpanel");

        mHeroBtnTab = transform.FindChild("content/CB/bottom/btns/btn01").gameObject;
        mEquitBtnTab = transform.FindChild("content/CB/bottom/btns/btn02").gameObject;

        mComposeEffect = transform.FindChild("content/CC/effect").gameObject;

        // These card, star, power and stuff references feed SetCardItemData for the hero page. The
        // mEquit* block below does the same for the equipment page.
        mHeroCardTrans = mHeroInfoParent.FindChild("card");
        mHeroCardStas = mHeroCardTrans.FindChild("stars");
        mHeroCardName = mHeroCardTrans.FindChild("name").GetComponent<UILabel>();
       
        mHeroCardBg = mHeroCardTrans.FindChild("bg");

        mHeroCardPower = mHeroCardTrans.FindChild("power/num");
        // Element 0 takes child "4" and element 4 takes child "0". This order is what
        // LHelp.SetFightPowerNum receives, so reordering the array changes which sprite shows
        // which digit.
        mHeroCardPowerNums = new UISprite[5];
        mHeroCardPowerNums[0] = mHeroCardPower.FindChild("4").GetComponent<UISprite>();
        mHeroCardPowerNums[1] = mHeroCardPower.FindChild("3").GetComponent<UISprite>();
        mHeroCardPowerNums[2] = mHeroCardPower.FindChild("2").GetComponent<UISprite>();
        mHeroCardPowerNums[3] = mHeroCardPower.FindChild("1").GetComponent<UISprite>();
        mHeroCardPowerNums[4] = mHeroCardPower.FindChild("0").GetComponent<UISprite>();

        mHeroCardModel = mHeroCardTrans.FindChild("pic").GetComponent<AsynTexture>();
        mHeroStuffTrans = mHeroInfoParent.FindChild("stuffcards");
        
        mHeroComposeBtn = mHeroInfoParent.FindChild("btn").gameObject;

        mEquitCardTrans = mEquitInfoParent.FindChild("card");
        mEquitCardStas = mEquitCardTrans.FindChild("stars");
        mEquitCardModel = mEquitCardTrans.FindChild("pic").GetComponent<AsynTexture>();
        mEquitCardName = mEquitCardTrans.FindChild("name").GetComponent<UILabel>();


        mEquitStuffTrans = mEquitInfoParent.FindChild("stuffcards");
        mEquitComposeBtn = mEquitInfoParent.FindChild("btn").gameObject;


        mEquitCardBg = mEquitCardTrans.FindChild("bg");

        mEquitCardPower = mEquitCardTrans.FindChild("power/num");
        mEquitCardPowerNums = new UISprite[5];
        mEquitCardPowerNums[0] = mEquitCardPower.FindChild("4").GetComponent<UISprite>();
        mEquitCardPowerNums[1] = mEquitCardPower.FindChild("3").GetComponent<UISprite>();
        mEquitCardPowerNums[2] = mEquitCardPower.FindChild("2").GetComponent<UISprite>();
        mEquitCardPowerNums[3] = mEquitCardPower.FindChild("1").GetComponent<UISprite>();
        mEquitCardPowerNums[4] = mEquitCardPower.FindChild("0").GetComponent<UISprite>();

        // Reveal panel shown after a successful compose. mGetCard is used for heroes and mGetCard2
        // for equipment.
        mGetItemPanel = transform.FindChild("content/CC/getcomposepanel");
        
        mGetCard = mGetItemPanel.FindChild("card");
        mGetCard2 = mGetItemPanel.FindChild("card2");
        mNameLabel = mGetItemPanel.FindChild("label/name");
        mHint = mGetItemPanel.FindChild("hint");
        mEffect = mGetItemPanel.FindChild("effect").gameObject;

        mUnItemPanel = transform.FindChild("content/CC/ungetcardpanel");
        // Each of these two panels gets SetSortOrder and then one more sortingOrder, so it sits
        // one step above the order SetSortOrder assigned.
        SetSortOrder(mUnItemPanel.GetComponent<UIPanel>());
        mUnItemPanel.GetComponent<UIPanel>().sortingOrder++;
        SetSortOrder(mGetItemPanel.GetComponent<UIPanel>());
        mGetItemPanel.GetComponent<UIPanel>().sortingOrder++;
        mToGetHeroCard = mUnItemPanel.FindChild("herocard");
        mToGetEquitCard = mUnItemPanel.FindChild("equitcard");
        mShopBtn = mUnItemPanel.FindChild("btn2").gameObject;
        mLotteryBtn = mUnItemPanel.FindChild("btn0").gameObject;
        mBuyBtn = mUnItemPanel.FindChild("btn1").gameObject;
        mCarbonBtn = mUnItemPanel.FindChild("btn3").gameObject;
        mVipBtn = mUnItemPanel.FindChild("btn4").gameObject;
        mUnGetBg = mUnItemPanel.FindChild("bg").gameObject;

        // The hero list is built here, and ShowContent(0) below calls InitHeroComposeList again,
        // which tears it down and builds it anew.
        InitHeroComposeList();
        InitEquitCompseList();
        InitStuffItems();

        // ShowContent(0) sets page 0 and selects key 1. ChangeSelcet then replaces that selection
        // with the index held by ComposeController. Resetting the controller to 1 afterwards makes
        // a later opening start at key 1 unless it is set again.
        ShowContent(0);
        ChangeSelcet(ComposeController.getInstance().GetHeroIndex());
        ComposeController.getInstance().SetHeroIndex(1);

        RisEventListener();
    }

    /// <summary>
    /// Plays the AudioSource on content/CC after 0.2 seconds, only when IHelp.GetSound returns 1.
    /// It does nothing if that child has no AudioSource.
    /// </summary>
    public void PlayBuySuccessedSound()
    {
        AudioSource source = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if(source != null && IHelp.GetSound() == 1)
        {
            source.PlayDelayed(0.2f);
        }
    }

    /// <summary>
    /// Uses the same AudioSource, delay and sound check as PlayBuySuccessedSound.
    /// </summary>
    public void PlayCannotContentSound()
    {
        AudioSource source = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (source != null && IHelp.GetSound() == 1)
        {
            source.PlayDelayed(0.2f);
        }
    }

    /// <summary>
    /// Ignores the clicked object and uses position, the key of the last selection, to find the
    /// item whose detail view to open.
    /// </summary>
    private void HeroCardItemClickEvent(GameObject go)
    {
        ComposeItem item = mHeroItems[position];

        // The type, then the data id, then InitUi are set in that order on the detail controller.
        // The equipment handler below repeats the same sequence on its own controller.
        HeroDetailController.getInstance().SetType(4);
        HeroDetailController.getInstance().SetData(item.data.id);
        HeroDetailController.getInstance().InitUi();
    }

    private void EquipCardItemClickEvent(GameObject go)
    {
         ComposeItem item = mEquitItems[position];
        EquitmentDetailController.getInstance().SetType(4);
        EquitmentDetailController.getInstance().SetData(item.data.id);
        EquitmentDetailController.getInstance().InitUi();
    }


    /// <summary>
    /// Rebuilds the hero list from config 0 on every call. ShowContent calls it on each switch to
    /// page 0, so hero items are destroyed and recreated every time, unlike the equipment list.
    /// </summary>
    private void InitHeroComposeList()
    {

        // Destroys existing items by keys 1..Count before clearing, so their objects do not stay
        // under mHeroParent.
        if (mHeroItems.Count > 0)
        {
            for (int i = 1; i <= mHeroItems.Count; i++)
            {
                mHeroItems[i].OnDestroy();
            }

            mHeroItems.Clear();
        }

        ComposeListData data = ConfigManager.Instance.ComposeConfigClass.GetComposemData(0);

        for (int i = 0; i < data.ComposeList.Count; i++)
        { 
            // Rows are spaced 115 units downward, so row i sits at y = -115 * i. For example, row
            // 3 sits at y = -345.
            float dis = -115f;
            ComposeItem cardItem = null;
            DragItemData dragitem = new DragItemData();
            dragitem.position = new Vector3(-50, i * dis, 0);
            dragitem.scale = Vector3.one;
            dragitem.parent = mHeroParent;
            dragitem.root = mHeroItem;
            dragitem.index = i;
            cardItem = ComposeItem.CreatItem(0, data.ComposeList[i], dragitem);
            // The key comes from the config entry's index, not from the loop counter i. Selection
            // by key only works if config indices are unique; a duplicate makes Add throw.
            mHeroItems.Add(data.ComposeList[i].index, cardItem);
        }

        // Moves the "btm" marker to the last row's y. With 4 entries, index 3 puts it at -345.
        // With 0 or 1 entries the clamp keeps it at 0.
        int index = data.ComposeList.Count - 1;
        if(index <= 0)
        {
            index = 0;
        }
        mHeroParent.FindChild("btm").localPosition = new Vector3(0, -115 * index, 0);
    }


    /// <summary>
    /// Builds the equipment list from config 1 only once. Later calls only ask each existing item,
    /// keys 1..Count, to refresh through GetShowItem, and then return.
    /// </summary>
    private void InitEquitCompseList()
    {

        if (mEquitInited)
        {
            for (int i = 1; i <= mEquitItems.Count; i++)
            {
                mEquitItems[i].GetShowItem();
            }
            return;
        }

        mEquitInited = true;

        ComposeListData data = ConfigManager.Instance.ComposeConfigClass.GetComposemData(1);

        for (int i = 0; i < data.ComposeList.Count; i++)
        { 
            float dis = -115f;
            ComposeItem cardItem = null;
            DragItemData dragitem = new DragItemData();
            dragitem.position = new Vector3(-50, i * dis, 0);
            dragitem.scale = Vector3.one;
            dragitem.parent = mEquitParent;
            dragitem.root = mEquitment;
            dragitem.index = i;
            cardItem = ComposeItem.CreatItem(1, data.ComposeList[i], dragitem);
            mEquitItems.Add(data.ComposeList[i].index, cardItem);
        }
        int index = data.ComposeList.Count - 1;
        if (index <= 0)
        {
            index = 0;
        }
        mEquitParent.FindChild("btm").localPosition = new Vector3(0, -115 * index, 0);
    }

    /// <summary>
    /// Each page has three slot pairs named itemcard0-2 and graycard0-2. The first argument to
    /// CreatItem is 0 for the hero slots and 1 for the equipment slots.
    /// </summary>
    private void InitStuffItems()
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject item = mHeroStuffTrans.FindChild("itemcard" + i).gameObject;
            GameObject graycard = mHeroStuffTrans.FindChild("graycard" + i).gameObject;
            ComposeStuffCard card = ComposeStuffCard.CreatItem(0,item, graycard);
            mHeroStuffs.Add(i, card);
        }

        for (int i = 0; i < 3; i++)
        {
            GameObject item = mEquitStuffTrans.FindChild("itemcard" + i).gameObject;
            GameObject graycard = mEquitStuffTrans.FindChild("graycard" + i).gameObject;
            ComposeStuffCard card = ComposeStuffCard.CreatItem(1, item, graycard);
            mEquitStuffs.Add(i, card);
        }
    }
    /// <summary>
    /// Key of the currently selected entry, in whichever dictionary mCurretnPage selects. It is set
    /// in ChangeSelcet and read by the card click handlers.
    /// </summary>
    private int position;

    private bool mHeroInited = false;
    /// <summary>
    /// Set true on the first InitEquitCompseList, after which that method only refreshes items.
    /// </summary>
    private bool mEquitInited = false;

    /// <summary>
    /// Copies of mPreItem.IsContent and mPreItem.State, taken in SetCardItemData. In the compose
    /// handlers, state 1 runs the compose. State 3 on the hero page, or 4 on the equipment page,
    /// shows a hint naming the material that blocks it.
    /// </summary>
    private bool isContent = false;
    private int isContentState = 1;

    /// <summary>
    /// The selected ComposeItem. It is cancelled before a new one is selected, so only one entry
    /// shows as selected at a time.
    /// </summary>
    private ComposeItem mPreItem = null;

    //===================================左側選中的物體加載數據===============================================

    private Transform mHeroCardTrans;
    private Transform mHeroCardStas;
    private UILabel mHeroCardName;
    private Transform mHeroCardBg;
    private Transform mHeroCardPower;
    private UISprite[] mHeroCardPowerNums;
    private AsynTexture mHeroCardModel;
    private Transform mHeroStuffTrans;


    private Transform mEquitCardTrans;
    private UILabel mEquitCardName;
    private Transform mEquitCardStas;
    private AsynTexture mEquitCardModel;

    private Transform mEquitCardBg;
    private Transform mEquitCardPower;
    private UISprite[] mEquitCardPowerNums;
    private Transform mEquitStuffTrans;

    /// <summary>
    /// True from a successful compose until HideGetCardContent runs. While true, both compose
    /// buttons return at once.
    /// </summary>
    private bool isGeting = false;

    private Transform mUnItemPanel;

    private Transform mToGetHeroCard;
    private Transform mToGetEquitCard;

    private GameObject mShopBtn;
    private GameObject mLotteryBtn;
    private GameObject mBuyBtn;
    private GameObject mCarbonBtn;

    private GameObject mVipBtn;
    private GameObject mUnGetBg;
    /// <summary>
    /// Set by ShowDisGetCard before it routes anywhere, because EventGoGift reads its id.
    /// </summary>
    private StuffStateData stuffdata;
    

    /// <summary>
    /// args must be a boxed int key. mCurretnPage must already be 0 or 1: with -1 no item is
    /// picked, and mPreItem keeps its old value. ShowContent sets the page before its own call.
    /// </summary>
    private void ChangeSelcet(object args)
    {

        position =  (int) args;

        if (mPreItem != null)
        {
            mPreItem.CancelItem();
        }

        if (mCurretnPage == 0)
        {
            mPreItem = mHeroItems[position];
        }
        else if (mCurretnPage == 1)
        {
            mPreItem = mEquitItems[position];
        }
       
        // Marks the new item as selected and then fills the card from it. This also refreshes
        // isContent and isContentState.
        mPreItem.SelectItem();
        SetCardItemData(mPreItem);
    }

    /// <summary>
    /// Fills the visible card for the item's type: 0 fills the hero card and 1 fills the equipment
    /// card. Other types change nothing, including the cached compose state.
    /// </summary>
    private void SetCardItemData(ComposeItem item)
    {
        if (item.type == 0)
        {
            ComposeData itemdata = item.data;
            
            HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(itemdata.id);
            int quality = data.quality;
            mHeroCardName.text = data.name;

            // Shifts the power number left by 17 units for each digit short of five. Power 1234
            // has 4 digits, so count is 1 and x is -17. Power 56 gives count 3 and x -51. A
            // six-digit value gives count -1 and moves it right by 17.
            int num = LHelp.GetHeroPower(data.attack, data.hp);

            int count = 5 - num.ToString().Length;

            Vector3 bgpos = mHeroCardPower.localPosition;

            bgpos.x = 0f;
            bgpos.x = bgpos.x - count * 17;
             
            mHeroCardPower.localPosition = bgpos;

            LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(num), mHeroCardPowerNums);

           mHeroCardBg.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(data.quality);
        
            // A non-zero natural value shows the tag and picks its sprite. Zero hides the tag.
            if (data.natural != 0)
            {
                mHeroCardTrans.FindChild("tag").gameObject.SetActive(true);
                mHeroCardTrans.FindChild("tag/nature").GetComponent<UISprite>().spriteName = LHelp.GetNatualSpriteName((int)data.natural);
            }
            else
            {
                mHeroCardTrans.FindChild("tag").gameObject.SetActive(false);
            }

            mHeroCardModel.ClearData();
            mHeroCardModel.SetData(data.modelicon, Vector3.one);
            // Stars 1 to 6 are shown when i ≤ quality. Quality 3 shows stars 1-3 and hides 4-6.
            // Quality 6 or more shows all six, and 0 or less hides all.
            for (int i = 1; i <= 6; i++)
            {
                if (quality >= i)
                {
                    mHeroCardStas.FindChild(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    mHeroCardStas.FindChild(i.ToString()).gameObject.SetActive(false);
                }
            }

            // Only slots 0..mStuffs.Count-1 are refilled. An item with more than three materials
            // throws on mHeroStuffs[3], and slots past Count keep whatever they showed before.
            for (int i = 0; i < item.mStuffs.Count; i++)
            {
                mHeroStuffs[i].SetData(item.mStuffs[i]);
            }
            this.isContent = item.IsContent;
            this.isContentState = item.State;
            // When the item cannot be composed, the button and its label are tinted black and the
            // scale effect is turned off. The click handler stays attached and checks mPreItem
            // itself.
            if (!isContent)
            {
                mHeroComposeBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
                mHeroComposeBtn.transform.FindChild("label").GetComponent<UISprite>().color = new Color(0, 0, 0);
                mHeroComposeBtn.GetComponent<UIButtonScale>().enabled = false;
            }
            else
            {
                mHeroComposeBtn.GetComponent<UISprite>().color = Color.white;
                mHeroComposeBtn.transform.FindChild("label").GetComponent<UISprite>().color = Color.white;
                mHeroComposeBtn.GetComponent<UIButtonScale>().enabled = true;
            }

        }
        else if (item.type == 1)
        {
            ComposeData itemdata = item.data;

            ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemdata.id);
            int quality = data.quality;
            mEquitCardName.text = data.name;
            mEquitCardModel.ClearData();
            mEquitCardModel.SetData(data.cardmode, Vector3.one);

            // Subtype 1 uses the "attackfont" label and subtype 2 uses "bloodfont". Any other
            // subtype leaves the label sprite as it was.
            if (data.subtype == 1)
            {
                mEquitCardTrans.FindChild("power/label").GetComponent<UISprite>().spriteName = "attackfont";
            }
            else if (data.subtype == 2)
            {
                mEquitCardTrans.FindChild("power/label").GetComponent<UISprite>().spriteName = "bloodfont";
            }
            // The first base property value of the equipment is shown as its number. The cast
            // throws if the item data is not EquitmentData, and an empty baseprops throws as well.
            int num = ((EquitmentData)data).baseprops[0].PropValue;

            // Uses the same five-digit offset as the hero card, so a value of 850 gives count 2
            // and x -34.
            int count = 5 - num.ToString().Length;

            Vector3 bgpos = mEquitCardPower.localPosition;

            bgpos.x = 0f;
            bgpos.x = bgpos.x - count * 17;

            mEquitCardPower.localPosition = bgpos;

            

            LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(num), mEquitCardPowerNums);
            for (int i = 1; i <= 6; i++)
            {
                if (quality >= i)
                {
                    mEquitCardStas.FindChild(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    mEquitCardStas.FindChild(i.ToString()).gameObject.SetActive(false);
                }
            }


            // Material slots follow the same rule as on the hero page: only the first
            // mStuffs.Count slots are refilled.
            for (int i = 0; i < item.mStuffs.Count; i++)
            {
                mEquitStuffs[i].SetData(item.mStuffs[i]);
            }

            this.isContent = item.IsContent;
            this.isContentState = item.State;
            if (!isContent)
            {

                mEquitComposeBtn.GetComponent<UISprite>().color = new Color(0, 0, 0);
                mEquitComposeBtn.transform.FindChild("label").GetComponent<UISprite>().color = new Color(0, 0, 0);
                mEquitComposeBtn.GetComponent<UIButtonScale>().enabled = false;
            }
            else
            {

                mEquitComposeBtn.GetComponent<UISprite>().color = Color.white;
                mEquitComposeBtn.transform.FindChild("label").GetComponent<UISprite>().color = Color.white;
                mEquitComposeBtn.GetComponent<UIButtonScale>().enabled = true;
            }
           

        }
    }


    /// <summary>
    /// Returns at once when the page is already shown. Otherwise it swaps the visible panels, lists
    /// and tab sprites, prepares that page's list, stores the page, and selects key 1.
    /// </summary>
    private void ShowContent(int index)
    {

        if (mCurretnPage == index)
        {
            return;
        }

        mBar.value = 0f;

        if (index == 0)
        {
            mHeroInfoParent.gameObject.SetActive(true);
            mEquitInfoParent.gameObject.SetActive(false);
            mHeroParent.gameObject.SetActive(true);
            mEquitParent.gameObject.SetActive(false);

            mHeroBtnTab.GetComponent<UISprite>().spriteName = "yeqian01";
            mEquitBtnTab.GetComponent<UISprite>().spriteName = "yeqian02";
            InitHeroComposeList();
            
        }
        else if (index == 1)
        {
            mHeroInfoParent.gameObject.SetActive(false);
            mEquitInfoParent.gameObject.SetActive(true);
            mHeroParent.gameObject.SetActive(false);
            mEquitParent.gameObject.SetActive(true);

            mHeroBtnTab.GetComponent<UISprite>().spriteName = "yeqian02";
            mEquitBtnTab.GetComponent<UISprite>().spriteName = "yeqian01";

            InitEquitCompseList();
           

        }
        // Must be set before ChangeSelcet, which picks the dictionary from mCurretnPage.
        mCurretnPage = index;
        ChangeSelcet(1);
    }

    private void ClickHeroTabEvent(GameObject go)
    {
        ShowContent(0);
    }

    private void ClickEquitTabEvent(GameObject go)
    {
        ShowContent(1);
    }

    //點擊請求合成可穿戴英雄
    private void ClickComposeHeroBtn(GameObject go)
    {
        // Blocks a second compose while the reveal from the previous one is still open.
        if (isGeting)
        {
            return;
        }
        Debug.LogError(" content :" + mPreItem.IsContent);
        // Both checks must pass: the live IsContent of mPreItem and the isContentState cached by
        // the last SetCardItemData.
        if (mPreItem.IsContent)
        {
            if (isContentState == 1)
            {
                isGeting = true;
                // For each material hero, any weapon and equipment linked to it are detached first
                // (equipheroid set to 0 and saved through UpdateItemInfo). Only then is the hero
                // removed with DelNpc.
                for (int i = 0; i < mPreItem.mStuffs.Count; i++)
                {
                    StuffStateData _data = mPreItem.mStuffs[i];
                    ItemObject weapon = ServiceManager.ServiceScene.GetMainRole().GetWeaponByEquitHeroId(_data.herodata.id);
                    ItemObject equipment = ServiceManager.ServiceScene.GetMainRole().GetEquipmentByEquitHeroId(_data.herodata.id);

                    if (weapon != null)
                    {
                        weapon.equipheroid = 0; ServiceManager.UpdateItemInfo(weapon);
                    }
                    if (equipment != null)
                    {
                        equipment.equipheroid = 0; ServiceManager.UpdateItemInfo(equipment);
                    }
                    ServiceManager.ServiceScene.GetMainRole().DelNpc(mPreItem.mStuffs[i].herodata.id);
                }
                // Grants the target hero by id and runs the hero-quality task check. It then
                // switches the reveal panel to the hero card layout.
                ServiceManager.AddNPC(mPreItem.data.id);
                ServiceManager.CheckUserTask(ETaskType.HERO_QUILITY);
                mGetCard.gameObject.SetActive(true);
                mGetCard2.gameObject.SetActive(false);
                // Every hero entry is re-checked because the consumed heroes may have been
                // materials for other entries too.
                foreach (KeyValuePair<int, ComposeItem> compoemData in mHeroItems)
                {
                    compoemData.Value.CheckContent();
                }

                // Fills the reveal card with the same name, power, tag, picture and star logic
                // that SetCardItemData uses for the hero card.
                HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mPreItem.data.id);
                mGetCard.FindChild("name").GetComponent<UILabel>().text = data.name;
                Transform bg = mGetCard.transform.FindChild("bg");
                Transform power = mGetCard.FindChild("power/num");
                UISprite[] powerNum = new UISprite[5];
                powerNum[0] = power.FindChild("4").GetComponent<UISprite>();
                powerNum[1] = power.FindChild("3").GetComponent<UISprite>();
                powerNum[2] = power.FindChild("2").GetComponent<UISprite>();
                powerNum[3] = power.FindChild("1").GetComponent<UISprite>();
                powerNum[4] = power.FindChild("0").GetComponent<UISprite>();

                int num = LHelp.GetHeroPower(data.attack, data.hp);

                int count = 5 - num.ToString().Length;

                Vector3 bgpos = power.localPosition;

                bgpos.x = 0f;
                bgpos.x = bgpos.x - count * 17;

                power.localPosition = bgpos;

                LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(num), powerNum);

                if (data.natural != 0)
                {
                    mGetCard.FindChild("tag").gameObject.SetActive(true);
                    mGetCard.FindChild("tag/nature").GetComponent<UISprite>().spriteName = LHelp.GetNatualSpriteName((int)data.natural);
                }
                else
                {
                    mGetCard.FindChild("tag").gameObject.SetActive(false);
                }

                mGetCard.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                mGetCard.FindChild("pic").GetComponent<AsynTexture>().SetData(data.modelicon, Vector3.one);
                mNameLabel.GetComponent<UILabel>().text = data.name;
                Transform stars = mGetCard.FindChild("stars");
                int quality = data.quality;
                for (int i = 1; i <= 6; i++)
                {
                    if (quality >= i)
                    {
                        stars.FindChild(i.ToString()).gameObject.SetActive(true);
                    }
                    else
                    {
                        stars.FindChild(i.ToString()).gameObject.SetActive(false);
                    }
                }
                // The compose effect stays visible until ShowGetItemPanel hides it one second
                // later.
                mComposeEffect.SetActive(true);

                // Starts the reveal chain. After 1 s ShowGetItemPanel runs, after 0.3 s more
                // ShowCard, after 0.3 s ShowLabel, and after 0.5 s ShowHint. The tappable hint
                // appears about 2.1 s after the click.
                CSharpEnumerator.Instance.YieldReturn(1f, ShowGetItemPanel);
               
                PlayBuySuccessedSound();
                CSharpRoot.Instance.SendEvent("event_017");
            }
            else if (isContentState == 3)
            {
                // Takes the first material whose state is 3 and looks up its name by
                // herodata.npcId. If none matches, the hint is formatted with an empty name.
                string herostr = string.Empty;
                for (int i = 0; i < mPreItem.mStuffs.Count; i++)
                {
                    if (mPreItem.mStuffs[i].state == 3)
                    {
                        HeroData data = ConfigManager.Instance.HeroConfigClass.GetHeroData(mPreItem.mStuffs[i].herodata.npcId);
                        herostr = data.name;
                        break;
                    }
                }


                // The text "compose_hint_hero_formation" is a format string. Its {0} receives the
                // hero name.
                string content = TextItemManager.getInstance().GetText("compose_hint_hero_formation");
                MsgHintController.getInstance().Hint(string.Format(content, herostr));
            }
        
        }

    }

    //點擊請求合成可穿戴裝備
    private void ClickComposeEquitBtn(GameObject go)
    {
        // Follows the same flow as the hero compose, using equipment, diamonds and mGetCard2.
        if (isGeting)
        {
            return;
        }
        
        if (mPreItem.IsContent)
        {
            if (isContentState == 1)
            {
                isGeting = true;
                // Gems attached to each material equipment are detached (equipitemid set to 0 and
                // saved). Then one unit of that equipment is deleted by its itemid.
                for (int i = 0; i < mPreItem.mStuffs.Count; i++)
                {
                    StuffStateData _data = mPreItem.mStuffs[i];
                    List<ItemObject> diamonds = ServiceManager.ServiceScene.GetMainRole().GetDiamonodsByEquipmentId(_data.equitdata.id);
                    foreach (ItemObject diamond in diamonds)
                    {
                        diamond.equipitemid = 0; ServiceManager.UpdateItemInfo(diamond);
                    }

                    ServiceManager.ServiceScene.GetMainRole().DelItem(mPreItem.mStuffs[i].equitdata.itemid, 1);
                }
                // Grants one unit of the target item and runs the equipment-quality task check.
                // The equipment entries are re-checked in the same way as the hero ones.
                ServiceManager.AddItem(mPreItem.data.id, 1);
                ServiceManager.CheckUserTask(ETaskType.EQUIPMENT_QUILITY);
                foreach (KeyValuePair<int, ComposeItem> compoemData in mEquitItems)
                {
                    compoemData.Value.CheckContent();
                }

                mGetCard.gameObject.SetActive(false);
                mGetCard2.gameObject.SetActive(true);
                
                ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(mPreItem.data.id);
                mGetCard2.FindChild("name").GetComponent<UILabel>().text = data.name;
                mGetCard2.FindChild("pic").GetComponent<AsynTexture>().ClearData();
                mGetCard2.FindChild("pic").GetComponent<AsynTexture>().SetData(data.cardmode, Vector3.one);
                
                Transform bg = mGetCard2.transform.FindChild("bg");
                mNameLabel.GetComponent<UILabel>().text = data.name;
                Transform stars = mGetCard2.FindChild("stars");
                int quality = data.quality;
                for (int i = 1; i <= 6; i++)
                {
                    if (quality >= i)
                    {
                        stars.FindChild(i.ToString()).gameObject.SetActive(true);
                    }
                    else
                    {
                        stars.FindChild(i.ToString()).gameObject.SetActive(false);
                    }
                }
                mComposeEffect.SetActive(true);
                // Same timing as the hero chain, running through ShowGetItemPanel2 and ShowCard2.
                CSharpEnumerator.Instance.YieldReturn(1f, ShowGetItemPanel2);
                
                PlayBuySuccessedSound();
                CSharpRoot.Instance.SendEvent("event_018");
            }
            else if(isContentState == 4)
            {
                // Takes the first material whose state is 4 and names it from its equitdata.itemid
                // in the "compose_hint_equip_equiped" hint.
                string equipstr = string.Empty;
                for (int i = 0; i < mPreItem.mStuffs.Count; i++)
                {
                    if (mPreItem.mStuffs[i].state == 4)
                    {
                        ItemsData data = ConfigManager.Instance.ItemsConfigClass.GetItemData(mPreItem.mStuffs[i].equitdata.itemid);
                        equipstr = data.name;
                        break;
                    }
                }

                string content = TextItemManager.getInstance().GetText("compose_hint_equip_equiped");
                MsgHintController.getInstance().Hint(string.Format(content, equipstr));
            }

        }
    }

    /// <summary>
    /// Handles the controller's "ShowUnGetCard" event by jumping straight to where the missing
    /// material is obtained. gettype 1 opens lottery, 2 gift, 3 shop, 4 carbon and 5 vip. Any other
    /// value does nothing. Each destination closes this screen.
    /// </summary>
    private void ShowDisGetCard(object data)
    {
        stuffdata = (StuffStateData)data;
        int gettype = stuffdata.gettype;
        if (gettype == 2)
        {
            EventGoGift(null);
        }
        else if (gettype == 3)
        {
            EventGoShop(null);
        }
        else if (gettype == 1)
        {
            EventGoLottery(null);
        }
        else if (gettype == 4)
        {
            EventGoCarbon(null);
        }
        else if (gettype == 5)
        {
            EventGoVip(null);
        }
    }

    /// <summary>
    /// Shows the acquisition panel for one material. Type 0 shows the hero card with power, tag and
    /// stars; type 1 shows the equipment card. For gettype 1 to 5 exactly one of the five route
    /// buttons is active. Other values leave the buttons as they were.
    /// </summary>
    private void ShowUnGetCard(object data)
    {
        mUnItemPanel.gameObject.SetActive(true);
        StuffStateData mdat = (StuffStateData)data;

        int gettype = mdat.gettype;
        if (mdat.type == 0)
        {
            mToGetHeroCard.gameObject.SetActive(true);
            mToGetEquitCard.gameObject.SetActive(false);
            HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(mdat.id);
            mToGetHeroCard.FindChild("name").GetComponent<UILabel>().text = herodata.name;
            int natural = herodata.natural;
            if (natural == 0)
            {
                mToGetHeroCard.FindChild("tag").gameObject.SetActive(false);
            }
            else
            {
                mToGetHeroCard.FindChild("tag").gameObject.SetActive(true);
                mToGetHeroCard.FindChild("tag/nature").GetComponent<UISprite>().spriteName = LHelp.GetNatualSpriteName(herodata.natural);

            }
          


            mToGetHeroCard.FindChild("pic").GetComponent<AsynTexture>().ClearData();
            mToGetHeroCard.FindChild("pic").GetComponent<AsynTexture>().SetData(herodata.modelicon, Vector3.one);
            Transform bg = mToGetHeroCard.FindChild("bg");
            bg.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(herodata.quality);


            Transform power = mToGetHeroCard.FindChild("power/num");
            UISprite[] powerNum = new UISprite[5];
            powerNum[0] = power.FindChild("4").GetComponent<UISprite>();
            powerNum[1] = power.FindChild("3").GetComponent<UISprite>();
            powerNum[2] = power.FindChild("2").GetComponent<UISprite>();
            powerNum[3] = power.FindChild("1").GetComponent<UISprite>();
            powerNum[4] = power.FindChild("0").GetComponent<UISprite>();

            int num = LHelp.GetHeroPower(herodata.attack, herodata.hp);

            // Uses the same offset as the detail card: five digits give count 0 and x 0.
            int count = 5 - num.ToString().Length;

            Vector3 bgpos = power.localPosition;

            bgpos.x = 0f;
            bgpos.x = bgpos.x - count * 17;

            power.localPosition = bgpos;

            LHelp.SetFightPowerNum("gj", LabelHelp.ParseNum(num), powerNum);
            Transform stars = mToGetHeroCard.FindChild("stars");
            int quality = herodata.quality;
            for (int i = 1; i <= 6; i++)
            {
                if (quality >= i)
                {
                    stars.FindChild(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    stars.FindChild(i.ToString()).gameObject.SetActive(false);
                }
            }
        }
        else if (mdat.type == 1)
        {
            mToGetHeroCard.gameObject.SetActive(false);
            mToGetEquitCard.gameObject.SetActive(true);
            ItemsData ItemData = ConfigManager.Instance.ItemsConfigClass.GetItemData(mdat.id);
            mToGetEquitCard.FindChild("name").GetComponent<UILabel>().text = ItemData.name;
            mToGetEquitCard.FindChild("pic").GetComponent<AsynTexture>().ClearData();
            mToGetEquitCard.FindChild("pic").GetComponent<AsynTexture>().SetData(ItemData.cardmode, Vector3.one); 
            Transform bg = mToGetHeroCard.FindChild("bg");
            bg.FindChild("centre").GetComponent<UISprite>().spriteName = LHelp.GetQualityCentreSpriteName(ItemData.quality);

            Transform stars = mToGetEquitCard.FindChild("stars");
            int quality = ItemData.quality;
            for (int i = 1; i <= 6; i++)
            {
                if (quality >= i)
                {
                    stars.FindChild(i.ToString()).gameObject.SetActive(true);
                }
                else
                {
                    stars.FindChild(i.ToString()).gameObject.SetActive(false);
                }
            }
        }
        // Each branch sets all five buttons, so no button from an earlier gettype stays visible.
        if (gettype == 2)
        {
            mShopBtn.SetActive(false );
            mLotteryBtn.SetActive(false);
            mBuyBtn.SetActive(true);
            mCarbonBtn.SetActive(false);
            mVipBtn.SetActive(false);
        }
        else if (gettype == 3)
        {
            mBuyBtn.SetActive(false);
            mShopBtn.SetActive(true);
            mLotteryBtn.SetActive(false);
            mCarbonBtn.SetActive(false);
            mVipBtn.SetActive(false);
        }
        else if (gettype == 1)
        {
            mLotteryBtn.SetActive(true);
            mShopBtn.SetActive(false);
            mBuyBtn.SetActive(false);
            mCarbonBtn.SetActive(false);
            mVipBtn.SetActive(false);
        }
        else if (gettype == 4)
        {
            mLotteryBtn.SetActive(false);
            mShopBtn.SetActive(false);
            mBuyBtn.SetActive(false);
            mCarbonBtn.SetActive(true);
            mVipBtn.SetActive(false);
        }
        else if (gettype == 5)
        {
            mVipBtn.SetActive(true);
            mLotteryBtn.SetActive(false);
            mShopBtn.SetActive(false);
            mBuyBtn.SetActive(false);
            mCarbonBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Bound to the panel background. Closing only hides the panel; the data stays until the next
    /// ShowUnGetCard.
    /// </summary>
    private void HideUnGetCard(GameObject go)
    {
        mUnItemPanel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when UIRoot is null. It hides both lists while the reveal panel is up;
    /// HideGetCardContent later restores only the current page's list.
    /// </summary>
    private void ShowGetItemPanel()
    {
        if (UIRoot != null)
        {
            
            mComposeEffect.SetActive(false);
            mGetItemPanel.gameObject.SetActive(true);
            mHeroParent.gameObject.SetActive(false);
            mEquitParent.gameObject.SetActive(false);
            
            mEffect.SetActive(true);
            mHint.gameObject.SetActive(false);
            mNameLabel.gameObject.SetActive(false);
            // The card is hidden here so that ShowCard can show it and animate it in 0.3 s later.
            mGetCard.gameObject.SetActive(false);

           
            CSharpEnumerator.Instance.YieldReturn(0.3f, ShowCard);
        }
    }
    private void ShowGetItemPanel2()
    {
        if (UIRoot != null)
        {

            mComposeEffect.SetActive(false);
            mGetItemPanel.gameObject.SetActive(true);
            mHeroParent.gameObject.SetActive(false);
            mEquitParent.gameObject.SetActive(false);

            mEffect.SetActive(true);
            mHint.gameObject.SetActive(false);
            mNameLabel.gameObject.SetActive(false);
            mGetCard2.gameObject.SetActive(false);
            CSharpEnumerator.Instance.YieldReturn(0.3f, ShowCard2);
        }
    }
    
    /// <summary>
    /// Shows the equipment card scaling from half size over 0.3 s, then queues ShowLabel for 0.3 s
    /// later.
    /// </summary>
    private void ShowCard2()
    {
        if (mGetCard2 != null)
        {
            mGetCard2.gameObject.SetActive(true);
            iTween.ScaleFrom(mGetCard2.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f));
            CSharpEnumerator.Instance.YieldReturn(0.3f, ShowLabel);
        }
    }
    /// <summary>
    /// Same as ShowCard2 but for the hero card.
    /// </summary>
    private void ShowCard()
    {
         if (mGetCard != null)
         {
             mGetCard.gameObject.SetActive(true);
             iTween.ScaleFrom(mGetCard.gameObject, iTween.Hash("x", 0.5f, "y", 0.5f, "time", 0.3f));
             CSharpEnumerator.Instance.YieldReturn(0.3f, ShowLabel);
         }  
    }

    /// <summary>
    /// The name label slides in from local y -240 over 0.4 s. The hint appears 0.5 s later, after
    /// the slide ends.
    /// </summary>
    private void ShowLabel()
    {
        if (mNameLabel != null)
        {
            mNameLabel.gameObject.SetActive(true);
            iTween.MoveFrom(mNameLabel.gameObject, iTween.Hash("y", -240f, "time", 0.4f, "islocal", true));
            CSharpEnumerator.Instance.YieldReturn(0.5f, ShowHint);
        }
    }

    /// <summary>
    /// The hint is the last step of the chain and the click target that closes the reveal.
    /// </summary>
    private void ShowHint()
    {
        if (mHint != null)
        {
            mHint.gameObject.SetActive(true);
        }
       
    }

    /// <summary>
    /// Ends the compose lock and restores the current page's list. It then re-checks the selected
    /// item and refills the card, so the button reflects the materials just consumed.
    /// </summary>
    private void HideGetCardContent(GameObject go)
    {
        isGeting = false;
        mGetItemPanel.gameObject.SetActive(false);
        if (mCurretnPage == 0)
        {
            mHeroParent.gameObject.SetActive(true);
        }
        else if (mCurretnPage == 1)
        {
            mEquitParent.gameObject.SetActive(true);
        }
        mPreItem.CheckContent();
        Debug.LogError("content :" + mPreItem.IsContent);
        SetCardItemData(mPreItem);

    }

    /// <summary>
    /// Each route closes this UI by its resource path before opening the destination. The shop is
    /// given flag 1 before InitUI.
    /// </summary>
    private void EventGoShop(GameObject go)
    {
        UIManager.CloseUI("force/ui/composeui/composeui");
        ShopController.getInstance().Setflay(1);
        ShopController.getInstance().InitUI();
    }

    private void EventGoLottery(GameObject go)
    {
        UIManager.CloseUI("force/ui/composeui/composeui");
        LotteryController.getInstance().InitUI();
    }
    private void EventGoCarbon(GameObject go)
    {
        UIManager.CloseUI("force/ui/composeui/composeui");
        CarbonController.getInstance().InitUI();
    }

    /// <summary>
    /// Only two specific material ids lead anywhere. One opens the suit gift bag, and the other
    /// opens gift shopping on tab 1029. Any other id just closes this screen.
    /// </summary>
    private void EventGoGift(GameObject go)
    {
        
        UIManager.CloseUI("force/ui/composeui/composeui");
        if (stuffdata.id == 3000005)
        {
            SuitgiftbagController.getInstance().InitUI();
        }
        else if (stuffdata.id == 3000007)
        {
            GiftShoppingController.getInstance().SetGiftShopTab(1029);
            GiftShoppingController.getInstance().InitUI();
        }
    }

    private void EventGoVip(GameObject go)
    {
        UIManager.CloseUI("force/ui/composeui/composeui");
        VipController.getInstance().InitUI();
    }

    /// <summary>
    /// Controller events are added first, then NGUI clicks. Assigning onClick replaces any earlier
    /// handler on that object instead of adding to it.
    /// </summary>
    private void RisEventListener()
    {
        // Selection requests and acquisition requests from list items reach this screen only
        // through these two named events.
        ComposeController.getInstance().AddEventListener("ChangeHeroData", ChangeSelcet);
        ComposeController.getInstance().AddEventListener("ShowUnGetCard", ShowDisGetCard);
       
        UIEventListener.Get(mHeroBtnTab).onClick = ClickHeroTabEvent;
        UIEventListener.Get(mEquitBtnTab).onClick = ClickEquitTabEvent;
        UIEventListener.Get(mHeroComposeBtn).onClick = ClickComposeHeroBtn;
        UIEventListener.Get(mEquitComposeBtn).onClick = ClickComposeEquitBtn;
        UIEventListener.Get(mHint.gameObject).onClick = HideGetCardContent;
        UIEventListener.Get(mUnGetBg).onClick = HideUnGetCard;

        UIEventListener.Get(mShopBtn).onClick = EventGoShop;
        UIEventListener.Get(mLotteryBtn).onClick = EventGoLottery;
        UIEventListener.Get(mBuyBtn).onClick = EventGoGift;
        UIEventListener.Get(mCarbonBtn).onClick = EventGoCarbon;
        UIEventListener.Get(mVipBtn).onClick = EventGoVip;
        UIEventListener.Get(mHeroCardTrans.gameObject).onClick = HeroCardItemClickEvent;
        UIEventListener.Get(mEquitCardTrans.gameObject).onClick = EquipCardItemClickEvent;
    }

    /// <summary>
    /// Removes the controller listeners with the same delegates that were added, and sets each
    /// click handler back to null.
    /// </summary>
    private void RemoveListener()
    {
        ComposeController.getInstance().RemoveEventListener("ChangeHeroData", ChangeSelcet);
        ComposeController.getInstance().RemoveEventListener("ShowUnGetCard", ShowDisGetCard);

        UIEventListener.Get(mHeroBtnTab).onClick = null;
        UIEventListener.Get(mEquitBtnTab).onClick = null;
        UIEventListener.Get(mHeroComposeBtn).onClick = null;
        UIEventListener.Get(mEquitComposeBtn).onClick = null;
        UIEventListener.Get(mHint.gameObject).onClick = null;
        UIEventListener.Get(mUnGetBg).onClick = null;
        UIEventListener.Get(mShopBtn).onClick = null;
        UIEventListener.Get(mLotteryBtn).onClick = null;
        UIEventListener.Get(mBuyBtn).onClick = null;
        UIEventListener.Get(mCarbonBtn).onClick = null;
        UIEventListener.Get(mHeroCardTrans.gameObject).onClick = null;
        UIEventListener.Get(mEquitCardTrans.gameObject).onClick = null;
    }


    /// <summary>
    /// References inside the reveal panel, found in Init and driven by the ShowGetItemPanel chain.
    /// </summary>
    private Transform mGetItemPanel;
    private Transform mGetCard;
    private Transform mGetCard2;
    private Transform mNameLabel;
    private Transform mHint;
    private GameObject mEffect;
    /// <summary>
    /// Listeners are removed before base.Destroy, so no controller event or click reaches this
    /// screen during or after teardown.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();
        base.Destroy();
    }

}
