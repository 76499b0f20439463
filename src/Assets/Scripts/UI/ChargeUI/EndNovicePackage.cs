/*
 * Shows a starter-pack purchase window whose rewards come from a charge config entry. Init finds
 * the widgets, parses that entry's item string into reward records and fills one of two layouts:
 * one for two rewards, one for three. Both buy buttons start a payment. A matching payment
 * callback grants every reward, queues one hint per reward and closes the window. The parsed
 * rewards in mGifts and mArrs are kept for that callback, so parsing must run before any payment
 * completes.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 终级新手背包
/// </summary>
public class UIEndNovicePackage : UIBase
{

    /// <summary>
    /// Closes the window without buying; OverBtn instead calls the SDK exit.
    /// </summary>
    private GameObject mCloseBtn = null;
    /// <summary>
    /// 装备两个的版式
    /// </summary>
    private Transform mContent1 = null;
    /// <summary>
    /// 购买整体的按钮
    /// </summary>
    private GameObject mBtn1 = null;

    /// <summary>
    /// 背包里装备三个的版式
    /// </summary>
    private Transform mContent2 = null;
    /// <summary>
    /// 购买整体的按钮
    /// </summary>
    private GameObject mBtn2 = null;
    /// <summary>
    /// Button whose click calls CSharpRoot.Instance.SdkExit.
    /// </summary>
    private GameObject mOverBtn = null;

    /// <summary>
    /// Price label, filled from the "packagecharge" text with the charge entry's sale value.
    /// </summary>
    private UILabel mCharge = null;
    /// <summary>
    /// Charge entry 1010; its items string holds the rewards and its sale field holds the price.
    /// </summary>
    private ChargeData mChargeData = null;

	/// <summary>
	/// Scratch slot reassigned to each reward while a layout is filled.
	/// </summary>
	private CarbonReward mData=null;
	/// <summary>
	/// 背包奖励集合
	/// </summary>
	private List<CarbonReward> mGifts = null;
	/// <summary>
	/// 解析前的物品信息
	/// </summary>
	private string mStr=null;
	/// <summary>
	/// 解析的信息集合
	/// </summary>
	private string[]mArrs =null;
	


    /// <summary>
    /// Runs the base setup first, then this window's own Init.
    /// </summary>
    public override void OnInit()
    {
        base.OnInit();
        Init();
    }

    /// <summary>
    /// Widgets must be found before ChooseLength runs, because the layout methods use mContent1 and
    /// mContent2 and the listeners attach to the buttons.
    /// </summary>
    private void Init()
    {        
        mCloseBtn = transform.FindChild("content/CC/bg/btn/closebtn").gameObject;
        mContent1 = transform.FindChild("content/CC/content1");
        mBtn1 = mContent1.transform.FindChild("btn").gameObject;

        mContent2 = transform.FindChild("content/CC/content2");
        mBtn2 = mContent2.transform.FindChild("btn").gameObject;

        mOverBtn = transform.FindChild("content/CC/bg/over").gameObject;

        mCharge = transform.FindChild("content/CC/bg/bbg/Label").GetComponent<UILabel>();

        // Sets both sorting order and depth to 2000 so the panel draws above panels with lower
        // values.
        transform.GetComponent<UIPanel>().sortingOrder = 2000;
        transform.GetComponent<UIPanel>().depth = 2000;


        // These placeholder objects are replaced or overwritten just below or in ChooseLength.
        mChargeData = new ChargeData();
		mGifts = new List<CarbonReward> ();
		mData = new CarbonReward ();


		mChargeData = ConfigManager.Instance.ChargeConfigClass.GetChargeData(1010);
        string str = TextItemManager.getInstance().GetText("packagecharge");
        mCharge.text = string.Format(str, mChargeData.sale);
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mBtn1.transform.FindChild("Sprite").GetComponent<UISprite>());
        LHelp.SetWhiteBlackBtn(GameConfig.GetWhite(), mBtn2.transform.FindChild("Sprite").GetComponent<UISprite>());

		// Parsing and layout must run before listeners exist, so a payment callback never sees an
		// empty reward list.
		ChooseLength ();
		RisEventListener ();
    }

    
	/// <summary>
	/// 选择对应的装备的长度
	/// </summary>
	private void ChooseLength()
	{


		//购买新手背包的数据
		mStr = mChargeData.items;
		//拆分新手背包的数据
		mArrs = mStr.Split(new char[] { ';' });
		//拆分单个的物品数据
		foreach(string Ages in mArrs)
		{
			// Each ';'-separated segment is "type,id,num". For example, "2,0,500;1,0,100" gives
			// two rewards, a 500 coin and a 100 diamond reward, and picks the two-slot layout. A
			// segment with fewer than three parts or a non-number makes int.Parse or the index
			// throw. An empty segment, such as one after a trailing ';', throws too.
			CarbonReward carbonData =new  CarbonReward ();
			string[] strs = Ages.Split(new char[] {','});
			carbonData.type = int.Parse(strs[0]);
			carbonData.id	= int.Parse(strs[1]);
			carbonData.num  = int.Parse(strs[2]);
			//放进集合里
			mGifts.Add(carbonData);
		}

		// Any count other than two falls to the three-slot layout, which reads mGifts[0] to [2].
		// It therefore needs at least three entries, and any entries past the third are not shown.
		if (mArrs.Length == 2)
		{
			SetDataTwo();
		}
		else
		{
			SetDataThree();
		}
	}

	/// <summary>
	/// 背包里装备两个的设置数据
	/// </summary>
	private void SetDataTwo()
	{
		//装备两个的UI界面
		mContent1.gameObject.SetActive(true);
		//装备三个的Ui界面
		mContent2.gameObject.SetActive(false);
		//遍历两个
		for (int i = 0; i < 2; i++)
		{
			// Slot children are named "0" and "1". Inside each slot, the frame sprite child
			// carries the same index name.
			Transform mItem = mContent1.transform.FindChild(i.ToString());


			//图标
			AsynTexture icon = mItem.transform.FindChild("icon").GetComponent<AsynTexture>();
			//品质1
			UISprite quality1 = mItem.transform.FindChild(i.ToString()).GetComponent<UISprite>();
			
			//品质2
			UISprite quality2 = mItem.transform.FindChild("kuangbg").GetComponent<UISprite>();
			
			//星星
			Transform star = mItem.transform.FindChild("star");
			//特效
			var effect = mItem.transform.FindChild("effect").gameObject;
			//名字
			UILabel lab = mItem.transform.FindChild("num").GetComponent<UILabel>();


			// Type codes follow the comments: 2 coins, 1 diamonds, 3 config item, 4 hero.
			// Currencies use fixed qualities 3 and 6 for frame and name colour.
			mData = mGifts[i];
			//金币
			if (mData.type == 2)
			{
				icon.SetData("force/icons/item/coin", Vector3.one);
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
				star.gameObject.SetActive(false);
				lab.color = LHelp.GetNameColorByQuality(3);
				lab.text = TextItemManager.getInstance().GetText("gold") + mData.num;
			}//钻石
			else if (mData.type == 1)
			{
				icon.SetData("force/icons/item/gold", Vector3.one);
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
				star.gameObject.SetActive(false);
				lab.color = LHelp.GetNameColorByQuality(6);
				lab.text = TextItemManager.getInstance().GetText("diamond") + mData.num;
			}//道具
			else if (mData.type == 3)
			{
				ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
				
				
				
				icon.SetData(itemdata.icon, Vector3.one);
				
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(itemdata.quality);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemdata.quality);
				
				
				lab.color = LHelp.GetNameColorByQuality(itemdata.quality);
				lab.text = itemdata.name;
				
				// itemdata.type 1:道具 2、装备 3、材料 4、魔晶
				if (itemdata.type == 2)
				{
					//品质星星
					int quailtystar = itemdata.quality;
					// Turns on star children "0" up to quality-1 and leaves the others as they
					// are. With quality 3, stars 0, 1 and 2 are shown.
					for (int k = 0; k < 5; ++k)
					{
						if (quailtystar > k)
						{
							star.FindChild(k.ToString()).gameObject.SetActive(true);
						}
						
					}
					// Moves the star row left by 10 units per missing star. With quality 3 that is
					// (5-3)*10 = 20, which keeps the visible stars centred.
					Vector3 pos1 = star.localPosition;
					pos1.x -= (5 - quailtystar) * 10;
					star.localPosition = pos1;
					
					
					star.gameObject.SetActive(true);
				}
				else
				{
					star.gameObject.SetActive(false);
				}
			}//英雄
			else if (mData.type == 4)
			{
				// Heroes always get stars, using the same count and offset rule as equipment
				// items.
				HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
				icon.SetData(herodata.icon, Vector3.one);
				
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(herodata.quality);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(herodata.quality);
				
				lab.color = LHelp.GetNameColorByQuality(herodata.quality);
				lab.text = herodata.name;
				
				int quailtystar = herodata.quality;
				for (int k = 0; k < 5; ++k)
				{
					if (quailtystar > k)
					{
						star.FindChild(k.ToString()).gameObject.SetActive(true);
					}
					
				}
				Vector3 pos1 = star.localPosition;
				pos1.x -= (5 - quailtystar) * 10;
				star.localPosition = pos1;
				star.gameObject.SetActive(true);
				
				
			}
			
		}
        
	}
	/// <summary>
	/// 背包里装备三个的设置数据
	/// </summary>
	private void SetDataThree()
	{
		//装备两个的UI界面
		mContent1.gameObject.SetActive(false);
		//装备三个的Ui界面
		mContent2.gameObject.SetActive(true);
		//遍历三个
		for (int i = 0; i < 3; i++)
		{
			// Same per-slot filling as the two-slot layout, but over the three children of
			// mContent2.
			Transform mItem = mContent2.transform.FindChild(i.ToString());
			
			//图标
			AsynTexture icon = mItem.transform.FindChild("icon").GetComponent<AsynTexture>();
			//品质1
			UISprite quality1 = mItem.transform.FindChild(i.ToString()).GetComponent<UISprite>();
			
			//品质2
			UISprite quality2 = mItem.transform.FindChild("kuangbg").GetComponent<UISprite>();
			
			//星星
			Transform star = mItem.transform.FindChild("star");
			//特效
			var effect = mItem.transform.FindChild("effect").gameObject;
			//名字
			UILabel lab = mItem.transform.FindChild("num").GetComponent<UILabel>();
			
			
			// Reads rewards 0 to 2. A list with fewer than three entries throws here.
			mData = mGifts[i];
			//金币
			if (mData.type == 2)
			{
				icon.SetData("force/icons/item/coin", Vector3.one);
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(3);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(3);
				star.gameObject.SetActive(false);
				lab.color = LHelp.GetNameColorByQuality(3);
				lab.text = TextItemManager.getInstance().GetText("gold") + mData.num;
			}//钻石
			else if (mData.type == 1)
			{
				icon.SetData("force/icons/item/gold", Vector3.one);
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(6);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(6);
				star.gameObject.SetActive(false);
				lab.color = LHelp.GetNameColorByQuality(6);
				lab.text = TextItemManager.getInstance().GetText("diamond") + mData.num;
			}//道具
			else if (mData.type == 3)
			{
				ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(mData.id);
				
				
				
				icon.SetData(itemdata.icon, Vector3.one);
				
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(itemdata.quality);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(itemdata.quality);
				
				
				lab.color = LHelp.GetNameColorByQuality(itemdata.quality);
				lab.text = itemdata.name;
				
				// itemdata.type 1:道具 2、装备 3、材料 4、魔晶
				if (itemdata.type == 2)
				{
					//品质星星
					int quailtystar = itemdata.quality;
					for (int k = 0; k < 5; ++k)
					{
						if (quailtystar > k)
						{
							star.FindChild(k.ToString()).gameObject.SetActive(true);
						}
						
					}
					// Same 10-units-per-missing-star offset as above. For example, quality 5 gives
					// no shift.
					Vector3 pos1 = star.localPosition;
					pos1.x -= (5 - quailtystar) * 10;
					star.localPosition = pos1;
					
					
					star.gameObject.SetActive(true);
				}
				else
				{
					star.gameObject.SetActive(false);
				}
			}//英雄
			else if (mData.type == 4)
			{
				HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(mData.id);
				icon.SetData(herodata.icon, Vector3.one);
				
				quality1.spriteName = LHelp.GetFrameSpriteNameByQuality(herodata.quality);
				quality2.spriteName = LHelp.GetFrameBackSpriteNameByQuality(herodata.quality);
				
				lab.color = LHelp.GetNameColorByQuality(herodata.quality);
				lab.text = herodata.name;
				
				int quailtystar = herodata.quality;
				for (int k = 0; k < 5; ++k)
				{
					if (quailtystar > k)
					{
						star.FindChild(k.ToString()).gameObject.SetActive(true);
					}
					
				}
				Vector3 pos1 = star.localPosition;
				pos1.x -= (5 - quailtystar) * 10;
				star.localPosition = pos1;
				star.gameObject.SetActive(true);
				
				
			}
			
		}

	}
    /// <summary>
    /// Plays the AudioSource on content/CC after 0.2 seconds when IHelp.GetSound() returns 1. A
    /// missing AudioSource is skipped.
    /// </summary>
    public void PlayBuySuccessedSound()
    {
        AudioSource mSound = transform.FindChild("content/CC").GetComponent<AudioSource>();
        if (mSound != null && IHelp.GetSound() == 1)
        {
            mSound.PlayDelayed(0.2f);
        }
    }
	/// <summary>
	/// Expects the clicked object's name to be a reward index. For example, "1" opens details for
	/// mGifts[1]. A non-numeric name throws.
	/// </summary>
	private void ClickIconEvnt(GameObject go)
	{

		int index = int.Parse(go.name);
		
		CarbonReward reward = mGifts[index];
		//金币
		if (reward.type == 2)
		{
            PropDetailController.getInstance().SetType(2);
            PropDetailController.getInstance().SetData(reward.num);
            PropDetailController.getInstance().InitUi();
		}
		//钻石
		else if (reward.type == 1)
		{
			PropDetailController.getInstance().SetType(3);
			PropDetailController.getInstance().SetData(reward.num);
			PropDetailController.getInstance().InitUi();
		}
		//道具
		else if (reward.type == 3)
		{
			// Equipment items (item type 2) open the equipment detail view. Other items open the
			// prop detail view with type 1.
			ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(reward.id);
			if (itemdata.type == 2)
			{
				EquitmentDetailController.getInstance().SetType(4);
				EquitmentDetailController.getInstance().SetData(itemdata.id);
				EquitmentDetailController.getInstance().InitUi();
			}
			else
			{
				PropDetailController.getInstance().SetType(1);
				PropDetailController.getInstance().SetData(itemdata.id);
				PropDetailController.getInstance().InitUi();
			}
		}//英雄
		else if (reward.type == 4)
		{
			HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(reward.id);
			
				HeroDetailController.getInstance().SetType(4);
				HeroDetailController.getInstance().SetData(herodata.id);
				HeroDetailController.getInstance().InitUi();
		}
	}
    /// <summary>
    /// Both buy buttons and both content layouts are wired regardless of which layout is shown.
    /// </summary>
    private void RisEventListener()
    {
        UIEventListener.Get(mCloseBtn.gameObject).onClick = CloseBtn;
        UIEventListener.Get(mOverBtn).onClick = OverBtn;
        UIEventListener.Get(mBtn1).onClick = mShopBtntwo;
		UIEventListener.Get(mBtn2).onClick = mShopBtnThree;


        // The pay callback is global, so RemoveListener must unhook it on Destroy to stop a closed
        // window from granting rewards.
        IClientEventManager.ClientDispatcher.AddEventListener("Event_PayCallBack", OnPayCallBack);
    }

    private void RemoveListener()
	{
		UIEventListener.Get(mCloseBtn).onClick = null;
		UIEventListener.Get(mOverBtn).onClick = null;
		UIEventListener.Get(mBtn1).onClick = null;
		UIEventListener.Get(mBtn2).onClick = null;



        IClientEventManager.ClientDispatcher.RemoveEventListener("Event_PayCallBack", OnPayCallBack);
    }
    /// <summary>
    /// The callback argument is expected to be a product id string. Only an id that
    /// IAPPropID.IDContrains matches to "Super_Charge" grants the pack.
    /// </summary>
    private void OnPayCallBack(object obj)
    {
        string sku = (string)obj;

        if (IAPPropID.IDContrains("Super_Charge", sku))
        {
            Confirm();
        }
    }
    /// <summary>
    /// Both buttons buy the same product. Rewards are granted later in OnPayCallBack, not here.
    /// </summary>
    private void mShopBtntwo(GameObject go)
    {
        EndNovicePackageController.getInstance().PlayBuySuccessedSound();

        DXIGame.Pay("Super_Charge");

    }

	private void mShopBtnThree(GameObject go)
	{
        EndNovicePackageController.getInstance().PlayBuySuccessedSound();
        
        DXIGame.Pay("Super_Charge");
		
	}
    /// <summary>
    /// Grants each parsed reward through ServiceManager in list order.
    /// </summary>
    private void Confirm()
    {

		string msg = string.Empty;

		for (int i = 0; i < mArrs.Length; i++)
		{
			CarbonReward package = mGifts[i];
			//如果是金币
			if (package.type == 2)
			{
				ServiceManager.AddCoin(package.num);
				msg = string.Format(TextItemManager.getInstance().GetText("coin_formation"), package.num);
			}
			//如果是钻石
			else if (package.type == 1)
			{
				ServiceManager.AddGold(package.num);
				msg = string.Format(TextItemManager.getInstance().GetText("gold_formation"), package.num);
			}
			//如果是物品
			else if (package.type == 3)
			{
				ServiceManager.AddItem(package.id, package.num);
				ItemsData itemdata = ConfigManager.Instance.ItemsConfigClass.GetItemData(package.id);
				msg = itemdata.name;
			}
			//如果是英雄
			else if (package.type == 4)
			{
				ServiceManager.AddNPC(package.id);
				HeroData herodata = ConfigManager.Instance.HeroConfigClass.GetHeroData(package.id);
				msg = herodata.name;
				
			}

			// Hints are staggered by 0.4 seconds per reward. With three rewards they appear at 0,
			// 0.4 and 0.8 seconds.
			string ws = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
			ws = string.Format(ws, msg);
			MsgHintController.getInstance().DelayHint(ws, 0.4f * i);
		}
        // Closes the window once all rewards have been granted.
        CloseBtn(null);
    }


    private void OverBtn(GameObject go)
    {
        CSharpRoot.Instance.SdkExit();
    }

    private void CloseBtn(GameObject go)
    {
        UIManager.CloseUI("force/ui/chargeui/endnovicepackage");
    }

    /// <summary>
    /// Listeners are removed before the fields are nulled, because RemoveListener dereferences the
    /// buttons.
    /// </summary>
    public override void Destroy()
    {
        RemoveListener();

        mCloseBtn = null;
        mContent1 =null;
        mBtn1 =null;
        mContent2 =null;
        mBtn2 =null;
        mOverBtn = null;


        mCharge = null;
        mChargeData = null;

		mData =null;
		if(mGifts!=null)mGifts.Clear ();
		mGifts =null;
        base.Destroy();
    }
}
