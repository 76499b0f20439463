/*
 * Builds and drives one shop entry for a single equipment item, identified by the integer in data,
 * which keys both the shop price table and the item table. Init caches the prefab's child widgets.
 * Info then fills in the name, icon, stat digits, price and quality frame, and IsHave swaps in the
 * disabled button if the player already owns the item, before the click listeners are attached. A
 * buy click checks the main role's coin and gold against the price: it either opens a confirmation
 * box, whose confirm callback deducts the cost and grants the item, or routes to a shop or top-up
 * screen. OnDestroy detaches the listeners again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;

public class ShopEquipment : UIDragItem
{
	/// <summary>
	/// Item id of this entry, used as the key for getShopsData, GetItemData, the owned-item check
	/// and the granted item, so it must be set before Init runs.
	/// </summary>
	private int data;
	
	private UISprite mTopLbg;
	private UISprite mTopRbg;
	private UISprite mCenterbg;
	private UISprite mBtmLbg;
	private UISprite mBtmRbg;
	private UISprite mFightPic;
	private UISprite mFightPicAttack;
	private UISprite mFightPicBlood;
	private AsynTexture mIcon;
	private UILabel mName;
	private UISprite mSalepic;
	private UnityEngine.Transform mFights;
	/// <summary>
	/// Five digit sprites stored in reverse child order: mFight[0] is child 4 and mFight[4] is
	/// child 0. SetFight indexes them in step with NumHelp.nums.
	/// </summary>
	private UISprite[] mFight;
	private UILabel mSalenum;
	private List<GameObject> mStars;
	private GameObject mShopBtn;
	private GameObject mShopBtnOff;
	private GameObject mHot;
	
	/// <summary>
	/// data is assigned before CreatDragItem so that every later lookup keyed on it sees the right
	/// id.
	/// </summary>
	public static ShopEquipment CreateEquipmentItem(int _data, DragItemData _parameter)
	{
		ShopEquipment tub = new ShopEquipment();
		tub.data = _data;
		tub.CreatDragItem (_parameter);
		
		return tub;
	}
	
	
	#region Unity lifecycle
	
	public override void Init ()
	{
		base.Init ();
		mTopLbg = ef.FindChild ("content/kuangbg/top/l").GetComponent<UISprite>();
		mTopRbg = ef.FindChild ("content/kuangbg/top/r").GetComponent<UISprite>();
		mCenterbg = ef.FindChild ("content/kuangbg/centre").GetComponent<UISprite>();
		mBtmLbg = ef.FindChild ("content/kuangbg/btm/l").GetComponent<UISprite>();
		mBtmRbg = ef.FindChild ("content/kuangbg/btm/r").GetComponent<UISprite>();
		mFightPic = ef.FindChild ("content/kuangbg/font").GetComponent<UISprite>();
		mFightPicAttack = ef.FindChild ("content/kuangbg/font1").GetComponent<UISprite>();
        mFightPicBlood = ef.FindChild ("content/kuangbg/font2").GetComponent<UISprite>();
		
		mIcon = ef.FindChild ("content/head/icon").GetComponent<AsynTexture>();
		mName = ef.FindChild ("content/kuangbg/name").GetComponent<UILabel>();
		mSalepic = ef.FindChild ("content/btn/bg2").GetComponent<UISprite>();
		mSalenum = ef.FindChild ("content/btn/goldnum").GetComponent<UILabel>();
		mShopBtn = ef.FindChild ("content/btn").gameObject;
		mShopBtnOff = ef.FindChild ("content/btnoff").gameObject;
		mHot = ef.FindChild ("content/hot").gameObject;
		mStars = new List<GameObject>();
		mStars.Add (ef.FindChild ("content/stars/star1").gameObject);
		mStars.Add (ef.FindChild ("content/stars/star2").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star3").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star4").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star5").gameObject);
	    mStars.Add (ef.FindChild ("content/stars/star6").gameObject);

        mFight = new UISprite[5];
        mFights = ef.FindChild("content/kuangbg/fightnum");
        mFight[0] = ef.FindChild("content/kuangbg/fightnum/4").GetComponent<UISprite>();
        mFight[1] = ef.FindChild("content/kuangbg/fightnum/3").GetComponent<UISprite>();
        mFight[2] = ef.FindChild("content/kuangbg/fightnum/2").GetComponent<UISprite>();
        mFight[3] = ef.FindChild("content/kuangbg/fightnum/1").GetComponent<UISprite>();
        mFight[4] = ef.FindChild("content/kuangbg/fightnum/0").GetComponent<UISprite>();
		
		// The generic stat caption stays hidden; Info shows the attack or the blood caption
		// instead, depending on subtype.
		mFightPic.gameObject.SetActive(false);
		// Info must run before IsHave. Info turns the buy button on and the disabled button off,
		// and IsHave then reverses that for an owned item; in the other order an owned item would
		// show as buyable.
		Info();
		IsHave();
		RisEventListener();
	}
	
	public void Info()
	{
		mShopBtn.SetActive(true);
		mShopBtnOff.SetActive(false);
		mHot.SetActive(false);
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		// The as cast yields null if data does not name an EquitmentData entry, and the subtype
		// read below would then throw a NullReferenceException.
		EquitmentData ed = ConfigManager.Instance.ItemsConfigClass.GetItemData(data) as EquitmentData;
		// Subtype 1 shows the attack caption and subtype 2 the blood caption; any other subtype
		// leaves both captions as the prefab set them.
		if(ed.subtype == 1)
		{
			mFightPicAttack.gameObject.SetActive(true);
			mFightPicBlood.gameObject.SetActive(false);
		}
		else if(ed.subtype == 2)
		{
			mFightPicAttack.gameObject.SetActive(false);
			mFightPicBlood.gameObject.SetActive(true);
		}
		
        mIcon.SetData(ed.cardmode, Vector3.one);
		mName.text = ed.name;
		// Only the first base property is displayed, so baseprops needs at least one entry.
		int str = ed.baseprops[0].PropValue;
		// Moves the digit row left by 17 units per digit short of five, relative to its current
		// position. For example, 350 has 3 digits, so l is 2 and the row moves 34 units left.
		int l = 5-str.ToString().Length;
		int x = l*17;
        mFights.localPosition = new Vector3(mFights.localPosition.x-x, mFights.localPosition.y, mFights.localPosition.z);
        SetFight("gj", LabelHelp.ParseNum(str));
		if(sd.hot == 1)
		{
			mHot.SetActive(true);
		}
		// Comparing the string form to "0" is the same as coin == 0. Such items are priced in gold
		// and shown with the "diamond" sprite; all others show the coin price with the "gold"
		// sprite.
		if(sd.coin+""=="0")
		{
			mSalepic.spriteName = "diamond";
			mSalenum.text = sd.gold+"";
		}
		else
		{
			mSalepic.spriteName = "gold";
			mSalenum.text = sd.coin+"";
		}
		// One quality value picks the frame sprites through LHelp and also sets the number of
		// stars shown.
		int quality = ed.quality;
		 mTopLbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		 mTopRbg.spriteName = LHelp.GetQualityTopSpriteName(quality);
		 mCenterbg.spriteName = LHelp.GetQualityCentreSpriteName(quality);
		 mBtmLbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		 mBtmRbg.spriteName = LHelp.GetQualityBtmSpriteName(quality);
		ShowStar(quality);
	}

    /// <summary>
    /// Hides trailing digit sprites whose entries parse to zero, scanning from index 4 down and
    /// stopping at the first non-zero entry, then names each still-active sprite head plus its
    /// digit. For example, nums {"3","5","0","0","0"} hides indices 4, 3 and 2 and sets mFight[0]
    /// to "gj3" and mFight[1] to "gj5". Nothing is reactivated here, and int.Parse throws on a
    /// non-numeric entry.
    /// </summary>
    public void SetFight(string head, NumHelp num)
    {
        for (int i = 4; i >= 0; i--)
        {
            if (int.Parse(num.nums[i]) == 0)
            {
                mFight[i].gameObject.SetActive(false);
            }
            else
            {
                break;
            }
        }
        for (int i = 0; i <= 4; i++)
        {
            if (mFight[i].gameObject.activeSelf)
            {
                mFight[i].spriteName = head + num.nums[i];
            }
        }
    }
	/// <summary>
	/// Activates the first starnum of the six stars and hides none. starnum must not exceed 6, the
	/// size of mStars; zero or less activates nothing.
	/// </summary>
	private void ShowStar(int starnum)
	{
		for(int i = 0; i < starnum; i++)
		{
			mStars[i].gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Checks the role's balance in the item's currency (gold if sd.coin is 0, otherwise coin).
	/// When it is below the price, the label turns red and the button is tinted black; otherwise
	/// the label turns yellow and the button gets the other tint.
	/// </summary>
	private void Changecolor(object obj)
	{
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		if(sd.coin == 0)
		{
			if(gold < sd.gold)
			{
				mSalenum.color = Color.red;
				mShopBtn.GetComponent<UISprite>().color = new Color(0,0,0);
			}
			else
			{
				mSalenum.color = Color.yellow;
				mShopBtn.GetComponent<UISprite>().color = new Color(255,255,255);
			}
		}
		else
		{
			if(coin < sd.coin)
			{
				mSalenum.color = Color.red;
				mShopBtn.GetComponent<UISprite>().color = new Color(0,0,0);
			}
			else
			{
				mSalenum.color = Color.yellow;
				mShopBtn.GetComponent<UISprite>().color = new Color(255,255,255);
			}
		}
	}

	/// <summary>
	/// Scans the role's items of type 2 for one whose itemid equals data. On any match it shows the
	/// disabled button in place of the buy button; further matches just repeat the same swap.
	/// </summary>
	private void IsHave()
	{
		List<ItemObject> items = ServiceManager.ServiceScene.GetMainRole().GetItemsByType(2);
		for(int ix = 0; ix < items.Count; ix++)
		{
			if(items[ix].itemid == data)
			{
				mShopBtn.SetActive(false);
				mShopBtnOff.SetActive(true);
			}
		}
	}
	
	private void RisEventListener()
	{
		UIEventListener.Get(mShopBtn).onClick = ShopBtn;
		UIEventListener.Get (mIcon.gameObject).onClick = OpenInfo;
	}
	
	private void RemoveListener()
	{
		UIEventListener.Get(mShopBtn).onClick = null;
		UIEventListener.Get (mIcon.gameObject).onClick = null;
	}
	
	private void ShopBtn(GameObject go)
	{
		
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		int coin = ServiceManager.ServiceScene.GetMainRole().GetCoin();
		int gold = ServiceManager.ServiceScene.GetMainRole().GetGold();
		string itemname = ConfigManager.Instance.ItemsConfigClass.GetItemData(sd.id).name;
		// The item is affordable only when both sd.coin and sd.gold are covered. A coin shortfall
		// is reported first, and only when coin suffices does a gold shortfall open a top-up
		// screen. For example, a price of coin 0, gold 50 with a balance of 30 gold fails the
		// first two tests and reaches the third.
		if(sd.coin <= coin && sd.gold <= gold)
		{
			string str = TextItemManager.getInstance().GetText("confirmshop");
			// The confirm text gets the price in the item's currency as {0} and the item name as
			// {1}. The name is looked up by sd.id rather than by data.
			MsgBoxController.getInstance().SetContent(string.Format(str,sd.coin == 0 ? sd.gold : sd.coin,itemname), confirm,cancel);
			MsgBoxController.getInstance().InitUI();
		}
		else if(sd.coin > coin)
		{
			string str = TextItemManager.getInstance().GetText("notenoughgold");
			MsgBoxController.getInstance().SetContent(str, coinshop, cancel);
			MsgBoxController.getInstance().InitUI();
		}
		else if(sd.gold > gold)
		{
			// Charge type 1 opens the non-diamond shop in mode 1 and type 2 the diamond shop; any
			// other value opens nothing.
			if(GameConfig.GetChargeDiamondType()==1)
			{
				NotDiamondshopController.getInstance().SetType(1);
				NotDiamondshopController.getInstance().InitUI();
			}
			else if(GameConfig.GetChargeDiamondType()==2)
			{
				DiamondShopController.getInstance().InitUi();
			}
		}
	}
	
	/// <summary>
	/// Runs from the confirmation box. Balances are not checked again here, so it relies on the
	/// check ShopBtn made before opening the box.
	/// </summary>
	private void confirm()
	{
		string str = TextItemManager.getInstance().GetText("Shoppingwin");
		MsgHintController.getInstance().ShopHint(str);
		// Swaps to the disabled button at once, matching what IsHave shows for an owned item.
		mShopBtn.SetActive(false);
		mShopBtnOff.SetActive(true);
		ShopsData sd = ConfigManager.Instance.ShopConfigClass.getShopsData(data);
		// Both prices are subtracted; whichever one is zero leaves its balance unchanged.
		ServiceManager.ServiceScene.GetMainRole().AddCoin(-sd.coin);
		ServiceManager.ServiceScene.GetMainRole().AddGold(-sd.gold);
		ServiceManager.AddItem(data, 1);
		CSharpRoot.Instance.BuyItem (data+"", 1, 10);
		ServiceManager.CheckUserTask(ETaskType.EQUIP_QUILITY);
		ServiceManager.CheckUserTask(ETaskType.EQUIPMENT_QUILITY);
		ShopController.getInstance().PlayBuySuccessedSound();
	}
	
	/// <summary>
	/// Callback for the not-enough-coin box; it opens the gold shop directly, with no charge-type
	/// switch.
	/// </summary>
	private void coinshop()
	{
		GoldShopController.getInstance().InitUi();
	}
	
	private void goldshop()
	{
		if(GameConfig.GetChargeDiamondType()==1)
		{
			NotDiamondshopController.getInstance().SetType(1);
			NotDiamondshopController.getInstance().InitUI();
		}
		else if(GameConfig.GetChargeDiamondType()==2)
		{
			DiamondShopController.getInstance().InitUi();
		}
	}

	/// <summary>
	/// No-op passed as the cancel callback of the message boxes.
	/// </summary>
	private void cancel()
	{
		
	}

	private void OpenInfo(GameObject go)
	{
		// Equipment opens EquitmentDetailController in mode 4, whereas ShopGem and ShopProp use
		// PropDetailController in mode 1.
		EquitmentDetailController.getInstance().SetType(4);
		EquitmentDetailController.getInstance().SetData(data);
		EquitmentDetailController.getInstance().InitUi();
	}
	
	
	public override void OnDestroy ()
	{
		// Listeners are detached and cached references dropped only when isSpawn is true; the base
		// cleanup runs either way.
		if(isSpawn)
		{
			RemoveListener ();
			mIcon = null;
			mName = null ;
			mSalepic = null;
			mSalenum = null;
			mStars.Clear();
			mStars = null;
			mShopBtn = null;
		}
		base.OnDestroy ();
	}
	
	#endregion
}
